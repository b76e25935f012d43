/*
 * Base class for value-style equality: subclasses supply EqualsInternal and GetHashCodeInternal,
 * and the operators, both Equals overloads and GetHashCode route to them. The == and != operators
 * handle nulls themselves, treating two nulls as equal and one null as unequal.
 */
using System;

namespace Talmevel.Shared
{
    public abstract class Equatable<T> : IEquatable<T>
    {
        #region Protected Methods
        protected abstract bool EqualsInternal(T other);
        protected abstract int GetHashCodeInternal();
        #endregion

        #region Constructor
        protected Equatable()
        {
        }
        #endregion

        #region Public Methods
        public static bool operator ==(Equatable<T> a, Equatable<T> b)
        {
            bool equals = false;

            // Casting to Object makes these null tests reference checks instead of calling this
            // operator again.
            if ((null != (Object)a) && (null != (Object)b))
            {
                // Since b is typed as Equatable<T>, this calls Equals(Object), which uses
                // EqualsInternal only when b is a T.
                equals = a.Equals(b);
            }
            else if ((null == (Object)a) && (null == (Object)b))
            {
                equals = true;
            }

            return equals;
        }

        public static bool operator !=(Equatable<T> a, Equatable<T> b)
        {
            bool notEquals = false;

            if ((null != (Object)a) && (null != (Object)b))
            {
                notEquals = !a.Equals(b);
            }
            else if ((null == (Object)a) && (null != (Object)b))
            {
                notEquals = true;
            }
            else if ((null != (Object)a) && (null == (Object)b))
            {
                notEquals = true;
            }

            return notEquals;
        }

        public bool Equals(T other)
        {
            // Null is passed through unchanged, so EqualsInternal must cope with it.
            return EqualsInternal(other);
        }

        public override bool Equals(Object obj)
        {
            if (null == (Object)obj)
            {
                return false;
            }

            if (obj is T)
            {
                return EqualsInternal((T)obj);
            }

            // An object that is not a T falls back to reference equality.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return GetHashCodeInternal();
        }
        #endregion
    }
}
