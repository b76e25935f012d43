using System;

namespace Talmevel.RecorderShared.Notifications
{
    /// <summary>
    /// The kinds of notification the recorder shows; one of a kind is rate-limited and de-duplicated by it.
    /// </summary>
    public enum NotificationType
    {
        Info,
        Promotion,
        RecordingPaused,
        LowDiskSpace,
        HighCpuUsage,
        NewRecorderVersionAvailable,
        RecordingClientsAlertMessage,
        ProtectedViewActivate,
    }

    /// <summary>
    /// A way of showing notifications to the user (a toast, a banner in the main window), registered with the
    /// NotificationCenter.
    /// </summary>
    public interface INotifier : IDisposable
    {
        void ShowNotification(NotificationEntry notification);

        /// <summary>
        /// Dismisses what is shown and forgets what was.
        /// </summary>
        void Reset();
    }
}
