

/*
 * Drives the recording setup and in-progress screen. It is a WPF user control that owns one
 * CurrentRecording, copies that recording's devices, state and broadcast settings into dependency
 * properties the XAML binds to, and turns the recording's warning and failure events into dialogs
 * run on the UI thread. The CurrentRecording setter attaches and detaches all of those recording
 * events, so replacing the recording or setting it to null (Dispose does the latter) rewires them
 * in one place. Loaded logs in, registers hot keys and calls Activate, which fills the device
 * lists and activates the backend. The Record command passes through StartStopRecording and
 * CheckIfWeCanRecord to StartRecording, which updates the UI and hands device, local and server
 * start-up to a background delegate; RecordingState changes and RecordingCompleted bring the
 * result back, and the post-recording dialog resets and reactivates for the next recording.
 */
using Microsoft.Deployment.WindowsInstaller;

using Talmevel.Log.Application;
using Talmevel.Media;
using Talmevel.Recorder;
using Talmevel.Recorder.Properties;
using Talmevel.RecorderShared;
using Talmevel.RecorderShared.Notifications;
using Talmevel.Server.Services;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using IDataObject = System.Windows.IDataObject;
using Screen = System.Windows.Forms.Screen;
using UserControl = System.Windows.Controls.UserControl;
using Size = System.Windows.Size;
using DataFormats = System.Windows.DataFormats;
using Resolution = Talmevel.Data.Resolution;
using Talmevel.Shared;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Interaction logic for Recording.xaml
    /// </summary>
    public partial class Recording : UserControl, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        #region CurrentRecording Property

        /// <summary>
        /// Gets/sets the recording object that stores all recording state
        /// </summary>
        public CurrentRecording CurrentRecording {
            get {
                return m_currentRecording;
            }
            // Replacing the recording detaches every handler from the old object before attaching
            // the same set to the new one, so a replaced or disposed recording can no longer call
            // into this control. The two lists must stay in step whenever an event is added.
            // Assigning the instance already held does nothing, and null is accepted, which leaves
            // nothing attached.
            set {
                if (value != m_currentRecording) {
                    // Remove event handlers from the old recording object
                    if (m_currentRecording != null) {
                        // RecordingInfo handlers are moved separately because the recording can
                        // swap its RecordingInfo later; CurrentRecording_PropertyChanging and
                        // CurrentRecording_PropertyChanged move them when that happens.
                        if (m_currentRecording.RecordingInfo != null) {
                            (m_currentRecording.RecordingInfo as RecordingInfo).PropertyChanged -= RecordingInfo_PropertyChanged;
                            (m_currentRecording.RecordingInfo as RecordingInfo).PropertyChanging -= RecordingInfo_PropertyChanging;
                        }
                        m_currentRecording.PropertyChanged -= CurrentRecording_PropertyChanged;
                        m_currentRecording.PropertyChanging -= CurrentRecording_PropertyChanging;
                        m_currentRecording.ActiveDevices.CollectionChanged -= ActiveDevices_CollectionChanged;
                        m_currentRecording.PrimaryVideoDeviceChanged -= OnPrimaryDeviceChanged;
                        m_currentRecording.PrimaryAudioDeviceChanged -= OnPrimaryDeviceChanged;
                        m_currentRecording.DroppedFramesWarning -= OnDroppedFramesWarning;
                        m_currentRecording.NoPrimaryVideoDataError -= OnNoPrimaryVideoDataError;
                        m_currentRecording.NoPrimaryAudioDataError -= OnNoPrimaryAudioDataError;
                        m_currentRecording.NoSecondaryVideoDataError -= OnNoSecondaryVideoDataError;
                        m_currentRecording.NoSecondaryAudioDataError -= OnNoSecondaryAudioDataError;
                        m_currentRecording.NoRecordingWriteDataError -= OnNoRecordingWriteDataError;
                        m_currentRecording.NoBroadcastDataError -= OnNoBroadcastDataError;
                        m_currentRecording.StartRecordingFailed -= OnStartRecordingFailed;
                        m_currentRecording.RecordingCompleted -= OnRecordingCompleted;
                        m_currentRecording.RecordingFailed -= OnRecordingFailed;
                        m_currentRecording.StartDeviceFailed -= OnStartDeviceFailed;
                        m_currentRecording.StartPowerPointSucceeded -= OnStartPowerPointSucceeded;
                        m_currentRecording.SelectedDeviceLost -= OnSelectedDeviceLost;
                        m_currentRecording.PowerPointProtectedViewWindowActivate -= OnPowerPointProtectedViewWindowActivate;
                        m_currentRecording.VideoPreviewStarted -= OnVideoPreviewStarted;
                        m_currentRecording.FolderAuthorizationError -= OnFolderAuthorizationError;
                        // Drops the QuestionsUpdated handler from the outgoing recording's
                        // broadcast info; SetupBroadcastInfo attaches it to the incoming one at
                        // the end of the setter.
                        CleanupBroadcastInfo(m_currentRecording.BroadcastInfo);
                    }

                    m_currentRecording = value;

                    // Raised after the field changes but before the new handlers are attached, so
                    // bindings re-read the new object while its events are still unhooked.
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("CurrentRecording"));

                    if (m_currentRecording != null) {
                        if (m_currentRecording.RecordingInfo != null) {
                            (m_currentRecording.RecordingInfo as RecordingInfo).PropertyChanged += RecordingInfo_PropertyChanged;
                            (m_currentRecording.RecordingInfo as RecordingInfo).PropertyChanging += RecordingInfo_PropertyChanging;
                        }
                        // Add event handlers to the new recording object
                        m_currentRecording.PropertyChanged += CurrentRecording_PropertyChanged;
                        m_currentRecording.PropertyChanging += CurrentRecording_PropertyChanging;
                        m_currentRecording.ActiveDevices.CollectionChanged += ActiveDevices_CollectionChanged;
                        m_currentRecording.PrimaryVideoDeviceChanged += OnPrimaryDeviceChanged;
                        m_currentRecording.PrimaryAudioDeviceChanged += OnPrimaryDeviceChanged;
                        m_currentRecording.DroppedFramesWarning += OnDroppedFramesWarning;
                        m_currentRecording.NoPrimaryVideoDataError += OnNoPrimaryVideoDataError;
                        m_currentRecording.NoPrimaryAudioDataError += OnNoPrimaryAudioDataError;
                        m_currentRecording.NoSecondaryVideoDataError += OnNoSecondaryVideoDataError;
                        m_currentRecording.NoSecondaryAudioDataError += OnNoSecondaryAudioDataError;
                        m_currentRecording.NoRecordingWriteDataError += OnNoRecordingWriteDataError;
                        m_currentRecording.NoBroadcastDataError += OnNoBroadcastDataError;
                        m_currentRecording.StartRecordingFailed += OnStartRecordingFailed;
                        m_currentRecording.RecordingCompleted += OnRecordingCompleted;
                        m_currentRecording.RecordingFailed += OnRecordingFailed;
                        m_currentRecording.StartDeviceFailed += OnStartDeviceFailed;
                        m_currentRecording.StartPowerPointSucceeded += OnStartPowerPointSucceeded;
                        m_currentRecording.SelectedDeviceLost += OnSelectedDeviceLost;
                        m_currentRecording.PowerPointProtectedViewWindowActivate += OnPowerPointProtectedViewWindowActivate;
                        m_currentRecording.VideoPreviewStarted += OnVideoPreviewStarted;
                        m_currentRecording.FolderAuthorizationError += OnFolderAuthorizationError;
                        SetupBroadcastInfo(m_currentRecording.BroadcastInfo);
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// Slider upper limits for secondary frame rate and bit rate, used only when
        /// EnableCustomQualitySettings is on; otherwise the Secondary1080p30 quality constants set
        /// the caps in the *_Loaded handlers.
        /// </summary>
        private const int MaxCustomSecondaryFrameRate = 60;
        private const int MaxCustomSecondaryBitRate = 5000000;

        private CurrentRecording m_currentRecording;

        // Timer for the recording
        private System.Windows.Threading.DispatcherTimer m_recordingTimer;

        /// <summary>
        /// Hot keys bound to the Record, Pause and Stop commands. RegisterHotKeys creates them only
        /// when they are null. They stay null while hot keys are disabled and after
        /// UnRegisterHotKeys, and SetToolTipText reads them only when hot keys are enabled.
        /// </summary>
        private HotKey m_recordHotKey;
        private HotKey m_pauseHotKey;
        private HotKey m_stopHotKey;

        /// <summary>
        /// Tracks if the app is still loading/activating. 
        /// </summary>
        private bool isActivating = false;

        /// <summary>
        /// Quality combo index saved when the drop-down opens, because the combo is set to -1 while
        /// open. -1 here means no previous choice. RecordingQuality_Changed uses it to detect a
        /// move away from the Custom item and to revert after a cancelled custom dialog.
        /// </summary>
        private int m_oldQualitySelectedIndex;

        #region WelcomeTour

        /// <summary>
        /// Created once in Recording_Loaded and added to the tour grid; OnWindowClose and
        /// StartRecording call into it, so they depend on Loaded having run.
        /// </summary>
        public WelcomeTour WelcomeTour { get; protected set; }

        #endregion

        /// <summary>
        /// Used to setup fields when activating the app with a previous recording from the Manage Recordings Tab
        /// </summary>
        public RecordingInfoExt RecordingToLoad { get; set; }

        /// <summary>
        /// Gets/sets if there are primary devices
        /// </summary>
        public bool HavePrimaryDevices {
            get { return (bool)this.GetValue(HavePrimaryDevicesProperty); }
            set { this.SetValue(HavePrimaryDevicesProperty, value); }
        }
        /// <summary>
        /// Changing either device flag calls InvalidateRequerySuggested, so WPF re-queries the
        /// Record, Stop and Pause CanExecute handlers at once instead of waiting for the next input
        /// event.
        /// </summary>
        public static readonly DependencyProperty HavePrimaryDevicesProperty = DependencyProperty.Register("HavePrimaryDevices", typeof(bool), typeof(Recording), new PropertyMetadata((DependencyObject s, DependencyPropertyChangedEventArgs e) => {
            CommandManager.InvalidateRequerySuggested();
        }));

        /// <summary>
        /// Gets/sets if there are secondary devices
        /// </summary>
        public bool HaveSecondaryDevices {
            get { return (bool)this.GetValue(HaveSecondaryDevicesProperty); }
            set { this.SetValue(HaveSecondaryDevicesProperty, value); }
        }
        public static readonly DependencyProperty HaveSecondaryDevicesProperty = DependencyProperty.Register("HaveSecondaryDevices", typeof(bool), typeof(Recording), new PropertyMetadata((DependencyObject s, DependencyPropertyChangedEventArgs e) => {
            CommandManager.InvalidateRequerySuggested();
        }));

        /// <summary>
        /// Gets/sets the list of video devices
        /// </summary>
        public ObservableCollection<Recordable> VideoDevices {
            get { return (ObservableCollection<Recordable>)this.GetValue(VideoDevicesProperty); }
            set { this.SetValue(VideoDevicesProperty, value); }
        }
        /// <summary>
        /// Replaced as a whole by PopulateVideoDeviceList and null until Activate first runs;
        /// Devices_CollectionChanged returns early while it is null.
        /// </summary>
        public static readonly DependencyProperty VideoDevicesProperty = DependencyProperty.Register("VideoDevices", typeof(ObservableCollection<Recordable>), typeof(Recording));

        /// <summary>
        /// Gets/sets the list of audio devices
        /// </summary>
        public ObservableCollection<Recordable> AudioDevices {
            get { return (ObservableCollection<Recordable>)this.GetValue(AudioDevicesProperty); }
            set { this.SetValue(AudioDevicesProperty, value); }
        }
        public static readonly DependencyProperty AudioDevicesProperty = DependencyProperty.Register("AudioDevices", typeof(ObservableCollection<Recordable>), typeof(Recording));

        /// <summary>
        /// Gets/sets the list of secondary devices
        /// </summary>
        public ObservableCollection<Recordable> SecondaryVideoDevices {
            get { return (ObservableCollection<Recordable>)this.GetValue(SecondaryVideoDevicesProperty); }
            set { this.SetValue(SecondaryVideoDevicesProperty, value); }
        }
        public static readonly DependencyProperty SecondaryVideoDevicesProperty = DependencyProperty.Register("SecondaryVideoDevices", typeof(ObservableCollection<Recordable>), typeof(Recording));

        /// <summary>
        /// Gets/sets the length of time of the recording
        /// </summary>
        public string RecordingLength {
            get { return (string)this.GetValue(RecordingLengthProperty); }
            set { this.SetValue(RecordingLengthProperty, value); }
        }
        public static readonly DependencyProperty RecordingLengthProperty = DependencyProperty.Register("RecordingLength", typeof(string), typeof(Recording));

        /// <summary>
        /// Controls if the recording is broadcast or not
        /// </summary>
        public bool Broadcast {
            get { return (bool)this.GetValue(BroadcastProperty); }
            set { this.SetValue(BroadcastProperty, value); }
        }
        /// <summary>
        /// Turning Broadcast on creates a fresh BroadcastInfo on the recording and turning it off
        /// clears it. The recording's BroadcastInfo change then flows through
        /// CurrentRecording_PropertyChanging and CurrentRecording_PropertyChanged, which move the
        /// QuestionsUpdated handler. The callback runs only when the value actually changes, and it
        /// needs a non-null CurrentRecording.
        /// </summary>
        public static readonly DependencyProperty BroadcastProperty = DependencyProperty.Register("Broadcast", typeof(bool), typeof(Recording), new PropertyMetadata((DependencyObject d, DependencyPropertyChangedEventArgs e) => {
            Recording recordingControl = (Recording)d;
            if ((bool)e.NewValue) {
                recordingControl.CurrentRecording.BroadcastInfo = new BroadcastInfo();
            } else {
                recordingControl.CurrentRecording.BroadcastInfo = null;
            }
        }));

        /// <summary>
        /// Controls if the broadcast locked in
        /// </summary>
        public bool IsBroadcastLocked {
            get { return (bool)this.GetValue(IsBroadcastLockedProperty); }
            set { this.SetValue(IsBroadcastLockedProperty, value); }
        }
        /// <summary>
        /// Set true when the selected or resumed session already exists on the server, so the
        /// broadcast choice follows that session. ClearSelectedSession_Click and the SessionGroupID
        /// change handlers set it false again.
        /// </summary>
        public static readonly DependencyProperty IsBroadcastLockedProperty = DependencyProperty.Register("IsBroadcastLocked", typeof(bool), typeof(Recording), new PropertyMetadata(false));

        /// <summary>
        /// Gets/sets if the secondary settings are changed but not applied
        /// </summary>
        public bool SecondarySettingsDirty {
            get { return (bool)this.GetValue(SecondarySettingsDirtyProperty); }
            set { this.SetValue(SecondarySettingsDirtyProperty, value); }
        }
        /// <summary>
        /// SecondaryPixelCount_SelectionChanged sets it, and SecondarySaveSettings clears it right
        /// after saving; Activate also clears it.
        /// </summary>
        public static readonly DependencyProperty SecondarySettingsDirtyProperty = DependencyProperty.Register("SecondarySettingsDirty", typeof(bool), typeof(Recording));

        /// <summary>
        /// Gets/sets the tooltip for the start/stop button
        /// </summary>
        public string StartStopButtonToolTip {
            get { return (string)this.GetValue(StartStopButtonToolTipProperty); }
            set { this.SetValue(StartStopButtonToolTipProperty, value); }
        }
        public static readonly DependencyProperty StartStopButtonToolTipProperty = DependencyProperty.Register("StartStopButtonToolTip", typeof(string), typeof(Recording));

        /// <summary>
        /// Gets/sets the tooltip for the pause button
        /// </summary>
        public string PauseButtonToolTip {
            get { return (string)this.GetValue(PauseButtonToolTipProperty); }
            set { this.SetValue(PauseButtonToolTipProperty, value); }
        }
        public static readonly DependencyProperty PauseButtonToolTipProperty = DependencyProperty.Register("PauseButtonToolTip", typeof(string), typeof(Recording));

        /// <summary>
        /// Shortcut to the application-wide device manager; the constructor subscribes to its
        /// Devices collection and CheckPptScreencapBroadcast resolves screen devices through it.
        /// </summary>
        public DeviceManager DeviceManager {
            get { return App.Instance.DeviceManager; }
        }

        /// <summary>
        /// Raised for CurrentRecording in its setter and for CaptureSystemAudioVisibility from
        /// SettingsPropertyChanged.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Screen-capture check boxes keyed by each screen's origin coordinate, so a device for the
        /// same monitor finds its box again. OnAppCaptureDevicesUpdated overwrites entries by key,
        /// and nothing removes them.
        /// </summary>
        private Dictionary<Talmevel.Media.Coordinate, CheckBox> m_screenCapCheckboxes =
            new Dictionary<Talmevel.Media.Coordinate, CheckBox>();

        /// <summary>
        /// The recording is created before InitializeComponent so that handlers reached during XAML
        /// loading find a non-null CurrentRecording. Commands are bound on
        /// Application.Current.MainWindow, so the main window must already exist when this control
        /// is built.
        /// </summary>
        public Recording() {
            this.CurrentRecording = new CurrentRecording(App.Instance.DeviceManager, App.Instance.LoginManager, App.Instance.UploadManager, App.Instance.DiskManager);
            InitializeComponent();

            this.Loaded += Recording_Loaded;
            this.Unloaded += Recording_Unloaded;
            App.Instance.LoginManager.IsBroadcastSet += OnIsBroadcastSet;
            this.DataContext = this;

            RegisterCommands(Application.Current.MainWindow);

            // Subscriptions to app-wide objects made here are undone in Dispose, not in
            // Recording_Unloaded.
            this.DeviceManager.Devices.CollectionChanged += Devices_CollectionChanged;
            Talmevel.Recorder.Properties.Settings.Default.PropertyChanged += SettingsPropertyChanged;
            this.SecondarySliderDragStarted = false;
        }

        /// <summary>
        /// Forces all capturing devices to repaint
        /// </summary>
        public void Repaint() {
            this.CurrentRecording.ForceDeviceRepaint();
        }

        /// <summary>
        /// Called when the Recording UserControl has been loaded
        /// </summary>
        public void Recording_Loaded(object sender, RoutedEventArgs e) {
            // UserUpdated is subscribed before LoginAsync, and the success callback also calls
            // OnUserUpdated, so the admin preset visuals refresh however the login completes. Both
            // paths queue the work onto the dispatcher.
            App.Instance.LoginManager.UserUpdated += OnUserUpdated;
            App.Instance.LoginManager.LoginAsync((bool success) => { 
                if(success) {
                    OnUserUpdated(App.Instance.LoginManager, EventArgs.Empty);
                }
            });

            //Add the event handler here instead of the constructor so that way we dont prepopulate the screen capturing devices before the user can log in
            this.DeviceManager.AppCaptureDevicesUpdated += OnAppCaptureDevicesUpdated;

            // Initialize the hot keys
            RegisterHotKeys(App.Instance.MainWindow);

            // Activate returns early once the recording is active, so a second Loaded event does
            // not repopulate the devices. AppCaptureDevicesUpdated is subscribed above, before
            // Activate requests the app-capture update, so the screen check boxes get built from
            // that update.
            Activate();

            //Disables ppt checkbox if PowerPoint is not installed
            if (!PowerPointRecorder.IsPowerPointInstalled) {
                // Without PowerPoint the check box is forced off and disabled, and its caption
                // explains why; OnStartDeviceFailed uses the same caption later.
                m_chkCapturePPT.IsChecked = false;
                m_chkCapturePPT.IsEnabled = false;
                m_chkCapturePPT.Content = Properties.Resources.Recording_PowerPointNotInstalled;
            }
            // Created only once even when Loaded fires again, so the tour control is not added to
            // the grid twice.
            if (WelcomeTour == null) {
                WelcomeTour = new WelcomeTour(this);
                WelcomeTourDialogBoxGrid.Children.Add(WelcomeTour);
            }

            // The tour starts automatically only until it has been seen once, unless it is
            // disabled. The flag is saved at once, so later launches skip it.
            if (!Talmevel.Recorder.Properties.Settings.Default.HasSeenWelcomeTour
                && !Talmevel.Recorder.Properties.Settings.Default.DisableWelcomeTour) {
                WelcomeTour.WelcomeTourManager.StartTour();
                Talmevel.Recorder.Properties.Settings.Default.HasSeenWelcomeTour = true;
                Talmevel.Recorder.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Called when the Recording UserControl has been unloaded
        /// </summary>
        public void Recording_Unloaded(object sender, RoutedEventArgs e) {
            // Exceptions from unsubscribing and from hot-key disposal are swallowed, so the slider
            // DataContext resets below still run.
            try {
                this.DeviceManager.AppCaptureDevicesUpdated -= OnAppCaptureDevicesUpdated;
                App.Instance.LoginManager.UserUpdated -= OnUserUpdated;

                // Clean up the hotkeys
                UnRegisterHotKeys();
            } catch (Exception) { }
            // Clearing these DataContexts makes IdiotProofSecondarySettings and the slider
            // handlers do nothing, because they act only while each control's DataContext is the
            // control itself. The matching *_Loaded handlers restore that.
            this.m_secondaryBitRate.DataContext = null;
            this.m_secondaryFrameRate.DataContext = null;
            this.m_secondaryPixelCount.DataContext = null;
        }

        /// <summary>
        /// Called when the set of active devices changes
        /// </summary>
        private void ActiveDevices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Removals are handled before additions, so a Replace first drops the old tab. Only
            // secondary devices and the fake primary device get a tab here.
            if (e.OldItems != null) {
                foreach (Recordable oldDevice in e.OldItems) {
                    OnDeviceRemoved(oldDevice);
                }
            }
            if (e.NewItems != null) {
                foreach (Recordable newDevice in e.NewItems) {
                    if (this.CurrentRecording.IsSecondaryDevice(newDevice) || newDevice == this.CurrentRecording.FakePrimaryDevice) {
                        OnSecondaryDeviceAdded(newDevice);
                    }
                }
            }

            // A Reset notification carries no OldItems, so the tabs and check boxes are cleared as
            // a whole instead of one device at a time.
            if (NotifyCollectionChangedAction.Reset == e.Action) {
                ClearAllDevices();
            }
        }

        /// <summary>
        /// Called when a device is lost during recording setup
        /// </summary>
        private void OnSelectedDeviceLost(object sender, ContentEventArgs<Recordable> e) {
            // Warning with a single OK button that names the lost device.
            Recordable device = e.Content;

            // Show a warning dialog box to the user indicating that a device was lost
            CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_DeviceLost, string.Format(Talmevel.Recorder.Properties.Resources.Recording_DeviceLostMessage, device.Info.Name),
                new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_DialogOK, 0 } },
                CommandDialog.CommandDialogImage.Warning, TimeSpan.Zero, true);
        }

        /// <summary>
        /// Called when the global set of devices changes so that the UI can keep up with device hot-plugging
        /// </summary>
        private void Devices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // The Recorder SDK will handle updating the primary and secondary devices.  We only need to worry about how the
            // device chooser combobox are updated here.
            RecordingStates state = this.CurrentRecording.RecordingState;
            // Device changes are ignored while devices are stopping or after completion, so the
            // primary choosers are not edited during teardown.
            if (state == RecordingStates.StoppingDevices || state == RecordingStates.RecordingComplete) {
                return;
            }
            // The lists are filled by Activate; until then there is nothing to keep in step.
            if (VideoDevices == null || AudioDevices == null) {
                return;
            }

            if (e.OldItems != null) {
                foreach (Recordable oldDevice in e.OldItems) {
                    // Each vanished device is removed from both primary lists, since a device that
                    // provides audio and video can appear in each.
                    if (VideoDevices.Contains(oldDevice)) {
                        VideoDevices.Remove(oldDevice);
                    }
                    if (AudioDevices.Contains(oldDevice)) {
                        AudioDevices.Remove(oldDevice);
                    }
                }
            }

            if (e.NewItems != null) {
                foreach (Recordable newDevice in e.NewItems) {
                    // New devices are inserted at index 0, ahead of the null device entry, and
                    // only if the recording accepts them as primary video or audio and they are
                    // not already listed.
                    if (!VideoDevices.Contains(newDevice) && this.CurrentRecording.CanBePrimaryVideo(newDevice)) {
                        VideoDevices.Insert(0, newDevice);
                    }
                    if (!AudioDevices.Contains(newDevice) && this.CurrentRecording.CanBePrimaryAudio(newDevice)) {
                        AudioDevices.Insert(0, newDevice);
                    }
                }
            }
        }

        /// <summary>
        /// Populates the list of primary video devices
        /// </summary>
        private void PopulateVideoDeviceList() {
            // A new collection is built and assigned in one step, so the bound combo box sees a
            // single property change. The null device entry stands for no device and comes first.
            ObservableCollection<Recordable> deviceList = new ObservableCollection<Recordable>();

            // Add the null device
            deviceList.Add(NullDeviceConverter.s_nullDevice);

            // Populate VideoDevices with every device that we support as a primary video device
            foreach (Recordable device in App.Instance.DeviceManager.Devices) {
                if (this.CurrentRecording.CanBePrimaryVideo(device)) {
                    deviceList.Add(device);
                }
            }

            this.VideoDevices = deviceList;
        }
        
        /// <summary>
        /// Populates the list of audio video devices
        /// </summary>
        private void PopulateAudioDeviceList() {
            ObservableCollection<Recordable> deviceList = new ObservableCollection<Recordable>();
                            
            // Add the null device
            deviceList.Add(NullDeviceConverter.s_nullDevice);

            // Populate AudioDevices with every device that we support as a primary audio device
            foreach (Recordable device in App.Instance.DeviceManager.Devices) {
                if (this.CurrentRecording.CanBePrimaryAudio(device)) {
                    deviceList.Add(device);
                }
            }

            this.AudioDevices = deviceList;
        }

        /// <summary>
        /// Sets the state of the preset controls based on the current user, and current primary and secondary device and recording quality settings
        /// </summary>
        /// <param name="primaryDeviceOrSettingChanged">True if the primary video device or relevant settings are changed</param>
        /// <param name="secondaryDeviceOrSettingChanged">True if the currently selected secondary device or relevant settings are changed</param>
        private void PopulateAdminPresetVisuals(bool primaryDeviceOrSettingChanged, bool secondaryDeviceOrSettingChanged) {
            // When a primary or secondary setting changes while that side's preset lock is
            // Preferred, the lock drops to NotSet and the chooser returns to its first item. This
            // is skipped during Activate, so loading saved settings does not clear a preset.
            if (this.CurrentRecording != null) {
                if (primaryDeviceOrSettingChanged && this.CurrentRecording.PrimaryAdminPresetLock == AdminPresetLock.Preferred && !this.isActivating) {
                        this.CurrentRecording.PrimaryAdminPresetLock = AdminPresetLock.NotSet;
                    this.PrimaryAdminPresetsChooser.SelectedIndex = 0;
                }
                if (secondaryDeviceOrSettingChanged && this.CurrentRecording.SecondaryAdminPresetLock == AdminPresetLock.Preferred && !this.isActivating) {
                    this.CurrentRecording.SecondaryAdminPresetLock = AdminPresetLock.NotSet;
                    this.SecondaryAdminPresetsChooser.SelectedIndex = 0;
                }

                // The chooser is visible to logged-in recorder admins, and to everyone when the
                // lock is Locked, but only admins can change it. For example, a non-admin with
                // Locked sees it disabled, and a non-admin with Preferred or NotSet does not see
                // it.
                Action<AdminPresetLock, System.Windows.Controls.ComboBox> populateAdminPresetsPanel = 
                (AdminPresetLock lockType, ComboBox adminPresetControl) => {
                    bool isUserAdmin = App.Instance.LoginManager.UserIsRecorderAdmin && App.Instance.LoginManager.LoginStatus == LoginStatus.LoggedIn;
                    bool makeControlVisible = isUserAdmin || lockType == AdminPresetLock.Locked;
                    adminPresetControl.IsEnabled = isUserAdmin;
                    adminPresetControl.Visibility = makeControlVisible ? Visibility.Visible : Visibility.Collapsed;
                };
              
                populateAdminPresetsPanel(this.CurrentRecording.PrimaryAdminPresetLock, this.PrimaryAdminPresetsChooser);
                populateAdminPresetsPanel(this.CurrentRecording.SecondaryAdminPresetLock, this.SecondaryAdminPresetsChooser);
            }
        }

        /// <summary>
        /// True between DragStarted and DragCompleted; SecondarySlider_ValueChanged skips saving
        /// while it is set, so a drag is saved once at the end.
        /// </summary>
        private bool SecondarySliderDragStarted { get; set; }

        /// <summary>
        /// Handles the closing of the Recorder
        /// </summary>
        /// <param name="bPromptUser">True if the user should be prompted for shutting down the service, false otherwise</param>
        /// <returns>True if the app should shut down, false if otherwise</returns>
        public bool OnWindowClose(bool bPromptUser) {
            // Outside the Recording state the window closes without asking. While recording with a
            // prompt, only button 1 (end recording) closes it. Without a prompt, iRet stays 0 and
            // the second term forces the close.
            bool bDoClose = true;

            // While recording, the user is asked whether to end the recording before closing
            if (RecordingStates.Recording == this.CurrentRecording.RecordingState) {
                int iRet = 0;

                if (bPromptUser) {
                    iRet = CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_StopRecording, Talmevel.Recorder.Properties.Resources.Recording_ExitingQuestion,
                        new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_EndRecording, 1 }, { Talmevel.Recorder.Properties.Resources.Cancel, 2 } },
                        CommandDialog.CommandDialogImage.Question);
                }                

                bDoClose = (1 == iRet) || !bPromptUser;
            } 
            // Shuts down the recording, disposes the shared notification center and hides the
            // tour. WelcomeTour must exist here, which Recording_Loaded ensures.
            if (bDoClose) {
                // Shut down the CRF
                this.CurrentRecording.Shutdown();
                Talmevel.RecorderShared.Notifications.NotificationCenter.Instance.Dispose();
                this.WelcomeTour.WelcomeTourManager.Hide();
            }

            return bDoClose;
        }

        /// <summary>
        /// Activates the recording interface and populates it with detected devices
        /// </summary>
        public void Activate() {
            // The lock on this serialises Activate calls from Loaded, OnRecordingFailed and the
            // post-recording dialog. isActivating stops PopulateAdminPresetVisuals from dropping a
            // Preferred preset while saved settings load, and the finally clears it even when
            // activation throws.
            try {
                lock (this) {
                    if (!this.CurrentRecording.IsActive) {
                        // Skip the login check and go straight to the meat if the user has logged in before and we can remember them
                        // After we login, we need to populate the course, enable the session, and enable the folder chooser
                        if (Talmevel.Recorder.Properties.Settings.Default.UserName != string.Empty) {
                            // Device lists and the backend are set up only for a remembered
                            // non-empty user name; otherwise the recording stays inactive and a
                            // later Activate tries again.
                            this.isActivating = true;
                            // set up audio devices into the audio combo box
                            PopulateAudioDeviceList();

                            // set up video devices into the video combo box
                            PopulateVideoDeviceList();

                            // Raises AppCaptureDevicesUpdated, which Recording_Loaded subscribed
                            // to before calling Activate, so the screen check boxes and the
                            // PowerPoint binding are rebuilt.
                            App.Instance.DeviceManager.UpdateAppCaptureDevices();

                            // Activate the recording backend.
                            this.CurrentRecording.Activate();

                            // Lock the broadcast checkbox if we are going to break a broadcast session into two parts.
                            IsBroadcastLocked = (this.CurrentRecording.RecordingInfo as RecordingInfo).SessionID != Guid.Empty;

                            // Load the SessionID, SessionLabel, and SessionGroupID from the recording if we were loading a post-recording
                            if (RecordingToLoad != null) {
                                (this.CurrentRecording.RecordingInfo as RecordingInfo).SessionGroupID = (RecordingToLoad as RecordingInfo).SessionGroupID;
                                (this.CurrentRecording.RecordingInfo as RecordingInfo).SessionGroupLabel = (RecordingToLoad as RecordingInfo).SessionGroupLabel;
                                (this.CurrentRecording.RecordingInfo as RecordingInfo).SessionID = (RecordingToLoad as RecordingInfo).SessionID;
                                (this.CurrentRecording.RecordingInfo as RecordingInfo).SessionLabel = (RecordingToLoad as RecordingInfo).SessionLabel;
                                // Whether the resumed recording can be recovered is decided from
                                // the stored user ID and the append-recording time window.
                                this.CurrentRecording.IsRecoveredRecording = RecordingToLoad.IsRecoverable(Talmevel.Recorder.Properties.Settings.Default.UserID, Talmevel.Recorder.Properties.Settings.Default.AppendRecordingTimeWindow);
                                // A resumed recording whose first stream was broadcast keeps
                                // broadcasting, with the choice locked. Setting Broadcast creates
                                // a BroadcastInfo through its callback only if the value changes.
                                if ((RecordingToLoad as RecordingInfo).Streams.Count > 0 && (RecordingToLoad as RecordingInfo).Streams[0].IsBroadcast) {
                                    this.Broadcast = true;
                                    this.IsBroadcastLocked = true;
                                }
                            }

                            // Create the broadcasting info object if we want to broadcast this session
                            if (this.Broadcast) {
                                // Covers the case where Broadcast was already true before this
                                // activation, when its callback did not run, so the new recording
                                // still gets a BroadcastInfo.
                                this.CurrentRecording.BroadcastInfo = new BroadcastInfo();
                            }

                            // RecordingToLoad is used once; clearing it means the next Activate
                            // starts a fresh session.
                            RecordingToLoad = null;
                            SecondarySettingsDirty = false;
                            PopulateAdminPresetVisuals(false, false);
                        }

                        // Runs whether or not a user was remembered, so Record becomes available
                        // as soon as devices exist.
                        CommandManager.InvalidateRequerySuggested();
                    }
                }
            } finally {
                this.isActivating = false;
            }

        }

        /// <summary>
        /// Resets the control for the next recording (after a post-record)
        /// </summary>
        public void Reset() {
            this.CurrentRecording.Reset();
        }
        
        private void OnIsBroadcastSet(object sender, ContentEventArgs<System.Tuple<bool, RecordingInfo>> e) {
            // Queued to the dispatcher because the login manager may raise this off the UI thread.
            // The server's broadcast flag is applied and locked only for the session currently
            // selected, matched by a non-empty SessionID.
            this.Dispatcher.BeginInvoke((Action)(() => {
                bool isBroadcast = e.Content.Item1;
                RecordingInfo recordingInfo = e.Content.Item2;
                if (recordingInfo != null && recordingInfo.SessionID != Guid.Empty && (this.CurrentRecording.RecordingInfo as RecordingInfo).SessionID == recordingInfo.SessionID) {
                    this.Broadcast = isBroadcast;
                    this.IsBroadcastLocked = true;
                }
            }));
        }
      
        private void OnUserUpdated(object sender, EventArgs eventArgs) {
            // Queued to the UI thread, since it touches the preset choosers and may be called from
            // the login callback.
            this.Dispatcher.BeginInvoke(new Action(() => {
                this.PopulateAdminPresetVisuals(false, false);
            }));
        }

        /// <summary>
        /// Rebuilds every screen-capture check box from the current app-capture devices and rebinds
        /// the PowerPoint check box. The old PowerPoint device loses the handler only if it is the
        /// one bound to the check box.
        /// </summary>
        private void OnAppCaptureDevicesUpdated(IEnumerable<Recordable> oldDevices, IEnumerable<Recordable> newDevices) {
            if (oldDevices != null) {
                foreach (var device in oldDevices) {
                    if (device is PowerPointRecorder && this.m_chkCapturePPT.DataContext == device) {
                        device.OnDeviceOperationComplete -= OnPptOperationComplete;
                        this.m_chkCapturePPT.DataContext = null;
                    }
                }
            }

            // The panel is emptied, but dictionary entries are overwritten by coordinate below
            // instead of removed.
            this.m_screenCapturePanel.Children.Clear();

            // Numbers non-primary screens from 2, in enumeration order. For example, with a
            // primary and two others, the primary is inserted on top, the first other becomes
            // second screen and the next third screen. A fifth numbered screen (numScreens 5) uses
            // the formatted caption.
            int numScreens = 2;
            foreach (Recordable device in App.Instance.DeviceManager.AppCaptureDevices) {
                if (device.Info is ScreenCaptureDeviceDescription) {
                    var deviceInfo = (ScreenCaptureDeviceDescription)device.Info;

                    string captureCaption;
                    string screenName;
                    if (deviceInfo.IsPrimaryScreen) {
                        captureCaption = Talmevel.Recorder.Properties.Resources.Recording_CapturePrimaryScreen;
                        screenName = Talmevel.Recorder.Properties.Resources.Recording_PrimaryScreen;
                    } else {
                        switch (numScreens) {
                            case 2:
                                captureCaption = Talmevel.Recorder.Properties.Resources.Recording_CaptureSecondScreen;
                                screenName = Talmevel.Recorder.Properties.Resources.Recording_SecondScreen;
                                break;
                            case 3:
                                captureCaption = Talmevel.Recorder.Properties.Resources.Recording_CaptureThirdScreen;
                                screenName = Talmevel.Recorder.Properties.Resources.Recording_ThirdScreen;
                                break;
                            case 4:
                                captureCaption = Talmevel.Recorder.Properties.Resources.Recording_CaptureFourthScreen;
                                screenName = Talmevel.Recorder.Properties.Resources.Recording_FourthScreen;
                                break;
                            default:
                                captureCaption = string.Format(Talmevel.Recorder.Properties.Resources.Recording_CaptureAScreen, numScreens);
                                screenName = string.Format(Talmevel.Recorder.Properties.Resources.Recording_AScreen, numScreens);
                                break;
                        }
                    }

                    var checkBox = new CheckBox {
                        VerticalAlignment = VerticalAlignment.Center,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        Style = Application.Current.FindResource("NewCheckBoxStyle") as Style,
                        IsEnabled = true,
                        Margin = new Thickness(5, 2, 5, 2),
                        DataContext = device,
                        Content = captureCaption
                    };
                    checkBox.Click += AddDevice_Click;
                    m_screenCapCheckboxes[deviceInfo.OriginCoordinate] = checkBox;

                    // Renames the device's description object, so tabs and dialogs show the same
                    // screen name as the check box.
                    RecordableDeviceDescription infoTemp = device.Info;
                    infoTemp.Name = screenName;

                    // The primary screen always goes first in the panel, whatever order the
                    // devices arrive in.
                    if (deviceInfo.IsPrimaryScreen) {
                        m_screenCapturePanel.Children.Insert(0, checkBox);
                    } else {
                        m_screenCapturePanel.Children.Add(checkBox);
                    }
                    // Only non-primary screens advance the counter, so the primary does not use up
                    // a number.
                    numScreens += deviceInfo.IsPrimaryScreen ? 0 : 1;

                    // Re-checks boxes for devices already active, so rebuilding the panel keeps
                    // the current selection.
                    if (this.CurrentRecording.ActiveDevices.Contains(device)) {
                        m_screenCapCheckboxes[deviceInfo.OriginCoordinate].IsChecked =
                            true;
                    }
                }
                //Binds the PowerPointCheckbox to PowerPointRecorder
                else if (device is PowerPointRecorder && this.m_chkCapturePPT.DataContext != device) {
                    // The inequality above prevents attaching the handler twice when the same
                    // PowerPoint device is reported again.
                    device.OnDeviceOperationComplete += OnPptOperationComplete;
                    this.m_chkCapturePPT.DataContext = device;
                }
            }
        }

        /// <summary>
        /// Runs the Unloaded cleanup first, then releases the app-wide subscriptions made in the
        /// constructor and the PowerPoint handler.
        /// </summary>
        public void Dispose() {
            Recording_Unloaded(this, new RoutedEventArgs());
            App.Instance.LoginManager.IsBroadcastSet -= OnIsBroadcastSet;
            App.Instance.DeviceManager.Devices.CollectionChanged -= Devices_CollectionChanged;
            Talmevel.Recorder.Properties.Settings.Default.PropertyChanged -= SettingsPropertyChanged;
            PowerPointRecorder pptRecorder = this.m_chkCapturePPT.DataContext as PowerPointRecorder;
            if (pptRecorder != null) {
                pptRecorder.OnDeviceOperationComplete -= OnPptOperationComplete;
            }
            ClearAllDevices();

            // The recording is disposed and then set to null through the setter, which detaches
            // all of its events from this control.
            this.StopRecordingTimer();
            if (this.CurrentRecording != null) {
                this.CurrentRecording.Dispose();
                this.CurrentRecording = null;
            }
        }

        /// <summary>
        /// Called when the primary device is changed
        /// </summary>
        public void OnPrimaryDeviceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Handles both primary video and primary audio change events. A new primary video
            // device collapses the add-secondary-video chooser back to its button and rebuilds the
            // audio list through CanBePrimaryAudio.
            if (e.Property == CurrentRecording.PrimaryVideoDeviceProperty) {
                m_addSecondaryVideoButton.Visibility = Visibility.Visible;
                m_addSecondaryVideoControl.Visibility = Visibility.Hidden;
                    PopulateAudioDeviceList();
            }

            // HavePrimaryDevices is true when either primary device is chosen; its callback
            // re-queries command states.
            if (this.CurrentRecording.PrimaryAudioDevice == null && this.CurrentRecording.PrimaryVideoDevice == null) {
                HavePrimaryDevices = false;
            } else {
                HavePrimaryDevices = true;
            }
        }

        private void OnSecondaryDeviceAdded(Recordable device) {
            // PowerPoint shows a starting caption and stays disabled until
            // OnStartPowerPointSucceeded or OnStartDeviceFailed updates it. Screen captures tick
            // their matching box, and other devices join m_secondaryVideoDevices, whose count is
            // compared with MaxSecondaryVideoDevices.
            if (device.Info.DeviceID == PowerPointRecorder.PPTDeviceID) {
                this.m_chkCapturePPT.Content = Talmevel.Recorder.Properties.Resources.Recording_StartingPowerPoint;
                this.m_chkCapturePPT.IsEnabled = false;
                this.m_chkCapturePPT.IsChecked = true;
            } else if (device.Info.MediaType == DeviceMediaType.ScreenCapture) {
                if (m_screenCapCheckboxes.ContainsKey(((ScreenCaptureDeviceDescription)device.Info).OriginCoordinate)) {
                    m_screenCapCheckboxes[((ScreenCaptureDeviceDescription)device.Info).OriginCoordinate].IsChecked = true;
                }
            } else {
                m_secondaryVideoDevices.Items.Add(device);
            }
	
	        // Every added device gets its own tab bound to it; only screen-capture tabs use the
	        // preview template.
	        var newSecondaryTab = new TabItem();
            newSecondaryTab.DataContext = device;

            if (device.Info.MediaType == DeviceMediaType.ScreenCapture) {
                newSecondaryTab.ContentTemplate = this.FindResource("TabPreviewContentTemplate") as DataTemplate;
            }
            m_secondaryDevicesTabView.Items.Add(newSecondaryTab);
            // Switches to the last added secondary device tab
            m_secondaryDevicesTabView.SelectedItem = newSecondaryTab;
            // Kept in sync with the tab count, matching OnDeviceRemoved and ClearAllDevices.
            HaveSecondaryDevices = m_secondaryDevicesTabView.Items.Count > 0;
                // Detached again in OnDeviceRemoved and ClearAllDevices when the tab goes away.
                device.OnDeviceOperationComplete += OnDeviceOperationComplete;
        }

        /// <summary>
        /// Hidden rather than Collapsed, so the previews keep their layout space while not shown.
        /// </summary>
        public void ToggleSecondaryPreviewEnabled(bool enabled) {
            if (m_secondaryDevicesTabView != null) {
                foreach (var item in m_secondaryDevicesTabView.Items) {
                    var device = (item as TabItem)?.DataContext as Recordable;
                    if (device?.Preview != null) {
                        device.Preview.Visibility = enabled ? Visibility.Visible : Visibility.Hidden;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the tour's visible state on the UI thread after any secondary device
        /// operation, whether it succeeded or failed.
        /// </summary>
        private void OnDeviceOperationComplete(Recordable device, DeviceOperation op, bool success) {
            Common.PerformOnUIThread((arg) => {
                this.WelcomeTour?.WelcomeTourManager?.RefreshVisibleState();
                return null;
            }, null);
        }
        
        /// <summary>
        /// Called when the user clicks the start button but the system is not ready
        /// </summary>
        private void OnStartRecordingFailed(object sender, ContentEventArgs<string> e) {
            // Restores the window first, since StartRecording may have minimised it, and then
            // shows the error on the UI thread.
            this.UnMinimizeRecorder();

            string errorMessage = e.Content;

            // Show a warning dialog box indicating the error
            Common.PerformOnUIThread((object arg) => {			
                string message = string.Format(Talmevel.Recorder.Properties.Resources.Recording_ErrorStarting, errorMessage);
                CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_RecordingFailed, message, new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_DialogOK, 1 } }, CommandDialog.CommandDialogImage.Error);
                return null;
            }, null);
        }


        /// <summary>
        /// Called when PowerPoint successfully started recording
        /// </summary>
        private void OnStartPowerPointSucceeded(object sender, EventArgs e) {
            (this as UIElement).Dispatcher.BeginInvoke((Action)(() => {
                m_chkCapturePPT.IsEnabled = true;
                m_chkCapturePPT.Content = Talmevel.Recorder.Properties.Resources.Recording_CapturePowerPoint;
            }));
        }

        private void OnPowerPointProtectedViewWindowActivate(object sender, EventArgs e) {
            Common.PerformOnUIThread((object arg) => {
                CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_PowerPointProtectedViewDetected_Title,
                    Talmevel.Recorder.Properties.Resources.Recording_PowerPointProtectedViewDetected_Message,
                    new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_DialogOK, 1 } }, CommandDialog.CommandDialogImage.Warning);
                return null;
            }, null);
        }

        private void OnVideoPreviewStarted(object sender, ContentEventArgs<BandwidthScalingInfo> e) {
            BandwidthScalingInfo formatInfo = e.Content;
            // Warns only when the device's bandwidth was scaled down.
            if (formatInfo.BandwidthWasScaled) {
                Common.PerformOnUIThread((object arg) => {
                    // FrameInterval is treated as ticks per frame, so one second's ticks divided
                    // by it gives frames per second. For example, 333333 ticks gives 30 after
                    // integer truncation.
                    int frameRate = (int)(TimeSpan.FromSeconds(1).Ticks / formatInfo.FrameInterval);
                    string message = string.Format(Talmevel.Recorder.Properties.Resources.Recording_BandwidthWasScaled_Message, formatInfo.DeviceName, formatInfo.Width, formatInfo.Height, frameRate);
                    CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_BandwidthWasScaled_Title, message, new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_DialogOK, 1 } }, CommandDialog.CommandDialogImage.Warning);
                    return null;
                }, null);
            }
        }

        /// <summary>
        /// Closes the session and folder choosers' dropdowns once a session has been chosen.
        /// </summary>
        /// <summary>
        /// The message a device's failure is shown with.
        /// </summary>
        private static string GetDeviceErrorMessage(Exception error) {
            // A missing exception is reported with the generic unspecified-error text.
            return error == null ? Talmevel.Recorder.Properties.Resources.Recording_UnspecifiedError : error.Message;
        }

        /// <summary>
        /// Closes both pickers; RecordCanExecute keeps Record disabled while either popup is open.
        /// </summary>
        public void CloseSessionChooser() {
            this.SessionPicker.Popup.IsOpen = false;
            this.FolderPicker.Popup.IsOpen = false;
        }

        /// <summary>
        /// After a folder authorisation error the folder tree is emptied on the UI thread.
        /// </summary>
        private void OnFolderAuthorizationError(object sender, EventArgs e) {
            Common.PerformOnUIThread((object arg) => {
                if (this.FolderPicker != null && this.FolderPicker.TreeView != null) {
                    FolderPicker.TreeView.ClearItems();
                }
                return null;
            }, null);
        }

        /// <summary>
        /// Called when a secondary device starts encountering errors so that the device is removed from the capture list and displayed in the available device list.
        /// </summary>
        /// <param name="e">The device that had an error, along with the Device Operation being performed on it.</param>
        private void OnStartDeviceFailed(object sender, ContentEventArgs<KeyValuePair<Recordable, DeviceOperation>> e) {
            // A PowerPoint failure during StartPreview skips the generic dialog but still updates
            // the PowerPoint check box below. When PowerPoint is installed, an elevated process
            // gets a message box and a non-elevated one gets the connection-failure dialog.
            Recordable device = e.Content.Key;
            DeviceOperation op = e.Content.Value;

            // Show a warning dialog box indicating the error
            Common.PerformOnUIThread((object args) => {
                CommandDialog deviceFailedDialog = new CommandDialog();
                string message = string.Format(Talmevel.Recorder.Properties.Resources.Recording_StartingDeviceFailed, device.Info.Name, GetDeviceErrorMessage(device.LastError));
                bool bPpt = device is PowerPointRecorder;
                if (!bPpt || op != DeviceOperation.StartPreview) {
                    CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_FailedToStartService, message, new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_DialogOK, 1 } }, CommandDialog.CommandDialogImage.Error);
                }

                //Powerpoint Failed to start presentation
                if (bPpt) {
                    this.m_chkCapturePPT.IsEnabled = false;
                    if (!PowerPointRecorder.IsPowerPointInstalled) {
                        this.m_chkCapturePPT.Content = Talmevel.Recorder.Properties.Resources.Recording_PowerPointNotInstalled;
                    } else {
                        this.m_chkCapturePPT.Content = Talmevel.Recorder.Properties.Resources.Recording_PowerPointFailed;

                        if (GetIsRunningAsAdmin()) {
                            MessageBox.Show(Talmevel.Recorder.Properties.Resources.Recording_PowerPointFailed_Administrator,
                                Talmevel.Recorder.Properties.Resources.Recording_PowerPointFailed_Title);
                        } else {
                            PowerPointConnectionFailure connectionFailureMessage = new PowerPointConnectionFailure();
                            connectionFailureMessage.ShowDialog();
                        }
                    }
                }
                return null;
            }, null);

        }

        /// <summary>
        /// Shows the server failure on the UI thread with a single cancel-recording button. The
        /// lambda returns false, so retryPublish is false, and that value is passed to
        /// StartOnlineRecordingFailed and returned.
        /// </summary>
        private bool OnStartOnlineRecordingFailed(string errorMessage) {
            this.UnMinimizeRecorder();
            bool retryPublish = (bool)Common.PerformOnUIThread((object arg) => {

                string message;

                // Determine if there was a message to display as well
                if (!string.IsNullOrEmpty(errorMessage)) {
                    // Error details are appended after a blank line only when the server sent a
                    // message.
                    message = Talmevel.Recorder.Properties.Resources.Recording_ServerFailed + "\n\n" + Talmevel.Recorder.Properties.Resources.Recording_ErrorDetails + " "
                        + errorMessage;
                } else {
                    message = Talmevel.Recorder.Properties.Resources.Recording_ServerFailed;
                }

                // Inform the user that the recording is cancelled
                CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_ErrorCommunicatingWithServer, message,
                    new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_CancelRecording, 1 } },
                    CommandDialog.CommandDialogImage.Error);
                return false;
            }, null);

            this.CurrentRecording.StartOnlineRecordingFailed(retryPublish);
            return retryPublish;
        }

        /// <summary>
        /// Gets consent from the user if recording can commence, otherwise informs the user no recording may commence and returns false.
        /// </summary>
        private bool CheckIfWeCanRecord() {
            // CanStartRecording gives three outcomes. False shows an error and blocks. True with
            // both a title and a message asks OK or Cancel, and Cancel blocks. True with either
            // one empty starts without asking.
            var canRecord = true;
            string dialogTitle = null;
            string dialogMessage;
            if (!this.CurrentRecording.CanStartRecording(out dialogTitle, out dialogMessage)) {
                canRecord = false;
                MessageBox.Show(dialogMessage, dialogTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (!string.IsNullOrEmpty(dialogTitle) && !string.IsNullOrEmpty(dialogMessage)) {

                // displays user an action that may need to be addressed before recording can be started
                MessageBoxResult messageBoxResult = MessageBox.Show(dialogMessage, dialogTitle, MessageBoxButton.OKCancel,
                                                                    MessageBoxImage.Question);
                
                // user has chosen not to record
                if (MessageBoxResult.Cancel == messageBoxResult) {
                    canRecord = false;
                }
            }

            return canRecord;
        }

        /// <summary>
        /// PowerPoint starting to record may leave its screen out of a broadcast. While
        /// broadcasting, this waits up to c_sessionRegistrationWaitTimeoutMs on the calling thread
        /// for the session to register and carries on whether or not it did; only then is the
        /// screen check marshalled to the UI thread.
        /// </summary>
        private void OnPptOperationComplete(Recordable device, DeviceOperation op, bool success) {
            PowerPointRecorder recorder = device as PowerPointRecorder;
            // Check whether the screen showing PowerPoint is captured while broadcasting
            if (recorder != null && op == DeviceOperation.StartRecording && success) {
	            if (m_currentRecording.BroadcastInfo != null) {
					m_currentRecording.SessionRegisteredEvent.WaitOne(CurrentRecording.c_sessionRegistrationWaitTimeoutMs);
	            }
	            Common.PerformOnUIThread(CheckPptScreencapBroadcast, recorder);
            }
        }

        /// <summary>
        /// Finds the monitor PowerPoint presents on and compares its top-left corner with the
        /// origin of each screen-capture tab. If broadcasting without that screen, it offers to add
        /// it. Returns null to fit PerformOnUIThread.
        /// </summary>
        private object CheckPptScreencapBroadcast(object arg) {
			// Find the monitor PowerPoint is presenting on
	        Screen screen = ((PowerPointRecorder) arg).GetCurrentMonitor();
	        if (screen != null) {
		        Talmevel.Media.Coordinate pptMonitorOrigin = new Coordinate {X = screen.Bounds.Left, Y = screen.Bounds.Top};

		        var streams = new List<Recordable>();
		        // Tabs carry their device in DataContext; non-element items and tabs without a
		        // device are skipped.
		        foreach (var obj in m_secondaryDevicesTabView.Items) {
			        FrameworkElement element = obj as FrameworkElement;
			        if (element != null) {
				        var r = element.DataContext as Recordable;
				        if (r != null) {
					        streams.Add(r);
				        }
			        }
		        }
		        // Matched by origin only; for example a presenting monitor at (1920, 0) counts as
		        // captured if any screen-capture tab has origin (1920, 0).
		        var screenPresent = streams.Any(s => s.Info is ScreenCaptureDeviceDescription && ((ScreenCaptureDeviceDescription)s.Info).OriginCoordinate == pptMonitorOrigin);

		        if (!screenPresent && Broadcast) {
			        // Prompts the user to add the PowerPoint screen to the broadcast
			        Window mainWindow = System.Windows.Application.Current.MainWindow;
			        mainWindow.Activate();
			        if (
				        MessageBox.Show(mainWindow,
					        Talmevel.Recorder.Properties.Resources.Recording_NoCapturingScreen,
					        Talmevel.Recorder.Properties.Resources.Recording_Broadcast,
					        MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {


				        // Builds a description for the presenting screen so the device manager can
				        // return its device; if that returns null, nothing is added.
				        RecordableDeviceDescription recordableDescription =
					        new ScreenCaptureDeviceDescription(screen.DeviceName, screen.Bounds.Left, screen.Bounds.Top,
						        screen.Bounds.Width, screen.Bounds.Height, screen.Primary,
						        Recordable.ScreenCaptureDeviceID);
				        var recordable = DeviceManager.GetDeviceFromDescription(recordableDescription);
				        if (recordable != null) {
					        CurrentRecording.AddSecondaryDevice(recordable, true);
				        }
			        }
		        }
	        }

            return null;
        }

        /// <summary>
        /// Starts recording.
        /// </summary>
        private void StartRecording()
	    {
		    // The button switches to Stop and commands are re-queried before any backend work, so
		    // the UI shows recording at once.
		    m_startStopButton.Command = MediaCommands.Stop;
		    SetToolTipText();
		    CommandManager.InvalidateRequerySuggested();

		    MainWindow mainWindow = (App.Instance.MainWindow as MainWindow);
		    mainWindow.SetState(CreateRecordingState.Recording);

		    // Preparation runs synchronously on the UI thread before the background start.
		    this.CurrentRecording.SetupForStartRecording();
		    // PowerPoint auto-start needs the window minimised, because PowerPoint activating
		    // first would stop the main window from minimising.
		    bool startPowerPointWhenRecordingStarts = this.CurrentRecording.GetSecondaryDevices().Find(r => r is PowerPointRecorder) != null;

		    //Minimize when recording is can only minimize when main window is loaded which is prevented if PowerPoint activates first
		    if (Talmevel.Recorder.Properties.Settings.Default.MinimizeWhenRecording || (startPowerPointWhenRecordingStarts && this.CurrentRecording.AutoStartPowerPoint)) {
			    // Minimises when the user setting asks for it, or when PowerPoint is a secondary
			    // device and will auto-start.
			    MinimizeRecorder();
		    }

		    // Runs StartRecordingAsync on a thread-pool thread without waiting for it. Results
		    // come back only through the recording's events, the log and UnMinimizeRecorder.
		    new StartRecordingAsyncDelegate(StartRecordingAsync).BeginInvoke(null, null);
		    // The tour is hidden and pending notifications reset when recording begins.
		    WelcomeTour.WelcomeTourManager.Hide();
		    Talmevel.RecorderShared.Notifications.NotificationCenter.Instance.Reset();
        }

        private delegate void StartRecordingAsyncDelegate();
        /// <summary>
        /// Logs any start-up exception and then rethrows it.
        /// </summary>
        private void StartRecordingAsync() {
            try {
                InnerStartRecordingAsync();
            } catch (Exception e) {
                Talmevel.LoggerLib.Logger.Log(EventDefinition.Recorder_StartRecordingAsync_Exception, e);
                throw;
            }
        }

        /// <summary>
        /// Three stages, each ending the attempt on failure: device streams (restoring the window),
        /// local recording, then server registration (showing a dialog). The timer starts after the
        /// streams exist. This runs off the UI thread, which is why the window and dialog helpers
        /// marshal.
        /// </summary>
        private void InnerStartRecordingAsync() {
            // Server message for failure
            string errorMessage = null;
            if (!this.CurrentRecording.TryCreateDeviceStreams()) {
                this.UnMinimizeRecorder();
                return;
            }

            StartRecordingTimer();

            if (!this.CurrentRecording.StartRecording()) {
                return;
            }

            if (!this.CurrentRecording.TryServerStartRecording(out errorMessage)) {
                OnStartOnlineRecordingFailed(errorMessage);
                return;
            }        
        }

        /// <summary>
        /// Starts the recording timer, which updates the UI every 100 msec
        /// to show the recording elapsed time.
        /// </summary>
        private void StartRecordingTimer() {
            // Any previous timer is stopped first, so only one Tick handler is running. The timer
            // is tied to this control's dispatcher, so ticks run on the UI thread.
            StopRecordingTimer();

            m_recordingTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal, this.Dispatcher);
            m_recordingTimer.Tick += m_recordingTimer_Elapsed;
            m_recordingTimer.Interval = TimeSpan.FromMilliseconds(100);
            m_recordingTimer.Start();
        }

        /// <summary>
        /// Also called from Dispose and OnRecordingStopped; the null check allows repeated calls.
        /// </summary>
        private void StopRecordingTimer() {
            if (m_recordingTimer != null) {
                m_recordingTimer.Stop();
                m_recordingTimer = null;
            }
        }

        /// <summary>
        /// Un-minimizes the recorder when the recording fails
        /// </summary>
        private void UnMinimizeRecorder() {
			// Restores the window only if it is minimised, leaving a maximised window alone.
			Common.PerformOnUIThread((object arg) => {
                if (Application.Current.MainWindow.WindowState == WindowState.Minimized) {
					Application.Current.MainWindow.WindowState = WindowState.Normal;
                }
                return null;
			}, null);
        }

        /// <summary>
        /// Minimize the recorder
        /// </summary>
        private void MinimizeRecorder() {
			Common.PerformOnUIThread((object arg) => {
                Application.Current.MainWindow.WindowState = WindowState.Minimized;
                return null;
			}, null);
        }

        /// <summary>
        /// One new question shows the asker and the text, and more than one shows only the count.
        /// Zero, a negative count or the setting being off shows nothing. The question list scrolls
        /// to the bottom in every case.
        /// </summary>
        private void OnQuestionsUpdated(int newQuestions, string username, string notificationText) {
            if (newQuestions > 0 && Talmevel.Recorder.Properties.Settings.Default.QuestionsNotification) {
                if (1 == newQuestions) {
                    var taskBarNotifier = new TaskbarNotifier { Message = string.Format(Talmevel.Recorder.Properties.Resources.Recording_Question, username, notificationText), AppWindow = Application.Current.MainWindow };
                    taskBarNotifier.ShowMessage();
                }
                if (newQuestions > 1) {
                    var taskBarNotifier = new TaskbarNotifier { Message = string.Format(Talmevel.Recorder.Properties.Resources.Recording_NewQuestions, newQuestions), AppWindow = Application.Current.MainWindow };
                    taskBarNotifier.ShowMessage();
                }
            }

            this.m_scrollQuestions.ScrollToBottom();
        }

        /// <summary>
        /// Called when the recording fails
        /// </summary>
        private void OnRecordingFailed(object sender, EventArgs e) {
            // Returns the main window to setup and reactivates, so the device lists and backend
            // are ready for another attempt.
            Common.PerformOnUIThread((object arg) => {
                (App.Instance.MainWindow as MainWindow).SetState(CreateRecordingState.RecordingSetup);
                this.Activate();
                return null;
            }, null);
        }

        /// <summary>
        /// Called when the recording has completed
        /// </summary>
        private void OnRecordingCompleted(object sender, ContentEventArgs<string> e) {
            // Shutdown is checked before and again after marshalling, because the app may begin
            // shutting down in between.
            if (this.CurrentRecording.AppIsShuttingDown) {
                return;
            }

            string errorMessage = e.Content;

            // Show a dialog box to the uesr indicating the status of the recording
            Common.PerformOnUIThread((object args) => {

                // It is possible that we are shutting down and have aborted the recording after uploaded. Check again
                if (this.CurrentRecording.AppIsShuttingDown) {
                    return null;
                }

                (App.Instance.MainWindow as MainWindow).SetState(CreateRecordingState.RecordingSetup);

                // The dialog shows the finished recording and any error text from the event.
                PostRecordingDialog dialog = new PostRecordingDialog();
                dialog.RecordingInfo = this.CurrentRecording.RecordingInfo;
                dialog.ErrorMessage = errorMessage;
                ShowPostRecordingDialog(dialog);
                       
                return null;
            }, null);

        }

        /// <summary>
        /// ShowDialog returning null counts as continue. Continue opens Manage Recordings and
        /// resets. An unconfirmed delete reopens the dialog. Every other case, including confirmed
        /// delete and resume, resets, reactivates and keeps the session label.
        /// </summary>
        private void ShowPostRecordingDialog(PostRecordingDialog dialog) {
            bool bDelete;
            var recordingContinue = dialog.ShowDialog() ?? true;
			bDelete = false;
            if (dialog.DeleteSelected) {
	            bDelete = CommandDialog.ShowDeleteDialog();
            }

            if (recordingContinue) {
                // Open the Manage Recording screen
                if ((dialog.RecordingInfo as RecordingInfo).UploadStatus == RecordingUploadStatus.FaultedFinalizing) {
                    CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_ErrorRecording, (dialog.RecordingInfo as RecordingInfo).FaultMessage, new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_DialogOK, 0 } });
                }

                (App.Instance.MainWindow as MainWindow).SetTab(ManagerTab.ManageRecordings);

                // Reset interface for next recording
                Reset();
            } else if (dialog.DeleteSelected && !bDelete) { // The user clicked on delete but didn't confirm.  Restore the original post-record dialog
                // A new dialog copied from the old one is shown recursively, so each declined
                // delete confirmation returns the user to the same choices.
                PostRecordingDialog newDialog = new PostRecordingDialog(dialog);
                ShowPostRecordingDialog(newDialog);
            } else {

                // RecordingToLoad is consumed by the Activate call below, which copies the session
                // IDs and broadcast state from it.
                if (dialog.ResumeSelected) {
                    RecordingToLoad = this.CurrentRecording.RecordingInfo;
                }
                
                // Delete the recording if the user says to do so
                if (bDelete && dialog.RecordingInfo != null) {
                    // Recordings with a session group are deleted from the server on a background
                    // delegate; otherwise they go to the upload manager's recycle.
                    if ((dialog.RecordingInfo as RecordingInfo).SessionGroupID != Guid.Empty) {
                        new ManageRecordings.DeleteStreamsFromServerDelegate(ManageRecordings.DeleteStreamsFromServer).BeginInvoke(dialog.RecordingInfo, true, null, null);
                    } else {
                        App.Instance.UploadManager.RecycleRecording(dialog.RecordingInfo);
                    }
                }

                // The session label is saved before Reset and written back after Activate, so the
                // next recording keeps the same session name.
                string sessionLabel = (this.CurrentRecording.RecordingInfo as RecordingInfo).SessionLabel;

                // Reset for next recording
                Reset();
                Activate();
                (this.CurrentRecording.RecordingInfo as RecordingInfo).SessionLabel = sessionLabel;

                // When the resume option is selected by the user, the broadcast setting is locked for the resumed session
                if (dialog.ResumeSelected)
                {
                    // A resumed session cannot switch its broadcast choice.
                    this.IsBroadcastLocked = true;
                }
            }
        }

        /// <summary>
        /// Called from the dispatcher when RecordingState reaches RecordingComplete; it restores
        /// the Record command, tooltips and command states and stops the timer.
        /// </summary>
        private void OnRecordingStopped() {
            m_startStopButton.Command = MediaCommands.Record;
            SetToolTipText();
            CommandManager.InvalidateRequerySuggested();

            StopRecordingTimer();
        }

        /// <summary>
        /// Called when the recording timer elapses to update the UI with the recording length
        /// </summary>
        /// <param name="sender">The timer that is elapsed</param>
        /// <param name="e">Unused</param>
        private void m_recordingTimer_Elapsed(object sender, EventArgs e) {
            // Without a StartTime the display shows 00:00:00. TimeSpan.Hours excludes days, so the
            // hours wrap after 24; 1 h 2 min 3.9 s shows 01:02:03. The bound string is assigned
            // only when it changes, so the text updates about once a second although ticks arrive
            // every 100 ms.
            DateTime? startTime = this.CurrentRecording?.RecordingInfo?.StartTime;
            TimeSpan recordingLength = startTime.HasValue ? TimeSpan.FromTicks(DateTime.Now.Ticks - startTime.Value.Ticks) : TimeSpan.Zero;

            string newLength = string.Format("{0:D2}:{1:D2}:{2:D2}", recordingLength.Hours, recordingLength.Minutes, recordingLength.Seconds);
            if (RecordingLength != newLength) {
                RecordingLength = newLength;
            }
        }

        /// <summary>
        /// Bound on the main window, so the toolbar buttons and hot keys anywhere in the window
        /// reach these handlers.
        /// </summary>
        private void RegisterCommands(Window window) {
            var cmdBinding = new CommandBinding(MediaCommands.Record, RecordExecuted, RecordCanExecute);
            window.CommandBindings.Add(cmdBinding);

            cmdBinding = new CommandBinding(MediaCommands.Stop, StopExecuted, StopCanExecute);
            window.CommandBindings.Add(cmdBinding);

            cmdBinding = new CommandBinding(MediaCommands.Pause, PauseExecuted, PauseCanExecute);
            window.CommandBindings.Add(cmdBinding);
        }

        /// <summary>
        /// Creates each hot key only if missing, so repeated Loaded events do not register twice.
        /// Nothing is registered when hot keys are disabled, and the tooltips are refreshed either
        /// way.
        /// </summary>
        private void RegisterHotKeys(Window window) {
            if (!Talmevel.Recorder.Properties.Settings.Default.DisableHotKeys) {
                if (m_recordHotKey == null) {
                    m_recordHotKey = new HotKey(ModifierKeys.None, System.Windows.Forms.Keys.F8, window, MediaCommands.Record);
                }

                if (m_pauseHotKey == null) {
                    m_pauseHotKey = new HotKey(ModifierKeys.None, System.Windows.Forms.Keys.F9, window, MediaCommands.Pause);
                }

                if (m_stopHotKey == null) {
                    m_stopHotKey = new HotKey(ModifierKeys.None, System.Windows.Forms.Keys.F10, window, MediaCommands.Stop);
                }
            }
            SetToolTipText();
        }

        /// <summary>
        /// Each hot key is disposed and set to null, so a later RegisterHotKeys creates it again.
        /// </summary>
        private void UnRegisterHotKeys() {
            if (m_recordHotKey != null) {
                m_recordHotKey.Dispose();
                m_recordHotKey = null;
            }

            if (m_pauseHotKey != null) {
                m_pauseHotKey.Dispose();
                m_pauseHotKey = null;
            }

            if (m_stopHotKey != null) {
                m_stopHotKey.Dispose();
                m_stopHotKey = null;
            }
        }

        /// <summary>
        /// With hot keys off, the tooltips use the command text and a pause label with an empty
        /// suffix. Otherwise the matching hot key's text is appended in parentheses, which needs
        /// the hot keys registered.
        /// </summary>
        private void SetToolTipText() {
            if (Talmevel.Recorder.Properties.Settings.Default.DisableHotKeys) {
                this.StartStopButtonToolTip = ((RoutedUICommand)m_startStopButton.Command).Text;
                this.PauseButtonToolTip = string.Format(Talmevel.Recorder.Properties.Resources.Recording_Button_Pause, string.Empty);

            } else if (MediaCommands.Record == m_startStopButton.Command) {
                this.StartStopButtonToolTip = MediaCommands.Record.Text + " (" + m_recordHotKey.ToString() + ")";
                this.PauseButtonToolTip = string.Format(Talmevel.Recorder.Properties.Resources.Recording_Button_Pause, " (" + m_pauseHotKey.ToString() + ")");
            } else {
                this.StartStopButtonToolTip = MediaCommands.Stop.Text + " (" + m_stopHotKey.ToString() + ")";
                this.PauseButtonToolTip = string.Format(Talmevel.Recorder.Properties.Resources.Recording_Button_Pause, " (" + m_pauseHotKey.ToString() + ")");
            }
        }

        #region Recording Toolbar Commands
        /// <summary>
        /// After a start or stop, focus leaves the Record button for the new-recording tab if the
        /// button held it.
        /// </summary>
        private void RecordExecuted(object sender, ExecutedRoutedEventArgs e) {
            Talmevel.Log.Application.ApplicationLogger.Log(Talmevel.Log.Application.EventDefinition.Recorder_Recording_RecordingExecuted);
            this.StartStopRecording();
            if (m_startStopButton == FocusManager.GetFocusedElement(Application.Current.MainWindow)) {
                TabItem recordingTabItem = (TabItem)Application.Current.MainWindow.FindName("m_newRecordingTab");
                FocusManager.SetFocusedElement(Application.Current.MainWindow, recordingTabItem);
            }
        }

        /// <summary>
        /// Enabled only in Setup with both pickers closed, and with a primary audio device or a
        /// secondary-only setup. A secondary-only setup needs the system setting or an existing
        /// session, no primary video and at least one active device. A null recording leaves
        /// CanExecute at its default false.
        /// </summary>
        private void RecordCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            if (this.CurrentRecording != null) {
                bool isSecondaryRecording = (Talmevel.Recorder.Properties.SystemSettings.Default.AllowSecondaryOnlyRecordings || (this.CurrentRecording.RecordingInfo as RecordingInfo)?.SessionID != Guid.Empty) && this.CurrentRecording.PrimaryVideoDevice == null && this.CurrentRecording.ActiveDevices.Count != 0;
                bool isIdle = this.CurrentRecording.RecordingState == RecordingStates.Setup && ((this.CurrentRecording.PrimaryAudioDevice != null) || (isSecondaryRecording));
                bool isPrimaryPickerClosed = !this.SessionPicker.Popup.IsOpen && !this.FolderPicker.Popup.IsOpen;
                if (isIdle && isPrimaryPickerClosed) {
                    e.CanExecute = true;
                } else {
                    e.CanExecute = false;
                }
            }
        }

        /// <summary>
        /// Logs whether Stop came from the button or elsewhere, such as a hot key, then restores
        /// and activates the window.
        /// </summary>
        private void StopExecuted(object sender, ExecutedRoutedEventArgs e) {
            if (e.OriginalSource == m_startStopButton) {
                Talmevel.Log.Application.ApplicationLogger.LogSafe(Talmevel.Log.Application.EventDefinition.Recorder_Recording_StopExecuted);
            } else {
                Talmevel.Log.Application.ApplicationLogger.LogSafe(Talmevel.Log.Application.EventDefinition.Recorder_Recording_StopExecuted_NoButton);
            }

            this.StartStopRecording();

            // Bring the recorder to focus if it is out of focus
            if (WindowState.Minimized == Application.Current.MainWindow.WindowState) {
                Application.Current.MainWindow.WindowState = WindowState.Normal;
            }
            Application.Current.MainWindow.Activate();
        }

        private void StopCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Stop is available only while recording.
            e.CanExecute = this.CurrentRecording?.RecordingState == RecordingStates.Recording;
        }

        /// <summary>
        /// Shared by Record and Stop. From Setup it starts recording after CheckIfWeCanRecord; a
        /// refusal with an invalid disk path opens the Settings tab. Any other state calls
        /// StopRecording.
        /// </summary>
        private void StartStopRecording() {
            if (this.CurrentRecording?.RecordingState == RecordingStates.Setup) {
                if (CheckIfWeCanRecord()) {
                    StartRecording();
                }
                else
                {
                    if (!App.Instance.DiskManager.PathValid()) {
                        ((MainWindow)App.Instance.MainWindow).SetTab(ManagerTab.Settings);
                    }
                }
            } else {
                this.CurrentRecording?.StopRecording();            
            }		
        }

        private void PauseExecuted(object sender, ExecutedRoutedEventArgs e) {
            // Pausing is delegated to the recording; PauseCanExecute decides availability.
            this.CurrentRecording?.PauseRecording();
        }

        /// <summary>
        /// Pause needs an active recording with a valid start time and is never available while
        /// broadcasting.
        /// </summary>
        private void PauseCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            if (this.CurrentRecording != null) {
                e.CanExecute = this.CurrentRecording.RecordingState == RecordingStates.Recording && this.CurrentRecording.RecordingInfo != null && this.CurrentRecording.RecordingInfo.IsStartTimeValid() && !this.Broadcast;
            }
        }
        #endregion

        /// <summary>
        /// Removing the only active device while recording asks first. Button 0 logs the device and
        /// stops the whole recording, and Continue (1) changes nothing. In every other case the
        /// device is simply removed.
        /// </summary>
        private void RemoveDevice(Recordable device) {
            // if they have tried to remove the ONLY device and they are recording, then we need to stop recording
            if (this.CurrentRecording.RecordingState == RecordingStates.Recording && this.CurrentRecording.ActiveDevices.Count == 1) {
                if (CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_EndRecordingQuestion, 
                    Talmevel.Recorder.Properties.Resources.Recording_RemoveLastDevice,
                    new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_EndRecordingAnswer, 0 }, { Talmevel.Recorder.Properties.Resources.Recording_Continue, 1 } },
                    CommandDialog.CommandDialogImage.Question) == 0) {
                        
                    // The device is about to be removed, so apply the metadata to this device while we still can:
                    Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_RemoveLastDevice, this.CurrentRecording.GetRecordingId(), this.CurrentRecording.GetSessionId(), device.Info.Name, device.Info.DeviceID);

                    // They chose to stop the recording, so we call the operation asynchronously
                    this.CurrentRecording.StopRecording();
                }
            } else {
                this.CurrentRecording.RemoveDevice(device);
            }
        }

        /// <summary>
        /// Called when the user clicks the add button to the left of a secondary device to add or remove that device from the secondary list
        /// </summary>
        private void AddDevice_Click(object sender, RoutedEventArgs e) {
            // Used by the screen-capture and PowerPoint toggle buttons: checked after the click
            // adds the device, and unchecked or null removes it.
            System.Windows.Controls.Primitives.ToggleButton button = (sender as System.Windows.Controls.Primitives.ToggleButton);
            Recordable device = (Recordable)button.DataContext;

            // Remove the device if it is enabled in the secondary device list, otherwise add it
            if (button.IsChecked == true) {
                this.CurrentRecording.AddSecondaryDevice(device, true);
            } else {
                RemoveDevice(device);
            }
            // A secondary change drops a Preferred secondary preset.
            PopulateAdminPresetVisuals(false, true);
        }

        /// <summary>
        /// Remove the device from either the primary or the secondary list, depending on where the button is located
        /// </summary>
        private void RemoveDevice_Click(object sender, RoutedEventArgs e) {
            RemoveDevice((Recordable)((Button)sender).DataContext);
            PopulateAdminPresetVisuals(false, true);
        }

        /// <summary>
        /// Displays the settings for the device when the GearG button is clicked
        /// </summary>
        private void DeviceSettings_Click(object sender, RoutedEventArgs e) {
            // Resolves the device from the primary video button, the primary audio button or a tab
            // button's DataContext.
            bool bPrimaryVideo = false;

            // Determine the device we are showing the settings for
            Recordable selectedDevice = null;
            if (sender.Equals(this.PrimaryVideoDeviceSettings)) {
                selectedDevice = this.CurrentRecording.PrimaryVideoDevice;
                bPrimaryVideo = true;
            } else if (sender.Equals(this.PrimaryAudioDeviceSettings)) {
                selectedDevice = this.CurrentRecording.PrimaryAudioDevice;
            } else {
                selectedDevice = (Recordable)((Button)sender).DataContext;
            }

            // Show the device settings
            if (selectedDevice != null) {
                    // Primary audio is cleared while the primary video property page is open and
                    // restored afterwards; the catch ensures the restore runs even when the page
                    // fails.
                    Recordable audioDevice = this.CurrentRecording.PrimaryAudioDevice;
                    if (bPrimaryVideo) {
                        this.CurrentRecording.PrimaryAudioDevice = null;
                    }
                    try {
                        // Show the modal dialog for device properties, passing in a handle for the main app window
                        System.Windows.Interop.HwndSource source = (System.Windows.Interop.HwndSource)PresentationSource.FromDependencyObject(App.Instance.MainWindow);
                        // The main window's HwndSource supplies the owner handle for the native
                        // property dialog.
                        selectedDevice.ShowDeviceProperties(source.Handle);
                    }
                    catch (Exception ex) {
                        Talmevel.LoggerLib.Logger.Log(EventDefinition.Recorder_ShowDevicePropertiesFailed, ex);
                        MessageBox.Show(Talmevel.Recorder.Properties.Resources.Recording_ShowDevicePropertiesFailed_Message, Talmevel.Recorder.Properties.Resources.Recording_ShowDevicePropertiesFailed_Title, MessageBoxButton.OK, MessageBoxImage.Error); 
                    }
                    if (bPrimaryVideo) {
                        this.CurrentRecording.PrimaryAudioDevice = audioDevice;
                    }
            }
        }

        /// <summary>
        /// Called when a device is removed from the list
        /// </summary>
        private void OnDeviceRemoved(Recordable device) {
            // Removes the device's tab and handler. The loop breaks after the first match, so
            // Items is not enumerated again after being modified.
            if (device == null)
                return;
            foreach (TabItem tab in m_secondaryDevicesTabView.Items) {
                if (tab.DataContext == device) {
                    tab.DataContext = null;
                    m_secondaryDevicesTabView.Items.Remove(tab);
                    device.OnDeviceOperationComplete -= OnDeviceOperationComplete;
                    break;
                }
            }

            if (m_secondaryVideoDevices.Items.Contains(device)) {
                m_secondaryVideoDevices.Items.Remove(device);
            }

            //unchecks PPT Checkbox and when device is removed
            if (device.Info.DeviceID == PowerPointRecorder.PPTDeviceID) {
                m_chkCapturePPT.IsChecked = false;
            } else if (device.Info.MediaType == DeviceMediaType.ScreenCapture) {
                Talmevel.Media.Coordinate origin = ((ScreenCaptureDeviceDescription)device.Info).OriginCoordinate;
                if (m_screenCapCheckboxes.ContainsKey(origin)) {
                    m_screenCapCheckboxes[origin].IsChecked = false;
                }
            }
            
            // The add-secondary-video button returns while fewer than MaxSecondaryVideoDevices are
            // in use.
            if (m_secondaryVideoDevices.Items.Count < Talmevel.Recorder.Properties.Settings.Default.MaxSecondaryVideoDevices) {
                m_addSecondaryVideoButton.Visibility = Visibility.Visible;
            }

            HaveSecondaryDevices = m_secondaryDevicesTabView.Items.Count > 0;
        }

        /// <summary>
        /// Clears out the device lists and checkboxes, for when we're recording
        /// </summary>
        private void ClearAllDevices() {
            // Handlers are detached before the tabs are cleared, because the devices cannot be
            // reached once the tabs are gone.
            foreach (TabItem tab in m_secondaryDevicesTabView.Items) {
                if (tab.DataContext is Recordable device) {
                    device.OnDeviceOperationComplete -= OnDeviceOperationComplete;
                }
            }

            //unchecks all check boxes and clears tabs without breaking tab bindings
            this.m_secondaryDevicesTabView.Items.Clear();
            this.m_secondaryVideoDevices.Items.Clear();
            this.m_chkCapturePPT.IsChecked = false;
            foreach (CheckBox box in m_screenCapCheckboxes.Values) {
                box.IsChecked = false;
            }
   
            if (m_secondaryVideoDevices.Items.Count < Talmevel.Recorder.Properties.Settings.Default.MaxSecondaryVideoDevices) {
                m_addSecondaryVideoButton.Visibility = Visibility.Visible;
            }

            HaveSecondaryDevices = m_secondaryDevicesTabView.Items.Count > 0;
        }

        /// <summary>
        /// Walks up the visual tree to the enclosing Recording control to read its state; if none
        /// is found, the click does nothing. Any state other than Setup counts as recording.
        /// </summary>
        private void PowerPointAction_Click(object sender, System.Windows.RoutedEventArgs e) {
	        Button btnPpt = sender as Button;
            PowerPointRecorder deviceRow = btnPpt.DataContext as PowerPointRecorder;

			// Let's determine if we are recording. Actually we're using as "Are we currently in recording mode?"
			DependencyObject controlView = btnPpt;
			Recording pptView = null;
			while (controlView != null && pptView == null) {
				controlView = System.Windows.Media.VisualTreeHelper.GetParent(controlView);
				pptView = controlView as Recording;
			}

            bool bRecording = false;
			if (pptView != null) {
                bRecording = pptView.CurrentRecording.RecordingState != RecordingStates.Setup;
			    bool bCancelSession = false;

			    // A null result means the user picked no deck, and nothing further happens.
			    string openPresentation = deviceRow.PromptUserToSelectPowerPointDeck();

                if (openPresentation != null) {
                    this.CurrentRecording.AutoStartPowerPoint = true;
                    if (!bRecording) {
                        // Asked only before recording. bCancelSession holds the answer: true
                        // starts a recording that presents the deck once CheckIfWeCanRecord allows
                        // it, and false just opens the deck.
                        bCancelSession = deviceRow.PromptUserToBeginRecordingAfterPowerPointOpens();
                    }

                    if (bCancelSession) {
                        if (CheckIfWeCanRecord()) {
                            deviceRow.PowerPointFileToStartPresenting = openPresentation;
                            this.StartRecording();
                        }
                    } else {
                        // The second argument is true only while recording, since bCancelSession
                        // is false on this path.
                        deviceRow.OpenPresentation(openPresentation, bRecording || bCancelSession);
                    }
                }
            }
        }

        /// <summary>
        /// Called when the user selects "Manual" session name
        /// </summary>
        private void ClearSelectedSession_Click(object sender, System.Windows.RoutedEventArgs e) {
            (this.CurrentRecording.RecordingInfo as RecordingInfo).SessionID = Guid.Empty;
            (this.CurrentRecording.RecordingInfo as RecordingInfo).SessionLabel = RecordingInfoExt.GetSessionNameDefault();
            // A manual session has no server ID, so the broadcast choice is unlocked.
            this.IsBroadcastLocked = false;
        }


        /// <summary>
        /// Called when dropped frames have gone over the maximum percentage allowed so the user can cancel
        /// the recording if they so choose.  Only appears once per recording
        /// </summary>
        /// <param name="e">The fraction of dropped frames</param>
        private void OnDroppedFramesWarning(object sender, ContentEventArgs<float> e) {
            // The fraction becomes a whole percentage, so 0.127 shows 13. Do-not-show sets
            // IgnoreDroppedFrameWarnings on the recording; Ignore just closes the dialog.
            float percDropped = e.Content;
            Common.PerformOnUIThread((object arg) => {
                string percString = ((int)System.Math.Round(percDropped * 100)).ToString();

                Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_DroppedFramesWarning_Shown, percString);
                int code = CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_DroppedFrames,
                    string.Format(Talmevel.Recorder.Properties.Resources.Recording_DroppingFrames, percString),
                    new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_Ignore, 0 }, { Talmevel.Recorder.Properties.Resources.Recording_DoNotShowMessage, 1 } },
                    CommandDialog.CommandDialogImage.Warning);
                if (code == 1) {
                    this.CurrentRecording.IgnoreDroppedFrameWarnings = true;
                    Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_DroppedFramesWarning_Ignored, percString);
                }
                return null;
            }, null);
        }

        /// <summary>
        /// Called when primary video device is not sending data during recording so the user can cancel
        /// the recording if they so choose.  Only appears once per recording
        /// </summary>
        /// <param name="e">The failure message for the primary video device</param>
        private void OnNoPrimaryVideoDataError(object sender, ContentEventArgs<string> e) {
            // Same pattern as the other data warnings. Do-not-show sets IgnoreNoVideoDataErrors,
            // which the secondary video handler also sets, so one choice silences both.
            string failedMessage = e.Content;
            Common.PerformOnUIThread((object arg) => {
                Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_NoPrimaryVideoData_Shown, e.Content);
                int code = CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_NoVideoData_Title, 
                    string.Format(Talmevel.Recorder.Properties.Resources.Recording_NoPrimaryVideoData_Message, failedMessage),
                    new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_Ignore, 0 }, { Talmevel.Recorder.Properties.Resources.Recording_DoNotShowMessage, 1 } },
                    CommandDialog.CommandDialogImage.Error);
                if (code == 1) {
                    this.CurrentRecording.IgnoreNoVideoDataErrors = true;
                    Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_NoPrimaryVideoData_Ignored, e.Content);
                }
                return null;
            }, null);
        }

        /// <summary>
        /// Called when primary audio device is not sending data during recording so the user can cancel
        /// the recording if they so choose.  Only appears once per recording
        /// </summary>
        /// <param name="e">The failure message for the primary audio device</param>
        private void OnNoPrimaryAudioDataError(object sender, ContentEventArgs<string> e) {
            // IgnoreNoAudioDataErrors is shared with the secondary audio handler, so do-not-show
            // silences both kinds.
            string failedMessage = e.Content;
            Common.PerformOnUIThread((object arg) => {
                Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_NoPrimaryAudioData_Shown, e.Content);
                int code = CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_NoAudioData_Title,
                    string.Format(Talmevel.Recorder.Properties.Resources.Recording_NoPrimaryAudioData_Message, failedMessage),
                    new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_Ignore, 0 }, { Talmevel.Recorder.Properties.Resources.Recording_DoNotShowMessage, 1 } },
                    CommandDialog.CommandDialogImage.Error);
                if (code == 1) {
                    this.CurrentRecording.IgnoreNoAudioDataErrors = true;
                    Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_NoPrimaryAudioData_Ignored, e.Content);
                }
                return null;
            }, null);
        }

        /// <summary>
        /// Called when a secondary video device is not sending data during recording so the user can cancel
        /// the recording if they so choose.  Only appears once per recording
        /// </summary>
        /// <param name="e">The failure message for the secondary video device</param>
        private void OnNoSecondaryVideoDataError(object sender, ContentEventArgs<string> e) {
            // Shares IgnoreNoVideoDataErrors with the primary video handler.
            string failedMessage = e.Content;
            Common.PerformOnUIThread((object arg) => {
                Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_NoSecondaryVideoData_Shown, e.Content);
                int code = CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_NoVideoData_Title,
                    string.Format(Talmevel.Recorder.Properties.Resources.Recording_NoSecondaryVideoData_Message, failedMessage),
                    new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_Ignore, 0 }, { Talmevel.Recorder.Properties.Resources.Recording_DoNotShowMessage, 1 } },
                    CommandDialog.CommandDialogImage.Error);
                if (code == 1) {
                    this.CurrentRecording.IgnoreNoVideoDataErrors = true;
                    Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_NoSecondaryVideoData_Ignored, e.Content);
                }
                return null;
            }, null);
        }

        /// <summary>
        /// Called when a secondary audio device is not sending data during recording so the user can cancel
        /// the recording if they so choose.  Only appears once per recording
        /// </summary>
        /// <param name="e">The failure message for the secondary audio device</param>
        private void OnNoSecondaryAudioDataError(object sender, ContentEventArgs<string> e) {
            // Shares IgnoreNoAudioDataErrors with the primary audio handler.
            string failedMessage = e.Content;
            Common.PerformOnUIThread((object arg) => {
                Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_NoSecondaryAudioData_Shown, e.Content);
                int code = CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_NoAudioData_Title,
                    string.Format(Talmevel.Recorder.Properties.Resources.Recording_NoSecondaryAudioData_Message, failedMessage), 
                    new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_Ignore, 0 }, { Talmevel.Recorder.Properties.Resources.Recording_DoNotShowMessage, 1 } },
                    CommandDialog.CommandDialogImage.Error);
                if (code == 1) {
                    this.CurrentRecording.IgnoreNoAudioDataErrors = true;
                    Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_NoSecondaryAudioData_Ignored, e.Content);
                }
                return null;
            }, null);
        }

        /// <summary>
        /// Do-not-show sets IgnoreNoRecordingDataErrors on the recording.
        /// </summary>
        private void OnNoRecordingWriteDataError(object sender, EventArgs eventArgs) {
            Common.PerformOnUIThread((object arg) => {
                Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_NoRecordingWriteData_Shown);
                int code = CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_NoRecordingData_Title, Talmevel.Recorder.Properties.Resources.Recording_NoRecordingData_Message, 
                    new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_Ignore, 0 }, { Talmevel.Recorder.Properties.Resources.Recording_DoNotShowMessage, 1 } }, 
                    CommandDialog.CommandDialogImage.Error);
                if (code == 1) {
                    this.CurrentRecording.IgnoreNoRecordingDataErrors = true;
                    Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_NoRecordingWriteData_Ignored);
                }
                return null;
            }, null);
        }

        /// <summary>
        /// Do-not-show sets IgnoreNoBroadcastDataErrors on the recording.
        /// </summary>
        private void OnNoBroadcastDataError(object sender, EventArgs eventArgs) {
            Common.PerformOnUIThread((object arg) => {
                Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_NoBroadcastData_Shown);
                int code = CommandDialog.Show(Talmevel.Recorder.Properties.Resources.Recording_NoBroadcastData_Title, Talmevel.Recorder.Properties.Resources.Recording_NoBroadcastData_Message, 
                    new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.Recording_Ignore, 0 }, { Talmevel.Recorder.Properties.Resources.Recording_DoNotShowMessage, 1 } }, 
                    CommandDialog.CommandDialogImage.Error);
                if (code == 1) {
                    this.CurrentRecording.IgnoreNoBroadcastDataErrors = true;
                    Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.Recorder_NoBroadcastData_Ignored);
                }
                return null;
            }, null);
        }

        /// <summary>
        /// Moves the fucos to the start button from the session text box if the user hit enter and the session is non-empty
        /// </summary>
        private void SessionPicker_KeyUp(object sender, KeyEventArgs e) {
            // Enter moves focus to the start button only when a session label is present.
            if (e.Key == Key.Return && !string.IsNullOrEmpty((this.CurrentRecording.RecordingInfo as RecordingInfo).SessionLabel)) {            
                FocusManager.SetFocusedElement(this, m_startStopButton);
            }
        }

        private void SessionPicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // The broadcast flag follows the chosen session and is locked when that session has a
            // server ID; clearing the selection turns broadcast off and unlocks it. Changing
            // Broadcast creates or clears BroadcastInfo through its callback.
            if (e.PropertyName == "SelectedSession") {
                Talmevel.Recorder.RecorderService.SimpleSession session = this.SessionPicker.SelectedSession;
                this.Broadcast = session != null ? session.isBroadcast : false;
                this.IsBroadcastLocked = session != null ? session.publicID != Guid.Empty : false;
            }
        }

        /// <summary>
        /// Lists devices that provide video, are not the primary video device and are not already
        /// secondary. The null device is preselected, so picking a real device raises
        /// SelectionChanged.
        /// </summary>
        private void m_addSecondaryVideoButton_Click(object sender, RoutedEventArgs e) {
            var videoDevices = new ObservableCollection<Recordable>();
            // Add the null device
            videoDevices.Add(NullDeviceConverter.s_nullDevice);
            // Populate VideoDevices with every device that we support as a secondary device
            foreach (Recordable device in App.Instance.DeviceManager.Devices) {
                if (device.Info.ProvidesVideo && this.CurrentRecording.PrimaryVideoDevice != device && !m_secondaryVideoDevices.Items.Contains(device)) {
                    videoDevices.Add(device);
                }
            }

            SecondaryVideoDevices = videoDevices;
            m_secondaryVideoChooser.SelectedItem = NullDeviceConverter.s_nullDevice;

            m_addSecondaryVideoButton.Visibility = Visibility.Hidden;
            m_addSecondaryVideoControl.Visibility = Visibility.Visible;
        }

        private void CancelAddSecondaryVideoDevice(object sender, RoutedEventArgs e) {
            m_addSecondaryVideoButton.Visibility = Visibility.Visible;
            m_addSecondaryVideoControl.Visibility = Visibility.Hidden;
        }

        private void m_secondaryVideoChooser_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Ignores the null device. A real choice hides the chooser and adds the device, and
            // the add button reappears only while below MaxSecondaryVideoDevices.
            if (e.AddedItems.Count == 1 && m_secondaryVideoChooser.SelectedItem != NullDeviceConverter.s_nullDevice) {
                // The user selected a device, so use it and hide the chooser
                m_addSecondaryVideoControl.Visibility = Visibility.Hidden;
                this.CurrentRecording.AddSecondaryDevice((Recordable)m_secondaryVideoChooser.SelectedItem, true);
                if (m_secondaryVideoDevices.Items.Count < Talmevel.Recorder.Properties.Settings.Default.MaxSecondaryVideoDevices) {
                    m_addSecondaryVideoButton.Visibility = Visibility.Visible;
                }
            }
            // Runs even when the null device was chosen.
            PopulateAdminPresetVisuals(false, true);
        }

        /// <summary>
        /// Called when the copy broadcast URL to clipboard button is clicked
        /// </summary>
        private void m_btnCopyBroadcastURL_Click(object sender, RoutedEventArgs e) {
            // Copies only when a broadcast URL exists. Clipboard access can throw when another
            // process holds it, so failures are logged with the URL.
            if (this.CurrentRecording.BroadcastInfo != null && this.CurrentRecording.BroadcastInfo.BroadcastURL != null) {
                try {
                    System.Windows.Clipboard.SetData(DataFormats.UnicodeText, this.CurrentRecording.BroadcastInfo.BroadcastURL);
                } catch (Exception ex) {
                    Talmevel.Log.Application.ApplicationLogger.Log(Talmevel.Log.Application.EventDefinition.Recorder_CopyBroadcastUrlFailed, ex, this.CurrentRecording.BroadcastInfo.BroadcastURL);
                }
            }
        }

        /// <summary>
        /// Clamps the primary quality into Standard to MaxPrimaryQuality and enables only the items
        /// at or below the maximum. It then selects Custom when custom settings exist and the item
        /// is visible, or otherwise index quality minus one. It is also called from
        /// CurrentRecording_PropertyChanged with null arguments.
        /// </summary>
        private void RecordingQuality_Loaded(object sender, RoutedEventArgs e) {            

            if (this.CurrentRecording.PrimaryQuality > this.CurrentRecording.MaxPrimaryQuality) {
                this.CurrentRecording.PrimaryQuality = this.CurrentRecording.MaxPrimaryQuality;
            }

            if ((int)this.CurrentRecording.PrimaryQuality < (int)RecordingQuality.Standard) {
                this.CurrentRecording.PrimaryQuality = RecordingQuality.Standard;
            }

            UltraQualityItem.IsEnabled = this.CurrentRecording.MaxPrimaryQuality >= RecordingQuality.Ultra;
            HighQualityItem.IsEnabled = this.CurrentRecording.MaxPrimaryQuality >= RecordingQuality.High;
            StandardQualityItem.IsEnabled = this.CurrentRecording.MaxPrimaryQuality >= RecordingQuality.Standard;

            if (this.CurrentRecording.CustomQualitySettingsAreSet && CustomQualityItem.Visibility == System.Windows.Visibility.Visible) {
                m_QualityChooser.SelectedItem = CustomQualityItem;
            } else {
                m_QualityChooser.SelectedIndex = (int)this.CurrentRecording.PrimaryQuality - 1;
            }
            
        }

        private void RecordingQuality_Changed(object sender, RoutedEventArgs e) {
            ComboBox combo = (ComboBox)sender;
            // -1 occurs while the drop-down is open or being restored; those changes are ignored.
            if (combo.SelectedIndex < 0) {
                return;
            }

            // determines if the custom quality settings dialog was last opened and isn't being saved
            bool customOverrideSettingsCancelled = m_oldQualitySelectedIndex >= 0 && m_oldQualitySelectedIndex < this.m_QualityChooser.Items.Count ?
                this.m_QualityChooser.Items[m_oldQualitySelectedIndex] == CustomQualityItem : false;

            //save changes and don't ask the user
            if (customOverrideSettingsCancelled && combo.SelectedItem != CustomQualityItem) {
                // Moving from Custom to a preset sets NotSet first, so oldQuality below differs
                // from the preset and the new settings are always saved.
                this.CurrentRecording.PrimaryQuality = RecordingQuality.NotSet;
            }

            RecordingQuality oldQuality = this.CurrentRecording.PrimaryQuality;
            if (combo.SelectedItem == UltraQualityItem) {
                this.CurrentRecording.PrimaryQuality = RecordingQuality.Ultra;
            } else if (combo.SelectedItem == HighQualityItem) {
                this.CurrentRecording.PrimaryQuality = RecordingQuality.High;
            } else if (combo.SelectedItem == StandardQualityItem) {
                this.CurrentRecording.PrimaryQuality = RecordingQuality.Standard;
            } else if (combo.SelectedItem == CustomQualityItem) {
                // The custom dialog opens only when the user picks Custom by focus or keyboard,
                // and only when a previous choice exists.
                if (CustomQualityItem.IsFocused || m_QualityChooser.IsKeyboardFocusWithin) {
                    if (m_oldQualitySelectedIndex != -1) { // If you have been using custom quality, show current setting. Otherwise the value is undefined.
                        QualitySettingsDialog dialog = new QualitySettingsDialog(this.CurrentRecording);
                        // OK forces a save through the flag. Cancel restores the old index, which
                        // re-enters this handler, and refreshes oldQuality so this outer call does
                        // not save.
                        if (dialog.ShowDialog() == true) {
                            customOverrideSettingsCancelled = true;
                        }
                        else { //Revert back to old selection
                            m_QualityChooser.SelectedIndex = m_oldQualitySelectedIndex;
                            oldQuality = this.CurrentRecording.PrimaryQuality;
                        }
                    }
                }
            }

            // Saves the settings and restarts the primary video device so it uses them, then drops
            // a Preferred primary preset.
            if (oldQuality != this.CurrentRecording.PrimaryQuality || customOverrideSettingsCancelled) {
                // If we get new settings, try to switch over now
                this.CurrentRecording.SaveQualitySettings(Talmevel.Recorder.Properties.Common.Default.PrimaryQualitySettings, true);
                if (this.CurrentRecording.PrimaryVideoDevice != null) {
                    this.CurrentRecording.RecycleDevice(this.CurrentRecording.PrimaryVideoDevice);
                }                
                PopulateAdminPresetVisuals(true, false);
            }
        }


        /// <summary>
        /// Setting the index to -1 while open lets choosing the same item raise SelectionChanged
        /// again; the Custom item shows its chooser label only while open.
        /// </summary>
        private void RecordingQuality_DropDownOpened(object sender, EventArgs e) {
            m_oldQualitySelectedIndex = m_QualityChooser.SelectedIndex;
            m_QualityChooser.SelectedIndex = -1;
            CustomQualityItem.Content = Talmevel.Recorder.Properties.Resources.Recording_RadioButton_CustomChoice;
        }

        /// <summary>
        /// Closing without a choice restores the old index. m_oldQualitySelectedIndex is reset
        /// first, so the resulting change neither counts as leaving Custom nor opens the custom
        /// dialog.
        /// </summary>
        private void RecordingQuality_DrowDownClosed(object sender, EventArgs e) {
            if (m_QualityChooser.SelectedIndex == -1) {
                int oldChosenQuality = m_oldQualitySelectedIndex;
                m_oldQualitySelectedIndex = -1;
                m_QualityChooser.SelectedIndex = oldChosenQuality;
            }
            CustomQualityItem.Content = Talmevel.Recorder.Properties.Resources.Recording_RadioButton_Custom;
        }

            
        /// <summary>
        /// The item's Tag is parsed as an AdminPresetLock; a tag that does not parse is ignored.
        /// </summary>
        private void PrimaryAdminPresetsPanel_SelectionChanged(object sender, EventArgs e) {
            AdminPresetLock switchedLock;
            if (Enum.TryParse((this.PrimaryAdminPresetsChooser.SelectedItem as ComboBoxItem).Tag.ToString(), out switchedLock)) {
                this.CurrentRecording.SaveAdminPrimaryPresets(switchedLock);
            }            
        }

        /// <summary>
        /// Same as the primary chooser, saved as secondary presets.
        /// </summary>
        private void SecondaryAdminPresetsChooser_SelectionChanged(object sender, EventArgs e) {
            AdminPresetLock switchedLock;
            if (Enum.TryParse((this.SecondaryAdminPresetsChooser.SelectedItem as ComboBoxItem).Tag.ToString(), out switchedLock)) {
                this.CurrentRecording.SaveAdminSecondaryPresets(switchedLock);
            }
        }

        /// <summary>
        /// Reads the selected item's DataContext as a Resolution name and falls back to
        /// Mode1280x720 when nothing usable is selected. The setter selects the item whose
        /// DataContext parses to the value and leaves the selection unchanged when none matches.
        /// </summary>
        private Resolution _secondaryPixelCount {
            get {
                if (m_secondaryPixelCount != null && m_secondaryPixelCount.SelectedItem != null && ((ComboBoxItem)m_secondaryPixelCount.SelectedItem).DataContext != null) {
                    return (Resolution)Enum.Parse(typeof(Resolution), ((ComboBoxItem)m_secondaryPixelCount.SelectedItem).DataContext.ToString());
                }
                return Resolution.Mode1280x720;
            }
            set {
                if (m_secondaryPixelCount != null) {
                    foreach (ComboBoxItem item in m_secondaryPixelCount.Items) {
                        if ((Resolution)Enum.Parse(typeof(Resolution), item.DataContext.ToString()) == value) {
                            m_secondaryPixelCount.SelectedItem = item;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when all three controls have their DataContext set to themselves, which the
        /// *_Loaded handlers do last. It passes the values to SetSecondaryQualitySettings together
        /// with the minimum bits per pixel and the slider ticks and limits, then writes back the
        /// frame rate and bit rate.
        /// </summary>
        private void IdiotProofSecondarySettings(object sender) {
            if (m_secondaryBitRate.DataContext == m_secondaryBitRate && m_secondaryFrameRate.DataContext == m_secondaryFrameRate && m_secondaryPixelCount.DataContext == m_secondaryPixelCount) {
                var currentSettings = new SecondaryQualitySetting{
                    Resolution = _secondaryPixelCount,
                    FrameRate = (int)m_secondaryFrameRate.Value,
                    BitRate = (int)m_secondaryBitRate.Value
                };

                currentSettings.SetSecondaryQualitySettings(
                    Talmevel.Recorder.Properties.Settings.Default.MinimumSecondaryBitPerPixel,
                    m_secondaryBitRate.Ticks.Select(tick => (int)tick).ToArray(),
                    (int)m_secondaryBitRate.Minimum,
                    (int)m_secondaryBitRate.Maximum,
                    m_secondaryFrameRate.Ticks.Select(tick => (int)tick).ToArray());

                // Writing back can raise ValueChanged, which runs this check and a save again when
                // not dragging.
                m_secondaryFrameRate.Value = currentSettings.FrameRate;
                m_secondaryBitRate.Value = currentSettings.BitRate;

                // A manual secondary change drops a Preferred secondary preset.
                if (this.CurrentRecording.SecondaryAdminPresetLock == AdminPresetLock.Preferred) {
                    this.CurrentRecording.SecondaryAdminPresetLock = AdminPresetLock.NotSet;
                    PopulateAdminPresetVisuals(false, true);
                }
            }
        }

        /// <summary>
        /// Saves only once the slider is loaded (its DataContext is itself) and no drag is in
        /// progress.
        /// </summary>
        private void SecondarySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            // Do not save if the drag to change the value has not ended
            if ((sender as System.Windows.Controls.Control).DataContext == sender && !SecondarySliderDragStarted) {
                IdiotProofSecondarySettings(sender);
                SecondarySaveSettings();
            }
        }

        private void SecondarySlider_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e) {
            SecondarySliderDragStarted = true;
        }

        /// <summary>
        /// During a drag the values are adjusted immediately but not saved.
        /// </summary>
        private void SecondarySlider_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e) {
            // Fix the settings immediately even if the drag to change the value has not ended
            if ((sender as System.Windows.Controls.Control).DataContext == sender) {
                IdiotProofSecondarySettings(sender);
            }
        }

        /// <summary>
        /// Saves once at the end of the drag and clears the flag, so later value changes save
        /// again.
        /// </summary>
        private void SecondarySlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e) {
            // Do not ignore the new stuff after the continuous dragging ends, and the ValueChanged will no longer be invoked
            if ((sender as System.Windows.Controls.Control).DataContext == sender) {
                IdiotProofSecondarySettings(sender);
                SecondarySaveSettings();
                SecondarySliderDragStarted = false;
            }
        }


        /// <summary>
        /// The selection comes from the stored setting, so the SelectionChanged it raises compares
        /// equal and saves nothing; the DataContext is set afterwards.
        /// </summary>
        private void SecondaryPixelCount_Loaded(object sender, RoutedEventArgs e) {
            this._secondaryPixelCount = (Resolution)Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings.PixelCount;
            this.m_secondaryPixelCount.DataContext = m_secondaryPixelCount;
        }

        private void SecondaryPixelCount_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Acts only when the selection differs from the stored pixel count. The modified
            // settings are assigned back through the SecondaryQualitySettings setter, and then
            // saved and applied.
            if (Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings.PixelCount != (int)this._secondaryPixelCount) {
                IdiotProofSecondarySettings(sender);
                RecordingQualitySettings tmpSetting = Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings;
                tmpSetting.PixelCount = (int)this._secondaryPixelCount;
                Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings = tmpSetting;
                SecondarySettingsDirty = true;
                SecondarySaveSettings();
            }
        }

        /// <summary>
        /// Saves the recording settings immediately for the running secondary devices and for newly-added secondary devices
        /// </summary>
        private void SecondarySaveSettings() {
            
            // The saved secondary settings apply to devices added later; the loop below applies
            // them to running ones.
            this.CurrentRecording.SaveQualitySettings(Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings, false);
            this.SecondarySettingsDirty = false;

            // Recycle all of the currently running secondary devices so they will take the new settings
            var tempList = new List<Recordable>();
            // Only video devices are recycled. They are collected first, so the tab collection is
            // not enumerated while devices restart.
            foreach (TabItem item in m_secondaryDevicesTabView.Items) {
                if (item.DataContext is VideoDevice) {
                    tempList.Add(item.DataContext as Recordable);
                }
            }
            foreach (Recordable device in tempList) {
                this.CurrentRecording.RecycleDevice(device);
            }
        }

        /// <summary>
        /// Bounds come from the quality constants, or MaxCustomSecondaryBitRate when custom
        /// settings are enabled. The DataContext is set last, which enables the slider handlers.
        /// </summary>
        private void SecondaryBitRate_Loaded(object sender, RoutedEventArgs e) {
            this.m_secondaryBitRate.Value = Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings.VideoBitrate;
            this.m_secondaryBitRate.Maximum = Talmevel.Recorder.Properties.Settings.Default.EnableCustomQualitySettings ?
                Recording.MaxCustomSecondaryBitRate : Talmevel.Shared.RecordingQualityConstants.Secondary1080p30.BitrateVideo;
            this.m_secondaryBitRate.Minimum = Talmevel.Shared.RecordingQualityConstants.Secondary1024p4.BitrateVideo;
            this.m_secondaryBitRate.DataContext = m_secondaryBitRate;
        }

        /// <summary>
        /// Same order as the bit-rate slider: value, bounds, then DataContext.
        /// </summary>
        private void SecondaryFrameRate_Loaded(object sender, RoutedEventArgs e) {
            this.m_secondaryFrameRate.Value = Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings.Framerate;
            this.m_secondaryFrameRate.Minimum = Talmevel.Shared.RecordingQualityConstants.Secondary1024p4.FrameRate;
            this.m_secondaryFrameRate.Maximum = Talmevel.Recorder.Properties.Settings.Default.EnableCustomQualitySettings ? Recording.MaxCustomSecondaryFrameRate :
                Talmevel.Shared.RecordingQualityConstants.Secondary1080p30.FrameRate;
            this.m_secondaryFrameRate.DataContext = m_secondaryFrameRate;
        }
        
        /// <summary>
        /// Updates the chosen preset to indicate if lock in the event of a device change or manual change in settings
        /// Or shows the settings are unlocked since one of these events ocurred
        /// </summary>
        private void CaptureSystemAudio_Checked(object sender, RoutedEventArgs e) {
            // Toggling system audio counts as a primary setting change, so a Preferred primary
            // preset is dropped.
            PopulateAdminPresetVisuals(true, false);
        }

        /// <summary>
        /// Updates the chosen preset to indicate if lock in the event of a device change or manual change in settings
        /// Or shows the settings are unlocked since one of these events ocurred
        /// </summary>
        private void VideoOrAudioDeviceChanged(object sender, RoutedEventArgs e) {
            // A primary device change likewise drops a Preferred primary preset.
            PopulateAdminPresetVisuals(true, false);
        }

        /// <summary>
        /// Refreshes system audio setting visibility based on the allow system audio global
        /// </summary>
        private void SettingsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // Relays AllowCaptureSystemAudio as a CaptureSystemAudioVisibility change, so bindings
            // re-read it.
            if (e.PropertyName == "AllowCaptureSystemAudio" && PropertyChanged != null) {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CaptureSystemAudioVisibility"));
            }
        }

        /// <summary>
        /// Called when a property changes on the CurrentRecording object so we can handle it
        /// </summary>
        private void CurrentRecording_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // RecordingState may change off the UI thread, so the reaction is queued.
            // RecordingComplete resets the toolbar; any other state only re-queries commands.
            if (e.PropertyName == "RecordingState") {
                // The state of the recording has changed, so update the UI appropriately
                this.Dispatcher.BeginInvoke((Action)(() => {
                    if (this.CurrentRecording?.RecordingState == RecordingStates.RecordingComplete) {
                        this.OnRecordingStopped();
                    } else {
                        CommandManager.InvalidateRequerySuggested();
                    }
                }));
            } else if (e.PropertyName == "BroadcastInfo") {
                // Handle questions updates from the server
                SetupBroadcastInfo(this.CurrentRecording.BroadcastInfo);
            } else if (e.PropertyName == "FakePrimaryDevice") {
                // Turn off the screen capture checkbox for the currently enabled primary
                this.Dispatcher.BeginInvoke((Action)(() => {
                    // The check box bound to the fake primary device is disabled, so that screen
                    // cannot also be toggled as a secondary; all others are enabled.
                    foreach (CheckBox checkBox in m_screenCapCheckboxes.Values) {
                        if (checkBox.DataContext == this.CurrentRecording.FakePrimaryDevice) {
                            checkBox.IsEnabled = false;
                        } else {
                            checkBox.IsEnabled = true;
                        }
                    }
                }));
            } else if (e.PropertyName == "PrimaryQuality") {
                // Reruns the quality combo setup, so clamping and selection follow the new value.
                RecordingQuality_Loaded(null, null);
            } else if (e.PropertyName == "SecondaryQuality") {
                // DataContexts are cleared first, so the handlers stay inactive while the loaders
                // set values; each loader restores its DataContext last.
                m_secondaryBitRate.DataContext = null;
                m_secondaryFrameRate.DataContext = null;
                m_secondaryPixelCount.DataContext = null;
                SecondaryBitRate_Loaded(null, null);
                SecondaryPixelCount_Loaded(null, null);
                SecondaryFrameRate_Loaded(null, null);
            } else if (e.PropertyName == "RecordingInfo" && this.CurrentRecording.RecordingInfo != null) {
                // Sets up listening to the session group ID change event
                (this.CurrentRecording.RecordingInfo as RecordingInfo).PropertyChanged += RecordingInfo_PropertyChanged;
                (this.CurrentRecording.RecordingInfo as RecordingInfo).PropertyChanging += RecordingInfo_PropertyChanging;
            }
        }

        /// <summary>
        /// Fires before the replacement, so handlers leave the old broadcast and recording info
        /// before CurrentRecording_PropertyChanged attaches them to the new ones.
        /// </summary>
        private void CurrentRecording_PropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e) {
            if (e.PropertyName == "BroadcastInfo") {
                // Handle questions updates from the server
                CleanupBroadcastInfo(this.CurrentRecording.BroadcastInfo);
            } else if (e.PropertyName == "RecordingInfo" && this.CurrentRecording.RecordingInfo != null) {
                // Remove session group ID change
                (this.CurrentRecording.RecordingInfo as RecordingInfo).PropertyChanged -= RecordingInfo_PropertyChanged;
                (this.CurrentRecording.RecordingInfo as RecordingInfo).PropertyChanging -= RecordingInfo_PropertyChanging;
            }
        }

        /// <summary>
        /// When SessionGroupID becomes empty, broadcast is turned off and locked. For X to empty,
        /// the changing handler sees X and does nothing, and this one sees empty and locks.
        /// </summary>
        private void RecordingInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName == RecordingInfo.SessionGroupIDPropertyName && (this.CurrentRecording.RecordingInfo as RecordingInfo).SessionGroupID == Guid.Empty) {
                Common.PerformOnUIThread((object arg) => {
                    this.Broadcast = false;
                    this.IsBroadcastLocked = true;
                    return null;
                }, null);
            }
        }
        
        private void RecordingInfo_PropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e) {
            // Runs before the change, so it reads the old value. For empty to X, it sees empty and
            // unlocks broadcast, and the changed handler then sees X and does nothing.
            if (e.PropertyName == RecordingInfo.SessionGroupIDPropertyName && (this.CurrentRecording.RecordingInfo as RecordingInfo).SessionGroupID == Guid.Empty) {
                Common.PerformOnUIThread((object arg) => {
                    this.IsBroadcastLocked = false;
                    return null;
                }, null);
            }
        }

        /// <summary>
        /// Handles a null broadcast info, which is the case when broadcast is off.
        /// </summary>
        private void SetupBroadcastInfo(BroadcastInfo newValue) {
            if (newValue != null) {
                // Handle questions updates from the server
                newValue.QuestionsUpdated += OnQuestionsUpdated;
            }
        }

        /// <summary>
        /// Handles null like SetupBroadcastInfo, so it can be called with whatever the recording
        /// currently holds.
        /// </summary>
        private void CleanupBroadcastInfo(BroadcastInfo oldValue) {
            if (oldValue != null) {
                // Handle questions updates from the server
                oldValue.QuestionsUpdated -= OnQuestionsUpdated;
            }
        }

        /// <summary>
        /// Checks the current Windows token for the Administrator role; under UAC a non-elevated
        /// token of an admin user reports false.
        /// </summary>
        private bool GetIsRunningAsAdmin() {
            System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(identity);
            return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }
    }
}
