/*
 * Drives the recorder's sign-in screen. On load it resets the form and rebuilds the web-service
 * client for the configured server. It then asks that server for its login providers and for its
 * embedded-browser compatibility level. Provider results become one button per external provider.
 * A provider with a bounce page opens an embedded browser, and a script on the finished page hands
 * the credentials back into the normal username/password login. The shared state is the service
 * client, the provider list and the embedded browser; the last two are torn down and rebuilt
 * whenever the server changes. Successful logins go through the application's LoginManager and end
 * in FinishLogin.
 */
using System;
using System.Net;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Web.Services.Protocols;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Input;
using System.Linq;
using System.Windows.Navigation;
using System.Reflection;
using Microsoft.Win32;

using Talmevel.Data.Public;
using Talmevel.Installer;
using Talmevel.LoggerLib;
using Talmevel.Recorder.Properties;
using Talmevel.Shared;
using Talmevel.Shared.Helpers;
using Talmevel.Shared.Locations;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Log.Application;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;


namespace Talmevel.Recorder
{
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        static readonly string http = string.Format("{0}{1}", Uri.UriSchemeHttp, Uri.SchemeDelimiter);
        static readonly string https = string.Format("{0}{1}", Uri.UriSchemeHttps, Uri.SchemeDelimiter);

        /// <summary>
        /// Proxy for the recorder web service. UpdateFromServer replaces it on every server change,
        /// and completion handlers ignore events from any earlier instance.
        /// </summary>
        private Recorder.RecorderService.Recorder m_serviceClient;

        /// <summary>
        /// Page the external sign-in flow returns to; it is passed escaped as the returnURL query
        /// value in ShowExternalLogin.
        /// </summary>
        private readonly string m_externalLoginURL = Talmevel.Shared.Settings.Default.appRoot + "/Pages/Recorder/ExternalLogin.aspx";
        /// <summary>
        /// Per-user (HKCU) Internet Explorer feature-control key whose value, named after the
        /// application, sets the rendering mode of the embedded WebBrowser.
        /// </summary>
        private const string BrowserEmulationRegistryKeyPath = @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";

        /// <summary>
        /// Provider last chosen through ExternalLogin; ClearADProviderPrepend and
        /// SetADProviderPrepend use it to add or remove its domain prefix on the username.
        /// </summary>
        private RecorderService.CourseCastMembershipProvider currentProvider = null;
        private WebBrowser ExternalBrowser = null;
        /// <summary>
        /// Providers from the last successful GetAllProviders call. It is null while a request is
        /// pending or after one fails, and SetDefaultProvider then does nothing.
        /// </summary>
        private List<RecorderService.CourseCastMembershipProvider> allProviders = null;
        private ObservableCollection<string> servers;
        /// <summary>
        /// Set when the browser-emulation registry value changes while an embedded browser already
        /// exists; the next CreateNewWebBrowser then shows the compatibility warning panel.
        /// </summary>
        private bool isBrowserCompatibilityChangedAfterInitialization = false;

        public event PropertyChangedEventHandler PropertyChanged;

