#region Imports

using System;

#endregion

namespace Talmevel.Shared.ObjectModel.V1.Volatile
{
    /// <summary>
    /// One tracked value with its name, kind and raw or resolved value.
    /// </summary>
    public interface IVolatileObject : IVolatile
    {
        /// <summary>
        ///     Gets a value indicating whether flag denoting whether the object's value has been initialized (if it hasn't
        ///     it is a lazy loaded property - caution!)
        /// </summary>
        bool Initialized { get; }

        string PropertyName { get; }

        /// <summary>
        ///     Gets the type of the Volatile object. This is useful for something up the tree (e.g. a parent object) to know if
        ///     this is a property, reference or collection.
        /// </summary>
        VolatileType Type { get; }

        /// <summary>
        /// The resolved value, while GetValue returns the raw stored object.
        /// </summary>
        object Value { get; }

        object GetValue();

        /// <summary>
        /// With resetChangeTracking true the value is stored but counted as unchanged.
        /// </summary>
        void SetValue(object value, bool resetChangeTracking = false);
    }
}
