/*
 * Pairs a notification with when it was shown and, optionally, when it expires.
 */
namespace Talmevel.Recorder.Notifications
{
    using Talmevel.RecorderShared.Notifications;
    using System;

    public class DisplayedNotification
    {
        public NotificationEntry Notification { get; set; }
        public DateTime DisplayTime { get; set; }
        public DateTime? ExpirationTime { get; set; }
    }
}
