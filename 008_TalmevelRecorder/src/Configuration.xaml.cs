using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

using Talmevel.Recorder.Properties;
using Talmevel.VideoWatchFolder.Properties;

namespace Talmevel.Recorder
{ 
    /// <summary>
    /// Interaction logic for Configuration.xaml
    /// </summary>
    public partial class Configuration : UserControl
    {
        #region registry key

        /// <summary>
        /// office's registry key. Skype's settings are stored under this key
        /// </summary>
        private const string officeRegKey = @"SOFTWARE\Microsoft\Office\";

        /// <summary>
        /// Skype's registry key. Skype's settings are stored under this key
        /// </summary>
        private const string lyncRegKey = "Lync";

        /// <summary>
        /// GoToMeeting's registry key. GoToMeeting's setting are stored under this key
        /// </summary>
        private const string gotomeetingRegKey = @"SOFTWARE\LogMeInInc\GoToMeeting";

        /// <summary>
        /// GoToMeeting's registry value. recording folder key
        /// </summary>
        private const string gotomeetingRegValue = "RecordingPath";

        /// <summary>
        /// Recording folder's registry key. Recording folder key is stored under this key
        /// </summary>
        private const string recordingRegKey = "Recording";

        /// <summary>
        /// Recording folder key name.
        /// path value is stored under this key
        /// </summary>
        private const string recordingRegKeyValue = "RecordingRootDirectory";       
        #endregion

        /// <summary>
        /// store radio buttons of the resolutions
        /// </summary>
        private List<RadioButton> m_resButtons;

        public Guid UCSUploadFolderId
        {
            get { return (Guid) GetValue(UCSUploadFolderIdProperty); }
            set { SetValue(UCSUploadFolderIdProperty, value); }
        }

        public static readonly DependencyProperty UCSUploadFolderIdProperty =
            DependencyProperty.Register(
                "UCSUploadFolderId",
                typeof (Guid),
                typeof (Configuration),
                new PropertyMetadata((s,e) =>
                {
                    // This runs on every change of the property. Comparing against the stored
                    // setting keeps a write-back of the value already saved (as
                    // Configuration_Loaded does) from marking the machine-wide settings dirty.
                    var c = (Configuration) s;

                    if (c.UCSUploadFolderId != SystemSettings.Default.UCSUploadFolderId)
                    {
                        SystemSettings.Default.UCSUploadFolderId = c.UCSUploadFolderId;
                        c.SystemSettingsDirty = true;
                        c.UpdateMeetingServiceUploadsEnabled();
                    }
                })
            );

        public string UCSUploadFolderName
        {
            get { return (string) GetValue(UCSUploadFolderNameProperty); }
            set { SetValue(UCSUploadFolderNameProperty, value); }
        }

        public static readonly DependencyProperty UCSUploadFolderNameProperty =
            DependencyProperty.Register(
                "UCSUploadFolderName",
                typeof (string),
                typeof (Configuration),
                new PropertyMetadata((s,e) =>
                {
                    var c = (Configuration) s;

                    // Same rule as the folder id: only a name that differs from the stored one is
                    // copied and marks the settings dirty.
                    if (c.UCSUploadFolderName != SystemSettings.Default.UCSUploadFolderName)
                    {
                        SystemSettings.Default.UCSUploadFolderName = c.UCSUploadFolderName;
                        c.SystemSettingsDirty = true;
                    }
                })
            );

        private Guid m_userId;

        private bool m_bSystemSettingsDirty;             // flag to indicate the machine wide settings have been changed
        private bool m_bNormalSettingsDirty;             // flag to indicate the normal per user settings have been changed
        private bool m_bNonElevateSystemSettingsDirty = false;      // flag to indicate the non-elevate system settings have been changed

