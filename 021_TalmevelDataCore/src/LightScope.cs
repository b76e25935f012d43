using LightInject;
using Talmevel.Common;

namespace Talmevel.Data.Core
{
    /// <summary>
    /// Represents a scoped instance inheriting from a scoped provider
    /// </summary>
    /// <typeparam name="TType"></typeparam>
    public class LightScope<TType> : SafeDisposable, IScope<TType> where TType : class
    {
        private Scope scope;

        private IScopeManager scopeManager;
        
        private TType value;

        /// <inheritdoc/>
        public TType Value
        {
            get
            {
                ChkExpect.IsNotNull(value, "Scope was already disposed and is no longer valid");
                return value;
            }
        }

        public LightScope(ServiceContainer serviceContainer)
        {
            // The bridge lookup must use this new scope so that bridges declared in its parent
            // scopes are visible through the inherited scope chain.
            scope = serviceContainer.BeginScope();
            scopeManager = serviceContainer.ScopeManagerProvider.GetScopeManager(serviceContainer);

            TType scopedInstance = LightContainerBridge.GetInstanceFromBridges<TType>(serviceContainer, scope);
            if (scopedInstance == null)
            {
                scopedInstance = serviceContainer.GetInstance<TType>();
            }
            this.value = scopedInstance;

            // A null from both the bridges and the container is rejected here, so Value never
            // returns null before disposal.
            ChkArg.IsNotNull(value, "Retrieved a null value for Scope");
        }

        /// <inheritDoc/>
        protected override void CleanupDisposableObjects()
        {
            // A child scope still open would otherwise be left undisposed when this scope ends.
            // LightInject 6 keeps no link from a scope to its child: the open child is the current
            // scope or one of its parents, the one whose parent is this scope.
            Scope childScope = scopeManager.CurrentScope;
            while (childScope != null && childScope.ParentScope != scope)
            {
                childScope = childScope.ParentScope;
            }

            if (childScope != null && !childScope.IsDisposed)
            {
                childScope.Dispose();
            }

            scope.Dispose();
            // Clearing value makes any later Value access fail the not-null check instead of
            // handing out an instance from a disposed scope.
            value = null;
        }

        /// <inheritDoc/>
        protected override void CleanupUnmanagedResources()
        {
            // no unmanaged resources
        }
    }
}
