/*
 * Defines the pending-change callback signature: a sender plus PendingChangeEventArgs.
 */
#region Imports


#endregion

namespace Talmevel.Shared.ObjectModel.V1
{
    public delegate void PendingChangeEventHandler(object sender, PendingChangeEventArgs e);
}
