using LightInject;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Talmevel.Data.Core
{
    /// <summary>
    /// A LigthInject lifetime that provides an "inheritable scope" -- no matter what scope the container is currently in, the 
    /// "inheritable scope" instance is keyed on the scope where that scope was "declared," or near the root in the scope tree.
    /// 
    /// Think of it as a lifetime that lets scopes be a unit of inheritance.
    /// 
    /// See GetInstance() for the basic logic. See PerInheritedScopeEnumerableLifetime for how instances and their 
    /// scope chain is used again to represent an inheritable concept. 
    /// 
    /// To use this lifetime, either:
    ///  - Call RegisterInheritableScopeInstance() with a registration container to create a new lifetime 
    ///  - Manipulate the `instances` scope chain set directly, which holds the declaring scope and its instance.
    ///    - This is useful when you need an instance before you know the lifetime you need.
    ///    - You can do this by injecting the lifetime itself and then setting the instance directly
    /// </summary>
    public class PerInheritedScopeLifetime : ILifetime
    {
        /// <summary>
        /// Keyed by the declaring scope; the immutable dictionary is swapped atomically so
        /// concurrent lookups and removals need no lock.
        /// </summary>
        private ImmutableDictionary<Scope, object> instances = ImmutableDictionary<Scope, object>.Empty;

        public object GetInstance(Func<object> createInstance, LightInject.Scope scope)
        {
            if (scope == null)
            {
                throw new InvalidOperationException("Attempt to create a scoped instance without a current scope.");
            }

            /// During GetInstance, we don't keep the returned instance. We want to
            /// know what scope the instance actually belongs to - this way next time we come back
            /// through the tree, we just find it in our that scope in our instances lookup without hitting the createInstance callback
            object inheritedInstance = EnumerateInstances(scope).FirstOrDefault();

            if (inheritedInstance == null)
            {
                // GetOrAdd may run the factory more than once under contention, but only one value
                // is stored for the scope.
                inheritedInstance = ImmutableInterlocked.GetOrAdd(ref instances, scope, s =>
                    CreateScopedInstance(s, createInstance));
            }
            return inheritedInstance;
        }

        protected IEnumerable<object> EnumerateInstances(Scope scope)
        {
            object instance = null;
            Scope currentScope = scope;
            while (currentScope != null)
            {
                if (instances.TryGetValue(currentScope, out instance))
                {
                    yield return instance;
                }

                currentScope = currentScope.ParentScope;
            }
        }

        private static void RegisterForDisposal(Scope scope, object instance)
        {
            // disposal is most recent to least recent.
            var disposible = instance as IDisposable;
            if (disposible != null)
            {
                scope.TrackInstance(disposible);
            }
        }

        private object CreateScopedInstance(Scope scope, Func<object> createInstance)
        {
            // Subscribing before creation ensures the entry is removed when the scope completes,
            // so the dictionary does not keep completed scopes alive.
            scope.Completed += OnScopeCompleted;
            object scopedInstance = createInstance();
            // The scope disposes tracked instances in reverse order of tracking.
            RegisterForDisposal(scope, scopedInstance);
            return scopedInstance;
        }

        /// <summary>
        /// Callback for b/c we hold on to scope objects.
        /// 
        /// This does what we do in Scoped. Scoped deps don't track their scope, the lightinject ScopeManager does,
        /// which has a central point of scope completion. In our case, we're not leveraging the ScopeManager,
        /// so we listen for completion on the declaring scope here.
        /// </summary>
        private void OnScopeCompleted(object sender, EventArgs e)
        {
            Scope completedScope = (Scope)sender;
            // Unsubscribing drops the scope's reference back to this lifetime once its entry is
            // gone.
            completedScope.Completed -= OnScopeCompleted;
            object scopedInstance;
            ImmutableInterlocked.TryRemove(ref instances, completedScope, out scopedInstance);
        }
    }
}
