using System;
using System.Collections.Generic;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Log.Application;

namespace Talmevel.RecorderShared.Notifications
{
    /// <summary>
    /// Contains metadata which describes a notification.
    /// </summary>
    public class NotificationEntry
    {
        /// <summary>
        /// Type of notification, used to identify the notification and de-dupe.
        /// </summary>
        public NotificationType Type { get; set; }

        /// <summary>
        /// Notification header, will show up bolded in a native system notification.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Main tooltip/notice text.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Optional, URL to show in notification.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Optional, displayed instead of URL text in notifications.
        /// Use this to make web links more aesthetically appealing.
        /// </summary>
        public string UrlDisplayText { get; set; }

        /// <summary>
        /// Minimum time to wait before showing a notification of this type again.
        /// </summary>
        public TimeSpan? MinTimeBetweenNotifications { get; set; }

        /// <summary>
        /// Creates a new instance of <see cref="NotificationEntry"/>.
        /// Default constructor, fields can be set via initializer.
        /// </summary>
        public NotificationEntry()
        {

        }
    }

    /// <summary>
    /// A global class that collects notifications regardless of source and distributes them to interested listeners.
    /// If a listener is not registered, the notifications are dropped.
    /// </summary>
    public sealed class NotificationCenter : IDisposable
    {
        /// <summary>
        /// A list of fields that implement the <see cref="INotifier"/> interface.
        /// </summary>
        private List<INotifier> allNotifiers;

        /// <summary>
        /// A lookup dictionary of the last time each notification type was shown so we can rate-limit if needed.
        /// Allows us to control frequency-of-appearance without user interaction, for notifications like web camera disconnect while recording.
        /// </summary>
        public Dictionary<NotificationType, DateTime> NotificationLastShownTime;

        /// <summary>
        /// Builds the single shared instance once, before the class is first used.
        /// </summary>
        static NotificationCenter()
        {
            Instance = new NotificationCenter();
        }

        /// <summary>
        /// Instantiates a new instance of <see cref="NotificationCenter"/>.
        /// </summary>
        private NotificationCenter()
        {
            allNotifiers = new List<INotifier>();
            NotificationLastShownTime = new Dictionary<NotificationType, DateTime>();
        }

        /// <summary>
        /// Gets the shared instance of <see cref="NotificationCenter"/>.
        /// </summary>
        public static NotificationCenter Instance { get; }

        /// <summary>
        /// Register notifier so it will receive notifications.
        /// </summary>
        public void RegisterNotifer(INotifier notifier)
        {
            // Nothing checks for duplicates, so a notifier registered twice receives every
            // notification twice.
            allNotifiers.Add(notifier);
        }

        /// <summary>
        /// Dispose of contained notifiers during object teardown.
        /// </summary>
        public void Dispose()
        {
            foreach (INotifier notifier in allNotifiers)
            {
                notifier.Dispose();
            }
        }

        /// <summary>
        /// Dismisses any currently displayed notifications in all notifiers.
        /// Do this whenever recording status changes so "stop recording" is always valid.
        /// </summary>
        public void Reset()
        {
            // Clearing the last-shown times lifts every rate limit, so the next notification of
            // any type shows at once.
            NotificationLastShownTime.Clear();
            foreach (INotifier notifier in allNotifiers)
            {
                notifier.Reset();
            }
        }

        /// <summary>
        /// Displays a notification from one of the registered <see cref="INotifier"/> s.
        /// </summary>
        /// <param name="notification">The notification entry to display</param>

        public void ShowNotification(NotificationEntry notification)
        {
            // The same timestamp is used for the rate-limit check and as the new last-shown time.
            DateTime currentTime = DateTime.Now;
            bool shouldShowNotification = true;

            // Have we ever shown this to the user?
            if (notification.MinTimeBetweenNotifications != null && NotificationLastShownTime.ContainsKey(notification.Type))
            {
                TimeSpan timeSinceLastShown = currentTime - NotificationLastShownTime[notification.Type];

                // For example, with a one-hour minimum, an entry last shown 40 minutes ago is
                // dropped, while one shown 60 minutes ago is shown.
                if (timeSinceLastShown < notification.MinTimeBetweenNotifications)
                {
                    // Do not spam user.
                    shouldShowNotification = false;
                }
            }

            if (shouldShowNotification)
            {
                Logger.LogSafe(EventDefinition.RecorderNotification_ShowingNotification, notification.Type.ToString(), notification.Message);
                // The time is recorded before any notifier runs and even when none is registered,
                // so a dropped notification still starts its rate-limit window.
                NotificationLastShownTime[notification.Type] = currentTime;
                foreach (INotifier notifier in allNotifiers)
                {
                    // Every registered notifier receives the same entry object.
                    notifier.ShowNotification(notification);
                }
            }
        }
    }
}
