/*
 * Checks LightProvider, LightScopedProvider and LightScope over a LightInject container. A
 * per-scope Service can be overridden by instances added to a container bridge. The bridge is
 * registered with a per-inherited-scope enumerable lifetime, so an instance added in one scope is
 * seen in scopes begun inside it. The test also checks that disposing a LightScope disposes a
 * child scope begun after it.
 */
using LightInject;
using Talmevel.Data.Core;
using Xunit;

namespace Talmevel.Tests.Data
{
    public class LightScopeTests
    {
        public class Service
        {
        }

        [Fact]
        public void ProviderAndScope_ResolveFromTheContainer_UnlessABridgeInTheScopeChainHoldsOne()
        {
            using (var container = new ServiceContainer())
            {
                // One lifetime object backs both the enumerator registration and the bridge
                // registration, tying them to the same per-scope collection.
                var bridges = new PerInheritedScopeEnumerableLifetime<IContainerBridge>();
                container.Register<IInScopeEnumerator<IContainerBridge>>(factory => bridges);
                container.Register<IContainerBridge, LightContainerBridge>(bridges);
                // With PerScopeLifetime, resolutions within one scope return the same instance,
                // which the Same check below relies on.
                container.Register<Service>(new PerScopeLifetime());

                var provider = new LightProvider<Service>(container);
                using (var outer = new LightScopedProvider<Service>(container).GetInstance())
                {
                    Assert.NotNull(outer.Value);
                    // The provider resolves in the scope that outer opened, so it gets the same
                    // instance.
                    Assert.Same(outer.Value, provider.GetInstance());

                    // A bridged instance declared in the outer scope wins in it and in scopes begun inside it.
                    var bridged = new Service();
                    container.GetInstance<IContainerBridge>().Add(bridged);
                    Assert.Same(bridged, provider.GetInstance());
                    using (var inner = new LightScope<Service>(container))
                    {
                        Assert.Same(bridged, inner.Value);
                    }
                }

                // Ending a scope ends the child scope still open inside it.
                var parent = new LightScope<Service>(container);
                Scope child = container.BeginScope();
                parent.Dispose();
                Assert.True(child.IsDisposed);
                // Once the scope is disposed, reading Value throws.
                Assert.ThrowsAny<System.Exception>(() => parent.Value);
            }
        }
    }
}
