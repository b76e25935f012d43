using LightInject;
using System.Collections.Generic;

namespace Talmevel.Data.Core
{
    /// <summary>
    /// The bridging service registration container is used to register instances that will not be garbage
    /// collected when the container is cleaned up.
    /// </summary>
    public class LightContainerBridge : IContainerBridge
    {
        private IDictionary<System.Type, object> instancesByService = new Dictionary<System.Type, object>();

        public TService Get<TService>()
        {
            object instance;
            // A missing registration leaves instance null, so Get returns default(TService) rather
            // than throwing; callers treat null as "not bridged here".
            instancesByService.TryGetValue(typeof(TService), out instance);
            return (TService) instance;
        }

        public void Add<TService>(TService instance)
        {
            // A later Add for the same service type replaces the earlier instance rather than
            // adding a second one.
            instancesByService[typeof(TService)] = instance;
        }

        public void Add(object instance, System.Type serviceType)
        {
            instancesByService[serviceType] = instance;
        }

        /// <summary>
        /// Attempts to get an instance of type TService from the service container via a bridging service.
        /// </summary>
        /// <typeparam name="TService"></typeparam>
        /// <param name="serviceContainer"></param>
        /// <param name="scope"></param>
        /// <returns></returns>
        public static TService GetInstanceFromBridges<TService>(ServiceContainer serviceContainer, Scope scope) where TService : class
        {
            TService instance = null;
            IInScopeEnumerator<IContainerBridge> bridges =
                serviceContainer.GetInstance<IInScopeEnumerator<IContainerBridge>>();
            // Bridges come back nearest scope first, so a bridge in an inner scope wins over one
            // declared in a parent scope.
            foreach (IContainerBridge instanceRegistrar in bridges.EnumerateInScope(scope))
            {
                instance = instanceRegistrar.Get<TService>();
                if (instance != null)
                {
                    break;
                }
            }

            return instance;
        }
    }
}
