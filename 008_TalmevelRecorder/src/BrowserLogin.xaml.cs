/*
 * Drives the sign-in screen: it builds the site list, lets the user add and pick a site, and
 * starts a browser sign-in or falls back to the legacy or offline paths. The site list always ends
 * with an add-a-site entry, and the selection handler and grid visibility both rely on that.
 * Browser sign-in registers a per-user URL protocol in the registry when the recorder is not
 * installed. That key is removed when the main window closes. Grid visibility moves between the
 * no-site, main, add-site and continue-in-browser panels as the handlers run, and a cleared user
 * name in settings resets the screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using Talmevel.Recorder.Properties;
using Talmevel.Recorder.RecorderService;
using Talmevel.Shared.Helpers;
using Talmevel.Shared.Locations;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Recorder
{
    public partial class BrowserLogin : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Backing list for the site combo box; SetupServerList replaces the whole collection
        /// rather than editing it, so the setter's change notification rebinds the combo box.
        /// </summary>
        private ObservableCollection<string> servers;

        public ObservableCollection<string> Servers
        {
            get
            {
                return this.servers;
            }

            set
            {
                if (this.servers != value)
                {
                    this.servers = value;
                    this.FirePropertyChanged("Servers");
                }
            }
        }

        /// <summary>
        /// Holds the single legacy sign-in entry shown in the legacy combo box.
        /// </summary>
        private ObservableCollection<string> legacyLoginItems;

        public ObservableCollection<string> LegacyLoginItems
        {
            get
            {
                return legacyLoginItems;
            }

            set
            {
                if (legacyLoginItems != value)
                {
                    legacyLoginItems = value;
                    this.FirePropertyChanged("LegacyLoginItems");
                }
            }
        }

        /// <summary>
        /// Full browser sign-in address from the last SignIn_Click; CopyUrl_Click copies this
        /// value.
        /// </summary>
        private string signInUrl;

        public string SignInUrl
        {
            get
            {
                return this.signInUrl;
            }

            set
            {
                if (this.signInUrl != value)
                {
                    this.signInUrl = value;
                    this.FirePropertyChanged("SignInUrl");
                }
            }
        }

        /// <summary>
        /// True only after this instance wrote the protocol's open command; it stops
        /// re-registration on later clicks and gates the registry cleanup in Window_Closing.
        /// </summary>
        private bool registryKeyCreated;

        public BrowserLogin()
        {
            // Set before InitializeComponent so the XAML bindings to Servers and LegacyLoginItems
            // resolve against this control from the start.
            this.DataContext = this;
            InitializeComponent();
            var legacyItems = new List<string>
                               {
                                   Properties.Resources.BrowserLogin_LegacyLogin
                               };
            LegacyLoginItems = new ObservableCollection<string>(legacyItems);
            // Window focus changes drive the add-site placeholder text, and Closing removes the
            // registry key this control may have created.
            App.Instance.MainWindow.Deactivated += Window_Deactivated;
            App.Instance.MainWindow.Activated += Window_Activated;
            App.Instance.MainWindow.Closing += Window_Closing;
            Initialize();

            // Only a change to an empty user name resets the screen; setting it to a real name, or
            // to "offline" in ContinueOffline_Click, leaves it as is.
            Settings.Default.PropertyChanged += (s, e) =>
                               {
                                   if (e.PropertyName == "UserName" && string.IsNullOrEmpty(Settings.Default.UserName))
                                   {
                                       // null username may be caused by a weblaunch, in that case we should be signed out from the legacy login
                                       // the other case is when legacy user hits signout
                                       Common.PerformOnUIThread(
                                           (obj) =>
                                           {
                                               // Marshalled to the UI thread because the settings
                                               // change may be raised from another thread and
                                               // Initialize touches controls.
                                               this.Initialize();
                                               return null;
                                           },
                                           null);
                                   }
                               };
        }

        /// <summary>
        /// Rebuilds the site list, picks a selection and resets the panels; it runs at construction
        /// and again whenever the user name is cleared.
        /// </summary>
        public void Initialize()
        {
            SetupServerList();

            if (!string.IsNullOrEmpty(Properties.SystemSettings.Default.Server))
            {
                // A programmatic selection raises SelectionChanged; with the configured server
                // selected, the handler sees no change and saves nothing.
                this.ServerComboBox.SelectedValue = Properties.SystemSettings.Default.Server;
            }
            else if (this.Servers.Count > 1)
            {
                this.ServerComboBox.SelectedValue = this.Servers.First();
            }

            InitializeGridVisiblity();
        }

        /// <summary>
        /// A list of one item holds only the add-a-site entry, so the no-site panel is shown
        /// instead of the main one; the add-site and browser panels always start hidden.
        /// </summary>
        private void InitializeGridVisiblity()
        {
            if (this.Servers.Count <= 1)
            {
                this.NoSiteGrid.Visibility = Visibility.Visible;
                this.MainSignInGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.NoSiteGrid.Visibility = Visibility.Collapsed;
                this.MainSignInGrid.Visibility = Visibility.Visible;
            }

            this.AddASiteGrid.Visibility = Visibility.Collapsed;
            this.ContinueInBrowserGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Example: configured server "b.host" and saved sites "a.host", "b.host", " " give
        /// "a.host", "b.host", then the add-a-site entry; blanks and duplicates are dropped.
        /// </summary>
        private void SetupServerList()
        {
            var serverList = new List<string>();

            if (!string.IsNullOrEmpty(Properties.SystemSettings.Default.Server))
            {
                serverList.Add(Properties.SystemSettings.Default.Server);
            }

            if (Properties.Settings.Default.Servers != null)
            {
                foreach (var server in Settings.Default.Servers)
                {
                    if (!string.IsNullOrWhiteSpace(server) && !serverList.Contains(server))
                    {
                        serverList.Add(server);
                    }
                }
            }

            // Sorting places the configured server among the others, so it is not necessarily
            // first in the list.
            serverList.Sort();

            // Appended after sorting so it stays at the last index, which
            // ServerComboBox_SelectionChanged treats as the add-a-site choice.
            serverList.Add(Properties.Resources.BrowserLogin_AddASiteItem);

            this.Servers = new ObservableCollection<string>(serverList);
        }

        /// <summary>
        /// Clears the typed site, restores its placeholder, and resets every panel through
        /// InitializeGridVisiblity.
        /// </summary>
        private void CloseAddSite()
        {
            this.SiteNameTextBox.Text = string.Empty;
            this.SiteNamePlaceHolderText.Visibility = Visibility.Visible;
            this.InitializeGridVisiblity();
        }

        /// <summary>
        /// Registers a per-user "talmevel" URL protocol under HKCU\Software\Classes so the browser
        /// can hand the sign-in result back to this executable. Failures are only logged and leave
        /// registryKeyCreated false.
        /// </summary>
        private void AddWeblaunchRegistryKey()
        {
            try
            {
                using (var currentUser = Registry.CurrentUser.OpenSubKey(@"Software\Classes\", true))
                {
                    if (currentUser != null)
                    {
                        var talmevel = currentUser.CreateSubKey(@"talmevel\");
                        if (talmevel != null)
                        {
                            talmevel.SetValue("Url Protocol", string.Empty, RegistryValueKind.String);
                            talmevel.SetValue(string.Empty, "URL:Talmevel Protocol", RegistryValueKind.String);

                            var defaultIcon = talmevel.CreateSubKey(@"DefaultIcon\", true);
                            if (defaultIcon != null)
                            {
                                defaultIcon.SetValue(string.Empty, "talmevel.exe,0", RegistryValueKind.String);
                            }

                            var command = talmevel.CreateSubKey(@"shell\").CreateSubKey(@"open\").CreateSubKey(@"command\");
                            if (command != null)
                            {
                                string assemblyPath = Assembly.GetExecutingAssembly().Location;
                                // Windows substitutes %1 with the full protocol address that was
                                // launched, so the executable receives it quoted after the
                                // -weblaunch switch.
                                command.SetValue(string.Empty, "\"" + assemblyPath + "\" -weblaunch \"%1\"", RegistryValueKind.String);
                                // Set only once the open command is written; the icon and protocol
                                // values alone do not count as registered.
                                this.registryKeyCreated = true;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // just log, since this is not fatal to signing in
                Logger.LogSafe(EventDefinition.Recorder_BrowserLogin_AddWeblaunchRegistryKey_Exception, exception);
            }
        }

        private void SignIn_Click(object sender, RoutedEventArgs e)
        {
            bool recorderInstalled = Common.IsRecorderInstalled();

            // Registration is attempted only when no key exists yet from this instance and the
            // installation check fails; otherwise the browser flow proceeds directly.
            if (!this.registryKeyCreated && !recorderInstalled)
            {
                AddWeblaunchRegistryKey();
            }            
            
            // If registration failed and the recorder is not installed, the browser cannot return
            // control here, so the legacy login is shown instead.
            if (this.registryKeyCreated || recorderInstalled)
            {
                // We specifically request this URL to make sure that if we redirect to password reset the user will be brought through a URL which will trigger wl to login.
                string url = WebHelpers.GetFullServerUrl(Uri.UriSchemeHttps, Properties.SystemSettings.Default.Server, @"Pages/Recorder/LaunchRecorder.aspx");
                // EscapeDataString percent-encodes the ':' and '/' characters of the return
                // address, so the whole address survives as a single ReturnUrl query value.
                string absolutePath = "Pages/Auth/Login.aspx?ReturnUrl=" + Uri.EscapeDataString(url);

                SignInUrl = WebHelpers.GetFullServerUrl(Uri.UriSchemeHttps, Properties.SystemSettings.Default.Server, absolutePath);

                // Process.Start with an address opens it in the default browser; the panel switch
                // below then offers copying the address or going back.
                Process.Start(SignInUrl);

                this.ContinueInBrowserGrid.Visibility = Visibility.Visible;
                this.MainSignInGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                ((MainWindow)App.Instance.MainWindow).ShowLegacyLogin();                
            }
        }

        private void ContinueOffline_Click(object sender, RoutedEventArgs e)
        {
            // Button values map OK to 0 and Cancel to 1; closing the dialog any other way is
            // handled as anything but 0, so nothing changes.
            int rtn = CommandDialog.Show(
              Properties.Resources.Login_SkipLogin_Title,
              Properties.Resources.Login_SkipLogin_Description,
              new Dictionary<string, int>
              {
                  { Properties.Resources.MainWindow_Dialog_OK, 0 },
                  { Properties.Resources.Cancel, 1 }
              },
              CommandDialog.CommandDialogImage.Question);

            if (rtn == 0)
            {
                // Saved at once so the offline choice persists; the settings handler in the
                // constructor ignores it because the name is not empty.
                Settings.Default.UserName = "offline";
                Settings.Default.Save();

                // Without a valid recording path the user is sent to Settings, and
                // FirstTimeRunning is set there but not saved here.
                if (App.Instance.DiskManager.PathValid())
                {                    
                    ((App.Instance.MainWindow as MainWindow)).ResetRecording();
                    ((App.Instance.MainWindow as MainWindow)).SetTab(ManagerTab.CreateRecording);
                }
                else
                { 
                    ((App.Instance.MainWindow as MainWindow)).SetTab(ManagerTab.Settings);
                    Settings.Default.FirstTimeRunning = true;
                }
            }
        }

        private void AddASite_Click(object sender, RoutedEventArgs e)
        {
            this.AddASiteGrid.Visibility = Visibility.Visible;
        }

        private void AddSite_Click(object sender, RoutedEventArgs e)
        {
            // Builds a host name from the typed text, checks that new hosts answer the recorder
            // service, saves them, then selects the site in the combo box.
            string serverAddress = this.SiteNameTextBox.Text;

            if (!string.IsNullOrWhiteSpace(serverAddress))
            {
                serverAddress = serverAddress.ToLowerInvariant();
                try
                {
                    var uri = new Uri(serverAddress);
                    serverAddress = uri.Host;
                }
                catch (Exception)
                {
                }

                if (Settings.Default.Servers == null)
                {
                    Settings.Default.Servers = new StringCollection();
                }

                bool rtn;

                // Known sites and the configured server skip the network check and are treated as
                // valid.
                if (!Settings.Default.Servers.Contains(serverAddress) && serverAddress != Properties.SystemSettings.Default.Server) 
                {
                    bool validServer = false;

                    try
                    {
                        var recorder = new Recorder.RecorderService.Recorder
                        {
                            Url = ServiceLocations.GetRecorderServiceLocationFromHostName(serverAddress),
                        };

                        // Any answer from this service call counts as a valid site; any exception
                        // marks the host invalid and is logged with the address.
                        recorder.GetBrowserWebCompatibility();
                        validServer = true;
                    }
                    catch (Exception ex)
                    {
                        Logger.LogSafe(EventDefinition.Recorder_BrowserLogin_AddSite_Exception, serverAddress, ex);
                        validServer = false;
                    }

                    if (validServer)
                    {
                        rtn = true;
                        Settings.Default.Servers.Add(serverAddress);
                        Settings.Default.Save();
                        // Rebuilds the list so the new site appears in sorted order before its
                        // index is looked up below.
                        SetupServerList();
                    }
                    else
                    { 
                        rtn = false;
                    }
                }
                else
                {                
                    rtn = true;
                }

                if (rtn)
                {
                    int serverUrlSelectedIndex = this.Servers.IndexOf(serverAddress);
                    // Setting the index raises SelectionChanged, which saves the chosen site as
                    // the server through App.SaveServer.
                    this.ServerComboBox.SelectedIndex = serverUrlSelectedIndex;
                    CloseAddSite();
                }
                else 
                {
                    CommandDialog.Show(
                        Properties.Resources.BrowserLogin_InvalidServer_Title,
                        string.Format(Properties.Resources.BrowserLogin_InvalidServer_Description, serverAddress),
                        new Dictionary<string, int>
                        {
                            { Properties.Resources.MainWindow_Dialog_OK, 0 }
                        },
                        CommandDialog.CommandDialogImage.Error);
                }
            }
        }

        private void CloseAddSite_Click(object sender, RoutedEventArgs e)
        {
            this.CloseAddSite();
        }

        /// <summary>
        /// SignInUrl is only set by SignIn_Click; clipboard failures are logged and otherwise
        /// ignored.
        /// </summary>
        private void CopyUrl_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Clipboard.SetData(DataFormats.UnicodeText, this.SignInUrl);
            }
            catch (Exception exception)
            {
                // couple possible exceptions:
                // Clipboard uncooperative: COMException or ExternalException
                Logger.LogSafe(EventDefinition.Recorder_BrowserLogin_CopyUrl_Exception, exception);
            }
        }

        /// <summary>
        /// Only swaps panels back; the browser page that was already opened is left alone.
        /// </summary>
        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            this.ContinueInBrowserGrid.Visibility = Visibility.Collapsed;
            this.MainSignInGrid.Visibility = Visibility.Visible;
        }

        private void ServerComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var value = (string)this.ServerComboBox.SelectedValue;

            // The last item is the add-a-site entry, so choosing it opens the add-site panel and
            // puts the selection back on the configured server.
            if (this.ServerComboBox.SelectedIndex == this.Servers.Count - 1)
            {
                this.AddASiteGrid.Visibility = Visibility.Visible;
                var selectedIndex = this.Servers.IndexOf(Properties.SystemSettings.Default.Server);
                // Reassigning the index re-enters this handler; with the configured server
                // selected again it finds no change and saves nothing.
                this.ServerComboBox.SelectedIndex = selectedIndex;
            }
            else 
            {
                // Only a real change of site is saved; a failed save shows an error naming the
                // site and leaves the last recording info in place.
                if (value != Properties.SystemSettings.Default.Server)
                {
                    if (App.SaveServer(value))
                    {
                        Settings.Default.LastRecordingInfo = null;    // If the server changed, the last recording info is no longer useful to us.
                        Settings.Default.Save();
                    }
                    else
                    {
                        CommandDialog.Show(
                            Properties.Resources.BrowserLogin_SaveServerFailed_Title,
                            string.Format(Properties.Resources.BrowserLogin_SaveServerFailed_Description, value),
                            new Dictionary<string, int>
                            {
                                { Properties.Resources.MainWindow_Dialog_OK, 0 }
                            },
                            CommandDialog.CommandDialogImage.Error);
                    }
                }
            }
        }

        private void LegacyLoginComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The combo box holds only the legacy entry, so a match opens the legacy login through
            // the main window.
            if ((string)this.LegacyLoginComboBox.SelectedValue == Properties.Resources.BrowserLogin_LegacyLogin)
            {
                ((MainWindow)System.Windows.Application.Current.MainWindow).ShowLegacyLogin();
            }            
        }

        private void LegacyLoginPopup_Opened(object sender, EventArgs e)
        {
            // Clearing the selection on each opening lets the same entry raise SelectionChanged
            // again the next time it is chosen.
            LegacyLoginComboBox.SelectedIndex = -1;
        }

        private void SiteNameTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.SiteNamePlaceHolderText.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The placeholder reappears only when the box is left empty or whitespace.
        /// </summary>
        private void SiteNameTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.SiteNameTextBox.Text))
            {
                this.SiteNamePlaceHolderText.Visibility = Visibility.Visible;
            }
        }

        private void SiteNameTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the site box behaves like pressing the add button.
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                AddSite_Click(sender, e);
            }
        }

        /// <summary>
        /// When the window regains focus with the site box still focused, the placeholder shown on
        /// deactivation is hidden again.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (this.AddASiteGrid.Visibility == Visibility.Visible && this.SiteNameTextBox.IsFocused)
            {
                this.SiteNamePlaceHolderText.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Shows the placeholder while the window is inactive if the add-site panel is open and
        /// nothing has been typed.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            if (this.AddASiteGrid.Visibility == Visibility.Visible && string.IsNullOrWhiteSpace(this.SiteNameTextBox.Text))
            {
                this.SiteNamePlaceHolderText.Visibility = Visibility.Visible;
            }
        }

        private void LearnMore_Click(object sender, RoutedEventArgs e)
        {
            // Opens the supported-browsers help page in the default browser.
            Process.Start("https://support.example/7/SupportedBrowsers");
        }

        /// <summary>
        /// Deletes the whole protocol key tree, but only when this instance created it; the flag is
        /// cleared only if the deletion ran, and failures are logged.
        /// </summary>
        private void Window_Closing(object sender, EventArgs e)
        {
            // Cleanup the registry key
            if (this.registryKeyCreated)
            {
                try
                {
                    using (var currentUser = Registry.CurrentUser.OpenSubKey(@"Software\Classes\", true))
                    {
                        if (currentUser != null)
                        {
                            currentUser.DeleteSubKeyTree(@"talmevel\");
                            this.registryKeyCreated = false;
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logger.LogSafe(EventDefinition.Recorder_BrowserLogin_WindowClosing_Exception, exception);
                }
            }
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
