/*
 * Decides whether a newer client is available and shows an upgrade notification with throttling,
 * as a single shared instance. InitializeWithAvailableVersion stores the server's version and
 * download address, maybe notifies, then raises change events for UpgradeAvailable and
 * ClientDownloadUrl. The last advertised version and time are kept in saved settings, so the
 * throttle holds across restarts.
 */
using System;
using System.ComponentModel;
using Talmevel.Shared;
using Talmevel.RecorderShared.Notifications;
using Talmevel.Recorder.Properties;

namespace Talmevel.Recorder
{
    // A singleton that take cares of client upgrade information.
    public class ClientVersionManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Built once by the static initializer; the private constructor blocks other instances.
        /// </summary>
        private static readonly ClientVersionManager instance = new ClientVersionManager();
        public static ClientVersionManager Instance
        {
            get
            {
                return instance;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private ClientVersionManager()
        {
        }

        /// <summary>
        /// Values are stored before the checks because UpgradeAvailable and ShouldNotifyOfUpgrade
        /// read them.
        /// </summary>
        public void InitializeWithAvailableVersion(string currentAvailableClientVersion, string currentVersionClientDownloadUrl)
        {
            this.CurrentAvailableClientVersion = currentAvailableClientVersion;
            this.ClientDownloadUrl = currentVersionClientDownloadUrl;
            if (this.UpgradeAvailable && this.ShouldNotifyOfUpgrade)
            {
                this.ShowUpgradeNotification();
            }

            this.FirePropertyChanged(nameof(this.UpgradeAvailable));
            this.FirePropertyChanged(nameof(this.ClientDownloadUrl));
        }

        /// <summary>
        /// With the version null, UpgradeAvailable reads false; no change event is raised here.
        /// </summary>
        public void ClearSavedVersionInformation()
        {
            this.CurrentAvailableClientVersion = null;
            this.ClientDownloadUrl = null;
        }

        public string ClientDownloadUrl { get; private set; }
        private string CurrentAvailableClientVersion { get; set; }

        public bool UpgradeAvailable
        {
            get
            {
                Version parsedCurrentAvailableClientVersion = null;
                Version parsedRecorderVersion = null;
                // Example: "2.10.0" against "2.9.1" parses and compares numerically as newer,
                // where a string compare would not.
                if(!Version.TryParse(this.CurrentAvailableClientVersion, out parsedCurrentAvailableClientVersion) || !Version.TryParse(Constants.ClientAppsVersion, out parsedRecorderVersion))
                {
                    // It is possible that we don't have enough information to try and parse the version strings as versions
                    // or, worse, one of them is wrong / unparsable.
                    // Lacking any actualy way to know, we'll revert to the old style that just checks if they are different.
                    return !String.IsNullOrWhiteSpace(this.CurrentAvailableClientVersion) && !String.Equals(this.CurrentAvailableClientVersion, Constants.ClientAppsVersion, StringComparison.InvariantCultureIgnoreCase);
                }
                else
                {
                    return parsedCurrentAvailableClientVersion > parsedRecorderVersion;
                }
            }
        }

        private bool ShouldNotifyOfUpgrade
        {
            get
            {
                // Don't send the notification if we're on the release we've already notified about, or if we noticed it too recently
                var advertisedRecentlyAgainstThisVersion = String.Equals(this.CurrentAvailableClientVersion, Settings.Default.LastAdvertisedRecorderVersion, StringComparison.InvariantCultureIgnoreCase);
                var recentAdvertisement = DateTime.Now - Settings.Default.LastUpgradeAdvertisementTime;

                // Example: with a one-day minimum, the same version shown three hours ago gives
                // false, while a different version or no recorded time gives true.
                return !advertisedRecentlyAgainstThisVersion || !recentAdvertisement.HasValue || recentAdvertisement.Value > Settings.Default.MinimumTimeBetweenUpgradeAdvertisements;
            }
        }

        private void ShowUpgradeNotification()
        {
            // The download address is routed through the login manager's AuthBounceUrl before
            // being shown.
            var downloadUrl = App.Instance.LoginManager.AuthBounceUrl(this.ClientDownloadUrl);

            NotificationEntry entry = new NotificationEntry
            {
                Type = NotificationType.Promotion,
                Message = Resources.Notification_NewRecorderVersionAvailable,
                Title = string.Empty,                
                Url = downloadUrl,
                UrlDisplayText = Resources.Notification_NewRecorderVersionAvailableURLTitle
            };
            NotificationCenter.Instance.ShowNotification(entry);

            // Recording the version and time and saving them is what lets ShouldNotifyOfUpgrade
            // hold back the next notification.
            Settings.Default.LastAdvertisedRecorderVersion = this.CurrentAvailableClientVersion;
            Settings.Default.LastUpgradeAdvertisementTime = DateTime.Now;
            Settings.Default.Save();
        }

        private void FirePropertyChanged(string propertyName)
        {
            // The check skips raising the event when nothing is subscribed.
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