        /// <summary>
        /// Sets and gets the flag indicating the machine wide settings have been changed.
        /// </summary>
        public bool SystemSettingsDirty
        { 
            get
            {
                return m_bSystemSettingsDirty;
            }

            set
            {
                if (this.IsLoaded)
                {
                    // Dirty flags change only after the control has loaded. Before that, any
                    // assignment is dropped, so the property callbacks and bindings that fire
                    // during construction and loading cannot enable Save or Apply.
                    m_bSystemSettingsDirty = value && this.IsLoaded;
                    UpdateSettingsDirty();
                }
            }
        }
        /// <summary>
        /// Sets and gets the flag indicating the normal per user settings have been changed.
        /// These are the only settings that can be modified by unprivileged processes.
        /// </summary>
        public bool NormalSettingsDirty
        {
            get
            {
                return m_bNormalSettingsDirty;
            }

            set
            {
                if (this.IsLoaded)
                {
                    m_bNormalSettingsDirty = value && this.IsLoaded;
                    UpdateSettingsDirty();
                }
            }
        }

        /// <summary>
        /// Sets and gets the flag indicating the non-elevate system (per user) settings have been changed.
        /// </summary>
        public bool NonElevateSystemSettingsDirty
        {
            get
            {
                return m_bNonElevateSystemSettingsDirty;
            }
            set
            {
                if (this.IsLoaded)
                {
                    m_bNonElevateSystemSettingsDirty = value && this.IsLoaded;
                    UpdateSettingsDirty();
                }
            }
        }

        public Visibility SystemSettingVisibility { get; private set; }

        /// <summary>
        /// Updates the state of the controls and their content to reflect
        /// any changes to settings.
        /// </summary>
        private void UpdateSettingsDirty()
        {
            // This must match the button the constructor leaves visible: Save when the recorder is
            // installed, Apply otherwise.
            Button button = Common.IsRecorderInstalled() ? this.m_saveButton : this.m_applyButton;
            // A button is enabled only when something is dirty and the recording folder is valid.
            // It also becomes the default button, so Enter triggers it. In every other case it is
            // disabled and loses default status.
            if (this.SystemSettingsDirty || this.NormalSettingsDirty || this.NonElevateSystemSettingsDirty)
            {              
                // Validate what settings we can
                bool bSettingsValid = CheckElevatedSettings();
                if(bSettingsValid)
                {              
                    button.IsEnabled = true;
                    button.IsDefault = true;
                    return;
                }
            }

            button.IsEnabled = false;
            button.IsDefault = false;
        }

        /// <summary>
        /// Constructs a new configuration window for User/Administrator configuration
        /// </summary>
        public Configuration()
        {
            try
            {
                // This is set before InitializeComponent because the property raises no change
                // notification. The Visibility bindings read it only once, when the XAML is built.
                this.SystemSettingVisibility = Common.IsRecorderInstalled() ? Visibility.Visible : Visibility.Collapsed;
                // The XAML binds SystemSettingVisibility against this control, so the data context
                // must be the control itself.
                this.DataContext = this;

                InitializeComponent();

                // Choose to hide one of the buttons if this recorder is installed
                // NOTE: The buttons were originally for different functionality and are similar enough that we should rename the methods, but this is cleaner than editing the XAML and bindings (and possibly some C#).
                if (Common.IsRecorderInstalled())
                {
                    m_applyButton.Visibility = Visibility.Hidden;
                    m_saveButton.Visibility = Visibility.Visible;
                }
                else
                {
                    m_applyButton.Visibility = Visibility.Visible;
                    m_saveButton.Visibility = Visibility.Hidden;
                }

                m_dataDir.Text = Common.GetRecordingFolder();

                Loaded += new RoutedEventHandler(Configuration_Loaded);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// End of Constructor Configuration
        /// </summary>

        /// <summary>
        /// Event handler that is called after the window is loaded
        /// </summary>
        /// <param name="sender">The item sending the events</param>
        /// <param name="e">The parameters to the event</param>
        void Configuration_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadSettings();
                CheckElevatedSettings();

                if (Common.IsRecorderInstalled())
                {
                    // m_userId starts as Guid.Empty, so the first load, or a change of signed-in
                    // user, clears the folder tree. Folders from a previous session are not shown
                    // to another user.
                    if(m_userId != App.Instance.LoginManager.UserID)
                    {
                        this.FolderPicker.TreeView.ClearItems();
                        m_userId = App.Instance.LoginManager.UserID;
                    }

                    // A stored upload folder wins. Otherwise the sandbox folder is used, then the
                    // default folder. The fallback choice is saved at once so it persists even if
                    // the panel is cancelled.
                    if(SystemSettings.Default.UCSUploadFolderId != Guid.Empty)
                    {
                        UCSUploadFolderId = SystemSettings.Default.UCSUploadFolderId;
                        UCSUploadFolderName = SystemSettings.Default.UCSUploadFolderName;
                        UpdateMeetingServiceUploadsEnabled();
                    }
                    else
                    {
                        if(App.Instance.LoginManager.SandboxFolderId != Guid.Empty)
                        {
                            UCSUploadFolderId = App.Instance.LoginManager.SandboxFolderId;
                            UCSUploadFolderName = App.Instance.LoginManager.SandboxFolderName;
                        }
                        else
                        {
                            // No sandbox (should only be old servers)
                            UCSUploadFolderId = App.Instance.LoginManager.DefaultFolderId;
                            UCSUploadFolderName = App.Instance.LoginManager.DefaultFolderName;
                        }

                        // Default upload folder are different on the server and in our installer. Save off the folder selection
                        UpdateMeetingServiceUploadsEnabled();

                        SystemSettings.Default.Save();
                    }
                }

                // explicitly set these flags to be False to avoid
                // Save buttons are enabled when the configuration window is openned.
                NormalSettingsDirty = false;
                SystemSettingsDirty = false;
                NonElevateSystemSettingsDirty = false;
            }
            catch (Exception)
            {
            }
        }

