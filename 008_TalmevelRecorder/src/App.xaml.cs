using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using Talmevel.Recorder.Properties;
using Talmevel.Shared;
using Talmevel.Shared.Helpers;
using System;
using System.Configuration;
using System.Globalization;
using System.Threading;
using System.Web.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed App.
        /// </summary>
        public static App Instance { get; set; }

        public DeviceManager DeviceManager { get; set; }
        public UploadManager UploadManager { get; set; }
        public RecordingRepairer RecordingRepairer { get; set; }
        public LoginManager LoginManager { get; set; }
        public DiskManager DiskManager { get; set; }
        public static string ApplicationName = "Recorder.exe";
        public AutoResetEvent RepairerTriggerEvent = new AutoResetEvent(false);

        /// <summary>
        /// Runs once, before the first App is constructed, so the UI culture is set before any
        /// instance work. GetValues returns null when the "Culture" key is absent, and then the
        /// system UI culture is used.
        /// </summary>
        static App()
        {
            Common.UpdateNetSecurity();

            if (ConfigurationManager.AppSettings.GetValues("Culture") != null)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(ConfigurationManager.AppSettings["Culture"].ToString());
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// A non-empty loginInfo forces the stored credentials to be cleared and is then passed to
        /// LoginManager. A non-empty defaultServer that differs from the saved server replaces it.
        /// </summary>
        public App(string loginInfo = null, string defaultServer = null)
        {
            Instance = this;

            // Migration runs first so every later read of Settings sees the values carried over.
            // The flag limits it to once per upgrade.
            if (!Settings.Default.HasMigratedSettingsSinceUpgrade)
            {
                Talmevel.Recorder.Properties.Common.Default.Upgrade();
                Talmevel.Recorder.Properties.Common.Default.Save();
                Settings.Default.Upgrade();
                Settings.Default.HasMigratedSettingsSinceUpgrade = true;
                Settings.Default.Save();
            }

            // PP-26953
            // This app setting was added later.  Given we need to show the welcome page
            // when the user updates, and we cannot do that at install time (as it requires login),
            // we will default the setting to true if the user has already opened the Recorder before,
            // thus preventing them from seeing the Welcome Page on update
            // (they will still see it on reinstall, as FirstTimeRunning is reset on Uninstall)

            if (!Settings.Default.FirstTimeRunning && !Settings.Default.HasSeenWelcomeTour)
            {
                Settings.Default.HasSeenWelcomeTour = true;
            }

            // Determine whether the server has changed vs. what we have in settings
            //  by user or via download-aggregation
            string previousServer = SystemSettings.Default.Server;
            // previousServer is read before SaveServer, so the check below can see the change and
            // clear the credentials kept for the old server.
            if (!string.IsNullOrEmpty(defaultServer) && !string.Equals(defaultServer, previousServer, StringComparison.InvariantCultureIgnoreCase))
            {
                SaveServer(defaultServer);
            }

            // A run without an installed Recorder counts as a first run. That forces the
            // credential reset below, which then sets FirstTimeRunning back to false.
            if (!Common.IsRecorderInstalled())
            {
                Settings.Default.FirstTimeRunning = true;
            }

            if (Settings.Default.UserID == Guid.Empty)
            {
                Settings.Default.UserName = string.Empty;
            }

            // Any one of these conditions clears the stored name, id and cookie: the name isn't
            // remembered, this is a first run, a login hand-off was passed in, or the server
            // changed (compared case-insensitively).
            if (!Settings.Default.UserNameRemembered || Settings.Default.FirstTimeRunning || !string.IsNullOrEmpty(loginInfo) ||
                !string.Equals(previousServer, SystemSettings.Default.Server, StringComparison.InvariantCultureIgnoreCase))
            {
                Settings.Default.FirstTimeRunning = false;

                // We're clearing usernames for an important privacy-related reason, addressed by PP-17383.
                //  Setting "" doesn't delete the CurrentValue in Settings with the Settings Provider + Application Settings design,
                //  so once a username is set it's impossible to clear it if set to the empty-string.
                //  If this setting wasn't cleared, one user could log in to two different servers where they have different usernames
                //  and see the other username associated with their server, regardless of username correctness.
                Settings.Default.UserName = "";

                // Also clear the user's id and login cookie on login failure so we show a proper login
                // screen on next startup rather than trying to refresh the login cookie
                Settings.Default.UserID = Guid.Empty;
                Settings.Default.LoginCookie = null;

                Settings.Default.Save();
            }

            // UploadManager must exist before RecordingRepairer and LoginManager, because both
            // take it.
            DeviceManager = new DeviceManager();

            UploadManager = new UploadManager(Dispatcher, () => { return true; }, new FileManager(), false);
            UploadManager.UpdateRecordingSets(Common.GetRecordingFolder());

            // The repairer is only created for an installed Recorder. Otherwise RecordingRepairer
            // stays null.
            if (Common.IsRecorderInstalled())
            {
                RecordingRepairer = new RecordingRepairer(Instance.UploadManager, new FileManager());
            }

            LoginManager = new LoginManager(UploadManager);
            if (!string.IsNullOrEmpty(loginInfo))
            {
                LoginManager.SetOAuthInfo(loginInfo);
            }

            DiskManager = new DiskManager();
            DiskManager.Path = Common.GetRecordingFolder();

            // Subscribed last so the handler always finds DiskManager and UploadManager already
            // set.
            SystemSettings.Default.SettingsLoaded += Default_SettingsLoaded;
        }

        /// <summary>
        /// Returns true in three cases: the server is unchanged, the Recorder isn't installed (the
        /// value is set in memory but not persisted), or a save succeeded. On false, the server is
        /// put back, and so is the upload folder when it had an id.
        /// </summary>
        public static Boolean SaveServer(String newServer)
        {
            Boolean saved = false;
            String previousServer = SystemSettings.Default.Server;
            if (string.Equals(previousServer, newServer, StringComparison.InvariantCultureIgnoreCase))
            {
                saved = true;
            }
            else
            {
                SystemSettings.Default.Server = newServer;

                // PP-25004: Ensure that if everything in the settings is already default, that a valid entry is available for the first time Recorder run.
                if (Common.IsRecorderInstalled())
                {
                    // Caching settings to restore state if Save fails.
                    Guid? priorUploadFolderId = SystemSettings.Default.UCSUploadFolderId;
                    String priorUploadFolderName = SystemSettings.Default.UCSUploadFolderName;
                    // The upload folder is reset along with the server. The old values are kept
                    // for rollback.
                    SystemSettings.Default.UCSUploadFolderId = Guid.Empty;
                    SystemSettings.Default.UCSUploadFolderName = null;

                    // Save settings (non-elevated)
                    try
                    {
                        SystemSettings.Default.Save();
                        saved = true;
                    }
                    catch (Exception e)
                    {
                        saved = false;

                        // Log the non-elevated failure.
                        Logger.LogSafe(EventDefinition.Recorder_SaveServer_Exception, e);
                    }

                    // A failed normal save is logged, then the elevated save gets one try.
                    if (!saved)
                    {
                        // Fail over to elevated save.
                        saved = SystemSettings.Default.ElevateAndSave();
                    }

                    if (!saved)
                    {
                        // Failing the elevated save, restoring state.
                        SystemSettings.Default.Server = previousServer;
                        // When the prior id was null, the cleared folder id and name stay in
                        // place.
                        if (priorUploadFolderId != null)
                        {
                            SystemSettings.Default.UCSUploadFolderId = priorUploadFolderId.Value;
                            SystemSettings.Default.UCSUploadFolderName = priorUploadFolderName;
                        }
                    }
                }
                else
                {
                    saved = true;
                }
            }
            return saved;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // dispose of the auto reset event
            if (RepairerTriggerEvent != null)
            {
                RepairerTriggerEvent.Dispose();
                RepairerTriggerEvent = null;
            }

            SystemSettings.Default.SettingsLoaded -= Default_SettingsLoaded;
            base.OnExit(e);
        }

        /// <summary>
        /// Acts only when raised on the UI thread. Dispatcher.CurrentDispatcher returns the calling
        /// thread's own dispatcher, so on any other thread the comparison fails. Recording sets are
        /// rescanned only when the folder path actually changed.
        /// </summary>
        void Default_SettingsLoaded(object sender, SettingsLoadedEventArgs e)
        {
            if (Dispatcher.CurrentDispatcher == Common.UIDispatcher)
            {
                String newPath = Common.GetRecordingFolder();
                if (DiskManager.Path != newPath)
                {
                    DiskManager.Path = newPath;
                    UploadManager.UpdateRecordingSets(newPath);
                }
            }
        }

        /// <summary>
        /// Finds a Child of a given item in the visual tree.
        /// </summary>
        /// <param name="obj">The item whose visual tree is searched.</param>
        /// <typeparam name="childItem">The type of the queried item.</typeparam>
        /// <returns>The first child item that matches the submitted type parameter.
        /// If not matching item can be found,
        /// null is being returned.</returns>
        public static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            // Depth-first, pre-order: each child is tested before its own subtree, so the first
            // match in that order wins. obj itself is never matched, and a leaf gives null.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
    }
}
