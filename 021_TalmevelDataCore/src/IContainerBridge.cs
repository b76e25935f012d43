using System;

namespace Talmevel.Data.Core
{
    /// <summary>
    /// Thin layer over the service container so callers can resolve and register services without a
    /// direct reference to it.
    /// </summary>
    public interface IContainerBridge
    {
        /// <summary>
        /// Returns an instance of a requested service type using LightInject
        /// </summary>
        /// <typeparam name="TService">Requested service type</typeparam>
        /// <returns>An instance of the requested service type</returns>
        TService Get<TService>();

        /// <summary>
        /// Adds an instance to the container by registering for a specific type
        /// </summary>
        /// <typeparam name="TService">The type to register the instance for</typeparam>
        /// <param name="instance">The instance to add</param>
        void Add<TService>(TService instance);

        /// <summary>
        /// Adds an instance to the container by registering for a specific type
        /// </summary>
        /// <param name="instance">The instance to add</param>
        /// <param name="serviceType">The type to register the instance for</param>
        void Add(object instance, Type serviceType);
    }
}
