/*
 * Exposes a PendingChange event that takes PendingChangeEventHandler callbacks.
 */
#region Imports


#endregion

namespace Talmevel.Shared.ObjectModel.V1
{
    public interface IPendingPropertyChange
    {
        event PendingChangeEventHandler PendingChange;
    }
}
