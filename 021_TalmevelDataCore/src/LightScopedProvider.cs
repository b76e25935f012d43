using LightInject;

namespace Talmevel.Data.Core
{
    /// <summary>
    /// Provides instances for a light inject service container
    /// </summary>
    /// <typeparam name="TType">The type of objects to provide</typeparam>
    public class LightScopedProvider<TType> : IScopedProvider<TType> where TType : class
    {
        private ServiceContainer serviceContainer;

        /// <summary>
        /// Inits the provider
        /// </summary>
        /// <param name="serviceContainer"></param>
        public LightScopedProvider(ServiceContainer serviceContainer)
        {
            this.serviceContainer = serviceContainer;
        }

        /// <inheritDoc/>
        public IScope<TType> GetInstance()
        {
            // Each call begins a new scope, and the caller owns it and must dispose it.
            return new LightScope<TType>(serviceContainer);
        }
    }
}
