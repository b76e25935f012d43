/*
 * Equality comparer for Equatable types that forwards to the objects' own Equals(object) and
 * GetHashCode, so collections compare through EqualsInternal and GetHashCodeInternal.
 */
using System.Collections.Generic;

namespace Talmevel.Shared
{
    public class EquatableComparer<T> : EqualityComparer<T> where T : Equatable<T>
    {
        public override bool Equals(T x, T y)
        {
            return x.Equals((object)y);
        }

        public override int GetHashCode(T obj)
        {
            return obj.GetHashCode();
        }
    }
}
