/*
 * Keeps at most one shown notification per NotificationType and mirrors them onto the window's
 * warning banner. ShowNotification stores or replaces the entry for its type, prunes expired
 * entries, then passes the rest to the window, oldest display time first. When pruning leaves
 * nothing, Reset clears the map and hides the banner. After Dispose, the null-conditional window
 * calls do nothing.
 */
namespace Talmevel.Recorder.Notifications
{
    using Talmevel.RecorderShared.Notifications;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class BannerNotifier : INotifier, IDisposable
    {
        private MainWindow currentWindow;
        private Dictionary<NotificationType, DisplayedNotification> activeNotifications;

        public BannerNotifier(MainWindow current)
        {
            this.currentWindow = current;
            this.activeNotifications = new Dictionary<NotificationType, DisplayedNotification>();
        }

        public void Reset()
        {
            this.activeNotifications.Clear();
            this.currentWindow?.HideNotificationBanner();
        }

        public void ShowNotification(NotificationEntry notification)
        {
            // The indexer overwrites any entry of the same type and resets its display time, which
            // moves it to the end of the order. With a 30 s minimum, an entry shown at T expires
            // at T+30 s.
            this.activeNotifications[notification.Type] =
                new DisplayedNotification()
                {
                    Notification = notification,
                    DisplayTime = DateTime.Now,
                    ExpirationTime = notification.MinTimeBetweenNotifications == null ? default(DateTime?) : DateTime.Now + (TimeSpan)notification.MinTimeBetweenNotifications,
                };

            this.CleanUpInactiveNotification();
            this.currentWindow?.ShowWarningBanner(this.activeNotifications.Values.OrderBy(displayedNotification => displayedNotification.DisplayTime).Select(displayedNotification => displayedNotification.Notification).ToList());
        }

        /// <summary>
        /// Cleans up the dictionary containing current displayed notifications by removing expired ones.
        /// </summary>
        public void CleanUpInactiveNotification()
        {
            // Snapshot, because removing from the dictionary while enumerating its Values would
            // throw.
            var activeNotifications = this.activeNotifications.Values.ToArray();

            foreach (var notification in activeNotifications)
            {
                // A null expiration never expires, so the entry stays until it is replaced or
                // Reset runs.
                if (notification.ExpirationTime != null && DateTime.Now > notification.ExpirationTime)
                {
                    this.activeNotifications.Remove(notification.Notification.Type);
                }
            }

            // An empty map hides the banner.
            if (!this.activeNotifications.Any())
            {
                this.Reset();
            }
        }

        public void Dispose()
        {
            this.currentWindow = null;
        }
    }
}
