using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Data.Core
{
    /// <summary>
    /// LightInject IEnumerable lifetime that fetches values from all instances in the current scope and parent scopes.
    /// This is used as a hack to allow new scopes to inherit values from those scopes.
    /// </summary>
    public class PerInheritedScopeEnumerableLifetime<TType> : PerInheritedScopeLifetime, IInScopeEnumerator<TType>
    {
        public IEnumerable<TType> EnumerateInScope(LightInject.Scope scope)
        {
            if (scope == null)
            {
                // Without a scope there is no chain to walk, so the result is empty rather than an
                // exception.
                return new TType[] { };
            }
            else
            {
                // Instances are returned nearest scope first, walking up toward the root.
                return EnumerateInstances(scope).Cast<TType>();
            }
        }
    }
}
