/*
 * Shows toasts in the bottom-right corner of the primary screen, at most one per notification type
 * until Reset clears the record. Types in a fixed ignore set are never shown, and nothing is shown
 * while the AllowToastNotifications setting is off. Failures while showing are logged rather than
 * thrown.
 */
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using ToastNotifications.Core;
using ToastNotifications.Lifetime;
using ToastNotifications.Position;
using System;
using System.Windows;
using Talmevel.Log.Application;
using System.Collections.Generic;

namespace Talmevel.RecorderShared.Notifications
{
    public class ToastNotifier : INotifier, IDisposable
    {
        private ToastNotifications.Notifier notifier;
        private Window mainWindow;
        /// <summary>
        /// Types already shown since construction or the last Reset; a type in this set blocks
        /// further toasts of that type.
        /// </summary>
        private HashSet<NotificationType> shownNotification;
        private readonly HashSet<NotificationType> notificationsToIgnore = new HashSet<NotificationType>{
            NotificationType.RecordingClientsAlertMessage,
            NotificationType.NewRecorderVersionAvailable,
            NotificationType.HighCpuUsage,
            NotificationType.RecordingPaused
        };

        public ToastNotifier(Window main)
        {
            this.mainWindow = main;
            notifier = new ToastNotifications.Notifier(cfg =>
            {
                cfg.PositionProvider = new PrimaryScreenPositionProvider(
                    corner: Corner.BottomRight,
                    offsetX: 10,
                    offsetY: 10);
                // Each toast closes after 7 seconds, and at most 5 are kept on screen at once.
                cfg.LifetimeSupervisor = new TimeAndCountBasedLifetimeSupervisor(TimeSpan.FromSeconds(7), MaximumNotificationCount.FromCount(5));
                // Uses the application dispatcher so toasts are created on the UI thread;
                // Application.Current must exist when this runs.
                cfg.Dispatcher = System.Windows.Application.Current.Dispatcher;
                cfg.DisplayOptions.TopMost = true;
                cfg.DisplayOptions.Width = 360;
            });
            shownNotification = new HashSet<NotificationType>();
        }

        public void ShowNotification(NotificationEntry notification)
        {
            if (Recorder.Properties.SystemSettings.Default.AllowToastNotifications)
            {
                try
                {
                    if (!shownNotification.Contains(notification.Type) && !notificationsToIgnore.Contains(notification.Type))
                    {
                        notifier.Notify<CustomToastNotification>(() => new CustomToastNotification(notification.Message, this.mainWindow, notification.Title));
                        // The type is recorded only after Notify returns, so if Notify throws, the
                        // type stays unrecorded and a later call tries it again.
                        shownNotification.Add(notification.Type);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogSafe(EventDefinition.RecorderNotification_ShowToastNotificationFailed, ex);
                }
            }
        }

        public void Dispose()
        {
            notifier?.Dispose();
        }
        /// <summary>
        /// Empties the shown set so each type not in the ignore set can show one more toast.
        /// </summary>
        public void Reset()
        {
            shownNotification?.Clear();
        }
    }

}
