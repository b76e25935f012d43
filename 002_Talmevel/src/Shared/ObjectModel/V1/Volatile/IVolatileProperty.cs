using Talmevel.Shared.ObjectModel.V1.LazyLoaded;

namespace Talmevel.Shared.ObjectModel.V1.Volatile
{
    /// <summary>
    /// A scalar or reference property that remembers its first value.
    /// </summary>
    public interface IVolatileProperty : IVolatileObject
    {
        /// <summary>
        ///     Gets a value indicating whether flag denoting whether the object's value has been loaded (if it hasn't it is a lazy loaded
        ///     property - caution!)
        /// </summary>
        bool Loaded { get; }

        /// <summary>
        ///     Gets the original value of the object.
        /// </summary>
        object OriginalValue { get; }
    }

    /// <summary>
    /// Typed view; the new members hide the object-typed ones.
    /// </summary>
    public interface IVolatileProperty<T> : IVolatileProperty
    {
        /// <summary>
        ///     Gets the original value of the object.
        /// </summary>
        new T OriginalValue { get; }

        /// <summary>
        ///     Gets the value from the yet to be loaded storage.
        /// </summary>
        new T Value { get; }
    }
}
