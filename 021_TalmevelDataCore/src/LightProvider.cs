using LightInject;

namespace Talmevel.Data.Core
{
    /// <summary>
    /// Provides instances for a light inject service container
    /// </summary>
    /// <typeparam name="TType">The type of objects to provide</typeparam>
    public class LightProvider<TType> : IProvider<TType> where TType : class
    {
        private ServiceContainer serviceContainer;

        /// <summary>
        /// Inits the provider
        /// </summary>
        /// <param name="serviceContainer">The LightInject service container</param>
        public LightProvider(ServiceContainer serviceContainer)
        {
            this.serviceContainer = serviceContainer;
        }

        /// <inheritDoc/>
        public TType GetInstance()
        {
            // The current scope may be null outside any scope; the bridge lookup then yields
            // nothing and the container resolves directly.
            Scope currentScope = serviceContainer.ScopeManagerProvider.GetScopeManager(serviceContainer).CurrentScope;

            // Bridged instances take precedence over container registrations; the container is
            // only asked when no bridge in the scope chain supplies one.
            TType instance = LightContainerBridge.GetInstanceFromBridges<TType>(serviceContainer, currentScope);
            if (instance == null)
            {
                instance = serviceContainer.GetInstance<TType>();
            }

            return instance;
        }
    }
}
