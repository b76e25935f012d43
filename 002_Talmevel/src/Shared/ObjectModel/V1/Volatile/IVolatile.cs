#region Imports

using System.ComponentModel;

#endregion

namespace Talmevel.Shared.ObjectModel.V1.Volatile
{
    /// <summary>
    /// The base for all change-tracked values: change notifications before and after a change plus
    /// a pending-change veto.
    /// </summary>
    public interface IVolatile : INotifyPropertyChanged, INotifyPropertyChanging, IPendingPropertyChange
    {
        /// <summary>
        ///     Gets a value indicating whether flag denoting whether the object's value have changed since it was initialized
        ///     or since change tracking was reset.
        /// </summary>
        bool Changed { get; }
    }
}
