/*
 * Yields instances of TType resolved within a given LightInject Scope.
 */
using LightInject;
using System.Collections.Generic;

namespace Talmevel.Data.Core
{
    public interface IInScopeEnumerator<TType>
    {
        IEnumerable<TType> EnumerateInScope(Scope scope);
    }
}