        private void UpdateMeetingServiceUploadsEnabled()
        {
            // If we don't have a folder, then disable other services
            if(UCSUploadFolderId == Guid.Empty)
            {
                SystemSettings.Default.SkypeWatchFolderEnabled = false;
                SystemSettings.Default.GoToMeetingWatchFolderEnabled = false;
                m_skypeEnabled.IsEnabled = false;
                m_gotomeetingEnabled.IsEnabled = false;
            }
            else
            {
                m_skypeEnabled.IsEnabled = true;
                m_gotomeetingEnabled.IsEnabled = true;
            }
        }

        /// <summary>
        /// Event handler for the Choosing a directory button
        /// </summary>
        /// <param name="sender">The item sending the events</param>
        /// <param name="e">The parameters to the event</param>
        private void ChooseRecordingDir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string initialPath = Common.GetRecordingFolder();
                // An invalid current folder is not passed on, so the dialog opens at its own
                // default location.
                string validInitialPath = DiskManager.ValidateRecordingPath(initialPath) ? initialPath : null;
                string selectedPath = ShowFolderBrowser(validInitialPath);

                if (!String.IsNullOrEmpty(selectedPath))
                {
                    Common.SetRecordingFolder(selectedPath, true);
                    m_dataDir.Text = Common.GetRecordingFolder();
                }
                SystemSettingsDirty = true;
            }
            catch (Exception exception)
            {
                Talmevel.Log.Application.ApplicationLogger.LogSafe(Talmevel.Log.Application.EventDefinition.Configuration_ChooseRecordingDir_Exception, exception);
            }
        }

        /// <summary>
        /// This function shows folder browser model dialog
        /// </summary>
        /// <param name="initialPath">The initial path for the dialog to show</param>
        /// <returns>return the selected path.Empty string means user have not selected any directory</returns>
        private string ShowFolderBrowser(string initialPath)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            if (!String.IsNullOrEmpty(initialPath))
            {
                dialog.SelectedPath = initialPath;
            }

            // The browse tree is rooted at My Computer so any drive can be chosen.
            dialog.RootFolder = Environment.SpecialFolder.MyComputer;
            dialog.ShowDialog();

            return dialog.SelectedPath;
        }

        /// <summary>
        /// Check the validity of the settings
        /// </summary>
        /// <returns>true if the settings are valid</returns>
        private bool CheckElevatedSettings()
        {
            bool bSettingsAreValid = false;

            // Validate each setting; edit any changed or invalid settings so they display the current saved value

            // Validate the recording directory and display an error if it is invalid
            if (!DiskManager.ValidateRecordingPath(m_dataDir.Text))
            {
                m_SystemSettingsError.Content = Properties.Resources.Configuration_InvalidRecordingDirectory;
                bSettingsAreValid = false;
            }
            else
            {
                m_SystemSettingsError.Content = "";
                bSettingsAreValid = true;
            }

            // Return the validity of all settings
            return bSettingsAreValid;
        }

        /// <summary>
        /// Event handler for canceled command
        /// </summary>
        /// <param name="sender">The item sending the events</param>
        /// <param name="e">The parameters to the event</param>
        private void CancelChanges_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reload the settings for the User Configuration Panel of the Manager
                Configuration.ResetSettings();

                // Leave configuration panel of the Manager
                ((MainWindow)App.Instance.MainWindow).SetTab(ManagerTab.CreateRecording);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// End of Event Handler: CancelChanges_Click
        /// </summary>

        /// <summary>
        /// Utility function to reset settings back to saved values
        /// </summary>
        public static void ResetSettings()
        {
            Talmevel.Recorder.Properties.Settings.Default.Reload();
            Talmevel.Recorder.Properties.Common.Default.Reload();

            if (Common.IsRecorderInstalled())
            {
                // Machine-wide settings are reloaded only when the recorder is installed, matching
                // where they are shown and edited.
                SystemSettings.Default.Reload();
            }

        }

        /// <summary>
        /// End of Utility Function: ResetSettings
        /// </summary>

        /// <summary>
        /// Utility function to load settings from the defaults
        /// </summary>
        private void LoadSettings()
        {
            // The resolution buttons are collected here, so Resolution cannot be used before the
            // first load. Until then the getter falls into its catch and returns 0.
            this.m_resButtons = new List<RadioButton>(new RadioButton[] { resAuto, resNTSC, resPAL, res720, res1080 });

            this.Resolution = SystemSettings.Default.SmartCaptureTargetResolution;
        }

        /// <summary>
        /// End of Utility Function: LoadSettings
        /// </summary>

        /// <summary>
        /// Event handler for the Apply button
        /// </summary>
        /// <param name="sender">The item sending the events</param>
        /// <param name="e">The parameters to the event</param>
        private void ApplyChanges_Click(object sender, RoutedEventArgs e)
        {
            UpdateSettings(persistChangesToRegistry: false);
        }

        /// <summary>
        /// End of Event Handler: ApplyChanges_Click
        /// </summary>

        /// <summary>
        /// Event handler for the Save button
        /// </summary>
        /// <param name="sender">The item sending the events</param>
        /// <param name="e">The parameters to the event</param>
        private void SaveChanges_Click(object sender, RoutedEventArgs e)
        {
            UpdateSettings(persistChangesToRegistry: true);
        }

        /// <summary>
        /// End of Event Handler: SaveChanges_Click
        /// </summary>

        /// <summary>
        /// Utility function to update elevated settings.  
        /// </summary>
        /// <param name="persistChangesToRegistry">Controls whether we write system settings to the registry or just keep them in memory</param>
        private void UpdateSettings(bool persistChangesToRegistry)
        {
            try
            {
                // Check first any settings that a regular user can't save successfully.  
                // Note: No user should need to change these settings.
                if (this.SystemSettingsDirty)
                {
                    bool success = true;
                    // Apply skips this block, so changes stay in memory only. Success stays true,
                    // the flags are cleared and nothing is written.
                    if (persistChangesToRegistry)
                    {
                        // when meeting service is enabled, ucs service should be enabled too
                        if (m_skypeEnabled.IsChecked == true || m_gotomeetingEnabled.IsChecked == true)
                        {
                            SystemSettings.Default.UCSWatchFolderEnabled = true;
                        }

                        // An existing watch path is kept and only an empty one is looked up.
                        // Turning the service off clears the path to null, so the next enable
                        // looks it up again.
                        if (SystemSettings.Default.SkypeWatchFolderEnabled)
                        {
                            if (String.IsNullOrEmpty(SystemSettings.Default.SkypeWatchFolderPath))
                            {
                                SystemSettings.Default.SkypeWatchFolderPath = GetSkypeWatchFolder();
                            }
                        }
                        else
                        {
                            SystemSettings.Default.SkypeWatchFolderPath = null;
                        }

                        if (SystemSettings.Default.GoToMeetingWatchFolderEnabled)
                        {
                            if (String.IsNullOrEmpty(SystemSettings.Default.GoToMeetingWatchFolderPath))
                            {
                                SystemSettings.Default.GoToMeetingWatchFolderPath = GetGoToMeetingWatchFolder();
                            }
                        }
                        else
                        {
                            SystemSettings.Default.GoToMeetingWatchFolderPath = null;
                        }


                        // If unable to set system settings (probably triggers a UAC permission prompt request,
                        // return to User Configuration Panel of the Manager
                        if (!SystemSettings.Default.ElevateAndSave())
                        {
                            success = false;

                            m_SystemSettingsError.Content = Properties.Resources.Configuration_FailToSetSystemSettings;
                        }
                    }

                    if (success)
                    {
                        SystemSettingsDirty = false;

                        // Also remove this setting from the other system settings list
                        NonElevateSystemSettingsDirty = false;                                        
                        m_SystemSettingsError.Content = "";
                    }
                }
                else if (this.NonElevateSystemSettingsDirty)
                {
                    // A plain Save is tried first. ElevateAndSave is used only if that throws.
                    bool success = false;
                    try
                    {
                        // Check for the rare corporate case where we have full rights to HKLM and preferentially store these settings in the system scope.
                        SystemSettings.Default.Save();
                        success = true;
                    }
                    catch (Exception)
                    {
                        // If we can't access HKLM, we should use HKCU
                        // NOTE: Even though this seems like normal settings behavior, we use a different explicit property (rather than using the default Settings.cs) as we don't
                        // want to inadvertently override the HKLM setting with the HKCU setting when the user has the rights to save to both.
                        // As a result, the system settings properties in the registry that administrators/robots can manage won't be accidentally modified to user preferences.
                        success = SystemSettings.Default.ElevateAndSave();
                        if (!success)
                        {
                            m_SystemSettingsError.Content = Properties.Resources.Configuration_FailToSetSystemSettings;
                        }
                    }

                    if(success)
                    {
                        NonElevateSystemSettingsDirty = false;
                        m_SystemSettingsError.Content = "";
                    }
                }

                // save normal settings
                if (this.NormalSettingsDirty)
                {
                    SaveNormalSettings();
                }

                // return back to the user configuration interface, only when there are no settings changed
                if (!this.NormalSettingsDirty && !this.SystemSettingsDirty && !this.NonElevateSystemSettingsDirty)
                {
                    ((MainWindow)App.Instance.MainWindow).SetTab(ManagerTab.CreateRecording);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Utility function to save the normal settings.
        /// </summary>
        private void SaveNormalSettings()
        {
            // The first save made from this panel also clears the first-run flag.
            Talmevel.Recorder.Properties.Settings.Default.FirstTimeRunning = false;
            Talmevel.Recorder.Properties.Settings.Default.Save();
            Talmevel.Recorder.Properties.Common.Default.Save();
            NormalSettingsDirty = false;
        }

        /// <summary>
        /// Event handler for setting a user settings dirty flag
        /// to be true
        /// </summary>
        private void EnableSave_Click(object sender, RoutedEventArgs e)
        {
            NormalSettingsDirty = true;
        }

        /// <summary>
        /// Event handler for user name remember is changed from checked to unchecked
        /// </summary>
        private void UserNameRememberEnabled_Unchecked(object sender, RoutedEventArgs e)
        {
            Talmevel.Recorder.Properties.Settings.Default.UserNameRemembered = false;
        }

        /// <summary>
        /// Event handler for setting a system settings dirty flag
        /// to be true when it is changed
        /// </summary>
        private void SystemSettingsChanged_Click(object sender, RoutedEventArgs e)
        {
            SystemSettingsDirty = true;
        }

        /// <summary>
        /// Event handler for setting second dirty flag for system setting
        /// to be true when it is changed
        /// </summary>
        private void NonElevateSystemSettingsChanged_Click(object sender, RoutedEventArgs e)
        {
            NonElevateSystemSettingsDirty = true;
        }

        /// <summary>
        /// Event handler for resolution option changing; stores the changed option.
        /// </summary>
        private void m_smartResolutionEnabled_Click(object sender, RoutedEventArgs e)
        {
            SystemSettingsDirty = true;
            // The chosen value is written straight into the in-memory settings. It is persisted
            // only by Save, and Cancel reloads it away.
            SystemSettings.Default.SmartCaptureTargetResolution = this.Resolution;
        }

        /// <summary>
        /// Get - Selected smart capture desired resolution.
        /// Set - Sets the smart capture desired resolution; applies the value corresponding to the desired resolution.
        /// </summary>
        private int Resolution
        {
            // Each button's DataContext holds its target line count as text: "0" for Automatic,
            // then 480, 576, 720 and 1080. The first checked button wins. If none is checked, 0
            // (Automatic) is returned.
            get
            {
                try
                {
                    foreach (RadioButton resInput in m_resButtons)
                    {
                        if (resInput.IsChecked.Value)
                            return Convert.ToInt32(resInput.DataContext);
                    }
                }
                catch
                {
                    // Do nothing; we failed to get the value, perhaps due to XAML faults.  Return auto by default.
                }

                return 0;
            }

            set
            {
                try
                {
                    // Every button whose value matches is checked. With a value matching none,
                    // such as 600, nothing changes and the previous choice stays.
                    foreach (RadioButton resInput in m_resButtons)
                    {
                        if (Convert.ToInt32(resInput.DataContext) == value)
                            resInput.IsChecked = true;
                    }
                }
                catch
                {
                    // Do nothing.
                    // We failed to set the value correctly.  Reset to the Auto setting if possible.
                    this.resAuto.IsChecked = true;
                }
            }
        }

        #region frame rate
        private void OverrideFrameTimesEnabled_Click(object sender, RoutedEventArgs e)
        {
            // The sender identifies the chosen option. The value lands in the in-memory Common
            // settings until Save.
            if (sender == this.OverrideAutomatic)
                Talmevel.Recorder.Properties.Common.Default.OverrideFrameTimes = OverrideFrameTimesOption.Automatic;
            else if (sender == this.OverrideOn)
                Talmevel.Recorder.Properties.Common.Default.OverrideFrameTimes = OverrideFrameTimesOption.On;
            else if (sender == this.OverrideOff)
                Talmevel.Recorder.Properties.Common.Default.OverrideFrameTimes = OverrideFrameTimesOption.Off;

            this.NormalSettingsDirty = true;
        }

        private void OverrideFrameTimes_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing first keeps a stale check from surviving when the panel loads again with a
            // different stored value.
            RadioButton rb = (RadioButton)sender;

            //Set a default // Not sure why this is set to default
            rb.IsChecked = false;

            //Check for which radio button to select
            if (sender == this.OverrideAutomatic)
            {
                if (Talmevel.Recorder.Properties.Common.Default.OverrideFrameTimes == OverrideFrameTimesOption.Automatic)
                    rb.IsChecked = true;
            }
            else if (sender == this.OverrideOn)
            {
                if (Talmevel.Recorder.Properties.Common.Default.OverrideFrameTimes == OverrideFrameTimesOption.On)
                    rb.IsChecked = true;
            }
            else if (sender == this.OverrideOff)
            {
                if (Talmevel.Recorder.Properties.Common.Default.OverrideFrameTimes == OverrideFrameTimesOption.Off)
                    rb.IsChecked = true;
            }
        }
        #endregion

        private void GenerateSlideImages_Click(object sender, RoutedEventArgs e)
        {
            if (sender == this.GenerateSlidesImagesAutomatic)
            {
                // Two flags encode three choices. Automatic is (false, true), On is (true, true)
                // and Off is (false, false).
                Talmevel.Recorder.Properties.Common.Default.GenerateSlides = false;
                Talmevel.Recorder.Properties.Common.Default.PPTAllowCaptureEventContentOnClient = true;
            }
            else if (sender == this.GenerateSlidesImagesOn)
            {
                Talmevel.Recorder.Properties.Common.Default.GenerateSlides = true;
                Talmevel.Recorder.Properties.Common.Default.PPTAllowCaptureEventContentOnClient = true;
            }
            else if (sender == this.GenerateSlidesImagesOff)
            {
                Talmevel.Recorder.Properties.Common.Default.GenerateSlides = false;
                Talmevel.Recorder.Properties.Common.Default.PPTAllowCaptureEventContentOnClient = false;
            }

            this.NormalSettingsDirty = true;
        }

        private void GenerateSlideImages_Loaded(object sender, RoutedEventArgs e)
        {
            RadioButton rb = (RadioButton)sender;

            //Set a default // Not sure why this is set to default
            rb.IsChecked = false;

            //Check for which radio button to select
            if (sender == this.GenerateSlidesImagesAutomatic)
            {
                // Each button is cleared first and then checked only if the stored flags match its
                // state. Any state with the capture flag false shows as Off, even when
                // GenerateSlides is true. The state (true, false) therefore also shows as Off.
                if (!Talmevel.Recorder.Properties.Common.Default.GenerateSlides &&
                     Talmevel.Recorder.Properties.Common.Default.PPTAllowCaptureEventContentOnClient)
                    rb.IsChecked = true;
            }
            else if (sender == this.GenerateSlidesImagesOn)
            {
                if (Talmevel.Recorder.Properties.Common.Default.GenerateSlides &&
                     Talmevel.Recorder.Properties.Common.Default.PPTAllowCaptureEventContentOnClient)
                    rb.IsChecked = true;
            }
            else if (sender == this.GenerateSlidesImagesOff)
            {
                if (!Talmevel.Recorder.Properties.Common.Default.PPTAllowCaptureEventContentOnClient)
                    rb.IsChecked = true;
            }
        }

        private string GetSkypeWatchFolder()
        {
            string folder = GetSkypeFolderFromRegistry();
            if (string.IsNullOrEmpty(folder))
            {
                // With no registry value, the default path from the watch folder settings is used
                // after environment variables such as %USERPROFILE% are expanded.
                folder = Environment.ExpandEnvironmentVariables(Talmevel.VideoWatchFolder.Properties.Settings.Default.SkypeWatchFolderDefault);
            }

            return folder;
        }

        /// <summary>
        /// GetGoToMeetingWatchFolder tries to take the recording folder value of the GoToMeeting from registry,
        /// if it failed, uses the default folder, %USERPROFILE%\Documents\GoToMeeting Recordings, as its return value.
        /// </summary>
        /// <returns></returns>
        private string GetGoToMeetingWatchFolder()
        {
            string folder = GetGoToMeetingFolderFromRegistry();
            if (string.IsNullOrEmpty(folder))
            {
                // Same fallback as above: an expanded default path is used when the registry gives
                // nothing.
                folder = Environment.ExpandEnvironmentVariables(Talmevel.VideoWatchFolder.Properties.Settings.Default.GoToMeetingWatchFolderDefault);
            }

            return folder;
        }

        private string GetSkypeFolderFromRegistry()
        {
            string skypeMonitoringPath = null;
            try
            {
                // try to take skype folder from the location
                // HKCU\Software\Microsoft\Office\<version>\Lync\Recording\RecordingRootDirectory
                using (RegistryKey officeRootKey = Registry.CurrentUser.OpenSubKey(officeRegKey))
                {
                    if (officeRootKey != null)
                    {
                        foreach (string keyPath in GetAllKeyPathsByName(officeRootKey, lyncRegKey))
                        {
                            // rk.Name is the full path including the hive, for example
                            // "HKEY_CURRENT_USER\SOFTWARE\Microsoft\Office\16.0\Lync". Cutting the
                            // root key's name plus one backslash leaves "16.0\Lync", and
                            // "Recording" is then appended. The first key, in enumeration order,
                            // that holds a non-empty value wins.
                            string keyName = string.Format(@"{0}\{1}", keyPath.Substring(officeRootKey.Name.Length + 1), recordingRegKey);
                            string value = GetStringValueFromRegistry(
                                officeRootKey, 
                                keyName, 
                                recordingRegKeyValue);

                            if (!string.IsNullOrEmpty(value))
                            {
                                // found a monitoring folder value, return it
                                skypeMonitoringPath = value;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Registry errors are logged and swallowed. The caller sees null and falls back to
                // the default folder.
                Talmevel.Log.Application.ApplicationLogger.LogSafe(Talmevel.Log.Application.EventDefinition.Configuration_GetSkypeFolderFromRegistry, e);
            }

            return skypeMonitoringPath;
        }

        string GetGoToMeetingFolderFromRegistry()
        {
            string monitoringPath = null;

            try
            {
                // try to take GoToMeeting folder from the location
                // HKCU\Software\LogMeInInc\GoToMeeting\RecordingPath (added with GoToMeeting 6.9)
                using (RegistryKey gotomeetingRootKey = Registry.CurrentUser.OpenSubKey(gotomeetingRegKey))
                {
                    if (gotomeetingRootKey != null)
                        monitoringPath = gotomeetingRootKey.GetValue(gotomeetingRegValue) as string;
                }
            }
            catch (Exception e)
            {
                Talmevel.Log.Application.ApplicationLogger.LogSafe(Talmevel.Log.Application.EventDefinition.Configuration_GetGoToMeetingFolderFromRegistry, e);
            }


            return monitoringPath;
        }

        /// <summary>
        /// GetStringValueFromRegistry gets a string value from registry.
        /// </summary>
        /// <param name="registryKey">a root key</param>
        /// <param name="subKeyName">a full path under root key</param>
        /// <param name="targetValueName">a name of a value in the subkey</param>
        /// <returns>string value or null</returns>
        private string GetStringValueFromRegistry(RegistryKey registryKey, string subKeyName, string targetValueName)
        {
            string stringValue = null;
            using (RegistryKey subrk = registryKey.OpenSubKey(subKeyName))
            {
                if (subrk != null)
                {
                    // check all value name under subkey to see if there are ones starts with targetValueName.
                    // if found, break the loop
                    foreach (string valueName in subrk.GetValueNames())
                    {
                        // This is a prefix match, so a value named RecordingRootDirectory plus any
                        // suffix also counts. Values that are not strings, or are empty, are
                        // skipped.
                        if (valueName.StartsWith(targetValueName))
                        {
                            string value = subrk.GetValue(valueName) as string;
                            if (!string.IsNullOrEmpty(value))
                            {
                                stringValue = value;
                                break;
                            }
                        }
                    }
                }
            }

            return stringValue;
        }

        /// <summary>
        /// GetAllKeyPathsByName gets full paths to all the subkies with the same name under a given registry key recursively
        /// </summary>
        /// <param name="registryKey">a registry key includes subkeies to search the name</param>
        /// <param name="name">name of subkey to look for</param>
        /// <returns>List of full paths</returns>
        private List<string> GetAllKeyPathsByName(RegistryKey registryKey, string name)
        {
            List<string> keyPathList = new List<string>();

            // The search goes depth-first over every subkey. It does not descend into a key whose
            // name matches, so a match nested inside another match is not reported.
            foreach (string subKeyName in registryKey.GetSubKeyNames())
            {
                using (RegistryKey rk = registryKey.OpenSubKey(subKeyName))
                {
                    if (rk != null)
                    {
                        // if the subkey name is matched, add the full registry path to the list
                        // if not, look for all subkeies under it
                        if (subKeyName == name)
                        {
                            keyPathList.Add(rk.Name);
                        }
                        else
                        {
                            keyPathList.AddRange(GetAllKeyPathsByName(rk, name));
                        }
                    }
                }
            }

            return keyPathList;
        }
    }
}
