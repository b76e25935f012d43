#region Imports

using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

#endregion

namespace Talmevel.Shared.ObjectModel.V1.Volatile
{
    /// <summary>
    /// A change-tracked list of model objects that exposes what was added, deleted and loaded since
    /// tracking began.
    /// </summary>
    public interface IVolatileCollection : IList, INotifyCollectionChanged, IVolatileObject
    {
        /// <summary>
        ///     Gets added items.
        /// </summary>
        IEnumerable<TalmevelObject> AddedItems { get; }

        /// <summary>
        ///     Gets the deleted items.
        /// </summary>
        IEnumerable<TalmevelObject> DeletedItems { get; }

        /// <summary>
        ///     Gets the loaded items.
        /// </summary>
        IEnumerable<TalmevelObject> LoadedItems { get; }
    }

    /// <summary>
    /// Typed view; the new members hide the untyped ones for the same item sets.
    /// </summary>
    public interface IVolatileCollection<T> : IList<T>, IVolatileCollection where T : TalmevelObject
    {
        /// <summary>
        ///     Gets added items.
        /// </summary>
        new IEnumerable<T> AddedItems { get; }

        /// <summary>
        ///     Gets the deleted items.
        /// </summary>
        new IEnumerable<T> DeletedItems { get; }
    }
}