        public Login()
        {
            // Set before InitializeComponent so XAML bindings such as the server list resolve
            // against this control.
            DataContext = this;

            InitializeComponent();

            // An uninstalled recorder offers Apply (session only), while an installed one offers
            // Save, which App.SaveServer must confirm as a change.
            if(!Common.IsRecorderInstalled())
            {
                m_btnSaveServer.Visibility = Visibility.Collapsed;
                m_btnApplyServer.Visibility = Visibility.Visible;
            }
            else
            {
                m_btnSaveServer.Visibility = Visibility.Visible;
                m_btnApplyServer.Visibility = Visibility.Collapsed;
            }

            // The Loaded handler does the first Reset and server query, so Initialize below only
            // queries directly when the control is already loaded.
            Loaded += new RoutedEventHandler(Login_Loaded);

            Initialize();

            // Register the comboBox's event handler for text inpute events
            // so that it can receive not only straight text input, but also
            // special properties such as backspace and delete presses.
            this.AddHandler(TextInputEvent, new TextCompositionEventHandler(ServerComboBox_TextInput), true);

            // Any non-empty stored username, such as "offline" from SkipLogin or the value
            // CheckLoginResult saves, tears down the embedded browser. The settings event may come
            // from another thread, so the teardown is marshalled to the UI thread.
            Recorder.Properties.Settings.Default.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "UserName" && !string.IsNullOrEmpty(Recorder.Properties.Settings.Default.UserName))
                {
                    Common.PerformOnUIThread(delegate (object arg)
                    {
                        this.CleanupWebBrowser();
                        return null;
                    }, null);
                }
            };
        }

        /// <summary>
        /// Builds the server drop-down from the configured server plus the cached list, with
        /// exact-string duplicates dropped and the result sorted. For example, configured "beta"
        /// and cached ["gamma", "beta"] give ["beta", "gamma"] with "beta" selected.
        /// </summary>
        public void Initialize()
        {
            List<string> defaultServers = new List<string>();

            if (!string.IsNullOrEmpty(SystemSettings.Default.Server))
            {
                defaultServers.Add(SystemSettings.Default.Server);
            }

            if (Recorder.Properties.Settings.Default.Servers != null)
            {
                foreach (string server in Recorder.Properties.Settings.Default.Servers)
                {
                    if (!defaultServers.Contains(server))
                    {
                        defaultServers.Add(server);
                    }
                }
            }

            defaultServers.Sort();

            Servers = new ObservableCollection<string>(defaultServers);
            
            if (!string.IsNullOrEmpty(SystemSettings.Default.Server))
            {
                ServerComboBox.SelectedValue = SystemSettings.Default.Server;
            }

            // Before loading, Login_Loaded runs UpdateFromServer, so calling it here as well would
            // issue the provider request twice.
            if (this.IsLoaded) // If the control is already loaded, then we want to run the UpdateFromServer steps ourselves
            { 
                this.UpdateFromServer();
            }
        }

        void Login_Loaded(object sender, RoutedEventArgs e)
        {
            Reset();
            UpdateFromServer();
        }

        /// <summary>
        /// Detaches the provider-completion handler from the current client.
        /// </summary>
        void Login_Unloaded(object sender, RoutedEventArgs e)
        {
            m_serviceClient.GetAllProvidersCompleted -= new RecorderService.GetAllProvidersCompletedEventHandler(this.GetAllProvidersCompleted);
        }

        /// <summary>
        /// Bound list behind the server combo box. Assigning a new collection raises
        /// PropertyChanged so the binding picks it up; AddCurrentServerToCachedList relies on this
        /// when it re-sorts.
        /// </summary>
        public ObservableCollection<string> Servers
        {
            get { return this.servers; }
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
        /// Returns the form to its starting state. Any exception is swallowed, so a failure
        /// part-way leaves the remaining steps undone.
        /// </summary>
        public void Reset()
        {
            try
            {
                // preserve the last server used on reset (for uninstalled recorder)
                if (!Common.IsRecorderInstalled())
                {
                    string server = SystemSettings.Default.Server;
                    SystemSettings.Default.Reset();
                    SystemSettings.Default.Server = server;
                }
                else
                {
                    SystemSettings.Default.Reset();
                }

                // Hides the server buttons and re-enables Verify. The logged-in check below has to
                // come after this so it can disable Verify again.
                SetServerButtonsEnabled(false);

                m_userName.Text = Recorder.Properties.Settings.Default.UserName;
                m_password.Password = "";

                // Focus goes to the first empty field in order: server, then username, then
                // password.
                if (string.IsNullOrEmpty(this.ServerComboBox.Text)) // No server input, move cursor to specify one
                {
                    this.ServerComboBox.Focus();
                }
                else if (string.IsNullOrEmpty(m_userName.Text))
                {
                    m_userName.Focus(); // no username, move cursor to specify one
                }
                else
                {
                    m_password.Focus();
                }

                if (App.Instance.LoginManager.LoginStatus == LoginStatus.LoggedIn)
                {
                    m_verifyMessage.Text = Recorder.Properties.Resources.Login_CurrentlyLoggedIn;
                    m_verifyMessage.Foreground = new SolidColorBrush(Colors.Black);
                    m_verifyButton.IsEnabled = false;
                }

                // May immediately start a GoogleAuth sign-in if providers are already cached and
                // nobody is logged in.
                SetDefaultProvider();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces any existing embedded browser with a fresh 700x500 one in BrowserContainer.
        /// Only one instance exists at a time, and its LoadCompleted handler reads back the
        /// external credentials.
        /// </summary>
        void CreateNewWebBrowser()
        {
            this.CleanupWebBrowser();
            this.ExternalBrowser = new WebBrowser();
            this.ExternalBrowser.Width = 700;
            this.ExternalBrowser.Height = 500;
            this.ExternalBrowser.LoadCompleted += new LoadCompletedEventHandler(this.ExternalBrowser_LoadCompleted);
            this.BrowserContainer.Children.Add(ExternalBrowser);

            // Applies the WinINet option process-wide (null handle) before navigation, so cookies
            // from the external sign-in are not written to disk.
            NativeMethods.SuppressCookiePersistence();

            if (this.isBrowserCompatibilityChangedAfterInitialization)
            {
                this.BrowserCompatibilityWarningPanel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Clears the field before removing the control, so handlers that fire during teardown find
        /// no browser. Detaching both handlers keeps the disposed control from calling back into
        /// this form.
        /// </summary>
        public void CleanupWebBrowser()
        {
            if (this.ExternalBrowser != null)
            {
                WebBrowser oldBrowser = this.ExternalBrowser;
                this.ExternalBrowser = null;

                this.BrowserContainer.Children.Remove(oldBrowser);
                oldBrowser.Navigated -= new NavigatedEventHandler(this.ExternalBrowser_Navigated);
                oldBrowser.LoadCompleted -= new LoadCompletedEventHandler(this.ExternalBrowser_LoadCompleted);

                oldBrowser.Dispose();

                // Forcing garbage collection twice
                GC.Collect();
                // The first collection queues the browser's finalizers, the wait lets them run,
                // and the second collection reclaims what those finalizers released.
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        /// <summary>
        /// Shows or hides the Reset/Save/Apply server buttons and toggles Verify the opposite way.
        /// A pending, unsaved server edit blocks login, because AttemptLogin uses the saved server
        /// and not the combo box text.
        /// </summary>
        void SetServerButtonsEnabled(bool bEnabled)
        {
            m_btnResetServer.IsEnabled = bEnabled;
            m_btnSaveServer.IsEnabled = bEnabled;
            m_btnApplyServer.IsEnabled = bEnabled;

            if (bEnabled)
            {
                m_btnResetServer.Visibility = Visibility.Visible;

                if (Common.IsRecorderInstalled())
                {
                    m_btnSaveServer.Visibility = Visibility.Visible;
                    m_btnApplyServer.Visibility = Visibility.Collapsed;
                }
                else
                {
                    m_btnSaveServer.Visibility = Visibility.Collapsed;
                    m_btnApplyServer.Visibility = Visibility.Visible;
                }

                m_verifyButton.IsEnabled = false;
            }
            else
            {
                m_btnResetServer.Visibility = Visibility.Collapsed;
                m_btnSaveServer.Visibility = Visibility.Collapsed;
                m_btnApplyServer.Visibility = Visibility.Collapsed;

                m_verifyButton.IsEnabled = true;
            }
        }

        void Server_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only reacts while the control is visible, so text set while it is hidden does not
            // reveal the server buttons.
            if (this.IsVisible)
            {
                this.SetServerButtonsEnabled(true);
            }
        }

        void Login_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.Login_ValueChanged(sender, e);
        }

        /// <summary>
        /// Any edit to the credentials clears the previous status or error message.
        /// </summary>
        void Login_ValueChanged(object sender, RoutedEventArgs e)
        {
            m_verifyMessage.Text = null;
        }

        /// <summary>
        /// Callback handed to LoginManager.LoginAsync. It re-enables the inputs, then either
        /// finishes the login or shows the manager's message, or the generic failure text when that
        /// message is empty, and selects the password for retyping.
        /// </summary>
        void CheckLoginResult(bool bResult)
        {
            m_verifyButton.IsEnabled = true;
            m_password.IsEnabled = true;
            m_userName.IsEnabled = true;

            if (App.Instance.LoginManager.LoginStatus == LoginStatus.LoggedIn)
            {
                // The server is cached in the drop-down and settings only once a login on it has
                // succeeded here or its provider query has returned without error.
                AddCurrentServerToCachedList();

                Properties.Settings.Default.UserName = m_userName.Text;
                Properties.Settings.Default.Save();

                FinishLogin();
            }
            else
            {
                if (!String.IsNullOrEmpty(App.Instance.LoginManager.LoginMessage))
                {
                    m_verifyMessage.Text = App.Instance.LoginManager.LoginMessage;
                }
                else
                {
                    m_verifyMessage.Text = Recorder.Properties.Resources.Login_LoginFailed;
                }

                m_verifyMessage.Foreground = new SolidColorBrush(Colors.Red);
                m_password.SelectAll();
                m_password.Focus();
            }
        }

        /// <summary>
        ///   After logging in, call this method to get the main window ready
        /// </summary>
        private void FinishLogin()
        {
            // A successful login drops the embedded browser and its page state.
            this.CleanupWebBrowser();

            // Without a valid recording path the user is sent to Settings and flagged as a
            // first-time run instead of starting a recording.
            if(App.Instance.DiskManager.PathValid())
            {
                ((MainWindow)(App.Instance.MainWindow)).ResetRecording();
                ((MainWindow)(App.Instance.MainWindow)).SetTab(ManagerTab.CreateRecording);
            }
            else
            {
                ((MainWindow)(App.Instance.MainWindow)).SetTab(ManagerTab.Settings);
                Recorder.Properties.Settings.Default.FirstTimeRunning = true;
            }
        }

        void VerifyButton_Click(object sender, RoutedEventArgs e)
        {
            AttemptLogin();
        }

        /// <summary>
        /// The dialog returns the integer mapped to the chosen button, so 0 means OK was picked.
        /// </summary>
        void SkipLogin_Click(object sender, RoutedEventArgs e)
        {
            // Confirm submit and submit false
            if (CommandDialog.Show(Recorder.Properties.Resources.Login_SkipLogin_Title,
                                    Recorder.Properties.Resources.Login_SkipLogin_Description,
                                    new Dictionary<string, int>()
                                    {
                                        { Recorder.Properties.Resources.MainWindow_Dialog_OK, 0 },
                                        { Recorder.Properties.Resources.Cancel, 1 }
                                    },
                                    CommandDialog.CommandDialogImage.Question) == 0)
            {
                // The stored username becomes "offline", which also fires the settings handler
                // registered in the constructor and cleans up the embedded browser.
                Recorder.Properties.Settings.Default.UserName = "offline";
                Recorder.Properties.Settings.Default.Save();

                FinishLogin();
            }
        }

        /// <summary>
        /// Domain prefix for an Active Directory provider, made from its name and a backslash; for
        /// example, a provider named "CORP" gives "CORP\".
        /// </summary>
        private string GetADProviderPrepend(RecorderService.CourseCastMembershipProvider provider)
        {
            return provider.Name + "\\";
        }

        private void ClearADProviderPrepend()
        {
            if(this.currentProvider != null && this.currentProvider.ProviderType == RecorderService.MembershipProviderType.ActiveDirectory)
            {
                string username = GetADProviderPrepend(this.currentProvider);

                if (this.m_userName.Text.StartsWith(username, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.m_userName.Text = this.m_userName.Text.Substring(username.Length);
                }
            }
        }

        private void SetADProviderPrepend()
        {
            if (this.currentProvider != null && this.currentProvider.ProviderType == RecorderService.MembershipProviderType.ActiveDirectory)
            {
                string username = GetADProviderPrepend(this.currentProvider);

                if (!this.m_userName.Text.StartsWith(username, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.m_userName.Text = username + this.m_userName.Text;
                }
            }
        }

        /// <summary>
        /// Starts an asynchronous login against the saved server (SystemSettings), with the
        /// password encrypted before it leaves the control. Inputs stay disabled until
        /// CheckLoginResult runs, or are re-enabled here when the call cannot start.
        /// </summary>
        public void AttemptLogin()
        {
            bool bSavedSettings = true;
            try
            {
                m_password.IsEnabled = false;
                m_userName.IsEnabled = false;
                m_verifyButton.IsEnabled = false;

                // A false return means the request was not started; CheckLoginResult is then not
                // expected, so the block below restores the inputs itself.
                if (App.Instance.LoginManager.LoginAsync(this.CheckLoginResult, SystemSettings.Default.Server, m_userName.Text, CryptographyHelpers.Encrypt(m_password.Password)))
                {
                    m_verifyMessage.Text = Recorder.Properties.Resources.Login_Loggedin;
                    m_verifyMessage.Foreground = new SolidColorBrush(Colors.Black);
                }
                else
                {
                    bSavedSettings = false;
                }
            }
            catch (Exception)
            {
                bSavedSettings = false;
            }

            if (!bSavedSettings)
            {
                m_password.IsEnabled = true;
                m_userName.IsEnabled = true;
                m_verifyButton.IsEnabled = true;

                // Unlike CheckLoginResult, a failure to start with no manager message shows
                // nothing and leaves the earlier text in place.
                if (!String.IsNullOrEmpty(App.Instance.LoginManager.LoginMessage))
                {
                    m_verifyMessage.Text = App.Instance.LoginManager.LoginMessage;
                    m_verifyMessage.Foreground = new SolidColorBrush(Colors.Red);
                }
            }
        }

        /// <summary>
        /// Selects the whole password on focus. For any sender that is not a PasswordBox the cast
        /// gives null, and the resulting exception is swallowed.
        /// </summary>
        void SelectAll_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                PasswordBox passwordBox = sender as PasswordBox;
                passwordBox.SelectAll();
            }
            catch (Exception)
            {
            }
        }

        void ButtonSaveServer_Click(object sender, RoutedEventArgs e)
        {
            SetServer_Clicked(true);
        }

        void ButtonApplyServer_Click(object sender, RoutedEventArgs e)
        {
            SetServer_Clicked(false);
        }

        /// <summary>
        /// Shared by Save (true) and Apply (false). Save treats an unchanged server from
        /// App.SaveServer as a failure and stops; Apply always continues.
        /// </summary>
        void SetServer_Clicked(bool submitChangesToRegistry)
        {
            bool bSavedSettings = true;

            bool serverHasChanged = App.SaveServer(ServerComboBox.Text);
            if (submitChangesToRegistry && !serverHasChanged)
            {
                m_verifyMessage.Text = Recorder.Properties.Resources.Login_CouldNotChangeServer;
                m_verifyMessage.Foreground = new SolidColorBrush(Colors.Red);
                bSavedSettings = false;
            }

            if (bSavedSettings)
            {
                // On success the server buttons hide, the last-recording info tied to the old
                // server is cleared and saved, and the provider query restarts for the new server.
                SetServerButtonsEnabled(false);
                
                // Clear last recording info when server is updated
                Recorder.Properties.Settings.Default.LastRecordingInfo = null;
                Recorder.Properties.Settings.Default.Save();
                Logger.LogSafe(EventDefinition.Recorder_LastRecordingInfoCleared, "Clearing last recording info due to a new server being set");

                UpdateFromServer();
            }

        }


        /// <summary>
        /// Restores the default server setting and shows it in the drop-down, hiding the server
        /// buttons. UpdateFromServer is not called here.
        /// </summary>
        void ButtonResetServer_Click(object sender, RoutedEventArgs e)
        {
            SystemSettings.Default.Reset();

            this.ServerComboBox.SelectedValue = SystemSettings.Default.Server;

            SetServerButtonsEnabled(false);
        }

        /// <summary>
        /// Uses reflection to reach the WebBrowser's private COM browser field and set its Silent
        /// property, which suppresses script-error dialogs. If the field or its value is missing
        /// the method returns quietly, and other errors are logged.
        /// </summary>
        private void HideScriptErrors()
        {
            try
            {
                FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
                if (fiComWebBrowser == null)
                    return;
                object objComWebBrowser = fiComWebBrowser.GetValue(ExternalBrowser);
                if (objComWebBrowser == null)
                    return;
                objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { true });
            }
            catch (Exception ex)
            {
                Logger.Log(EventDefinition.Recorder_HideScriptErrors_Exception, ex);
            }


        }

        /// <summary>
        /// Runs once per browser: it silences script errors after the first navigation and then
        /// unsubscribes itself.
        /// </summary>
        void ExternalBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            this.HideScriptErrors();
            this.ExternalBrowser.Navigated -= new NavigatedEventHandler(this.ExternalBrowser_Navigated);
        }

        /// <summary>
        /// Calls the page's getUserInfo script after each load. A non-empty result is split on
        /// newlines into an HTML-encoded username and a password, which are then submitted through
        /// the normal Verify path before the browser panel closes.
        /// </summary>
        void ExternalBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            try
            {
                string result = (sender as WebBrowser).InvokeScript("getUserInfo").ToString();
                // Pages without the script, or results with fewer than two lines, raise exceptions
                // that the empty catch swallows, so the browser simply stays open.
                if (result != "")
                {
                    string[] credentials = result.Split('\n');
                    this.m_userName.Text = WebUtility.HtmlDecode(credentials[0]);
                    this.m_password.Password = credentials[1];

                    this.VerifyButton_Click(null, null);
                    this.ShowExternalLogin(false, null, false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Switches between the embedded-browser panel and the normal login panel. Showing the
        /// browser happens only when no username is stored, and any failure shows an error box.
        /// </summary>
        void ShowExternalLogin(bool bShowExternal, string strProvider, bool hideScriptErrors)
        {
            try
            {
                if (bShowExternal)
                {
                    if (string.IsNullOrEmpty(Recorder.Properties.Settings.Default.UserName))
                    {
                        CreateNewWebBrowser();

                        this.ExternalLoginPanel.Visibility = System.Windows.Visibility.Visible;
                        this.LoginPanel.Visibility = System.Windows.Visibility.Collapsed;

                        string bounceLocation = SystemSettings.Default.Server;
                        // Sends the browser to the server's HTTPS login page for the chosen
                        // provider in relogin mode. The escaped external-login page is the return
                        // address, where getUserInfo is read on LoadCompleted.
                        string url = WebHelpers.GetFullServerUrl(Uri.UriSchemeHttps, bounceLocation, $"Pages/Auth/Login.aspx?instance={strProvider}&action=relogin&returnURL={Uri.EscapeDataString(m_externalLoginURL)}", null);

                        if (!string.IsNullOrWhiteSpace(Recorder.Properties.Settings.Default.EmbeddedBrowserUserAgentOverride)
                            && !Win32.SetUserAgentString(Recorder.Properties.Settings.Default.EmbeddedBrowserUserAgentOverride, out string errorMessage))
                        {
                            Logger.Log(EventDefinition.WindowsRecorder_UnableSetUserAgent, Recorder.Properties.Settings.Default.EmbeddedBrowserUserAgentOverride, errorMessage);
                        }

                        // Removing first and then adding only when asked keeps at most one
                        // Navigated subscription on the browser.
                        ExternalBrowser.Navigated -= ExternalBrowser_Navigated;
                        if (hideScriptErrors)
                        {
                            ExternalBrowser.Navigated += ExternalBrowser_Navigated;
                        }
                        ExternalBrowser.Navigate(new Uri(url));
                    }
                }
                else
                {
                    this.CleanupWebBrowser();

                    this.LoginPanel.Visibility = System.Windows.Visibility.Visible;
                    this.ExternalLoginPanel.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch
            {
                System.Windows.MessageBox.Show(Recorder.Properties.Resources.Login_ErrorStarting, Recorder.Properties.Resources.Login_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        void ExternalCancelButton_Click(object sender, RoutedEventArgs e)
        {
            ShowExternalLogin(false, null, false);
        }

        void ExternalLoginButton_Click(object sender, RoutedEventArgs e)
        {
            RecorderService.CourseCastMembershipProvider provider = ((Button)sender).DataContext as RecorderService.CourseCastMembershipProvider;
            this.ExternalLogin(provider, true);
        }

        /// <summary>
        /// Clears any AD prefix from the previous provider, then acts by provider kind. A bounce
        /// page opens the embedded browser, and Active Directory adds the domain prefix. Any other
        /// non-GoogleAuth provider only shows an informational box when showMessage is set, and a
        /// GoogleAuth provider without a bounce page does nothing.
        /// </summary>
        void ExternalLogin(RecorderService.CourseCastMembershipProvider provider, bool showMessage)
        {
            this.ClearADProviderPrepend();
            this.currentProvider = provider;
            if (!String.IsNullOrEmpty(provider.BouncePageURL))
            {
                // The BlockEmbeddedLoginPopups setting decides whether script errors are silenced
                // after navigation.
                this.ShowExternalLogin(true, provider.Name, Recorder.Properties.Settings.Default.BlockEmbeddedLoginPopups);
            }
            else if (provider.ProviderType == RecorderService.MembershipProviderType.ActiveDirectory)
            {
                this.SetADProviderPrepend();
            }
            else if (provider.ProviderType != RecorderService.MembershipProviderType.GoogleAuth)
            {
                if (showMessage)
                {
                    System.Windows.MessageBox.Show(String.Format(Recorder.Properties.Resources.Login_BLTILoginInfo, provider.Description), Recorder.Properties.Resources.Login_BLTILoginTitle,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        /// <summary>
        /// Watches for sub-par performance of lightweight web calls and warns the user about it.
        /// </summary>
        /// <param name="duration">How long the operation took</param>
        private void CheckInitialAsyncWebCallTiming(TimeSpan duration)
        {
            Logger.Log(EventDefinition.RecorderLogin_InitialWebCallTiming, duration.TotalSeconds);
            // The warning appears only when the default proxy is enabled. For example, 12.5
            // seconds with EnableDefaultProxy on shows the proxy message, while 12.5 seconds with
            // it off is only logged.
            if (duration.TotalSeconds > 10 && Recorder.Properties.Settings.Default.EnableDefaultProxy)
            {
                Logger.Log(EventDefinition.Recorder_CheckInitialAsyncWebCallTiming_Warning, duration);

                System.Windows.MessageBox.Show(
                    Recorder.Properties.Resources.Login_ProxyWarningBody,
                    Recorder.Properties.Resources.Login_ProxyWarningTitle,
                    MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Rebuilds the service client for the saved server and fires two asynchronous queries:
        /// providers and browser compatibility. It runs under a lock on this instance, which
        /// GetAllProvidersCompleted also takes, and its errors are swallowed.
        /// </summary>
        private void UpdateFromServer()
        {
            try
            {
                lock (this)
                {
                    // Clearing the provider list first means SetDefaultProvider cannot act on
                    // providers from the previous server while the new query is pending.
                    this.allProviders = null;
                    this.ShowExternalLogin(false, null, false);

                    // The old client is disposed, and its late completions are filtered out by the
                    // sender check in GetAllProvidersCompleted.
                    LanguageHelpers.SafeDispose(ref m_serviceClient);

                    m_serviceClient = new Recorder.RecorderService.Recorder();
                    m_serviceClient.Proxy = LoginManager.GetProxy();
                    m_serviceClient.UserAgent = Constants.TalmevelClientUserAgent;
                    m_serviceClient.GetAllProvidersCompleted += new RecorderService.GetAllProvidersCompletedEventHandler(this.GetAllProvidersCompleted);
                    m_serviceClient.GetBrowserWebCompatibilityCompleted += new RecorderService.GetBrowserWebCompatibilityCompletedEventHandler(this.GetBrowserWebCompatibilityCompleted);

                    ClearExternalProviderButtons();

                    if (!string.IsNullOrEmpty(SystemSettings.Default.Server))
                    {
                        m_serviceClient.Url = ServiceLocations.GetRecorderServiceLocationFromHostName(SystemSettings.Default.Server);

                        this.LoadingImage.Visibility = System.Windows.Visibility.Visible;
                        this.LoginPanel.Visibility = System.Windows.Visibility.Visible;

                        // This times only the synchronous start of the async call, such as proxy
                        // setup, not the full round trip.
                        DateTime before = DateTime.UtcNow;
                        m_serviceClient.GetAllProvidersAsync();
                        DateTime after = DateTime.UtcNow;
                        CheckInitialAsyncWebCallTiming(after - before);

                        m_serviceClient.GetBrowserWebCompatibilityAsync(SystemSettings.Default.Server);
                    }
                    else
                    {
                        this.LoadingImage.Visibility = System.Windows.Visibility.Hidden;
                        this.LoginPanel.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Detaches each provider button's Click handler before removing the buttons, then hides
        /// the external-providers area.
        /// </summary>
        private void ClearExternalProviderButtons()
        {
            if (ExternalButtonsHost.Children.Count > 0)
            {
                foreach (var child in ExternalButtonsHost.Children)
                {
                    Button button = child as Button;
                    if (button != null)
                    {
                        button.Click -= new RoutedEventHandler(this.ExternalLoginButton_Click);
                    }
                }

                ExternalButtonsHost.Children.Clear();
                this.ExternalProviders.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Handles the provider query. Results from a replaced client are dropped. Reading e.Result
        /// can throw, which is logged and leaves allProviders null, so no buttons appear.
        /// </summary>
        void GetAllProvidersCompleted(object sender, RecorderService.GetAllProvidersCompletedEventArgs e)
        {
            lock (this)
            {
                if (m_serviceClient == sender)
                {
                    this.LoadingImage.Visibility = System.Windows.Visibility.Collapsed;
                    this.LoginPanel.Visibility = System.Windows.Visibility.Visible;
                    this.ExternalProviders.Visibility = System.Windows.Visibility.Collapsed;

                    if (e.Error == null)
                    {
                        this.AddCurrentServerToCachedList();
                    }

                    // Cache the results locally
                    try
                    {
                        this.allProviders = new List<RecorderService.CourseCastMembershipProvider>(e.Result);
                    }
                    catch(Exception ex)
                    {
                        Logger.LogSafe(EventDefinition.Recorder_GetResultOfGetExternalProvidersException, ex);
                    }

                    if (this.allProviders != null)
                    {
                        // Buttons are built only when some provider is not GoogleAuth. GoogleAuth
                        // gets a button only alongside an AD provider. So [GoogleAuth, AD] gives
                        // two buttons, [GoogleAuth, other] gives one, and [GoogleAuth] alone gives
                        // none.
                        if (this.allProviders.Any(prov => prov.ProviderType != RecorderService.MembershipProviderType.GoogleAuth))
                        {
                            bool hasAD = this.allProviders.Any(prov => prov.ProviderType == RecorderService.MembershipProviderType.ActiveDirectory);
                            
                            foreach (RecorderService.CourseCastMembershipProvider provider in this.allProviders)
                            {
                                if (provider.ProviderType != RecorderService.MembershipProviderType.GoogleAuth || hasAD)
                                {
                                    Button button = new Button();
                                    button.Click += new RoutedEventHandler(this.ExternalLoginButton_Click);
                                    button.Content = string.Format(Recorder.Properties.Resources.Login_LoginWith, provider.Description);
                                    button.DataContext = provider;
                                    button.HorizontalAlignment = HorizontalAlignment.Stretch;
                                    button.HorizontalContentAlignment = HorizontalAlignment.Center;
                                    button.VerticalContentAlignment = VerticalAlignment.Center;
                                    button.Style = System.Windows.Application.Current.FindResource("NewButtonStyle") as Style;

                                    // Every button after the first gets a 6-unit top margin to
                                    // space the stack.
                                    if (ExternalButtonsHost.Children.Count > 0)
                                    {
                                        button.Margin = new Thickness(0, 6, 0, 0);
                                    }

                                    this.ExternalButtonsHost.Children.Add(button);
                                }
                            }

                            this.ExternalProviders.Visibility = System.Windows.Visibility.Visible;
                            this.SetDefaultProvider();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the server's requested browser emulation mode to the per-user registry. A
        /// requested 0 falls back to the highest installed IE version times 1000, so IE 11 gives
        /// 11000. It stays 0 only when no version is found, and then the value is deleted.
        /// </summary>
        void GetBrowserWebCompatibilityCompleted(object sender, RecorderService.GetBrowserWebCompatibilityCompletedEventArgs e)
        {
            try
            {
                if (e.Error == null)
                {
                    int desiredIEVersion = e.Result;

                    if (desiredIEVersion == 0) // If the server target is 0 (disabled)
                    {
                        int userIEVersion = Talmevel.Installer.RecorderInstaller.GetHighestIEVersion();

                        if (userIEVersion != 0)
                        {
                            desiredIEVersion = userIEVersion * 1000;
                        }
                    }

                    int? oldIEVersion = null;
                    using (RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default))
                    {
                        using (RegistryKey browserEmulationKey = regBase.OpenSubKey(BrowserEmulationRegistryKeyPath))
                        {
                            if (browserEmulationKey != null)
                            {
                                // An existing key without the value reads as 0, so a desired 0
                                // causes no write.
                                oldIEVersion = Convert.ToInt32(browserEmulationKey.GetValue(App.ApplicationName, 0));
                            }
                        }

                        if (!oldIEVersion.HasValue || oldIEVersion.Value != desiredIEVersion)
                        {
                            // An existing key is opened for writing; otherwise the key path is
                            // created.
                            using (RegistryKey browserEmulationKey = 
                                oldIEVersion.HasValue 
                                ? regBase.OpenSubKey(BrowserEmulationRegistryKeyPath, true) 
                                : regBase.CreateSubKey(BrowserEmulationRegistryKeyPath))
                            {
                                if (desiredIEVersion != 0)
                                {
                                    browserEmulationKey.SetValue(App.ApplicationName, desiredIEVersion, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    browserEmulationKey.DeleteValue(App.ApplicationName);
                                }
                            }

                            // True only if a browser already existed when the registry changed;
                            // the next CreateNewWebBrowser shows the warning.
                            this.isBrowserCompatibilityChangedAfterInitialization = this.ExternalBrowser != null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogSafe(EventDefinition.RecorderFailedToSetBrowserEmulation, e.UserState as string, ex);
            }
        }

        /// <summary>
        /// Auto-starts the first GoogleAuth provider through ExternalLogin without an info box.
        /// </summary>
        private void SetDefaultProvider()
        {
            // Auto-start if a default provider exists
            // Only if we don't already have a current login session
            // We don't want to auto-start AD credentials though since users may want different credentials
            if (this.allProviders != null && App.Instance.LoginManager.LoginStatus != LoginStatus.LoggedIn)
            {
                RecorderService.CourseCastMembershipProvider defaultProvider = this.allProviders.FirstOrDefault(p => p.ProviderType == RecorderService.MembershipProviderType.GoogleAuth);

                if (defaultProvider != null)
                {
                    this.ExternalLogin(defaultProvider, false);
                }
            }
        }

        #region helper functions

        private string StripUriScheme(string input)
        {
            string result = input;

            if (input.StartsWith(Login.http))
            {
                result = input.Substring(Login.http.Length);
            }
            else if (result.StartsWith(Login.https))
            {
                result = input.Substring(Login.https.Length);
            }

            return result;
        }

        /// <summary>
        /// Stores the saved server in lowercase in both the drop-down and the persisted cache. The
        /// drop-down collection is replaced with a sorted copy so the binding refreshes; the
        /// settings are saved only when the cache actually grows.
        /// </summary>
        private void AddCurrentServerToCachedList()
        {
            string serverText = SystemSettings.Default.Server;

            if(!String.IsNullOrEmpty(serverText))
            {
                serverText = serverText.ToLowerInvariant();

                // Update list for dropdown
                if (!this.Servers.Contains(serverText))
                {
                    this.Servers.Add(serverText);
                    this.Servers = new ObservableCollection<string>(this.Servers.OrderBy(s => s));
                }

                // Update cached server values
                if (Recorder.Properties.Settings.Default.Servers == null)
                {
                    Recorder.Properties.Settings.Default.Servers = new StringCollection();
                }

                if (!Recorder.Properties.Settings.Default.Servers.Contains(serverText))
                {
                    Recorder.Properties.Settings.Default.Servers.Add(serverText);
                    Recorder.Properties.Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// Shows the server buttons only for a non-empty value that differs from the saved server
        /// ignoring case. For example, "Host" against saved "host" keeps them hidden.
        /// </summary>
        private void UpdateSetServerButtons(string newServer)
        {
            string oldServer = SystemSettings.Default.Server;

            bool enableServerUpdateButtons
                = !string.IsNullOrEmpty(newServer)
                  && !string.Equals(newServer, oldServer, StringComparison.InvariantCultureIgnoreCase);
            SetServerButtonsEnabled(enableServerUpdateButtons);
        }

        #endregion // helper functions

        private void FirePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void ServerComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.UpdateSetServerButtons(this.ServerComboBox.SelectedValue as string);
        }

        /// <summary>
        /// Normalizes the typed server by stripping its scheme when focus leaves.
        /// </summary>
        private void ServerComboBox_LostFocus(object sender, RoutedEventArgs e)
        {
            string server = StripUriScheme(this.ServerComboBox.Text);
            this.ServerComboBox.Text = server;
            this.UpdateSetServerButtons(server);
        }

        /// <summary>
        /// Registered on the whole control with handled events included, so only input from inside
        /// the combo box is accepted here.
        /// </summary>
        private void ServerComboBox_TextInput(object sender, TextCompositionEventArgs e)
        {
            FrameworkElement element = e.OriginalSource as FrameworkElement;

            // Verifying that the input is coming from our comboBox, not from the children.
            if (element != null && element.IsDescendantOf(this.ServerComboBox))
            {
                this.UpdateSetServerButtons(this.ServerComboBox.Text);
            }
        }

        /// <summary>
        /// Starts a new instance through the WinForms restart helper, then shuts down this WPF
        /// application.
        /// </summary>
        private void OnRestartButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Forms.Application.Restart();
            System.Windows.Application.Current.Shutdown();
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            (System.Windows.Application.Current.MainWindow as MainWindow).ShowBrowserLogin();
        }

        #region Browser cookies

        /// <summary>
        /// WinINet interop used before each embedded-browser session.
        /// </summary>
        private static class NativeMethods
        {
            private const int INTERNET_OPTION_SUPPRESS_BEHAVIOR = 81;
            private const int INTERNET_SUPPRESS_COOKIE_PERSIST = 3;

            [System.Runtime.InteropServices.DllImport(
               "wininet.dll",
               CharSet = System.Runtime.InteropServices.CharSet.Auto,
               SetLastError = true)]
            private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int dwBufferLength);

            /// <summary>
            /// Writes the int option value into a 4-byte unmanaged buffer, passes it to
            /// InternetSetOption with a null handle so it applies to the whole process, and frees
            /// the buffer. The call's return value is not checked.
            /// </summary>
            public static void SuppressCookiePersistence()
            {
                IntPtr optionPtr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)));
                System.Runtime.InteropServices.Marshal.StructureToPtr(INTERNET_SUPPRESS_COOKIE_PERSIST, optionPtr, true);
                InternetSetOption(IntPtr.Zero, INTERNET_OPTION_SUPPRESS_BEHAVIOR, optionPtr, 4);
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(optionPtr);
            }
        }

        #endregion // Browser cookies
    } // partial class
} // namespace Talmevel.Recorder
