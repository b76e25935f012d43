using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Common.SafeTimer;
using Talmevel.Data;
using Talmevel.LoggerLib;
using Talmevel.Log.Application;
using Talmevel.Media;
using Talmevel.Recorder.Properties;
using Talmevel.Recorder.RecorderService;
using Talmevel.Recorder.VolumeTracking;
using Talmevel.RecorderShared.MachinePerformanceTracking;
using Talmevel.RecorderShared.Notifications;
using Talmevel.Server.Services;
using Talmevel.Shared.Locations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Shared = Talmevel.Shared;
using SimpleSession = Talmevel.Recorder.RecorderService.SimpleSession;
using StreamInfo = Talmevel.Recorder.RecorderService.StreamInfo;
using RecordingRegInfoEx = Talmevel.Recorder.RecorderService.RecordingRegInfoEx;
using SessionRegInfo = Talmevel.Recorder.RecorderService.SessionRegInfo;
using SimpleSessionGroup = Talmevel.Recorder.RecorderService.SimpleSessionGroup;
using SimpleStream = Talmevel.Recorder.RecorderService.SimpleStream;
using RecorderType = Talmevel.Recorder.RecorderService.RecorderType;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Recorder
{
    public class CurrentRecording : DependencyObject, INotifyPropertyChanged, INotifyPropertyChanging, IDisposable
    {
        public const int c_sessionRegistrationWaitTimeoutMs = 10000;

        /// <summary>
        /// Flags for the Win32 SetThreadExecutionState call: the continuous flag makes the request
        /// last until the thread changes it again, and the display flag asks Windows to keep the
        /// display on. KeepDisplayAlive combines the two.
        /// </summary>
        private const uint EXECUTION_STATE_ES_CONTINUOUS = 0x80000000;
        private const uint EXECUTION_STATE_ES_DISPLAY_REQUIRED = 0x00000002;

        private bool m_isCurrentlyBroadcasting;
        private AdminPresetLock primaryAdminPresetLock;
        private AdminPresetLock secondaryAdminPresetLock;
        /// <summary>
        /// Backing field for RecordingState; the public setter also reruns
        /// UpdateDeviceCanChangeStates on every change, so writing the field directly would skip
        /// that.
        /// </summary>
        private RecordingStates m_recordingState;
        private bool m_isPaused;
        private RecordingInfoExt m_recordingInfo;
        private BroadcastInfo m_broadcastInfo;
        /// <summary>
        /// Device whose audio level the UI shows. It follows the primary audio device, but moves to
        /// the primary video or fake primary device once that device records the primary audio, and
        /// DeviceMonitorTimer_Tick resets its maxAudioLevel on every tick.
        /// </summary>
        private RecordableWithAudio m_audioLevelSource;
        private bool m_captureSystemAudioCanChange;
        /// <summary>
        /// Screen device promoted to act as the primary when there is primary audio, no primary
        /// video and exactly one screen secondary; StartRecording then records the primary audio
        /// through it.
        /// </summary>
        private VideoDevice m_fakePrimary;
        /// <summary>
        /// Plain copies of the PrimaryVideoDevice and PrimaryAudioDevice dependency properties,
        /// written in SetupNewPrimaryVideoDevice and SetupNewPrimaryAudioDevice. Timer and device
        /// callbacks read these instead of calling GetValue, which WPF allows only on the object's
        /// own thread.
        /// </summary>
        private VideoDevice m_primaryVideoDevice;
        private Recordable m_primaryAudioDevice;
        /// <summary>
        /// Mirror of CaptureSystemAudio kept by the property callback, so background code can read
        /// it and pass it to devices.
        /// </summary>
        private bool m_captureSystemAudio;
        private bool m_autoStartPowerPoint;
        /// <summary>
        /// The PowerPoint recorder found among the app-capture devices; remembered so its handlers
        /// are attached only once and its slide preview handler can be detached in
        /// UnregisterDevices.
        /// </summary>
        private PowerPointRecorder m_powerPointDevice;
        private DeviceManager m_deviceManager;
        private LoginManager m_loginManager;
        private UploadManager m_uploadManager;
        private DiskManager m_diskManager;
        /// <summary>
        /// Preset captured by Suspend and reapplied by the next Activate in place of Init; Reset
        /// clears it so the next activation decides a preset afresh.
        /// </summary>
        private RecorderPreset m_suspendedPreset;
        /// <summary>
        /// Cumulative frame and drop totals seen at the previous dropped-frame check, so each
        /// warning measures only the frames since that check.
        /// </summary>
        private int m_lastTotalFrames;
        private int m_lastTotalDropped;
        private SafeTimer m_deviceMonitorTimer;
        /// <summary>
        /// Ticks of the device monitor since StartDeviceMonitorTimer. Missing-sample checks wait
        /// for the second tick and empty-file checks for the third, giving devices time to deliver
        /// data.
        /// </summary>
        private int m_deviceMonitorCount;
        /// <summary>
        /// Devices left in the Error state when all active devices settled during StartingDevices;
        /// OnDeviceOperationComplete fills it and StartRecording reads it after the start
        /// handshake.
        /// </summary>
        private List<Recordable> m_errorOnStartingDevices;
        /// <summary>
        /// Explanation for a forced stop (too long, quota reached, device lost);
        /// OnRecordingCompleted passes it with RecordingCompleted once and then clears it.
        /// </summary>
        private string m_forceStopErrorMessage;
        /// <summary>
        /// Set when starting fails or an online start is abandoned; it makes OnRecordingCompleted
        /// go to OnRecordingFailed instead of reporting completion, and Reset clears it.
        /// </summary>
        private bool m_recordingFailed;
        private bool m_isDisposed;
        private SafeTimer m_heartbeatTimer;
        /// <summary>
        /// Session returned by the server. m_createdSession is true only when this recorder asked
        /// the server to create that session, so DeleteServerSessionIfEmpty leaves alone a session
        /// that existed before the recording.
        /// </summary>
        private SimpleSession m_currSession;
        private bool m_createdSession;
        /// <summary>
        /// Retry timer for a failed server registration and the number of failures counted since it
        /// was created; see OnRegisterSessionAndStreamsFailed.
        /// </summary>
        private SafeTimer m_retryServerRegistrationTimer;
        private int m_failedServerRegistrationCount;
        /// <summary>
        /// One-time guards so the default folder and the admin preset are applied once per sign-in;
        /// Settings_PropertyChanged clears both on sign-out and LoginManager_UserUpdated clears
        /// them during Setup.
        /// </summary>
        private bool m_usedDefaultFolder;
        private bool m_usedAdminPreset;
        /// <summary>
        /// True when the server preset forbids changes; it keeps the admin lock setters from
        /// turning modification back on when an admin lock is lifted.
        /// </summary>
        private bool m_serverDisabledModification;
        /// <summary>
        /// Session or folder chosen through LoginManager_RecordingInfoSet while no fresh
        /// RecordingInfo could take it; PopulateFromPreset copies it into the next new
        /// RecordingInfo and then clears it.
        /// </summary>
        private RecordingInfo m_sessionInfo;
        private SafeTimer m_maxLengthTimer;
        /// <summary>
        /// Device-change flags set from the recording state; the public getters also require
        /// AllowPrimaryModification.
        /// </summary>
        private bool m_audioDeviceCanChange = true;
        private bool m_videoDeviceCanChange = true;
        /// <summary>
        /// Manual-reset events, so once set they stay set until Activate resets them.
        /// m_sessionRegisteredEvent is set after a successful server registration, and
        /// m_devicesStoppedEvent is set in OnRecordingCompleted so Shutdown can block until devices
        /// stop.
        /// </summary>
        private EventWaitHandle m_sessionRegisteredEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
        private EventWaitHandle m_devicesStoppedEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// Handshake pair for StartRecording: the starting thread signals
        /// m_waitingOnDevicesWaitHandle and waits on m_waitingForStartDevicesWaitHandle, which
        /// OnDeviceOperationComplete sets once every active device is Started or in Error.
        /// </summary>
        private EventWaitHandle m_waitingOnDevicesWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
        private EventWaitHandle m_waitingForStartDevicesWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// Serializes OnDeviceOperationComplete, whose callbacks can arrive from several devices.
        /// </summary>
        private object m_deviceOperationCompleteLock = new object();

        #region XAML Event Handling Properties
        /// <summary>
        /// Raised with the original change arguments before the old device is cleaned up and the
        /// new one is set up.
        /// </summary>
        public event PropertyChangedCallback PrimaryVideoDeviceChanged;
        public event PropertyChangedCallback PrimaryAudioDeviceChanged;
        #endregion


        /// <summary>
        /// Called from Activate. With the continuous flag the request stays in force for the
        /// calling thread until that thread changes the execution state again.
        /// </summary>
        private static void KeepDisplayAlive()
        {
            Talmevel.Common.Win32.API.SetThreadExecutionState(EXECUTION_STATE_ES_DISPLAY_REQUIRED | EXECUTION_STATE_ES_CONTINUOUS);
        }

        #region XAML Dependency Properties
        /// <summary>
        /// WPF calls this callback when the stored value changes; it forwards to
        /// OnPrimaryVideoDeviceChanged, which validates the device and rebuilds ActiveDevices.
        /// </summary>
        public static readonly DependencyProperty PrimaryVideoDeviceProperty = DependencyProperty.Register(
            "PrimaryVideoDevice",
            typeof(VideoDevice),
            typeof(CurrentRecording),
            new PropertyMetadata(
                delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
                {
                    CurrentRecording recording = (CurrentRecording)d;
                    recording.OnPrimaryVideoDeviceChanged(e);
                }
            )
        );

        public static readonly DependencyProperty PrimaryAudioDeviceProperty = DependencyProperty.Register(
            "PrimaryAudioDevice",
            typeof(Recordable),
            typeof(CurrentRecording),
            new PropertyMetadata(
                delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
                {
                    CurrentRecording recording = (CurrentRecording)d;
                    recording.OnPrimaryAudioDeviceChanged(e);
                }
            )
        );

        /// <summary>
        /// Keeps m_captureSystemAudio in step with the property. When the value flips while a
        /// primary audio device exists, that device is recycled so its preview restarts with the
        /// new setting; RecycleDevice throws outside Setup, so such a flip is only accepted in
        /// Setup.
        /// </summary>
        public static readonly DependencyProperty CaptureSystemAudioProperty = DependencyProperty.Register(
            "CaptureSystemAudio",
            typeof(bool),
            typeof(CurrentRecording),
            new PropertyMetadata(
                false,
                delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
                {
                    CurrentRecording recording = (CurrentRecording)obj;

                    bool oldCaptureSystemAudio = recording.m_captureSystemAudio;
                    recording.m_captureSystemAudio = (bool)e.NewValue;

                    if (oldCaptureSystemAudio != recording.m_captureSystemAudio
                        && recording.PrimaryAudioDevice != null)
                    {
                        // Recycle so we get the right system audio device
                        recording.RecycleDevice(recording.PrimaryAudioDevice);
                    }
                }
            )
        );

        /// <summary>
        /// Only mirrors the value into m_autoStartPowerPoint, which DeviceStartRecordingAsync
        /// passes to every device's StartRecording.
        /// </summary>
        public static readonly DependencyProperty AutoStartPowerPointProperty = DependencyProperty.Register(
            nameof(AutoStartPowerPoint),
            typeof(bool),
            typeof(CurrentRecording),
            new PropertyMetadata(
                false,
                delegate (DependencyObject d, DependencyPropertyChangedEventArgs e)
                {
                    CurrentRecording recording = (CurrentRecording)d;
                    recording.m_autoStartPowerPoint = (bool)e.NewValue;
                }
            )
        );

        /// <summary>
        /// Setting a different device runs OnPrimaryVideoDeviceChanged synchronously, which throws
        /// ArgumentException for a device without video; as a dependency property it has to be set
        /// on the object's thread.
        /// </summary>
        public VideoDevice PrimaryVideoDevice
        {
            get { return (VideoDevice)GetValue(PrimaryVideoDeviceProperty); }
            set { SetValue(PrimaryVideoDeviceProperty, value); }
        }

        /// <summary>
        /// Setting a different device runs OnPrimaryAudioDeviceChanged, which throws unless the
        /// device passes CanBePrimaryAudio and is a RecordableWithAudio.
        /// </summary>
        public Recordable PrimaryAudioDevice
        {
            get { return (Recordable)GetValue(PrimaryAudioDeviceProperty); }
            set { SetValue(PrimaryAudioDeviceProperty, value); }
        }

        public bool CaptureSystemAudio
        {
            get { return (bool)GetValue(CaptureSystemAudioProperty); }
            set { SetValue(CaptureSystemAudioProperty, value); }
        }

        public bool AutoStartPowerPoint
        {
            get { return (bool)GetValue(AutoStartPowerPointProperty); }
            set { SetValue(AutoStartPowerPointProperty, value); }
        }
        #endregion

        #region INotifyPropertyChanged/Changing Events
        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        #endregion

        #region User-facing Events
        /// <summary>
        /// Fired when a recording is successfully completed.
        /// A parameter is provided containing an error message if the session was not fully completed locally.
        /// This parameter may be an empty string if the recording did have a issue, such as the machine being unable to connect to the server or uploading or due to a very short recording.
        /// </summary>
        public event ContentEventHandler<String> RecordingCompleted;

        /// <summary>
        /// Fired when PowerPoint begins recording successfully
        /// </summary>
        public event EventHandler StartPowerPointSucceeded;

        /// <summary>
        /// Fired when the PowerPoint device has a protected view window that needs to be foregrounded
        /// </summary>
        public event EventHandler PowerPointProtectedViewWindowActivate;

        /// <summary>
        /// Fired when dropped frames are detected above a configured threshold.  The event parameter
        /// indicates the percentage of frames dropped since the last check.
        /// </summary>
        public event ContentEventHandler<float> DroppedFramesWarning;

        /// <summary>
        /// Fired when video data associated with a the primary AVCapture device is not detected. This occurs even during active recordings.
        /// </summary>
        public event ContentEventHandler<String> NoPrimaryVideoDataError;

        /// <summary>
        /// Fired when audio data associated with a the primary AVCapture device is not detected. This occurs even during active recordings.
        /// </summary>
        public event ContentEventHandler<String> NoPrimaryAudioDataError;

        /// <summary>
        /// Fired when video data associated with a the secondary AVCapture devices is not detected. This occurs even during active recordings.
        /// </summary>
        public event ContentEventHandler<String> NoSecondaryVideoDataError;

        /// <summary>
        /// Fired when audio data associated with a the secondary AVCapture devices is not detected. This occurs even during active recordings.
        /// </summary>
        public event ContentEventHandler<String> NoSecondaryAudioDataError;

        /// <summary>
        /// Fired when a Talmevel write filter fails to appropriately write a sample to a recording file.
        /// This occurs only during active recordings.
        /// This is also fired when a recording file is detected to be empty at the end of a recording session.
        /// </summary>
        public event EventHandler NoRecordingWriteDataError;

        /// <summary>
        /// Fired when a Talmevel write filter fails to appropriately write a sample for broadcasting.
        /// This occurs only during active recordings.
        /// </summary>
        public event EventHandler NoBroadcastDataError;

        public event ContentEventHandler<Recordable> SelectedDeviceLost;
        public event ContentEventHandler<String> StartRecordingFailed;
        public event ContentEventHandler<KeyValuePair<Recordable, DeviceOperation>> StartDeviceFailed;
        public event EventHandler RecordingFailed;
        public event ContentEventHandler<BandwidthScalingInfo> VideoPreviewStarted;

        /// <summary>
        /// Fired when the user doesn't have access to record to the chosen folder and a prompt is shown.
        /// </summary>
        public event EventHandler FolderAuthorizationError;
        #endregion

        //
        // Properties
        //

        #region Recording State

        public bool AllowPrimaryModification
        {
            get { return m_allowPrimaryModification; }
            set
            {
                if (value != m_allowPrimaryModification)
                {
                    // The three CanChange getters include AllowPrimaryModification, so their
                    // changing and changed notifications are raised too and bound controls re-read
                    // them.
                    FirePropertyChanging("AllowPrimaryModification");
                    FirePropertyChanging("VideoDeviceCanChange");
                    FirePropertyChanging("AudioDeviceCanChange");
                    FirePropertyChanging("CaptureSystemAudioCanChange");

                    m_allowPrimaryModification = value;

                    FirePropertyChanged("AllowPrimaryModification");
                    FirePropertyChanged("VideoDeviceCanChange");
                    FirePropertyChanged("AudioDeviceCanChange");
                    FirePropertyChanged("CaptureSystemAudioCanChange");                    
                }
            }
        }

        /// <summary>
        /// Starts true; DecidePreset, a server preset and the admin lock setters are the code here
        /// that turns it off.
        /// </summary>
        private bool m_allowPrimaryModification = true;

        public AdminPresetLock PrimaryAdminPresetLock
        {
            get { return primaryAdminPresetLock; }
            set 
            {
                if (value != primaryAdminPresetLock)
                {
                    FirePropertyChanging("PrimaryAdminPresetLock");
                    primaryAdminPresetLock = value;
                    FirePropertyChanged("PrimaryAdminPresetLock");

                    // Locked turns primary modification off; any other lock value turns it back on
                    // unless the server preset disabled modification. Example: Locked to NotSet
                    // with m_serverDisabledModification true leaves AllowPrimaryModification
                    // false.
                    if (value == AdminPresetLock.Locked)
                    {
                        AllowPrimaryModification = false;
                    }
                    else if (!m_serverDisabledModification)
                    {
                        AllowPrimaryModification = true;
                    }
                }
            }
        }

        public bool AllowSecondaryModification
        {
            get { return m_allowSecondaryModification; }
            set
            {
                if (value != m_allowSecondaryModification)
                {
                    FirePropertyChanging("AllowSecondaryModification");
                    m_allowSecondaryModification = value;
                    FirePropertyChanged("AllowSecondaryModification");
                }
            }
        }

        private bool m_allowSecondaryModification = true;

        public AdminPresetLock SecondaryAdminPresetLock
        {
            get { return secondaryAdminPresetLock; }
            set 
            {
                if (value != secondaryAdminPresetLock)
                {
                    FirePropertyChanging("SecondaryAdminPresetLock");
                    secondaryAdminPresetLock = value;
                    FirePropertyChanged("SecondaryAdminPresetLock");

                    // Same rule as PrimaryAdminPresetLock, applied to secondary modification.
                    if (value == AdminPresetLock.Locked)
                    {
                        AllowSecondaryModification = false;
                    }
                    else if (!m_serverDisabledModification)
                    {
                        AllowSecondaryModification = true;
                    }
                }
            }
        }
        #endregion

        public RecordingStates RecordingState
        {
            get { return m_recordingState; }
            set
            {
                if (value != m_recordingState)
                {
                    FirePropertyChanging("RecordingState");
                    m_recordingState = value;
                    FirePropertyChanged("RecordingState");

                    // Every state change re-evaluates which device choices the UI may change,
                    // because only Setup allows changes.
                    UpdateDeviceCanChangeStates();
                }
            }
        }

        public bool IsPaused
        {
            get { return m_isPaused; }
            set
            {
                if (value != m_isPaused)
                {
                    FirePropertyChanging("IsPaused");
                    // Flipped by PauseRecording only after RecordingInfo has recorded the pause or
                    // resume.
                    m_isPaused = value;
                    FirePropertyChanged("IsPaused");
                }
            }
        }

        // Broadcast is used to see if the broadcast is in the setup for
        // is in the process of broadcasting... this is useful for GUI stuff
        public bool IsCurrentlyBroadcasting
        {
            get { return m_isCurrentlyBroadcasting; }
            // Set true once broadcast devices have been started after registration, and false when
            // the broadcast timers end in StopRecording or a server start fails.
            private set
            {
                if (m_isCurrentlyBroadcasting != value)
                {
                    FirePropertyChanging("IsCurrentlyBroadcasting");
                    m_isCurrentlyBroadcasting = value;
                    FirePropertyChanged("IsCurrentlyBroadcasting");
                }
            }
        }

        //Focused on Recording info for UI-related events (or sent by req. from UI)
        public RecordingInfoExt RecordingInfo
        {
            get { return m_recordingInfo; }
            // Replaced only by Init (set to null) and PopulateFromPreset (new instance); other
            // code changes the current instance and locks on it while editing Streams or the
            // session IDs.
            private set
            {
                if (m_recordingInfo != value)
                {
                    FirePropertyChanging("RecordingInfo");
                    m_recordingInfo = value;
                    FirePropertyChanged("RecordingInfo");
                }
            }
        }

        /// <summary>
        /// Non-null means this recording broadcasts: a failed server registration then aborts
        /// instead of retrying, and every created stream is marked IsBroadcast.
        /// </summary>
        public BroadcastInfo BroadcastInfo
        {
            get { return m_broadcastInfo; }
            set
            {
                if (value != m_broadcastInfo)
                {
                    FirePropertyChanging("BroadcastInfo");
                    m_broadcastInfo = value;
                    FirePropertyChanged("BroadcastInfo");
                }
            }
        }

        public RecordableWithAudio AudioLevelSource
        {
            get { return this.m_audioLevelSource; }
            set
            {
                if (value != this.m_audioLevelSource)
                {
                    FirePropertyChanging("AudioLevelSource");
                    this.m_audioLevelSource = value;
                    FirePropertyChanged("AudioLevelSource");
                }
            }
        }

        public bool AudioDeviceCanChange
        {
            // The effective value ANDs the stored flag with AllowPrimaryModification, while the
            // setter changes only the stored flag, so reading back after a set can return false.
            get { return m_audioDeviceCanChange && AllowPrimaryModification; }
            set
            {
                if (this.m_audioDeviceCanChange != value)
                {
                    FirePropertyChanging("AudioDeviceCanChange");
                    m_audioDeviceCanChange = value;
                    FirePropertyChanged("AudioDeviceCanChange");
                }
            }
        }

        public bool VideoDeviceCanChange
        {
            get { return m_videoDeviceCanChange && AllowPrimaryModification; }
            set
            {
                if (this.m_videoDeviceCanChange != value)
                {
                    FirePropertyChanging("VideoDeviceCanChange");
                    m_videoDeviceCanChange = value;
                    FirePropertyChanged("VideoDeviceCanChange");
                }
            }
        }

        public bool CaptureSystemAudioCanChange 
        {
            get
            { 
                // Three gates: the stored flag (a primary audio device in Setup, from
                // UpdateDeviceCanChangeStates), the AllowCaptureSystemAudio setting, and
                // AllowPrimaryModification.
                return m_captureSystemAudioCanChange && Settings.Default.AllowCaptureSystemAudio == true && AllowPrimaryModification;
            }
            set
            {
                if (value != m_captureSystemAudioCanChange)
                {
                    FirePropertyChanging("CaptureSystemAudioCanChange");
                    m_captureSystemAudioCanChange = value;
                    FirePropertyChanged("CaptureSystemAudioCanChange");
                }
            }
        }

        public VideoDevice FakePrimaryDevice
        {
            get { return m_fakePrimary; }
            // Private setter: only SetupForStartRecording, OnAppCaptureDevicesUpdated, Activate
            // and Reset change the fake primary.
            private set
            {
                if (m_fakePrimary != value)
                {
                    FirePropertyChanging("FakePrimaryDevice");
                    m_fakePrimary = value;
                    FirePropertyChanged("FakePrimaryDevice");
                }
            }
        }

        public RecordingQuality PrimaryQuality
        {
            // Reads and writes go straight to PrimaryRecordingConstants; the setter writes only
            // when the computed quality differs and raises no change notification itself.
            get { return PrimaryRecordingConstants.GetQualityForPrimaryRecordingSettings(); }
            set
            {
                if (this.PrimaryQuality != value)
                {
                    PrimaryRecordingConstants.SetPrimaryQualitySettings(value);
                }
            }
        }

        public RecordingQuality MaxPrimaryQuality
        {
            get { return PrimaryRecordingConstants.GetMaxPrimaryQuality(); }
        }

        public bool CustomQualitySettingsAreSet
        {
            get { return PrimaryRecordingConstants.IsCustomPrimaryQualitySet(); }
        }

        public RecorderService.Recorder RecorderService
        {
            // Server client owned by the login manager; every server call in this class goes
            // through it.
            get { return m_loginManager.CourseCastClient; }
        }

        /// <summary>
        /// Selected devices that are running: the primary video device (or the primary audio device
        /// when there is no video) plus the secondaries. The collection itself is also used as a
        /// lock object around iteration and changes.
        /// </summary>
        public ObservableCollection<Recordable> ActiveDevices { get; private set; }

        /// <summary>
        /// Reset to false on Activate; when one is set, the matching Fire method still logs but
        /// raises no event.
        /// </summary>
        public bool IgnoreDroppedFrameWarnings { get; set; }
        public bool IgnoreNoVideoDataErrors { get; set; }
        public bool IgnoreNoAudioDataErrors { get; set; }
        public bool IgnoreNoRecordingDataErrors { get; set; }
        public bool IgnoreNoBroadcastDataErrors { get; set; }
        /// <summary>
        /// When true, AreAllStopped and AreAllInState report success at once and
        /// OnRecordingCompleted returns before raising RecordingCompleted.
        /// </summary>
        public bool AppIsShuttingDown { get; set; }
        /// <summary>
        /// True between Activate and Suspend; StopRecording does nothing while false, and lost
        /// selected devices are only acted on while true.
        /// </summary>
        public bool IsActive { get; private set; }
        /// <summary>
        /// When true, LoginManager_RecordingInfoSet ignores session and folder choices from the
        /// login manager.
        /// </summary>
        public bool IsRecoveredRecording { get; set; }

        /// <summary>
        /// Set by a successful registration, including one made by the retry timer, and reset by
        /// Activate.
        /// </summary>
        public EventWaitHandle SessionRegisteredEvent
        {
            get { return m_sessionRegisteredEvent; }
        }

        /// <summary>
        /// Builds a recording using specified devices
        /// </summary>
        public CurrentRecording(DeviceManager deviceManager, LoginManager loginManager, UploadManager uploadManager, DiskManager diskManager)
        {
            //Ensure constructor receives all parameters.
            if (deviceManager == null)
            {
                throw new ArgumentNullException("deviceManager");
            }
            if (loginManager == null)
            {
                throw new ArgumentNullException("loginManager");
            }
            if (uploadManager == null)
            {
                throw new ArgumentNullException("uploadManager");
            }
            if (diskManager == null)
            {
                throw new ArgumentNullException("diskManager");
            }

            // All four managers are required; the checks above throw ArgumentNullException before
            // any of them is stored.
            m_deviceManager = deviceManager;
            m_loginManager = loginManager;
            m_uploadManager = uploadManager;
            m_diskManager = diskManager;

            this.ActiveDevices = new ObservableCollection<Recordable>();

            // Device events are subscribed before anything is active, so completion callbacks can
            // arrive before Activate.
            RegisterDevices();

            // Folder information held in the saved preset mapping is cleared on construction, so a
            // folder comes from AddDefaultFolderToPreset or the login manager instead.
            if (Settings.Default.LastRecordingInfo != null)
            {
                Settings.Default.LastRecordingInfo.ClearFolderInfo();
            }

            m_loginManager.RecordingInfoSet += this.LoginManager_RecordingInfoSet;
            m_loginManager.UserUpdated += LoginManager_UserUpdated;
            Settings.Default.PropertyChanged += Settings_PropertyChanged;
        }

        /// <summary>
        /// Gracefully destruct this recording
        /// </summary>
        public void Dispose()
        {
            // Guarded by m_isDisposed, so a second call does nothing.
            if (!m_isDisposed)
            {
                // Set first so the stop below counts devices as stopped at once and
                // OnRecordingCompleted raises no RecordingCompleted.
                this.AppIsShuttingDown = true;

                Settings.Default.PropertyChanged -= new PropertyChangedEventHandler(Settings_PropertyChanged);
                m_loginManager.UserUpdated -= LoginManager_UserUpdated;
                m_loginManager.RecordingInfoSet -= this.LoginManager_RecordingInfoSet;

                // Dispose does not wait on m_devicesStoppedEvent after this stop, unlike Shutdown.
                if (this.IsRecording())
                {
                    Logger.LogSafe(EventDefinition.Recorder_Dispose, GetRecordingId(), GetSessionId());

                    this.StopRecording();
                }

                UnregisterDevices();

                // Clearing the primaries runs their change callbacks, which stop and remove the
                // old primary devices.
                PrimaryVideoDevice = null;
                PrimaryAudioDevice = null;
                m_powerPointDevice = null;

                // Runs backwards because RemoveDeviceInternal removes from the same collection;
                // Monitor locks are re-entrant, so its inner lock on ActiveDevices does not block
                // here.
                lock (this.ActiveDevices)
                {
                    for (int i = this.ActiveDevices.Count - 1; i >= 0; i--)
                    {
                        RemoveDeviceInternal(this.ActiveDevices[i]);
                    }
                }

                m_isDisposed = true;
            }
        }

        /// <summary>
        /// Configures the recorder and begins controlling things
        /// </summary>
        public void Activate()
        {
            // Activate, Suspend, Reset, Shutdown, StartRecording and GetCurrentPreset all lock on
            // this, so preset capture and device selection do not interleave.
            lock (this)
            {
                // Does nothing when already active or when no user name is stored, so a signed-out
                // user cannot activate the recorder.
                if (!this.IsActive && !string.IsNullOrEmpty(Settings.Default.UserName))
                {
                    KeepDisplayAlive();

                    this.IsActive = true;

                    // Clear device lists
                    PrimaryAudioDevice = null;
                    // Setting the primaries to null runs their change callbacks before the preset
                    // selects new devices.
                    PrimaryVideoDevice = null;
                    FakePrimaryDevice = null;
                    this.IgnoreDroppedFrameWarnings = false;
                    this.IgnoreNoAudioDataErrors = false;
                    this.IgnoreNoVideoDataErrors = false;
                    this.IgnoreNoRecordingDataErrors = false;
                    this.IgnoreNoBroadcastDataErrors = false;
                    this.ActiveDevices.Clear();
                    m_currSession = null;
                    m_createdSession = false;

                    // Pick a preset to be current
                    if (m_suspendedPreset == null)
                    {
                        // Without a suspended preset, Init returns to Setup, drops RecordingInfo
                        // and BroadcastInfo and builds a preset from scratch; otherwise the preset
                        // from Suspend is reapplied to the existing RecordingInfo.
                        Init();
                    }
                    else
                    {
                        PopulateFromPreset(m_suspendedPreset);
                        m_suspendedPreset = null;
                    }

                    // The handshake events are manual-reset and would stay set from a previous
                    // recording, so they are reset after device selection.
                    m_devicesStoppedEvent.Reset();
                    m_sessionRegisteredEvent.Reset();
                    m_waitingOnDevicesWaitHandle.Reset();
                    m_waitingForStartDevicesWaitHandle.Reset();
                }
            }
        }

        /// <summary>
        /// Stops everything from monitoring device changes and causes a re-read of user preferences before resetting the GUI
        /// </summary>
        public void Suspend()
        {
            lock (this)
            {
                if (this.IsActive)
                {
                    // The preset is captured before devices stop, so the next Activate restores
                    // the same selection.
                    m_suspendedPreset = GetCurrentPreset();
                    StopAllDevices();

                    this.IsActive = false;
                }
            }
        }

        /// <summary>
        /// Called to return the app to its initial state (on sign-out).
        /// Creates a new preset to use for all new recordings.
        /// </summary>
        public void Reset()
        {
            lock (this)
            {
                if (this.IsActive)
                {
                    // The lock on this is re-entrant, so Suspend can take it again from inside
                    // this block.
                    Suspend();
                }

                // Force a reset of all state
                m_recordingFailed = false;
                // Dropping the suspended preset makes the next Activate go through Init and
                // DecidePreset.
                m_suspendedPreset = null;
                this.IsPaused = false;
                FakePrimaryDevice = null;
            }
        }

        public void Shutdown()
        {
            // Three cases: after completion only the shutdown flag is set; during Recording the
            // recording stops and this call blocks; in any other state the devices are simply
            // stopped.
            if (RecordingStates.RecordingComplete == RecordingState)
            {
                this.AppIsShuttingDown = true;
            }
            else if (RecordingStates.Recording == RecordingState)
            {
                Logger.LogSafe(EventDefinition.Recorder_Shutdown, GetRecordingId(), GetSessionId());

                StopRecording();
                // Blocks without a timeout until OnRecordingCompleted sets m_devicesStoppedEvent.
                m_devicesStoppedEvent.WaitOne();
            }
            else
            {
                lock (this)
                {
                    StopAllDevices();
                }
            }
        }

        /// <summary>
        /// Returns true if the specified device provides a video stream and
        /// can thus be used as the primary video device.  If the passed device
        /// is null, it will always return true.
        /// </summary>
        public bool CanBePrimaryVideo(Recordable device)
        {
            // Null counts as valid, which lets callers clear the primary video device.
            return device == null || Recordable.CanBePrimaryVideo(device.Info);
        }

        /// <summary>
        /// Returns true if the specified device provides an audio stream and
        /// can thus be used as the primary audio device.  If the passed device
        /// is null, it will always return true.
        /// Also returns true if the video device can provide audio
        /// </summary>
        public bool CanBePrimaryAudio(Recordable device)
        {
            // An audio-only device qualifies; a video device qualifies only when it is already the
            // primary video and provides audio. Example: a webcam with a microphone that is not
            // the primary video returns false.
            return device == null
                || (device == PrimaryVideoDevice && device.Info.ProvidesAudio)
                || (device.Info.ProvidesAudio && !device.Info.ProvidesVideo);
        }

        /// <summary>
        /// Determines if a device can be added as a secondary device.
        /// </summary>
        public bool CanBeSecondaryDevice(Recordable device)
        {
            // Only the two primaries are excluded; the fake primary is not checked here.
            return device != this.PrimaryVideoDevice && device != this.PrimaryAudioDevice;
        }

        /// <summary>
        /// Forces all devices to repaint.
        /// </summary>
        public void ForceDeviceRepaint()
        {
            // Skipped while Recording; in other states each device repaints, and an exception from
            // one device is logged so the rest still repaint.
            if (RecordingStates.Recording != this.RecordingState)
            {
                lock (this.ActiveDevices)
                {
                    foreach (Recordable device in this.ActiveDevices)
                    {
                        try
                        {
                            device.Repaint();
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(EventDefinition.Recorder_ForceDeviceRepaint_Exception, ex, device.Info.Name);
                            // These are helper paths.  If they fail, it's cool.
                        }
                    }
                }
            }
        }

        public void SaveQualitySettings(RecordingQualitySettings settings, bool isPrimary)
        {
            // Does nothing until a preset mapping has been saved. Otherwise the user's stored
            // preset, or a snapshot of the current selection, gets the new primary or secondary
            // settings, and SavePresetForUser writes it unless the server preset forbids
            // modification.
            if (Settings.Default.LastRecordingInfo != null)
            {
                RecorderPreset preset = GetPresetForUser();
                if (preset == null)
                {
                    preset = GetCurrentPreset();
                }

                if (isPrimary)
                {
                    preset.PrimarySettings = settings;
                }
                else
                {
                    preset.SecondarySettings = settings;
                }

                SavePresetForUser(preset);
            }
        }

        /// <summary>
        /// Determines if we are currently in an OK state for starting a recording.
        /// </summary>
        public bool CanStartRecording(out String errorTitle, out String errorMessage)
        {
            // Checks run in a fixed order and the first failing one sets the messages; only the
            // final no-primary case returns true together with a message.
            bool canStart = true;
            errorTitle = String.Empty;
            errorMessage = String.Empty;

            // Outside Setup the result is false with empty messages, so callers have no text to
            // show.
            if (RecordingStates.Setup != RecordingState)
            {
                canStart = false;
            }
            else if (!m_diskManager.PathValid())
            {
                errorTitle = Resources.CurrentRecording_CannotRecord;
                errorMessage = Resources.CurrentRecording_ChooseDiffFolder;
                canStart = false;
            }
            else if (m_diskManager.FreeSpaceGiB < Settings.Default.MinimumSpaceToRecordGiB)
            {
                // Below the minimum free space the start fails outright. The next branch covers
                // the band from the minimum up to three times it: with a 2 GiB minimum, 1.5 GiB
                // free fails here and 5 GiB free shows the warning dialog.
                errorTitle = Resources.CurrentRecording_NoSpace;
                errorMessage = Resources.CurrentRecording_NoSpaceMessage;
                canStart = false;
            }
            else if (m_diskManager.FreeSpaceGiB < Settings.Default.MinimumSpaceToRecordGiB * 3 && m_diskManager.ShouldWarnOnLowSpace)
            {
                int result = -1;

                Logger.LogSafe(EventDefinition.Recorder_LessThanDoubleMinimumSpace_Shown);

                // Modal dialog; results 2 and 3 both continue and 3 also turns the warning off for
                // later. Any other result blocks the start with the no-space messages.
                result = CommandDialog.Show(
                    Resources.Recording_LowSpace_Title,
                    Resources.Recording_LowSpace_Message,
                    new Dictionary<string, int>
                    {
                        { Resources.Recording_LowSpace_OK, 2 },
                        { Resources.Recording_LowSpace_DoNotShowAgain, 3 }
                    },
                    CommandDialog.CommandDialogImage.Warning);

                if (result == 2 || result == 3)
                {
                    Logger.LogSafe(EventDefinition.Recorder_LessThanDoubleMinimumSpace_Ignored);
                    if (result == 3)
                    {
                        m_diskManager.ShouldWarnOnLowSpace = false;
                    }
                }
                else
                {
                    canStart = false;
                    errorTitle = Resources.CurrentRecording_NoSpace;
                    errorMessage = Resources.CurrentRecording_NoSpaceMessage;
                }
            }
            else if (this.PrimaryVideoDevice != null && this.PrimaryAudioDevice == null
                && !Settings.Default.AllowVideoOnlyRecording
                )
            {
                // Video without audio is blocked unless video-only recording is allowed; the
                // message depends on whether any known device could serve as primary audio.
                bool audioDevicesExist = false;

                lock (m_deviceManager.Devices)
                {
                    foreach (Recordable device in m_deviceManager.Devices)
                    {
                        if (CanBePrimaryAudio(device))
                        {
                            audioDevicesExist = true;
                            break;
                        }
                    }
                }

                if (audioDevicesExist)
                {
                    errorTitle = Resources.CurrentRecording_NoAudio;
                    errorMessage = Resources.CurrentRecording_NoDeviceSelected;
                }
                else
                {
                    errorTitle = Resources.CurrentRecording_NoAudioInstalled;
                    errorMessage = Resources.CurrentRecording_NoAudioInstalledMessage;
                }

                canStart = false;
            }
            else if (String.IsNullOrEmpty(this.RecordingInfo.SessionLabel))
            {
                // Relies on RecordingInfo existing, which PopulateFromPreset guarantees after
                // Activate.
                errorTitle = Resources.CurrentRecording_Error;
                errorMessage = Resources.CurrentRecording_ProvideSessionName;
                canStart = false;
            }
            else if (Settings.Default.LastRecordingInfo != null)
            {
                // A server preset that forbids modification dictates the primary kind: Video needs
                // a primary video device, Audio needs audio without video, and None needs no
                // primary at all.
                var serverPreset = Settings.Default.LastRecordingInfo.GetServerPreset(Settings.Default.UserID);

                if (serverPreset != null && !serverPreset.AllowModification) {
                    switch (serverPreset.DeviceType)
                    {
                        case ServerPresetDeviceType.Video:
                            if (PrimaryVideoDevice == null)
                            {
                                errorTitle = Resources.CurrentRecording_Error;
                                errorMessage = Resources.CurrentRecording_VideoPrimary;
                                canStart = false;
                            }
                            break;
                        case ServerPresetDeviceType.Audio:
                            if (PrimaryVideoDevice == null && PrimaryAudioDevice != null)
                            {
                                //Do nothing
                            }
                            else
                            {
                                errorTitle = Resources.CurrentRecording_Error;
                                errorMessage = Resources.CurrentRecording_AudioPrimary;
                                canStart = false;                            
                            }
                            
                            break;
                        case ServerPresetDeviceType.None:
                            if (PrimaryAudioDevice == null && PrimaryVideoDevice == null)
                            {
                                //Do nothing
                            }
                            else
                            {
                                errorTitle = Resources.CurrentRecording_Error;
                                errorMessage = Resources.CurrentRecording_NoPrimary;
                                canStart = false;
                            }
                            break;
                    }
                }
                // Without a locked server preset, warn when there are no primary recorders
                else if (PrimaryVideoDevice == null && PrimaryAudioDevice == null && Settings.Default.ShowHelpMessages)
                {
                    errorTitle = Resources.CurrentRecording_Warning;
                    errorMessage = Resources.CurrentRecording_NoPrimaryStream;
                    // canStart stays true; the message is only a warning and is logged as such
                    // below.
                    canStart = true;
                }
            }

            // Failures and warnings go to both the event log and the test log.
            if (!canStart)
            {
                Logger.Log(EventDefinition.Recorder_CanStartRecording_Error, errorMessage);
                Common.TestLog("Cannot start recording due to error message: {0}", errorMessage);
            }
            else if (!String.IsNullOrEmpty(errorMessage))
            {
                Logger.Log(EventDefinition.Recorder_CanStartRecording_Warning, errorMessage);
                Common.TestLog("Can start recording, but with warning message: {0}", errorMessage);
            }

            return canStart;
        }

        /// <summary>
        /// Determines if we are currently in an OK state for starting a recording.
        /// </summary>
        public bool CanStartRecording()
        {
            // Convenience overload for callers that only need the yes or no answer.
            String dummyTitle, dummyMsg;
            return CanStartRecording(out dummyTitle, out dummyMsg);
        }

        public void SetupForStartRecording()
        {
            // Promotes the single screen secondary to fake primary when there is primary audio but
            // no primary video, and takes the audio device out of ActiveDevices because
            // StartRecording records it through the screen device. Example: a microphone plus one
            // screen capture gives a fake primary; with two secondaries nothing changes.
            List<Recordable> secondaryDevices = GetSecondaryDevices();
            if (m_primaryVideoDevice == null && m_primaryAudioDevice != null && 1 == secondaryDevices.Count && secondaryDevices[0].Info.MediaType == DeviceMediaType.Screen)
            {
                FakePrimaryDevice = (VideoDevice)secondaryDevices[0];
                ActiveDevices.Remove(m_primaryAudioDevice);
            }

            // Stamps the current upload server and persists RecordingInfo before any device
            // starts.
            this.RecordingInfo.Server = m_uploadManager.CurrentServer;
            this.RecordingInfo.Save();

            if (!Settings.Default.AllowUploadingDuringRecording)
            {
                // This means we may have an on-going upload of something - stop that now
                // so we don't have a conflict on lack of being able to start the upload while recording.
                m_uploadManager.StopAllUploads(SystemSettings.Default.UploadShutdownLongWaitTime);
            }
        }

        /// <summary>
        /// Tries to create devices streams for all currently active devices.
        /// </summary>
        /// <returns>True if all streams were successfully created, false otherwise.</returns>
        public bool TryCreateDeviceStreams()
        {
            bool retVal = true;
            //Create Streams
            if (m_primaryVideoDevice != null || m_primaryAudioDevice != null)
            {
                // Same choice as GetPrimaryDevice: primary video, else fake primary, else primary
                // audio.
                Recordable primaryDevice = m_primaryVideoDevice == null ? (FakePrimaryDevice == null ? (Recordable)m_primaryAudioDevice : FakePrimaryDevice) : m_primaryVideoDevice;

                Stream primaryStream = CreateStream(primaryDevice);
                // Only the primary stream's result decides the return value.
                if (primaryStream == null)
                {
                    retVal = false;
                }
            }

            foreach (Recordable device in GetSecondaryDevices())
            {
                // Devices that do not record a stream get no stream.
                if (device.RecordsStream)
                {
                    Stream stream = CreateStream(device);
                }
            }

            if (!retVal)
            {
                // Failure is reported through OnStartRecordingFailed, which also marks the
                // recording failed and stops it.
                OnStartRecordingFailed(Resources.CurrentRecording_UnableToCreatePrimary);
            }

            return retVal;
        }

        /// <summary>
        /// Tries to start a recording on the server. This includes registering the session
        /// and streams, as well as starting any broadcasting related to the setup (if any).
        /// </summary>
        /// <param name="errorMessage">If the startup fails, the human-readable error that will be displayed to the user.</param>
        /// <returns>True if everything succeeds, false otherwise.</returns>
        public bool TryServerStartRecording(out String errorMessage)
        {
            bool retVal = true;
            Exception error = null;
            errorMessage = null;

            // Starting a new recording. Created object states should be reset.
            m_currSession = null;

            // Returns false only for a broadcast whose registration failed; a non-broadcast
            // recording that fails to register returns true and keeps retrying on a timer.
            retVal = TryCreateAndStartSession(out error);

            // Fail?
            if (!retVal)
            {
                // On failure, server streams are deleted, a session created here is removed if
                // empty, and RecordingInfo loses its session and folder IDs; errorMessage stays
                // null when an exception was handed to the login manager instead.
                string sessionError = Resources.CurrentRecording_UnableToCreateSession;
                errorMessage = OnServerStartRecordingFailed(error, sessionError);

                return retVal;
            }

            //Set new recording state
            if (RecordingStates.Recording > RecordingState)
            {
                // Only moves forward: a state already at or past Recording is left alone.
                RecordingState = RecordingStates.Recording;
            }  

            return retVal;
        }

        private void LogActiveDevices()
        {
            // Builds a multi-line summary of the primary, fake primary and secondary devices for
            // the log.
            StringBuilder sb = new StringBuilder("Chosen capture sources:\n");
            string primaryVideo = m_primaryVideoDevice != null ? m_primaryVideoDevice.Info.Name : "None";
            string primaryAudio = m_primaryAudioDevice != null ? m_primaryAudioDevice.Info.Name : "None";
            string fakePrimary = FakePrimaryDevice != null ? FakePrimaryDevice.Info.Name : "None";
            sb.Append("Primary video: " + primaryVideo + "\n");
            sb.Append("Primary audio: " + primaryAudio + "\n");
            sb.Append("Fake primary: " + fakePrimary + "\n");

            foreach (Recordable device in GetSecondaryDevices())
            {
                sb.Append("Secondary: " + device.Info.Name + "\n");
            }

            sb.Append("ServerVersion: 12.0.3.00003\n");
            sb.Append("ClientAppsVersion: " + Shared.Constants.ClientAppsVersion + "\n");

            Logger.Log(EventDefinition.Recorder_LogActiveDevices_Info, sb.ToString());
        }

        public bool StartRecording()
        {
            bool retVal = true;

            try
            {
                // Logs an empty GUID when there is no RecordingInfo.
                Logger.Log(EventDefinition.Recorder_CurrentRecording_StartRecording, this.RecordingInfo != null ? this.RecordingInfo.PublicID : Guid.Empty);

                LogActiveDevices();

                //Set new recording state
                RecordingState = RecordingStates.StartingDevices;

                // The primary starts in one of three ways: a video primary with a separate audio
                // device takes over that audio, a fake primary does the same, or the audio device
                // starts on its own.
                lock (this)
                {
                    if (m_primaryVideoDevice != null)
                    {
                        if (m_primaryAudioDevice != null && m_primaryAudioDevice != m_primaryVideoDevice)
                        {
                            // The separate audio device is stopped so the video device can be
                            // given its description through StopDeviceAndSetAudio; the level meter
                            // then follows the video device.
                            m_primaryAudioDevice.StopRecording(false, true);
                            m_primaryVideoDevice.StopDeviceAndSetAudio(m_primaryAudioDevice.Info, m_captureSystemAudio);
                            this.AudioLevelSource = m_primaryVideoDevice;
                        }

                        DeviceStartRecordingAsync(m_primaryVideoDevice);
                    }
                    // If we're awaiting an async callback, we should still check if we need to set the fake primary
                    else if (FakePrimaryDevice != null)
                    {
                        // m_primaryAudioDevice is expected here because a fake primary is only set
                        // up together with a primary audio device.
                        m_primaryAudioDevice.StopRecording(false, true);
                        this.FakePrimaryDevice.StopDeviceAndSetAudio(m_primaryAudioDevice.Info, m_captureSystemAudio);
                        this.AudioLevelSource = this.FakePrimaryDevice;
                        DeviceStartRecordingAsync(this.FakePrimaryDevice);
                    }
                    else if (m_primaryAudioDevice != null)
                    {
                        // Audio-only recording: the audio device is itself the primary and records
                        // its own stream.
                        DeviceStartRecordingAsync(m_primaryAudioDevice);
                    }
                }

                // Secondaries start after the primary, each through its own asynchronous request.
                foreach (Recordable device in this.GetSecondaryDevices())
                {
                    DeviceStartRecordingAsync(device);
                }

                // Handshake with OnDeviceOperationComplete: signalling the first handle lets the
                // callback that sees every active device Started or in Error go on, and this
                // thread then waits, without a timeout, until that callback has stored
                // m_errorOnStartingDevices and set the second handle.
                WaitHandle.SignalAndWait(m_waitingOnDevicesWaitHandle, m_waitingForStartDevicesWaitHandle);

                // Checked after devices have started, so a memory failure stops those devices
                // through OnStartRecordingFailed.
                if (!Common.HasEnoughMemory(Settings.Default.MinimumVirtualMemoryMarginMB))
                {
                    OnStartRecordingFailed(Resources.CurrentRecording_InsufficientMemorySpaceToStart);
                    return false;
                }

                // Upload status by priority: no folder disables upload, a stream delete fault goes
                // to finalizing, and otherwise auto-upload chooses between waiting and paused.
                // OnRecordingCompleted relies on this status being set before uploading starts.
                if (Guid.Empty == this.RecordingInfo.SessionGroupID)
                {
                    this.RecordingInfo.UploadStatus = RecordingUploadStatus.UploadDisabled;
                }
                else if (RecordingInfo.FaultedReason == RecordingFaultedReason.DeleteStreamFault)
                {
                    this.RecordingInfo.UploadStatus = RecordingUploadStatus.FaultedFinalizing;
                }
                else if (Settings.Default.AutoUpload)
                {
                    this.RecordingInfo.UploadStatus = RecordingUploadStatus.Waiting;
                }
                else
                {
                    this.RecordingInfo.UploadStatus = RecordingUploadStatus.Paused;
                }

                // Local start time; MaxLengthTimer_Tick measures the recording length against it.
                this.RecordingInfo.StartTime = DateTime.Now;
                this.RecordingInfo.TimeOffset = m_loginManager.TimeOffset;
                this.RecordingInfo.UserID = m_loginManager.UserID;

                this.RecordingInfo.Save();

                // A failure of any primary device aborts the start with one message listing each
                // failing device and its last error; failures of secondaries only are reported
                // device by device and the recording continues.
                if (m_errorOnStartingDevices.Count > 0)
                {
                    bool hasPrimaryDevice = false;
                    string errorMessage = Resources.CurrentRecording_DevicesFailedToStart;
                    foreach (Recordable device in m_errorOnStartingDevices)
                    {
                        if (IsPrimaryDevice(device))
                        {
                            hasPrimaryDevice = true;
                        }

                        string deviceError = (device.LastError == null ? Resources.CurrentRecording_UnspecifiedError : device.LastError.Message);
                        errorMessage += "\r\n" + device.Info.Name + ": " + deviceError;
                    }

                    // Check for PowerPoint PTZ failing on this run, so the next run will likely work. Start that process now, while we show the error.
                    PowerPointRecorder powerPointRecorder = (PowerPointRecorder)m_errorOnStartingDevices.Find((Recordable r) => { return r is PowerPointRecorder; });
                    // The PowerPoint restart is requested whether the failure belongs to a primary
                    // or a secondary device.
                    if (powerPointRecorder != null)
                    {
                        powerPointRecorder.RestartPowerPoint();
                    }

                    if (hasPrimaryDevice)
                    {
                        OnStartRecordingFailed(errorMessage);

                        return false;
                    }
                    else
                    {
                        // Don't block starting the recording if secondary devices fail.
                        foreach (Recordable device in m_errorOnStartingDevices)
                        {
                            OnStartDeviceFailed(device, DeviceOperation.StartRecording);
                        }
                    }
                }

                // if the state is still earlier than Recording (which is might have progressed
                // to if the device has initialized really quickly).
                if (RecordingState < RecordingStates.Recording)
                {
                    RecordingState = RecordingStates.Recording;
                }

                // Device monitoring begins only once recording is under way; its first tick only
                // configures sample trackers.
                StartDeviceMonitorTimer();

                // Limit is the stored quota in seconds when positive, else the MaxRecordingLength
                // setting. Example: a StoredQuotaMax of 7200 gives a two-hour interval.
                m_maxLengthTimer = new SafeTimer(MaxLengthTimer_Tick,
                    m_loginManager.StoredQuotaMax > 0
                        ? TimeSpan.FromSeconds(m_loginManager.StoredQuotaMax)
                        : Settings.Default.MaxRecordingLength);

                // Saves the selection used for this recording as the user's preset.
                SavePresetForUser(GetCurrentPreset());

                // Volume tracking runs only when there is a primary audio device, while
                // performance tracking always runs.
                if (m_primaryAudioDevice != null)
                {
                    VolumeStateController.Instance.Start();
                }

                MachinePerformanceTracker.Instance.Start();
            }
            catch (Exception ex)
            {
                // Any exception is logged and handled like a start failure, which also stops the
                // recording.
                Logger.LogSafe(EventDefinition.CurrentRecording_StartRecording_Exception, ex);
                OnStartRecordingFailed(Resources.CurrentRecording_StartRecordingException);

                retVal = false;
            }

            return retVal;
        }

        public void PauseRecording()
        {
            try
            {
                // Toggles: RecordingInfo records the pause or resume first, and IsPaused flips
                // only if that call did not throw, so on an exception the state stays as it was.
                if (!this.IsPaused)
                {
                    this.RecordingInfo.PauseRecording();
                    NotificationCenter.Instance?.ShowNotification(new NotificationEntry
                    {
                        Type = NotificationType.RecordingPaused,
                        Message = Properties.Resources.Notification_RecordingPaused
                    });
                }
                else
                {
                    this.RecordingInfo.UnpauseRecording();
                    NotificationCenter.Instance?.Reset();
                }

                this.IsPaused = !this.IsPaused;
            }
            catch (Exception e)
            {
                Logger.LogSafe(EventDefinition.CurrentRecording_PauseRecording_Exception, e);
            }
        }

        public void StopRecording()
        {
            // Logged even when the call is then ignored because the recorder is inactive.
            Logger.Log(EventDefinition.Recorder_CurrentRecording_StopRecording, this.RecordingInfo != null ? this.RecordingInfo.PublicID : Guid.Empty);

            // An inactive recorder, suspended or never activated, ignores the call.
            if (!this.IsActive)
            {
                return;
            }

            // New State
            this.RecordingState = RecordingStates.StoppingDevices;

            // The monitor and maximum-length timers are torn down before devices are asked to
            // stop.
            StopDeviceMonitorTimer();
            if (m_maxLengthTimer != null)
            {
                m_maxLengthTimer.Dispose();
                m_maxLengthTimer = null;
            }

            // Broadcast timers end and the broadcasting flag clears before devices stop.
            if (this.BroadcastInfo != null)
            {
                this.BroadcastInfo.EndBroadcastTimers();
                this.IsCurrentlyBroadcasting = false;
            }


            List<Recordable> dummy;
            // Stop All Devices, returns false if all devices are already stopped if they are already stopped
            if (!StopAllDevices() && AreAllStopped(out dummy))
            {
                // When no device needed stopping, no completion callback will finish the
                // recording, so OnRecordingCompleted is started here on another thread through the
                // delegate's BeginInvoke. Otherwise OnDeviceOperationComplete finishes it in the
                // StoppingDevices state.
                new ThreadStart(() => OnRecordingCompleted()).BeginInvoke(null, null);
            }

            // Volume and performance trackers and notifications stop whether or not devices were
            // running.
            VolumeStateController.Instance.Stop();

            MachinePerformanceTracker.Instance.Stop();

            NotificationCenter.Instance.Reset();
        }

        public void StartOnlineRecordingFailed(bool continueOffline)
        {
            // Continuing offline clears session and folder so nothing is uploaded; otherwise the
            // recording is marked failed and stopped, which leads to OnRecordingFailed.
            if (continueOffline)
            {
                this.RecordingInfo.SessionID = Guid.Empty;
                this.RecordingInfo.SessionGroupID = Guid.Empty;
                this.RecordingInfo.UploadStatus = RecordingUploadStatus.UploadDisabled;
            }
            else
            {
                Logger.LogSafe(EventDefinition.Recorder_StartOnlineRecordingFailed, GetRecordingId(), GetSessionId());
                m_recordingFailed = true;
                StopRecording();
            }

            // In both cases the current selection is saved and FolderAuthorizationError is raised.
            SavePresetForUser(GetCurrentPreset());
            if (FolderAuthorizationError != null)
            {
                FolderAuthorizationError(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets a list of secondary devices.
        /// </summary>
        public List<Recordable> GetSecondaryDevices()
        {
            // Returns a snapshot list, so callers may add or remove devices while walking it.
            List<Recordable> result = new List<Recordable>();

            lock (this.ActiveDevices)
            {
                foreach (Recordable device in this.ActiveDevices)
                {
                    if (IsSecondaryDevice(device))
                    {
                        result.Add(device);
                    }
                }
            }

            return result;
        }

        public bool IsSecondaryDevice(Recordable device)
        {
            // Anything that is not a primary or the fake primary counts, whether or not it is in
            // ActiveDevices.
            return device != this.m_primaryVideoDevice && device != m_primaryAudioDevice && device != this.FakePrimaryDevice;
        }

        /// <summary>
        /// Add a device as a secondary device
        /// </summary>
        /// <param name="device">The device to be added as a secondary device</param>
        /// <param name="startDevice">If the device should be started immediately (preview or recording).</param>
        public void AddSecondaryDevice(Recordable device, bool startDevice = true)
        {
            // Throws ArgumentException for either primary device.
            if (!CanBeSecondaryDevice(device))
            {
                throw new ArgumentException("Given device is not valid as a secondary device");
            }

            // During a recording a stream-recording device gets a stream now, and with a broadcast
            // and a registered session that stream is also started on the server with a broadcast
            // channel. Before recording, the device only starts previewing.
            if (this.IsRecording())
            {
                if (device.RecordsStream)
                {
                    // WaitOne(0) polls the registration event without blocking.
                    bool sessionRegistered = m_sessionRegisteredEvent.WaitOne(0);

                    Stream stream = CreateStream(device);

                    // If we're broadcasting and the session is registered ...
                    if (this.BroadcastInfo != null && sessionRegistered)
                    {
                        // Finalize the stream creation on the server
                        var streamInfo = new StreamInfo()
                        {
                            StreamType = stream.Type,
                            Tag = stream.Tag,
                            PublicID = stream.PublicID,
                            IsBroadcast = true,
                            MediaFileType = Talmevel.Shared.MediaFileType.hls
                        };

                        try
                        {
                            this.RecorderService.StartStreamWithStartTime(this.RecordingInfo.SessionID, streamInfo, null);
                            // IsOnline is set only after the server call returns, so a failure
                            // leaves the stream offline and skips channel creation.
                            stream.IsOnline = true;
                        }
                        catch (Exception e)
                        {
                            Logger.Log(EventDefinition.Recorder_AddSecondaryDevice_Exception, e, device.Info.Name);
                        }

                        // If everything works okay, create the broadcast channel for the stream
                        if (stream.IsOnline)
                        {
                            Common.CreateBroadcastChannelForStream(this.RecorderService, stream);
                        }
                    }
                }

                // startDevice false is used when the device already runs, as when
                // OnAppCaptureDevicesUpdated promotes a new fake primary.
                if (startDevice)
                {
                    DeviceStartRecordingAsync(device);
                } // else don't start preview, the device is in a preview state already
            }
            else
            {
                DeviceStartPreviewAsync(device);
            }

            // The device joins ActiveDevices only after its start was requested.
            lock (this.ActiveDevices)
            {
                this.ActiveDevices.Add(device);
            }
        }

        /// <summary>
        /// Recycles a device by stopping its current recording and preview and then starting its preview.
        /// This is so that the storage setting is recognized by the device.
        /// </summary>
        public void RecycleDevice(Recordable device)
        {
            // Only valid in Setup; the stop and the new preview are issued back to back as
            // asynchronous requests.
            if (RecordingStates.Setup != this.RecordingState)
            {
                throw new InvalidOperationException("Cannot recycle a device once recording has started");
            }

            DeviceStopRecordingAsync(device);
            DeviceStartPreviewAsync(device);
        }

        public void RemoveDevice(Recordable device)
        {
            // Primaries are removed by clearing their property, which runs the cleanup callbacks,
            // and this throws in any recording state; any other device is stopped and dropped from
            // ActiveDevices directly.
            if (PrimaryVideoDevice == device)
            {
                if (IsRecording())
                {
                    throw new InvalidOperationException(String.Format("Cannot remove a primary device unless in the Setup state. Currently in the {0} state.", RecordingState));
                }
                PrimaryVideoDevice = null;
            }
            else if (PrimaryAudioDevice == device)
            {
                if (IsRecording())
                {
                    throw new InvalidOperationException(String.Format("Cannot remove a primary device unless in the Setup state. Currently in the {0} state.", RecordingState));
                }
                PrimaryAudioDevice = null;
            }
            else
            {
                RemoveDeviceInternal(device);
            }
        }

        public Guid? GetRecordingId()
        {
            // Null when there is no RecordingInfo; used for log entries.
            return this.RecordingInfo != null ? (Guid?)this.RecordingInfo.PublicID : null;
        }

        public Guid? GetSessionId()
        {
            return this.RecordingInfo != null ? (Guid?)this.RecordingInfo.SessionID : null;
        }

        //
        // Private Methods
        //

        private void RemoveDeviceInternal(Recordable device)
        {
            // Throws for null, unlike RemoveDevice, which passes null straight through.
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // It's okay to stop a stopped device.
            DeviceStopRecordingAsync(device);

            lock (this.ActiveDevices)
            {
                this.ActiveDevices.Remove(device);
            }
        }

        // Server methods
        private bool TryCreateAndStartSession(out Exception error)
        {
            // Both session fields are reset so a failed attempt leaves no session from an earlier
            // recording.
            RecordingRegInfoEx regInfo = null;
            error = null;

            // Create a new session is required.
            m_createdSession = false;
            m_currSession = null;

            // No folder means an offline recording: nothing is registered, and the result is true
            // unless a broadcast was wanted.
            if (Guid.Empty != this.RecordingInfo.SessionGroupID)
            {
                IEnumerable<StreamInfo> streams = this.RecordingInfo.Streams.Select(stream => stream.GetStreamInfo());

                SessionRegInfo newSessionInfo = null;
                // A new session is requested only when RecordingInfo has no session ID; otherwise
                // the existing session is reused and the null newSessionInfo later leaves
                // m_createdSession false.
                if (Guid.Empty == this.RecordingInfo.SessionID)
                {
                    newSessionInfo = new SessionRegInfo()
                    {
                        sessionGroupID = this.RecordingInfo.SessionGroupID,
                        sessionName = this.RecordingInfo.SessionLabel,
                        isBroadcast = this.BroadcastInfo != null
                    };
                }

                regInfo = RegisterSessionAndStreams(newSessionInfo, this.RecordingInfo.SessionID, streams.ToArray(), out error);
            }

            // If regInfo is not null, the session and streams were registered.
            // If regInfo is null and a broadcast is to be attempted, it must fail.
            // If regInfo is null and we're not broadcasting, registration is retried later by a timer.
            return regInfo != null || this.BroadcastInfo == null;
        }

        /// <summary>
        /// Shared by the first attempt and the retry timer. Success records the session and signals
        /// SessionRegisteredEvent, failure goes to OnRegisterSessionAndStreamsFailed, and
        /// exceptions are logged and returned through error rather than thrown.
        /// </summary>
        private RecordingRegInfoEx RegisterSessionAndStreams(SessionRegInfo sessionInfo, Guid sessionId, StreamInfo[] streams, out Exception error)
        {
            RecordingRegInfoEx regInfo = null;
            error = null;

            try
            {
                regInfo = Common.StartRecordingOnServer(this.RecorderService, sessionInfo, sessionId, streams, Talmevel.Recorder.RecorderService.RecorderType.Talmevel);
            }
            catch (Exception e)
            {
                Logger.Log(EventDefinition.Recorder_RegisterSessionAndStreams_Exception, e, sessionId);
                error = e;
            }

            if (regInfo != null)
            {
                OnSessionAndStreamsRegistered(regInfo, sessionInfo);
                m_sessionRegisteredEvent.Set();
            }
            else
            {
                OnRegisterSessionAndStreamsFailed(sessionInfo, sessionId, streams);
            }

            return regInfo;
        }

        private void OnSessionAndStreamsRegistered(RecordingRegInfoEx regInfo, SessionRegInfo sessionInfo)
        {
            // A success stops any running retry timer first.
            if (m_retryServerRegistrationTimer != null)
            {
                ShutdownRetryServerRegistrationTimer();
            }

            m_currSession = regInfo.session;

            // Created a new session?
            m_createdSession = (sessionInfo != null);

            // The server's time offset updates the login manager on every success.
            m_loginManager.TimeOffset = regInfo.timeOffset;

            if (m_currSession != null)
            {
                // Fills in the session ID only when RecordingInfo had none and takes the delivery
                // ID from the first delivery, null when there is none; RecordingInfo is saved only
                // when one of these changed.
                lock (this.RecordingInfo)
                {
                    bool saveRecordingInfo = false;

                    if (this.RecordingInfo.SessionID == Guid.Empty)
                    {
                        this.RecordingInfo.TimeOffset = regInfo.timeOffset;
                        this.RecordingInfo.SessionID = m_currSession.publicID;
                        saveRecordingInfo = true;
                    }

                    Guid? publicId = m_currSession.deliveries.FirstOrDefault()?.PublicID;
                    if (this.RecordingInfo.DeliveryID != publicId)
                    {
                        this.RecordingInfo.DeliveryID = publicId;
                        saveRecordingInfo = true;
                    }

                    if (saveRecordingInfo)
                    {
                        this.RecordingInfo.Save();
                    }
                }
            }

            // Marks each registered stream online; Find expects every stream the server returns to
            // be present in RecordingInfo.Streams.
            foreach (SimpleStream simpleStream in regInfo.streams)
            {
                this.RecordingInfo.Streams.Find(s => s.PublicID == simpleStream.PublicID).IsOnline = true;
            }

            // The heartbeat restarts with the server's interval in seconds, shutting down any
            // previous heartbeat timer first so only one runs.
            ShutdownHeartbeatTimer();
            m_heartbeatTimer = new SafeTimer(SendHeartbeatToServer, TimeSpan.FromSeconds(regInfo.heartbeatIntervalSecs));

            // Broadcast path: set up BroadcastInfo, create channels for broadcast streams, start
            // each device's broadcast from a snapshot of ActiveDevices, and only then start the
            // broadcast timers.
            if (this.BroadcastInfo != null)
            {
                SetBroadcastInfo();
                CreatePublishingPoint();

                // Signal to the broadcast devices that it's time to start producing output and 
                // start the timers to determine when the broadcast is going to finish
                // Done in two steps - first call the Start function, then turn on the timer to 
                // to track error conditions.
                List<Recordable> tmp;
                lock (ActiveDevices)
                {
                    tmp = new List<Recordable>(ActiveDevices);
                }
                foreach (Recordable device in tmp)
                {
                    Common.StartDeviceBroadcast(device);
                }

                this.BroadcastInfo.BeginBroadcastTimers();
                this.IsCurrentlyBroadcasting = true;
            }
            else if (Guid.Empty != this.RecordingInfo.SessionID)
            {
                // Without a broadcast but with a session, uploads start at once when auto-upload
                // is on; a failing start is logged and uploads for this recording are stopped
                // again.
                if (Settings.Default.AutoUpload)
                {
                    try
                    {
                        m_uploadManager.StartUploads(this.RecordingInfo, true, true);
                    }
                    catch (Exception e)
                    {
                        Logger.LogSafe(EventDefinition.UploadManager_StartUploadFailed, this.RecordingInfo.PublicID.ToString(), e);
                        m_uploadManager.StopUploads(this.RecordingInfo, true, SystemSettings.Default.UploadShutdownLongWaitTime);
                    }
                }
            }
        }

        private void OnRegisterSessionAndStreamsFailed(SessionRegInfo sessionInfo, Guid sessionId, StreamInfo[] streams)
        {
            // If the recording is online, we can retry server registration here.
            // If there's a broadcast we have to fail since the users will expect a stream and can't see it if it's delayed.
            if (this.BroadcastInfo == null)
            {
                // The first failure creates the retry timer and zeroes the count, and each failure
                // then adds one. When a failure sees the count above RetryServerRegistrationMax,
                // retrying stops and the recording continues offline. Example with a maximum of 3:
                // counts go 1, 2, 3, 4, and the fifth failure stops retrying.
                if (m_retryServerRegistrationTimer == null)
                {
                    CreateRetryServerRegistrationTimer(sessionInfo, sessionId, streams);
                }
                else if (m_failedServerRegistrationCount > Settings.Default.RetryServerRegistrationMax)
                {
                    ShutdownRetryServerRegistrationTimer();
                    this.StartOnlineRecordingFailed(true);
                }

                m_failedServerRegistrationCount++;
            }
        }

        private void CreateRetryServerRegistrationTimer(SessionRegInfo sessionInfo, Guid sessionId, StreamInfo[] streams)
        {
            m_failedServerRegistrationCount = 0;
            // Each tick retries with the arguments captured here; RegisterSessionAndStreams
            // handles both outcomes, including stopping this timer.
            m_retryServerRegistrationTimer = new SafeTimer(delegate
            {
                Exception _error;
                RegisterSessionAndStreams(sessionInfo, sessionId, streams, out _error);
            },
            Settings.Default.RetryServerRegistrationInterval);
        }

        private void ShutdownRetryServerRegistrationTimer()
        {
            // Expects a timer to exist; both callers make sure of that before calling.
            m_retryServerRegistrationTimer.Shutdown(0);
            m_retryServerRegistrationTimer = null;
        }

        private void ShutdownHeartbeatTimer()
        {
            // Does nothing when no heartbeat timer exists.
            if (m_heartbeatTimer != null)
            {
                m_heartbeatTimer.Shutdown(15);
                m_heartbeatTimer = null;
            }
        }

        // Heartbeat method
        private void SendHeartbeatToServer()
        {
            // Sends the machine ID, session, every stream's info and the time offset. A successful
            // call means the server knows every stream, so all are marked online; failures are
            // only logged and the next tick tries again.
            try
            {
                IEnumerable<StreamInfo> streams = this.RecordingInfo.Streams.Select(pStream => pStream.GetStreamInfo());

                this.RecorderService.SessionHeartbeatWithClientInfo(Shared.MachineInfo.GetMachineSID(), this.RecordingInfo.SessionID, streams.ToArray(), this.RecordingInfo.TimeOffset, Common.GetRecorderServiceClientInfo(Talmevel.Recorder.RecorderService.RecorderType.Talmevel), null);
                foreach (Stream stream in this.RecordingInfo.Streams.Where(s => !s.IsOnline))
                {
                    // Once the heartbeat has succeeded, the server knows about the streams.
                    stream.IsOnline = true;
                }
            }
            catch (Exception e)
            {
                Logger.Log(EventDefinition.Recorder_SendHeartbeatToServer_Exception, e);
            }
        }

        // Broadcast public methods
        private void CreatePublishingPoint()
        {
            // Only with a session. The state moves to CreatingPublishingPoint, which IsRecording
            // still counts as recording; streams are copied under the RecordingInfo lock and
            // channels are created outside it.
            if (Guid.Empty != this.RecordingInfo.SessionID)
            {
                //Set new recording state
                RecordingState = RecordingStates.CreatingPublishingPoint;

                List<Stream> allStreams;
                lock (this.RecordingInfo)
                {
                    allStreams = new List<Stream>(this.RecordingInfo.Streams);
                }

                foreach (Stream stream in allStreams)
                {
                    // Need to do this before the stream is made online on the server (ie
                    // before heartbeat).  The control streams are typically created but not
                    // enabled on the server until there's a request to enable the stream.
                    // If the control stream is already enabled, then the CreateBroadcastChannelForStream
                    // will overwrite with the provided URL.
                    if (stream.IsBroadcast)
                    {
                        Common.CreateBroadcastChannelForStream(this.RecorderService, stream);
                    }
                }
            }
        }

        private void SetBroadcastInfo()
        {
            // Hands BroadcastInfo the server session and RecordingInfo; called after registration
            // so m_currSession is set.
            if (this.BroadcastInfo != null)
            {
                this.BroadcastInfo.SetupBroadcast(m_currSession, this.RecordingInfo);
            }
        }

        /// <summary>
        /// Creates a stream for the device in the current recording.
        /// </summary>
        private Stream CreateStream(Recordable device)
        {
            // Primary is judged by GetPrimaryDevice, so a fake primary screen gets a Primary
            // stream, which DetermineStreamTag tags DV.
            bool isPrimary = device == GetPrimaryDevice();
            Talmevel.Recorder.RecorderService.StreamType streamType = isPrimary
                ? Talmevel.Recorder.RecorderService.StreamType.Primary
                : Talmevel.Recorder.RecorderService.StreamType.Secondary;

            Stream stream;
            lock (this.RecordingInfo)
            {
                stream = this.RecordingInfo.CreateStream(device, DetermineStreamTag(device, isPrimary), streamType);
            }

            // A primary that is not itself the audio device records the audio device's input, and
            // the stream records that override.
            if (isPrimary && m_primaryAudioDevice != null && device != m_primaryAudioDevice)
            {
                stream.OverrideAudioDevice = m_primaryAudioDevice.Info;
            }

            if (isPrimary)
            {
                stream.IsCaptureSystemAudioEnabled = m_captureSystemAudio;
            }

            // With a broadcast every stream created is a broadcast stream.
            stream.IsBroadcast = this.BroadcastInfo != null;

            return stream;
        }

        private void DeleteServerStreams()
        {
            // Asks the server to delete every stream of this recording; the request is
            // asynchronous and failures are only logged.
            if (this.RecordingInfo.Streams != null && this.RecordingInfo.Streams.Count > 0)
            {
                IEnumerable<Guid> streamIds = this.RecordingInfo.Streams.Select(stream => stream.PublicID);

                try
                {
                    this.RecorderService.DeleteStreamsAsync(streamIds.ToArray());
                }
                catch (Exception e)
                {
                    Logger.Log(EventDefinition.Recorder_DeleteServerStreams_Exception, e, streamIds.ToArray());
                }
            }
        }

        /// <summary>
        /// Stops all devices. Returns true if any device was asked to stop.
        /// </summary>
        private bool StopAllDevices()
        {
            bool stoppedAny = false;

            lock (this.ActiveDevices)
            {
                // The primary audio device is outside ActiveDevices while a video or fake primary
                // records it, so it is stopped separately. stoppedAny is true whenever any device
                // was passed to DeviceStopRecordingAsync, whatever its current state.
                if (m_primaryAudioDevice != null && !this.ActiveDevices.Contains(m_primaryAudioDevice))
                {
                    DeviceStopRecordingAsync(m_primaryAudioDevice);
                    stoppedAny = true;
                }

                foreach (Recordable device in this.ActiveDevices)
                {
                    DeviceStopRecordingAsync(device);
                    stoppedAny = true;
                }
            }

            return stoppedAny;
        }

        private void DeviceStartPreviewAsync(Recordable device)
        {
            // The main window handle goes to every device except a primary audio device that is
            // not also the primary video; that device previews without it.
            IntPtr hwndMain = IntPtr.Zero;

            if (App.Instance != null && (device != this.PrimaryAudioDevice || device == this.PrimaryVideoDevice))
            {
                HwndSource source = PresentationSource.FromDependencyObject(App.Instance.MainWindow) as HwndSource;
                if (source != null)
                {
                    hwndMain = source.Handle;
                }
            }

            bool isPrimary = device == this.PrimaryAudioDevice || device == this.PrimaryVideoDevice;
            // Video devices get a new VideoHost for their preview; other devices get null.
            VideoHost videoHost = device is VideoDevice ? new VideoHost() : null;

            device.StartPreview(isPrimary, hwndMain, videoHost, false, m_captureSystemAudio);
        }

        private void DeviceStartRecordingAsync(Recordable device)
        {
            // A new VideoHost is built on the UI thread when the video device has none or the
            // full-cleanup setting is on; otherwise null is passed.
            VideoDevice videoDevice = device as VideoDevice;
            VideoHost videoHost = null;

            if (videoDevice != null
                && (videoDevice.VideoHost == null || Properties.Common.Default.FullyCleanupDeviceBetweenPreviewAndRecording))
            {
                Common.PerformOnUIThread(delegate (object arg)
                {
                    videoHost = new VideoHost();
                    return null;
                },
                null);
            }

            IntPtr hwndMain = IntPtr.Zero;
            // The main window handle is looked up only when full cleanup is on; otherwise
            // IntPtr.Zero is passed.
            if (Properties.Common.Default.FullyCleanupDeviceBetweenPreviewAndRecording)
            {
                Common.PerformOnUIThread(delegate (object arg)
                {
                    if (App.Instance != null && (device != this.PrimaryAudioDevice || device == this.PrimaryVideoDevice))
                    {
                        HwndSource source = PresentationSource.FromDependencyObject(App.Instance.MainWindow) as HwndSource;
                        if (source != null)
                        {
                            hwndMain = source.Handle;
                        }
                    }
                    return null;
                },
                null);
            }

            // Passes the primary flag, RecordingInfo, the system-audio and PowerPoint options, the
            // primary audio description, a callback that fetches the login cookie from the server
            // client, and the HLS segment duration. The call only starts the operation; its result
            // arrives through OnDeviceOperationComplete.
            device.StartRecording(
                device == GetPrimaryDevice(),
                this.RecordingInfo,
                hwndMain,
                videoHost,
                false,
                m_captureSystemAudio,
                m_autoStartPowerPoint,
                m_primaryAudioDevice != null ? m_primaryAudioDevice.Info : null,
                _ => Common.GetLoginCookie(this.RecorderService),
                m_loginManager.HLSBroadcastSegmentDuration);
        }

        private void DeviceStopRecordingAsync(Recordable device)
        {
            // Only devices that are busy or not stopped are told to stop, with the video preview
            // detached first.
            if (device.IsOperationPending() || device.DeviceState != DeviceState.Stopped)
            {
                VideoDevice videoDevice = device as VideoDevice;
                if (videoDevice != null)
                {
                    videoDevice.Preview = null;
                }

                device.StopRecording(device == GetPrimaryDevice(), false);
            }

            // An online stream is also stopped on the server while Recording. StopRecording
            // switches to StoppingDevices before stopping devices, so this applies to devices
            // removed during a recording.
            Stream stream = device.ActiveStream;
            if (stream != null && stream.IsOnline && RecordingStates.Recording == this.RecordingState)
            {
                try
                {
                    this.RecorderService.StopStream(stream.PublicID);
                }
                catch (Exception e)
                {
                    Logger.Log(EventDefinition.Recorder_DeviceStopRecordingAsync_Exception, e, stream.PublicID);
                }
            }
        }

        private void Init()
        {
            RecordingState = RecordingStates.Setup;
            this.RecordingInfo = null;
            this.BroadcastInfo = null;

            // Order matters: DecidePreset picks the preset and applies admin locks, the default
            // folder is added, stored quality values are migrated, and only then are devices
            // selected.
            RecorderPreset preset = DecidePreset();
            AddDefaultFolderToPreset(preset);
            MigratePreset(preset);
            PopulateFromPreset(preset);
        }

        /// <summary>
        /// Moves quality settings saved by older versions to their current equivalents.
        /// </summary>
        private static void MigratePreset(RecorderPreset preset)
        {
            // Each check rewrites one specific stored value to a newer one; values that match none
            // of the cases stay as they are.
            if (preset.PrimarySettings.PixelCount == 1024000)
            {
                preset.PrimarySettings.PixelCount = 921600;
            }

            if (preset.SecondarySettings.PixelCount == 1024000)
            {
                preset.SecondarySettings.PixelCount = 921600;
            }

            if (preset.SecondarySettings.VideoBitrate == 500000)
            {
                preset.SecondarySettings.VideoBitrate = Settings.Default.DefaultNewSecondaryBitrate;
            }

            if (preset.SecondarySettings.PixelCount == 2073600)
            {
                preset.SecondarySettings.PixelCount = 2304000;
            }

            // Low stored secondary frame rates are mapped to the frame rates of named quality
            // constants; other rates are kept.
            switch (preset.SecondarySettings.Framerate)
            {
                case 1:
                case 2:
                case 3:
                    preset.SecondarySettings.Framerate = Shared.RecordingQualityConstants.Secondary1024p4.FrameRate;
                    break;
                case 7:
                    preset.SecondarySettings.Framerate = Shared.RecordingQualityConstants.Secondary1024p8.FrameRate;
                    break;
                case 20:
                    preset.SecondarySettings.Framerate = Shared.RecordingQualityConstants.Secondary1080p15.FrameRate;
                    break;
            }

            // Primary maximums equal to the Primary720p30 constants, and a stored pixel count of
            // 1024000, are raised to the Primary1080p30 values.
            if (preset.PrimarySettings.MaxFramerate == Shared.RecordingQualityConstants.Primary720p30.FrameRate)
            {
                preset.PrimarySettings.MaxFramerate = Shared.RecordingQualityConstants.Primary1080p30.FrameRate;
            }

            if (preset.PrimarySettings.MaxPixelCount == (int)Shared.RecordingQualityConstants.Primary720p30.Resolution
                || preset.PrimarySettings.MaxPixelCount == 1024000)
            {
                preset.PrimarySettings.MaxPixelCount = (int)Shared.RecordingQualityConstants.Primary1080p30.Resolution;
            }

            if (preset.PrimarySettings.MaxVideoBitrate == Shared.RecordingQualityConstants.Primary720p30.BitrateVideo)
            {
                preset.PrimarySettings.MaxVideoBitrate = Shared.RecordingQualityConstants.Primary1080p30.BitrateVideo;
            }

            if (preset.PrimarySettings.MaxAudioBitrate == Shared.RecordingQualityConstants.Primary720p30.BitrateAudio)
            {
                preset.PrimarySettings.MaxAudioBitrate = Shared.RecordingQualityConstants.Primary1080p30.BitrateAudio;
            }
        }

        private void AddDefaultFolderToPreset(RecorderPreset preset)
        {
            // The user's default folder is added only when the preset has no folder, the user is
            // logged in with a default folder, and it has not been used yet. The flag is set even
            // when nothing was added, so later calls never add it until Settings_PropertyChanged
            // or LoginManager_UserUpdated clears the flag.
            if (preset.SessionGroup == null || preset.SessionGroup.publicID == Guid.Empty)
            {
                if (!m_usedDefaultFolder
                    && m_loginManager.LoginStatus == LoginStatus.LoggedIn
                    && m_loginManager.DefaultFolderId != Guid.Empty)
                {
                    preset.SessionGroup = new SimpleSessionGroup()
                    {
                        publicID = m_loginManager.DefaultFolderId,
                        longName = m_loginManager.DefaultFolderName
                    };
                }
            }

            m_usedDefaultFolder = true;
        }

        private void RegisterDevices()
        {
            // Subscribes to list changes and to each current device's completion and notification
            // events.
            m_deviceManager.Devices.CollectionChanged += Devices_CollectionChanged;
            m_deviceManager.AppCaptureDevicesUpdated += OnAppCaptureDevicesUpdated;

            LanguageHelpers.ForEach(m_deviceManager.Devices, device => device.OnDeviceOperationComplete += OnDeviceOperationComplete);
            LanguageHelpers.ForEach(m_deviceManager.Devices, device => device.OnDeviceNotification += OnDeviceNotification);

            // Passing the current app-capture devices as new gives them the same handlers and
            // PowerPoint setup as later arrivals.
            OnAppCaptureDevicesUpdated(null, m_deviceManager.AppCaptureDevices);
        }

        private void UnregisterDevices()
        {
            // Mirror of RegisterDevices that also detaches the app-capture devices' handlers and
            // the PowerPoint slide preview handler.
            m_deviceManager.Devices.CollectionChanged -= Devices_CollectionChanged;
            m_deviceManager.AppCaptureDevicesUpdated -= OnAppCaptureDevicesUpdated;

            LanguageHelpers.ForEach(m_deviceManager.Devices, device => device.OnDeviceOperationComplete -= OnDeviceOperationComplete);
            LanguageHelpers.ForEach(m_deviceManager.AppCaptureDevices, device => device.OnDeviceOperationComplete -= OnDeviceOperationComplete);
            LanguageHelpers.ForEach(m_deviceManager.Devices, device => device.OnDeviceNotification -= OnDeviceNotification);
            LanguageHelpers.ForEach(m_deviceManager.AppCaptureDevices, device => device.OnDeviceNotification -= OnDeviceNotification);

            if (m_powerPointDevice != null)
            {
                m_powerPointDevice.SlidePreviewChanged -= OnSlidePreviewChanged;
            }
        }

        private void SelectDevicesAndQualityFromPreset(RecorderPreset preset)
        {
            // Copies the preset's quality into the shared settings, raising change notifications
            // only for values that differ; a changed primary quality is passed on so the primary
            // device is reselected.
            bool qualityChanged = false;

            if (!preset.PrimarySettings.Equals(Properties.Common.Default.PrimaryQualitySettings))
            {
                Properties.Common.Default.PrimaryQualitySettings = preset.PrimarySettings;
                FirePropertyChanged("PrimaryQuality");
                qualityChanged = true;
            }

            if (!preset.SecondarySettings.Equals(Properties.Common.Default.SecondaryQualitySettings))
            {
                Properties.Common.Default.SecondaryQualitySettings = preset.SecondarySettings;
                FirePropertyChanged("SecondaryQuality");
            }

            // System audio follows the preset only when the setting allows it.
            CaptureSystemAudio = Settings.Default.AllowCaptureSystemAudio == true ? preset.CaptureSystemAudio : false;

            SelectPrimaryDevicesFromPreset(preset, qualityChanged);
            SelectSecondaryDevicesFromPreset(preset);
        }

        private void SelectPrimaryDevicesFromPreset(RecorderPreset preset, bool qualityChanged)
        {
            // Resolves the stored description to a live device: a video-capable one becomes
            // primary video and an audio-only one primary audio, then an audio override is
            // applied. When the primary is missing but an override exists, the override alone
            // becomes primary audio. Failures are logged, not thrown.
            if (preset.PrimaryDevice != null)
            {
                Recordable device = m_deviceManager.GetDeviceFromDescription(preset.PrimaryDevice);

                if (device != null)
                {
                    if (CanBePrimaryVideo(device))
                    {
                        // Reselect the device so the new quality settings are applied
                        if (qualityChanged)
                        {
                            // Setting null first forces a real change, because setting the same
                            // device again does not run the change callback.
                            PrimaryVideoDevice = null;
                        }
                        PrimaryVideoDevice = (VideoDevice)device;
                    }
                    else if (CanBePrimaryAudio(device))
                    {
                        if (qualityChanged)
                        {
                            PrimaryAudioDevice = null;
                        }
                        PrimaryAudioDevice = device;
                    }
                    else
                    {
                        Logger.LogSafe(EventDefinition.Recorder_FailedToLoadDeviceFromPreset, "PrimaryDevice", preset.PrimaryDevice.Name, preset.PrimaryDevice.DeviceID, "Device could not be used as a video or audio device");
                    }

                    // The override replaces the audio chosen above, including a video device that
                    // provides its own audio.
                    if (preset.OverrideAudioDevice != null)
                    {
                        Recordable audioDevice = m_deviceManager.GetDeviceFromDescription(preset.OverrideAudioDevice);
                        if (audioDevice != null && CanBePrimaryAudio(audioDevice))
                        {
                            PrimaryAudioDevice = audioDevice;
                        }
                        else
                        {
                            Logger.LogSafe(EventDefinition.Recorder_FailedToLoadDeviceFromPreset, "OverrideAudioDevice", preset.OverrideAudioDevice.Name, preset.OverrideAudioDevice.DeviceID, "Could not find primary audio override device, primary video device loaded successfully");
                        }
                    }
                }
                else if (preset.OverrideAudioDevice != null)
                {
                    PrimaryVideoDevice = null;
                    Logger.LogSafe(EventDefinition.Recorder_FailedToLoadDeviceFromPreset, "PrimaryDevice", preset.PrimaryDevice.Name, preset.PrimaryDevice.DeviceID, "Could not find primary video device, loading primary audio override");

                    Recordable audioDevice = m_deviceManager.GetDeviceFromDescription(preset.OverrideAudioDevice);
                    if (audioDevice != null && CanBePrimaryAudio(audioDevice))
                    {
                        PrimaryAudioDevice = audioDevice;
                    }
                    else
                    {
                        Logger.LogSafe(EventDefinition.Recorder_FailedToLoadDeviceFromPreset, "OverrideAudioDevice", preset.OverrideAudioDevice.Name, preset.OverrideAudioDevice.DeviceID, "Could not find primary audio override device");
                    }
                }
                else
                {
                    Logger.LogSafe(EventDefinition.Recorder_FailedToLoadDeviceFromPreset, "PrimaryDevice", preset.PrimaryDevice.Name, preset.PrimaryDevice.DeviceID, "Could not find device");
                }
            }
            else
            {
                // A preset without a primary clears both primaries.
                PrimaryVideoDevice = null;
                PrimaryAudioDevice = null;
            }
        }

        private void SelectSecondaryDevicesFromPreset(RecorderPreset preset)
        {
            // Current secondaries are removed through a snapshot list before the preset's are
            // added; AddSecondaryDevice starts each one in preview or recording according to the
            // state.
            foreach (Recordable device in GetSecondaryDevices())
            {
                RemoveDevice(device);
            }

            foreach (RecordableDeviceDescription description in preset.SecondaryDevices)
            {
                Recordable device = m_deviceManager.GetDeviceFromDescription(description);
                if (device != null && CanBeSecondaryDevice(device))
                {
                    AddSecondaryDevice(device, true);
                }
                else
                {
                    Logger.LogSafe(EventDefinition.Recorder_FailedToLoadDeviceFromPreset, "SecondaryDevices", description.Name, description.DeviceID, "Could not find device or could not load it as a secondary device");
                }
            }
        }

        private void PopulateFromPreset(RecorderPreset preset)
        {
            // Throws for a null preset.
            if (preset == null)
            {
                throw new ArgumentNullException("preset");
            }

            SelectDevicesAndQualityFromPreset(preset);

            // A RecordingInfo is created only when none exists, so a reapplied preset keeps the
            // current one.
            if (this.RecordingInfo == null)
            {
                this.RecordingInfo = new RecordingInfoExt();

                if (Common.IsRecorderInstalled())
                {
                    this.RecordingInfo.DeleteWhenUploadComplete = SystemSettings.Default.WRDeleteWhenUploadComplete;
                }

                this.RecordingInfo.ClientInfo = Common.GetRecorderServiceClientInfo(RecorderType.Talmevel);
                this.RecordingInfo.SessionLabel = RecordingInfoExt.GetSessionNameDefault();

                // Apply a session or folder chosen before the recording info existed
                if (m_sessionInfo != null)
                {
                    if (m_sessionInfo.SessionGroupID != Guid.Empty)
                    {
                        this.RecordingInfo.SessionGroupID = m_sessionInfo.SessionGroupID;
                        this.RecordingInfo.SessionGroupLabel = m_sessionInfo.SessionGroupLabel;
                    }

                    if (m_sessionInfo.SessionID != Guid.Empty)
                    {
                        this.RecordingInfo.SessionID = m_sessionInfo.SessionID;
                        this.RecordingInfo.SessionLabel = m_sessionInfo.SessionLabel;
                    }

                    m_sessionInfo = null;
                }
            }

            // The recording directory is refreshed on every call.
            this.RecordingInfo.UpdateRecordingDir();

            // The preset's folder only fills an empty folder, so a session or folder chosen
            // through the login manager takes priority.
            if (preset.SessionGroup != null && this.RecordingInfo.SessionGroupID == Guid.Empty)
            {
                this.RecordingInfo.SessionGroupID = preset.SessionGroup.publicID;
                this.RecordingInfo.SessionGroupLabel = preset.SessionGroup.longName;
            }
        }

        /// <summary>
        /// Picks the preset to use: the user's saved preset, the server preset or a default one,
        /// overridden by any locked admin preset.
        /// </summary>
        private RecorderPreset DecidePreset()
        {
            // Priority: the user's stored preset, else a server preset (which also sets
            // modification rights), else defaults. An admin preset that sets any lock then
            // overrides parts of the result once per sign-in.
            RecorderPreset preset = null;
            RecorderPreset adminPreset = SystemSettings.Default.AdminPreset;

            if (Settings.Default.LastRecordingInfo != null)
            {
                preset = GetPresetForUser();

                if (preset == null)
                {
                    ServerPreset serverPreset = Settings.Default.LastRecordingInfo.GetServerPreset(Settings.Default.UserID);
                    if (serverPreset != null)
                    {
                        AllowPrimaryModification = serverPreset.AllowModification;
                        AllowSecondaryModification = serverPreset.AllowModification;
                        preset = new RecorderPreset(serverPreset, m_deviceManager.Devices);
                        m_serverDisabledModification = !serverPreset.AllowModification;
                    }
                }
            }

            if (preset == null)
            {
                // Default preset from an empty server preset, with secondary frame rate and
                // bitrate set explicitly.
                preset = new RecorderPreset(new ServerPreset(), m_deviceManager.Devices);
                preset.SecondarySettings.Framerate = Shared.RecordingQualityConstants.Secondary1024p8.FrameRate;
                preset.SecondarySettings.VideoBitrate = Settings.Default.DefaultNewSecondaryBitrate;
            }

            if (adminPreset != null && !m_usedAdminPreset
                && (adminPreset.PrimaryPresetLock != AdminPresetLock.NotSet || adminPreset.SecondaryPresetLock != AdminPresetLock.NotSet))
            {
                if (adminPreset.SecondaryPresetLock != AdminPresetLock.NotSet)
                {
                    // A primary device listed among the admin's secondary devices is dropped so it
                    // cannot be primary and secondary at once.
                    if (adminPreset.SecondaryDevices.ContainsDevice(preset.PrimaryDevice))
                    {
                        preset.PrimaryDevice = null;
                    }

                    preset.SecondaryDevices = adminPreset.SecondaryDevices;
                    preset.SecondarySettings = adminPreset.SecondarySettings;

                    if (adminPreset.SecondaryPresetLock == AdminPresetLock.Locked)
                    {
                        AllowSecondaryModification = false;
                    }
                }

                if (adminPreset.PrimaryPresetLock != AdminPresetLock.NotSet)
                {
                    preset.PrimaryDevice = adminPreset.PrimaryDevice;
                    preset.OverrideAudioDevice = adminPreset.OverrideAudioDevice;
                    preset.PrimarySettings = adminPreset.PrimarySettings;
                    preset.CaptureSystemAudio = adminPreset.CaptureSystemAudio;

                    if (adminPreset.PrimaryPresetLock == AdminPresetLock.Locked)
                    {
                        AllowPrimaryModification = false;
                    }
                }

                // Assigning the locks runs their setters, which may turn modification back on
                // unless the server disabled it.
                PrimaryAdminPresetLock = adminPreset.PrimaryPresetLock;
                SecondaryAdminPresetLock = adminPreset.SecondaryPresetLock;
                m_usedAdminPreset = true;
            }

            return preset;
        }

        private void SavePresetForUser(RecorderPreset preset)
        {
            // Reuses the stored mapping when there is one; the preset is written and settings
            // saved only when the login has no server preset or it allows modification. The time
            // taken is logged when it exceeds SavePresetTooSlowTime, and a zero setting turns that
            // check off.
            DateTime start = DateTime.Now;

            RecorderPresetMapping mapping = new RecorderPresetMapping();
            if (Settings.Default.LastRecordingInfo != null)
            {
                mapping = Settings.Default.LastRecordingInfo;
            }

            if (m_loginManager.ServerPreset == null || m_loginManager.ServerPreset.AllowModification)
            {
                mapping.SetRecorderPreset(m_loginManager.UserID, preset);
                Settings.Default.LastRecordingInfo = mapping;
                Logger.LogSafe(EventDefinition.Recorder_LastRecordingInfoSaved, "Saved the new preset for the user");
                Settings.Default.Save();
            }

            TimeSpan elapsed = DateTime.Now - start;
            if (Settings.Default.SavePresetTooSlowTime > TimeSpan.Zero && elapsed > Settings.Default.SavePresetTooSlowTime)
            {
                Logger.LogSafe(EventDefinition.Recorder_SavePresetForUser_TooSlow, m_loginManager.UserID, elapsed);
            }
        }

        private RecorderPreset GetCurrentPreset()
        {
            DateTime start = DateTime.Now;
            RecorderPreset preset = null;

            // Snapshot of the current devices, system-audio flag and RecordingInfo. Quality comes
            // from the user's stored preset when there is one, else from the shared settings.
            lock (this)
            {
                RecorderPreset userPreset = GetPresetForUser();
                RecordingQualitySettings primarySettings;
                RecordingQualitySettings secondarySettings;

                if (userPreset != null)
                {
                    primarySettings = userPreset.PrimarySettings;
                    secondarySettings = userPreset.SecondarySettings;
                }
                else
                {
                    primarySettings = Properties.Common.Default.PrimaryQualitySettings;
                    secondarySettings = Properties.Common.Default.SecondaryQualitySettings;
                }

                preset = new RecorderPreset(m_primaryVideoDevice, m_primaryAudioDevice, this.ActiveDevices, primarySettings, secondarySettings, this.RecordingInfo, m_captureSystemAudio);
            }

            TimeSpan elapsed = DateTime.Now - start;
            // Slow-snapshot logging works like the one in SavePresetForUser.
            if (Settings.Default.GetPresetTooSlowTime > TimeSpan.Zero && elapsed > Settings.Default.GetPresetTooSlowTime)
            {
                Logger.LogSafe(EventDefinition.Recorder_GetCurrentPreset_TooSlow, elapsed);
            }

            return preset;
        }

        private RecorderPreset GetPresetForUser()
        {
            // Null when there is no mapping or no preset for the stored user ID.
            RecorderPreset preset = null;

            if (Settings.Default.LastRecordingInfo != null)
            {
                preset = Settings.Default.LastRecordingInfo.GetRecorderPreset(Settings.Default.UserID);
            }

            return preset;
        }

        public void SaveAdminPrimaryPresets(AdminPresetLock lockType)
        {
            // Acts only when the lock changes: copies the current primary choices into the
            // machine-wide admin preset, creating it from the current preset when missing.
            // PrimaryAdminPresetLock changes only if the elevated save succeeds, so the UI lock
            // matches what was saved.
            if (lockType != this.PrimaryAdminPresetLock)
            {
                RecorderPreset currentPreset = this.GetCurrentPreset();

                if (SystemSettings.Default.AdminPreset == null)
                {
                    SystemSettings.Default.AdminPreset = currentPreset;
                }

                SystemSettings.Default.AdminPreset.PrimaryDevice = currentPreset.PrimaryDevice;
                SystemSettings.Default.AdminPreset.OverrideAudioDevice = currentPreset.OverrideAudioDevice;
                SystemSettings.Default.AdminPreset.PrimarySettings = currentPreset.PrimarySettings;
                SystemSettings.Default.AdminPreset.CaptureSystemAudio = currentPreset.CaptureSystemAudio;

                SystemSettings.Default.AdminPreset.PrimaryPresetLock = lockType;

                if (SystemSettings.Default.ElevateAndSave())
                {
                    this.PrimaryAdminPresetLock = lockType;
                }
            }
        }

        public void SaveAdminSecondaryPresets(AdminPresetLock lockType)
        {
            // Same as SaveAdminPrimaryPresets for the secondary devices, settings and lock.
            if (lockType != this.SecondaryAdminPresetLock)
            {
                RecorderPreset currentPreset = this.GetCurrentPreset();

                if (SystemSettings.Default.AdminPreset == null)
                {
                    SystemSettings.Default.AdminPreset = currentPreset;
                }

                SystemSettings.Default.AdminPreset.SecondaryDevices = currentPreset.SecondaryDevices;
                SystemSettings.Default.AdminPreset.SecondarySettings = currentPreset.SecondarySettings;
                SystemSettings.Default.AdminPreset.SecondaryPresetLock = lockType;

                if (SystemSettings.Default.ElevateAndSave())
                {
                    this.SecondaryAdminPresetLock = lockType;
                }
            }
        }

        /// <summary>
        /// Returns true if all of the devices are in the 'stopped' state. This checks all of active devices.
        /// </summary>
        private bool AreAllStopped(out List<Recordable> errorDevices)
        {
            // Checks the device manager's regular and app-capture lists, not only ActiveDevices,
            // and also fails while app-capture devices are pending; devices in Error count as
            // stopped and are returned.
            errorDevices = new List<Recordable>();

            if (this.AppIsShuttingDown)
            {
                return true;
            }

            bool result = true;

            List<Recordable> tempErrorDevices;

            lock (m_deviceManager.Devices)
            {
                if (!AreAllInState(DeviceState.Stopped, m_deviceManager.Devices, out tempErrorDevices))
                {
                    result = false;
                }
            }
            errorDevices.AddRange(tempErrorDevices);

            lock (m_deviceManager.AppCaptureDevices)
            {
                if (!AreAllInState(DeviceState.Stopped, m_deviceManager.AppCaptureDevices, out tempErrorDevices))
                {
                    result = false;
                }
            }
            errorDevices.AddRange(tempErrorDevices);

            if (m_deviceManager.AreAppCaptureDevicesPending())
            {
                result = false;
            }

            return result;
        }

        private bool AreAllInState(DeviceState desiredState, IEnumerable<Recordable> devices, out List<Recordable> errorDevices)
        {
            errorDevices = new List<Recordable>();

            if (this.AppIsShuttingDown)
            {
                return true;
            }

            // A device counts as settled when it is in the desired state or in Error and has no
            // pending operation. Example: Started with an operation pending is not settled; Error
            // with none is settled and listed.
            bool result = true;

            foreach (Recordable device in devices)
            {
                if ((desiredState != device.DeviceState && DeviceState.Error != device.DeviceState) || device.IsOperationPending())
                {
                    result = false;
                }

                if (device.DeviceState == DeviceState.Error)
                {
                    errorDevices.Add(device);
                }
            }

            return result;
        }

        /// <summary>
        /// Updates whether certain devices can change their properties. E.g. change from
        /// record to setup sets the devices to they cannot be changed.
        /// </summary>
        private void UpdateDeviceCanChangeStates()
        {
            // Outside Setup none of the three choices can change; system audio also needs a
            // primary audio device.
            bool deviceChangeEnabled = RecordingStates.Setup == RecordingState;

            // If we have a video device providing audio, the user can't change the audio device.
            this.AudioDeviceCanChange = deviceChangeEnabled
                && (m_primaryVideoDevice == null || !this.m_primaryVideoDevice.Info.RequiresAudioUsage);
            this.VideoDeviceCanChange = deviceChangeEnabled;
            this.CaptureSystemAudioCanChange = m_primaryAudioDevice != null && deviceChangeEnabled;
        }

        private void OnRecordingCompleted()
        {
            // Reached after all devices stopped, either from OnDeviceOperationComplete or from
            // StopRecording when nothing needed stopping.
            Logger.Log(EventDefinition.Recorder_CurrentRecording_OnRecordingComplete, this.RecordingInfo != null ? this.RecordingInfo.PublicID : Guid.Empty);

            // The recording ends in RecordingInfo before m_devicesStoppedEvent releases a waiting
            // Shutdown.
            this.RecordingInfo.EndRecording();

            m_devicesStoppedEvent.Set();

            //Set new recording state
            RecordingState = RecordingStates.RecordingComplete;

            // The heartbeat stops once the recording is complete.
            ShutdownHeartbeatTimer();

            if (!m_uploadManager.IsUploading)
            {
                // Start uploading, if we aren't already
                // We must start after deciding what the recording's UploadStatus should be, which is done in StartRecording, otherwise we deadlock
                m_uploadManager.StartUploading();
            }

            // A failed recording is recycled and reset instead of reported, so RecordingCompleted
            // is not raised for it.
            if (m_recordingFailed)
            {
                OnRecordingFailed();
                return;
            }

            // During shutdown nobody is told about completion.
            if (this.AppIsShuttingDown)
            {
                return;
            }

            // The forced-stop message is used once and cleared.
            string customizedMessage = m_forceStopErrorMessage;
            m_forceStopErrorMessage = null;

            // Let the listeners (namely the main VM) know that we're done
            if (RecordingCompleted != null)
            {
                // A faulted finalize reports the recording's fault message instead of the
                // forced-stop message.
                RecordingCompleted(this,
                    new ContentEventArgs<string>(this.RecordingInfo.UploadStatus == RecordingUploadStatus.FaultedFinalizing ? this.RecordingInfo.FaultMessage : customizedMessage));
            }

            // Let the fault repairer know about a faulted recording.
            if (this.RecordingInfo.UploadStatus == RecordingUploadStatus.FaultedFinalizing && App.Instance != null)
                App.Instance.RepairerTriggerEvent.Set();
        }

        /// <summary>
        /// Fires when a recording is canceled for some reason.
        /// This is different from StartRecordingFailed, which occurs when recording cannot be started.
        /// </summary>
        private void OnRecordingFailed()
        {
            // Hands the recording back to the upload manager, resets the recorder (which clears
            // m_recordingFailed and deactivates it), raises RecordingFailed, then reapplies the
            // captured preset on the UI thread and stops uploads for this recording.
            m_uploadManager.RecycleRecording(this.RecordingInfo);

            //Set new recording state
            RecordingState = RecordingStates.RecordingComplete;

            // Grab the active preset before Reset()
            RecorderPreset preset = GetCurrentPreset();

            Reset();

            if (RecordingFailed != null)
            {
                RecordingFailed(this, EventArgs.Empty);
            }

            if (preset != null && this.RecordingInfo != null)
            {
                // Needs to be posted because Reset() starts changing GUI stuff
                Common.PerformOnUIThread(delegate (object arg)
                {
                    PopulateFromPreset(preset);
                    return null;
                },
                null);
            }

            m_uploadManager.StopUploads(this.RecordingInfo, true, SystemSettings.Default.UploadShutdownLongWaitTime);
        }

        /// <summary>
        /// Fires when a a device unexpectedly stops or fails to start.
        /// </summary>
        private void OnStartDeviceFailed(Recordable device, DeviceOperation op)
        {
            // Raises StartDeviceFailed, removes the device's stream from RecordingInfo and saves,
            // then removes the device; outside test runs the removal runs on the UI thread because
            // RemoveDevice can set dependency properties.
            if (StartDeviceFailed != null)
            {
                StartDeviceFailed(this, new ContentEventArgs<KeyValuePair<Recordable, DeviceOperation>>(
                    new KeyValuePair<Recordable, DeviceOperation>(device, op)));
            }

            Stream stream = device.ActiveStream;
            lock (this.RecordingInfo)
            {
                // Remove any stream associated with the device
                if (stream != null && this.RecordingInfo.Streams.Contains(stream))
                {
                    this.RecordingInfo.Streams.Remove(stream);
                    this.RecordingInfo.Save();
                }
            }

            if (Shared.MachineInfo.IsTestRun)
            {
                RemoveDeviceInternal(device);
            }
            else
            {
                // Remove the device itself
                Common.PerformOnUIThread(delegate (object arg)
                {
                    RemoveDevice(device);
                    return null;
                },
                null);
            }
        }

        private void OnStartRecordingFailed(string errorMessage)
        {
            // Raises StartRecordingFailed, then marks the recording failed and stops it, which
            // leads through OnRecordingCompleted to OnRecordingFailed.
            Logger.Log(EventDefinition.Recorder_OnStartRecordingFailed, errorMessage);

            if (StartRecordingFailed != null)
            {
                StartRecordingFailed(this, new ContentEventArgs<string>(errorMessage));
            }

            m_recordingFailed = true;
            StopRecording();
        }

        private void DeleteServerSessionIfEmpty()
        {
            try
            {
                // Don't delete the session if it had existed before the start of this recording.
                if (m_currSession != null && m_createdSession)
                {
                    this.RecorderService.DeleteSessionIfEmptyAsync(m_currSession);
                    m_currSession = null;
                    m_createdSession = false;
                }
            }
            catch (Exception e)
            {
                Logger.Log(EventDefinition.Recorder_DeleteServerSessionIfEmpty_Exception, e, m_currSession.publicID);
            }
        }

        private string OnServerStartRecordingFailed(Exception error, string errorMessage)
        {
            string retVal = null;

            // With an exception, the login manager receives it and null is returned; without one,
            // the given message is returned for display.
            if (error == null)
            {
                retVal = errorMessage;
            }
            else
            {
                m_loginManager.SetException(error);
            }

            // This does not delete the Session if it is empty.
            DeleteServerStreams();

            DeleteServerSessionIfEmpty();

            // Clearing both IDs under the RecordingInfo lock leaves an offline recording with no
            // session or folder.
            lock (this.RecordingInfo)
            {
                this.RecordingInfo.SessionID = Guid.Empty;
                this.RecordingInfo.SessionGroupID = Guid.Empty;
            }

            // The broadcast is dropped, since a broadcast cannot go on without a session.
            this.BroadcastInfo = null;
            this.IsCurrentlyBroadcasting = false;

            return retVal;
        }

        private void CleanupOldPrimaryVideoDevice(VideoDevice oldDevice)
        {
            // A video device that also served as primary audio loses that role first, then is
            // stopped and removed.
            if (oldDevice != null)
            {
                if (oldDevice == this.PrimaryAudioDevice)
                {
                    this.PrimaryAudioDevice = null;
                }

                RemoveDeviceInternal(oldDevice);
            }
        }

        private void SetupNewPrimaryVideoDevice(VideoDevice newDevice)
        {
            // The mirror field is set first, so UpdateDeviceCanChangeStates and the audio callback
            // below already see the new video device.
            m_primaryVideoDevice = newDevice;
            UpdateDeviceCanChangeStates();

            if (newDevice != null)
            {
                // A device that was a secondary is stopped and removed so it can restart as the
                // primary.
                if (this.ActiveDevices.Contains(newDevice))
                {
                    this.RemoveDeviceInternal(newDevice);
                }

                //If this primary device provides the audio, make it the primary audio device.
                if (newDevice.Info.RequiresAudioUsage)
                {
                    // Setting it as primary audio runs the audio callback, which does not preview
                    // it separately because it is the primary video.
                    this.PrimaryAudioDevice = newDevice;
                }
                //if there's no audio device currently, make this the device
                else if (null == this.PrimaryAudioDevice)
                {
                    if (newDevice.Info.ProvidesAudio)
                    {
                        this.PrimaryAudioDevice = newDevice;
                    }
                }
                //telling the audio device to preview will cancel this video device's preview,
                //so stop the audio device first
                else
                {
                    lock (this.ActiveDevices)
                    {
                        // The separate audio device leaves ActiveDevices but stays primary audio;
                        // StartRecording records its sound through the video device.
                        this.ActiveDevices.Remove(this.PrimaryAudioDevice);
                    }
                }

                this.DeviceStartPreviewAsync(newDevice);
                lock (this.ActiveDevices)
                {
                    this.ActiveDevices.Add(newDevice);
                }
            }
            else if (this.PrimaryAudioDevice != null)
            {
                // With no video, the primary audio device returns to ActiveDevices as the only
                // primary entry.
                lock (this.ActiveDevices)
                {
                    this.ActiveDevices.Add(this.PrimaryAudioDevice);
                }
            }
        }

        private void CleanupOldPrimaryAudioDevice(Recordable oldDevice)
        {
            // A video-capable device is left in place because it may still be the primary video;
            // only audio-only devices are stopped and removed.
            if (oldDevice != null && !oldDevice.Info.ProvidesVideo)
            {
                RemoveDeviceInternal(oldDevice);
            }
        }

        private void SetupNewPrimaryAudioDevice(RecordableWithAudio newDevice)
        {
            // The level meter follows the new audio device, and clearing audio also switches
            // system audio off.
            m_primaryAudioDevice = newDevice;
            this.AudioLevelSource = newDevice;

            if (m_primaryAudioDevice == null)
            {
                CaptureSystemAudio = false;
            }

            UpdateDeviceCanChangeStates();

            // A device that is also the primary video is already previewing, so it is not started
            // again.
            if (newDevice != null && newDevice != this.PrimaryVideoDevice)
            {
                this.DeviceStartPreviewAsync(newDevice);

                // This check is needed in case we're recording and switching from A/V -> A
                // In that case, this flow gets called because we swap primary devices
                // only so the audio device lives.
                if (this.PrimaryVideoDevice == null)
                {
                    lock (this.ActiveDevices)
                    {
                        this.ActiveDevices.Add(newDevice);
                    }
                }
            }
        }

        /// <summary>
        /// Checks to see if recording is being performed
        /// </summary>
        public bool IsRecording()
        {
            // Covers CreatingPublishingPoint, StartingDevices and Recording; StoppingDevices and
            // RecordingComplete do not count.
            return RecordingStates.CreatingPublishingPoint == RecordingState
                || RecordingStates.StartingDevices == RecordingState
                || RecordingStates.Recording == RecordingState;
        }

        /// <summary>
        /// Checks to see if device is selected.
        /// </summary>
        private bool IsDeviceSelected(Recordable device)
        {
            // Primary audio is checked separately because it can be outside ActiveDevices.
            return device == this.PrimaryAudioDevice || this.ActiveDevices.Contains(device);
        }

        /// <summary>
        /// Determines if the device is a primary device.
        /// </summary>
        private bool IsPrimaryDevice(Recordable device)
        {
            // Null is never primary; the fake primary counts through GetPrimaryDevice.
            return device != null && (device == GetPrimaryDevice() || device == this.m_primaryAudioDevice);
        }

        /// <summary>
        /// Gets the primary device. This is primary video, or if that is null the fake primary, or if that is null, primary audio.
        /// </summary>
        private Recordable GetPrimaryDevice()
        {
            if (m_primaryVideoDevice == null)
            {
                return FakePrimaryDevice == null ? (Recordable)m_primaryAudioDevice : FakePrimaryDevice;
            }
            else
            {
                return m_primaryVideoDevice;
            }

        }

        // Property Changed Event Handling
        private void FirePropertyChanged(String propertyName)
        {
            // Handlers run synchronously on the calling thread.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void FirePropertyChanging(String propertyName)
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        private void FireNoPrimaryVideoDataError(string deviceName)
        {
            // Always logs; the event is raised only when this error type is not ignored and a
            // listener exists.
            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_PrimaryVideo, deviceName);

            if (!this.IgnoreNoVideoDataErrors && this.NoPrimaryVideoDataError != null)
            {
                this.NoPrimaryVideoDataError(this, new ContentEventArgs<string>(deviceName));
            }
        }

        private void FireNoPrimaryAudioDataError(string deviceName)
        {
            // Same pattern as FireNoPrimaryVideoDataError, using the audio ignore flag.
            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_PrimaryAudio, deviceName);

            if (!this.IgnoreNoAudioDataErrors && this.NoPrimaryAudioDataError != null)
            {
                this.NoPrimaryAudioDataError(this, new ContentEventArgs<string>(deviceName));
            }
        }

        private void FireNoSecondaryVideoDataError(string deviceName)
        {
            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_SecondaryVideo, deviceName);

            if (!this.IgnoreNoVideoDataErrors && this.NoSecondaryVideoDataError != null)
            {
                this.NoSecondaryVideoDataError(this, new ContentEventArgs<string>(deviceName));
            }
        }

        private void FireNoSecondaryAudioDataError(string deviceName)
        {
            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_SecondaryAudio, deviceName);

            if (!this.IgnoreNoAudioDataErrors && this.NoSecondaryAudioDataError != null)
            {
                this.NoSecondaryAudioDataError(this, new ContentEventArgs<string>(deviceName));
            }
        }

        private void FireNoRecordingWriteData(string deviceName, string sampleTrackerName)
        {
            // Uses the recording-data ignore flag; the sample tracker name is only logged.
            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_RecordingWrite, deviceName, sampleTrackerName);

            if (!this.IgnoreNoRecordingDataErrors && this.NoRecordingWriteDataError != null)
            {
                this.NoRecordingWriteDataError(this, new EventArgs());
            }
        }

        private void FireNoBroadcastData(string deviceName, string sampleTrackerName)
        {
            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_Broadcast, deviceName, sampleTrackerName);

            if (!this.IgnoreNoBroadcastDataErrors && this.NoBroadcastDataError != null)
            {
                this.NoBroadcastDataError(this, new EventArgs());
            }
        }

        private void FireEmptyRecordingFile(string deviceName, string filename, bool fileExists, bool alreadyNotifiedOfWriteFailure)
        {
            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_EmptyFile, deviceName, filename, fileExists);

            // Skipped when a write failure was already reported in this tick, so one problem
            // raises one event.
            if (!this.IgnoreNoRecordingDataErrors && this.NoRecordingWriteDataError != null && !alreadyNotifiedOfWriteFailure)
            {
                this.NoRecordingWriteDataError(this, new EventArgs());
            }
        }

        private void CheckPrimaryVideoDroppedFrames()
        {
            int dropped;
            int total;
            // Totals are cumulative, so the value is the share of frames dropped since the last
            // check, as a plain ratio. Example: previous 1000 frames and 10 dropped, now 1500 and
            // 60, gives (60-10)/(1500-1000) = 0.1.
            bool gotFrameCount = m_primaryVideoDevice.GetDroppedFrames(out dropped, out total);
            if (gotFrameCount && total > 0)
            {
                float percentage = ((float)(dropped - m_lastTotalDropped)) / (total - m_lastTotalFrames);
                m_lastTotalFrames = total;
                m_lastTotalDropped = dropped;

                // Only devices whose media type is Video raise the warning; screens and other
                // types only update the totals.
                if (!this.IgnoreDroppedFrameWarnings && (DeviceMediaType.Video == m_primaryVideoDevice.Info.MediaType)
                    && (percentage > Settings.Default.PercentDroppedFramedForWarning)
                    && (this.DroppedFramesWarning != null))
                {
                    this.DroppedFramesWarning(this, new ContentEventArgs<float>(percentage));
                }
            }
        }

        /// <summary>
        /// This is a converse of the initial repeated forced update.  This code is a debugging
        /// hook, allowing us to set the device update timer to an aggressive number in an attempt
        /// to force the recorder to see created virtual devices more quickly.
        /// </summary>
        private void ApplyForceDeviceUpdatesSetting()
        {
            // Runs only on the second monitor tick in debug mode; it sleeps on the timer thread
            // between iterations and queues each app-capture update to the UI dispatcher.
            if (SystemSettings.Default.EnableDebugMode
                && SystemSettings.Default.ForceAppCaptureDeviceUpdates
                && m_deviceMonitorCount == 2)
            {
                for (int i = 0; i < Settings.Default.AppCaptureDeviceUpdateIterations; i++)
                {
                    Thread.Sleep(Settings.Default.AppCaptureDeviceUpdateIntervalMs);
                    Common.UIDispatcher.BeginInvoke((Action)(() => m_deviceManager.UpdateAppCaptureDevices()));
                }
            }
        }

        private void StartDeviceMonitorTimer()
        {
            // The count restarts, so the warm-up ticks apply again after every restart of the
            // timer.
            m_deviceMonitorCount = 0;
            m_deviceMonitorTimer = new SafeTimer(DeviceMonitorTimer_Tick, Settings.Default.DroppedFrameMonitorInterval);
        }

        private void StopDeviceMonitorTimer()
        {
            if (m_deviceMonitorTimer != null)
            {
                m_deviceMonitorTimer.Dispose();
                m_deviceMonitorTimer = null;
            }
        }

        private void DeviceMonitorTimer_Tick()
        {
            // Per-tick flags: an input failure already reported suppresses the matching write or
            // broadcast event in the same tick.
            bool notifiedOfAudioFailure = false;
            bool notifiedOfVideoFailure = false;
            bool notifiedOfFileWriteFailure = false;
            bool notifiedOfBroadcastFailure = false;

            m_deviceMonitorCount++;

            ApplyForceDeviceUpdatesSetting();

            // Online broadcast streams that have no tunnel parameters get their channel recreated
            // and their device's broadcast restarted.
            if (this.BroadcastInfo != null)
            {
                foreach (Recordable device in ActiveDevices)
                {
                    Stream stream = device.ActiveStream;
                    if (stream != null
                        && stream.IsBroadcast
                        && stream.IsOnline
                        && stream.TunnelParams == null)
                    {
                        Common.CreateBroadcastChannelForStream(this.RecorderService, stream);
                        Common.StartDeviceBroadcast(device);
                    }
                }
            }

            // Dev scenario: Check if this is allowed to update every time we run the device monitor timer.
            if (SystemSettings.Default.EnableDebugMode)
            {
                SystemSettings.Default.Reload();
            }

            // One primary is checked, chosen as fake primary, else primary video, else primary
            // audio. ConfigureSampleTrackers runs every tick, and the missing-sample checks start
            // on the second tick.
            if (this.FakePrimaryDevice != null)
            {
                this.FakePrimaryDevice.ConfigureSampleTrackers(true);
                if (m_deviceMonitorCount > 1)
                {
                    if (this.FakePrimaryDevice.SampleTrackingSupported(SampleTrackerType.Audio) && !this.FakePrimaryDevice.NewMediaSamplesDetected(SampleTrackerType.Audio))
                    {
                        FireNoPrimaryAudioDataError(m_primaryAudioDevice.Label);
                        notifiedOfAudioFailure = true;
                    }
                    if (this.FakePrimaryDevice.SampleTrackingSupported(SampleTrackerType.SecondaryAudio) && !this.FakePrimaryDevice.NewMediaSamplesDetected(SampleTrackerType.SecondaryAudio))
                    {
                        FireNoSecondaryAudioDataError(nameof(SampleTrackerType.SecondaryAudio));
                    }
                }
            }
            else if (this.m_primaryVideoDevice != null)
            {
                this.m_primaryVideoDevice.ConfigureSampleTrackers(true);
                // For a video primary, missing video is reported first, missing audio only when
                // video arrived, and dropped frames are checked only when both arrived.
                if (m_deviceMonitorCount > 1 && this.m_primaryVideoDevice.SampleTrackingSupported(SampleTrackerType.Video) && !this.m_primaryVideoDevice.NewMediaSamplesDetected(SampleTrackerType.Video))
                {
                    FireNoPrimaryVideoDataError(this.m_primaryVideoDevice.Label);
                    notifiedOfVideoFailure = true;
                }
                else if (m_deviceMonitorCount > 1 && this.m_primaryVideoDevice.SampleTrackingSupported(SampleTrackerType.Audio) && !this.m_primaryVideoDevice.NewMediaSamplesDetected(SampleTrackerType.Audio))
                {
                    // Names the separate audio device when there is one, else the video device.
                    FireNoPrimaryAudioDataError(this.m_primaryAudioDevice?.Label ?? this.m_primaryVideoDevice.Label);
                    notifiedOfAudioFailure = true;
                }
                else
                {
                    CheckPrimaryVideoDroppedFrames();
                }

                if (m_deviceMonitorCount > 1 && this.m_primaryVideoDevice.SampleTrackingSupported(SampleTrackerType.SecondaryAudio) && !this.m_primaryVideoDevice.NewMediaSamplesDetected(SampleTrackerType.SecondaryAudio))
                {
                    FireNoSecondaryAudioDataError(nameof(SampleTrackerType.SecondaryAudio));
                }
            }
            else if (this.m_primaryAudioDevice != null)
            {
                m_primaryAudioDevice.ConfigureSampleTrackers(true);
                if (m_deviceMonitorCount > 1)
                {
                    if (m_primaryAudioDevice.SampleTrackingSupported(SampleTrackerType.Audio) && !m_primaryAudioDevice.NewMediaSamplesDetected(SampleTrackerType.Audio))
                    {
                        FireNoPrimaryAudioDataError(m_primaryAudioDevice.Label);
                        notifiedOfAudioFailure = true;
                    }
                    if (m_primaryAudioDevice.SampleTrackingSupported(SampleTrackerType.SecondaryAudio) && !m_primaryAudioDevice.NewMediaSamplesDetected(SampleTrackerType.SecondaryAudio))
                    {
                        FireNoSecondaryAudioDataError(nameof(SampleTrackerType.SecondaryAudio));
                    }
                }
            }

            // Check to see if there were downstream errors, if the primary device was successful.
            if (this.m_primaryAudioDevice != null || this.m_primaryVideoDevice != null)
            {
                // Write and broadcast trackers are read from the primary video device, or the
                // primary audio device when there is none.
                Recordable activePrimaryMediaDevice = this.m_primaryVideoDevice ?? this.m_primaryAudioDevice;
                if (activePrimaryMediaDevice != null && m_deviceMonitorCount > 1)
                {
                    CheckRecordableDownstreamSampleTrackers(
                        activePrimaryMediaDevice,
                        notifiedOfAudioFailure,
                        notifiedOfVideoFailure,
                        ref notifiedOfFileWriteFailure,
                        ref notifiedOfBroadcastFailure);
                }
            }

            // Check empty recording files
            if (m_deviceMonitorCount > 2)
            {
                // From the third tick each non-histogram file of each stream is looked up on disk;
                // a missing file or a first match of zero bytes is reported as empty, with
                // fileExists telling the two apart.
                foreach (Stream stream in this.RecordingInfo.Streams)
                {
                    foreach (FileInfo file in stream.Files.Where(f => !FileLocations.IsHistogramFilename(f.FilePath)))
                    {
                        IEnumerable<Win32.NativeFileSystemInfo> fileSystemEntries = Win32.GetFileSystemEntries(
                            file.FilePath, "*", System.IO.SearchOption.TopDirectoryOnly, StringComparison.InvariantCultureIgnoreCase,
                            System.IO.FileAttributes.Archive | System.IO.FileAttributes.Normal | System.IO.FileAttributes.Temporary,
                            System.IO.FileAttributes.Directory);

                        // Files that exist with data are skipped.
                        if (fileSystemEntries.Count() != 0 && fileSystemEntries.FirstOrDefault().Win32NativeData.FileSize != 0)
                            continue;

                        FireEmptyRecordingFile(stream.Device.DeviceID, Win32.GetFileName(file.FilePath), fileSystemEntries.Count() > 0, notifiedOfFileWriteFailure);
                    }
                }
            }

            // Secondary SampleTrackers
            foreach (Recordable device in GetSecondaryDevices())
            {
                // A secondary is checked only when started, recording a stream, and recording for
                // at least one monitor interval.
                if ((device.DeviceState == DeviceState.Started) && device.RecordsStream 
                    && device.ActiveStream.IsRecording && (DateTime.Now - device.ActiveStream.StartTime) >= Settings.Default.DroppedFrameMonitorInterval)
                {
                    if (device.SampleTrackingSupported(SampleTrackerType.Video))
                    {
                        device.ConfigureSampleTrackers(false);
                        if (!device.NewMediaSamplesDetected(SampleTrackerType.Video))
                        {
                            FireNoSecondaryVideoDataError(device.Label);
                            notifiedOfVideoFailure = true;
                        }
                    }
                    CheckRecordableDownstreamSampleTrackers(
                        device,
                        notifiedOfAudioFailure,
                        notifiedOfVideoFailure,
                        ref notifiedOfFileWriteFailure,
                        ref notifiedOfBroadcastFailure);
                }
            }

            // The recorded maximum level is reset on every tick.
            if (m_audioLevelSource != null)
            {
                m_audioLevelSource.maxAudioLevel = 0;
            }

            // Low disk space is shown as a notification, with the longest possible minimum gap
            // between repeats.
            if (m_diskManager.FreeSpaceGiB < Settings.Default.MinimumSpaceToRecordGiB)
            {
                NotificationEntry notification = new NotificationEntry()
                {
                    Type = NotificationType.LowDiskSpace,
                    Message = Resources.Notification_LowDiskSpaceDetected,
                    Title = Resources.Notification_LowDiskSpaceDetectedTitle,
                    MinTimeBetweenNotifications = TimeSpan.MaxValue
                };

                NotificationCenter.Instance.ShowNotification(notification);
            }
        }

        private void CheckRecordableDownstreamSampleTrackers(
            Recordable recordableDevice, 
            bool notifiedOfAudioFailure, 
            bool notifiedOfVideoFailure, 
            ref bool notifiedOfFileWriteFailure, 
            ref bool notifiedOfBroadcastFailure)
        {
            // Walks the enum values from RecordingWriteAudio through BroadcastVideo, relying on
            // their numeric order; every supported tracker without new samples is a candidate.
            for (int i = (int)SampleTrackerType.RecordingWriteAudio; i < (int)SampleTrackerType.BroadcastVideo + 1; i++)
            {
                if (recordableDevice.SampleTrackingSupported((SampleTrackerType)i) && !recordableDevice.NewMediaSamplesDetected((SampleTrackerType)i))
                {
                    switch ((SampleTrackerType)i)
                    {
                        case SampleTrackerType.RecordingWriteAudio:
                        case SampleTrackerType.RecordingWriteVideo:
                            // No write or broadcast event when the matching input failure was
                            // already reported or that error type is ignored; the ref flags allow
                            // at most one write and one broadcast event per tick.
                            bool relevantFailure = ((SampleTrackerType)i == SampleTrackerType.RecordingWriteAudio) ?
                                IgnoreNoAudioDataErrors || notifiedOfAudioFailure : IgnoreNoVideoDataErrors || notifiedOfVideoFailure;
                            if (!notifiedOfFileWriteFailure && !relevantFailure)
                            {
                                FireNoRecordingWriteData(recordableDevice.Label, Enum.GetName(typeof(SampleTrackerType), (SampleTrackerType)i));
                                notifiedOfFileWriteFailure = true;
                            }
                            break;
                        case SampleTrackerType.BroadcastAudio:
                        case SampleTrackerType.BroadcastVideo:
                            relevantFailure = ((SampleTrackerType)i == SampleTrackerType.BroadcastAudio) ?
                                IgnoreNoAudioDataErrors || notifiedOfAudioFailure : IgnoreNoVideoDataErrors || notifiedOfVideoFailure;
                            if (!notifiedOfBroadcastFailure && !relevantFailure)
                            {
                                FireNoBroadcastData(recordableDevice.Label, Enum.GetName(typeof(SampleTrackerType), (SampleTrackerType)i));
                                notifiedOfBroadcastFailure = true;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Called when the timer fires that indicates the recording has reached its maximum length.
        /// </summary>
        private void MaxLengthTimer_Tick()
        {
            // Get the total length of the recording
            var maxLength = m_loginManager.StoredQuotaMax > 0
                ? TimeSpan.FromSeconds(m_loginManager.StoredQuotaMax)
                : Settings.Default.MaxRecordingLength;
            // Recomputes the limit as StartRecording did and stops only while still recording and
            // at or past it. Example: a quota of 5400 s is 1.5 hours and the message shows 1,
            // since hours are rounded down.
            var recordingLength = DateTime.Now - this.RecordingInfo.StartTime;

            if (this.RecordingInfo != null && IsRecording() && recordingLength >= maxLength)
            {
                Logger.LogSafe(EventDefinition.Recorder_MaxLengthTimer_Tick, GetRecordingId(), GetSessionId(), recordingLength);
                int hours = (int)Math.Floor(maxLength.TotalHours);
                m_forceStopErrorMessage = string.Format(m_loginManager.StoredQuotaMax > 0
                    ? Resources.CurrentRecording_MaxQuotaExceeded
                    : Resources.CurrentRecording_RecordingTooLong, hours);
                StopRecording();
            }
        }

        void Devices_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // For each removed device that is selected: in Setup it raises SelectedDeviceLost;
            // while recording, losing a primary or the device when ActiveDevices holds only one
            // force-stops with a device-lost message. Every removed device is then removed here
            // too.
            if (e.OldItems != null)
            {
                foreach (Recordable device in e.OldItems)
                {
                    //If the device is selected..
                    if (this.IsActive && IsDeviceSelected(device))
                    {
                        //and we aren't recording yet then we won't be able to record
                        if (RecordingStates.Setup == this.RecordingState)
                        {
                            if (SelectedDeviceLost != null)
                            {
                                SelectedDeviceLost(this, new ContentEventArgs<Recordable>(device));
                            }
                        }
                        //If the device is a primary device, or is the only secondary device then the recording is invalid
                        else if (this.IsRecording() && (this.IsPrimaryDevice(device) || this.ActiveDevices.Count == 1))
                        {
                            Logger.LogSafe(EventDefinition.Recorder_PrimaryDeviceLost, GetRecordingId(), GetSessionId(), device.Info.Name, device.Info.DeviceID);

                            m_forceStopErrorMessage = string.Format(
                                Resources.CurrentRecording_DeviceLost, device.Info.Name);
                            // StopRecording moves the state to StoppingDevices, so the
                            // RemoveDevice call that follows does not throw for a lost primary.
                            this.StopRecording();
                        }
                    }

                    //To ensure that we clean-up needs to happen, remove the devices each time it actually
                    //gets removed.
                    this.RemoveDevice(device);
                }
            }

            // New devices get the same handlers RegisterDevices attaches.
            if (e.NewItems != null)
            {
                foreach (Recordable device in e.NewItems)
                {
                    device.OnDeviceOperationComplete += OnDeviceOperationComplete;
                    device.OnDeviceNotification += OnDeviceNotification;
                }
            }
        }

        void Settings_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Sign-out, seen as an empty user name, re-arms the one-time default folder and admin
            // preset.
            if (e.PropertyName == "UserName" && String.IsNullOrEmpty(Settings.Default.UserName))
            {
                m_usedDefaultFolder = false;
                m_usedAdminPreset = false;
            }
        }

        // Called whenever the login manager updates details about the current user, and we can possibly
        // make "better" decisions about our settings, since we haven't started recording.
        void LoginManager_UserUpdated(Object sender, EventArgs e)
        {
            // Posted to the UI dispatcher because it sets dependency properties; only in Setup it
            // re-decides and reapplies devices and quality, without adding the default folder or
            // changing RecordingInfo.
            Common.UIDispatcher.BeginInvoke((Action)(() =>
            {
                if (RecordingStates.Setup == this.RecordingState)
                {
                    // Allow the app to re-decide on presets
                    m_usedAdminPreset = false;
                    m_usedDefaultFolder = false;

                    RecorderPreset preset = DecidePreset();
                    if (preset != null)
                    {
                        MigratePreset(preset);
                        SelectDevicesAndQualityFromPreset(preset);
                    }
                }
            }));
        }

        void LoginManager_RecordingInfoSet(object sender, ContentEventArgs<RecordingInfo> e)
        {
            // Ignored while recording, for a recovered recording, and when neither ID is set.
            if (!IsRecording() && !this.IsRecoveredRecording)
            {
                if (e.Content.SessionID != Guid.Empty || e.Content.SessionGroupID != Guid.Empty)
                {
                    RecordingInfo info;
                    // A missing or already recorded RecordingInfo is left alone and the choice
                    // goes to m_sessionInfo for the next new one. Each ID and its label are copied
                    // only when that ID is set.
                    if (this.RecordingInfo == null || this.RecordingInfo.HasBeenRecorded())
                    {
                        // The user had been recording to the default location.  DON'T MOVE THEM!
                        m_sessionInfo = new RecordingInfo();
                        info = m_sessionInfo;
                    }
                    else
                    {
                        // The user had been recording, but recording hadn't started yet to either
                        // 1) no available/selected location or 2) the default location.
                        info = this.RecordingInfo;
                    }

                    if (e.Content.SessionID != Guid.Empty)
                    {
                        info.SessionID = e.Content.SessionID;
                        info.SessionLabel = e.Content.SessionLabel;
                    }

                    if (e.Content.SessionGroupID != Guid.Empty)
                    {
                        info.SessionGroupID = e.Content.SessionGroupID;
                        info.SessionGroupLabel = e.Content.SessionGroupLabel;
                    }
                }
            }
        }

        private static string DetermineStreamTag(Recordable device, bool isPrimary)
        {
            // Primary: AUDIO for an audio device, DV for anything else, including a fake primary
            // screen. Secondary: SCREEN for screen capture, OBJECT otherwise.
            if (isPrimary)
            {
                if (device.Info.MediaType == DeviceMediaType.Audio)
                {
                    return "AUDIO";
                }
                else
                {
                    return "DV";
                }
            }
            else
            {
                if (device.Info.MediaType == DeviceMediaType.Screen)
                {
                    return "SCREEN";
                }
                else
                {
                    return "OBJECT";
                }
            }

        }

        /// <summary>
        /// GDI call used to free the bitmap handle created by GetHbitmap in OnSlidePreviewChanged.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern IntPtr DeleteObject(IntPtr hDc);

        /// <summary>
        /// Handles changing the primary video device via databinding.
        /// </summary>
        /// <param name="e"></param>
        private void OnPrimaryVideoDeviceChanged(DependencyPropertyChangedEventArgs e)
        {
            VideoDevice oldDevice = (VideoDevice)e.OldValue;
            VideoDevice newDevice = (VideoDevice)e.NewValue;

            // An equivalent device counts as no change; otherwise the device is validated,
            // listeners are told, and the old device is cleaned up before the new one is set up.
            if (!Recordable.IsSameDevice(oldDevice, newDevice))
            {
                if (!CanBePrimaryVideo(newDevice))
                {
                    throw new ArgumentException("New PrimaryVideoDevice is not valid");
                }

                if (this.PrimaryVideoDeviceChanged != null)
                {
                    this.PrimaryVideoDeviceChanged(this, e);
                }

                CleanupOldPrimaryVideoDevice(oldDevice);
                SetupNewPrimaryVideoDevice(newDevice);
            }
        }

        /// <summary>
        /// Handles changing the primary audio device via databinding.
        /// </summary>
        /// <param name="e"></param>
        private void OnPrimaryAudioDeviceChanged(DependencyPropertyChangedEventArgs e)
        {
            Recordable oldDevice = (Recordable)e.OldValue;
            Recordable newDevice = (Recordable)e.NewValue;

            if (!Recordable.IsSameDevice(oldDevice, newDevice))
            {
                // Must also be a RecordableWithAudio, since SetupNewPrimaryAudioDevice casts to
                // that type.
                if (!CanBePrimaryAudio(newDevice) || (newDevice != null && !(newDevice is RecordableWithAudio)))
                {
                    throw new ArgumentException("New PrimaryAudioDevice is not valid");
                }

                if (this.PrimaryAudioDeviceChanged != null)
                {
                    this.PrimaryAudioDeviceChanged(this, e);
                }

                CleanupOldPrimaryAudioDevice(oldDevice);
                SetupNewPrimaryAudioDevice((RecordableWithAudio)newDevice);
            }
        }

        private void OnDeviceNotification(Recordable device, DeviceNotificationType type)
        {
            // Only the PowerPoint protected-view notification is handled; other types are ignored.
            if (type == DeviceNotificationType.PowerPointProtectedViewWindowActivate)
            {
                if (PowerPointProtectedViewWindowActivate != null)
                {
                    PowerPointProtectedViewWindowActivate(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// This is the dispatching routine for any device.  In here, we mostly do two things
        /// 1) mirror state related to a failed device (but rely upon Devices_CollectionChanged to do other parts of the work)
        /// 2) if we think we're all stopped, fire RecordingCompleted
        /// </summary>
        /// <param name="device"></param>
        /// <param name="op"></param>
        /// <param name="result"></param>
        private void OnDeviceOperationComplete(Recordable device, DeviceOperation op, bool result)
        {
            // Held for the whole callback, so completions from different devices are processed one
            // at a time.
            lock (m_deviceOperationCompleteLock)
            {
                Logger.Log(EventDefinition.Recorder_CurrentRecording_OnDeviceOperationComplete, device.Info.Name, op, result, this.RecordingState);

                // Pending app-capture devices are updated first, so AreAllStopped below sees the
                // current pending state.
                if (Recordable.IsAppCaptureDevice(device))
                {
                    m_deviceManager.UpdatePendingAppCaptureDevices();
                }

                // While stopping, a failed start's stream is dropped from RecordingInfo, and once
                // every device is stopped the recording completes.
                if (RecordingStates.StoppingDevices == RecordingState)
                {
                    Stream stream = device.ActiveStream;
                    lock (this.RecordingInfo)
                    {
                        // Remove any stream associated with the device
                        if (!result && op == DeviceOperation.StartRecording
                            && stream != null && this.RecordingInfo.Streams.Contains(stream))
                        {
                            this.RecordingInfo.Streams.Remove(stream);
                        }
                    }

                    // Check to see if we know if devices are stopped
                    List<Recordable> dummy;
                    if (AreAllStopped(out dummy))
                    {
                        OnRecordingCompleted();
                    }
                }
                else if (RecordingStates.StartingDevices == RecordingState)
                {
                    // While starting, once every active device is Started or in Error the error
                    // list is stored and the StartRecording handshake runs. WaitOne(0) keeps a
                    // later callback from repeating it, and this callback waits, holding the lock,
                    // until StartRecording has signalled that it is waiting.
                    bool haveResult = false;
                    List<Recordable> errorDevices = null;
                    lock (this.ActiveDevices)
                    {
                        haveResult = AreAllInState(DeviceState.Started, this.ActiveDevices, out errorDevices);
                    }

                    if (haveResult)
                    {
                        m_errorOnStartingDevices = errorDevices;
                        if (!m_waitingForStartDevicesWaitHandle.WaitOne(0))
                        {
                            m_waitingOnDevicesWaitHandle.WaitOne();
                            m_waitingForStartDevicesWaitHandle.Set();
                        }
                    }
                }
                else if (RecordingState == RecordingStates.Recording)
                {
                    // During recording a failed start removes the device, a running PowerPoint
                    // recorder raises StartPowerPointSucceeded, and any other completion saves
                    // RecordingInfo.
                    if (!result)
                    {
                        if (DeviceOperation.StartRecording == op)
                        {
                            OnStartDeviceFailed(device, op);
                        }
                    }
                    else if (device is PowerPointRecorder
                        && DeviceState.Error != device.DeviceState && DeviceState.Stopped != device.DeviceState)
                    {
                        if (this.StartPowerPointSucceeded != null)
                        {
                            this.StartPowerPointSucceeded(this, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        this.RecordingInfo.Save();
                    }
                }
                else if (RecordingStates.Setup == RecordingState)
                {
                    // In Setup a failed preview removes the device, PowerPoint success is raised
                    // as above, and a started video preview reports its bandwidth scaling info.
                    if (!result)
                    {
                        if (DeviceOperation.StartPreview == op)
                        {
                            OnStartDeviceFailed(device, op);
                        }
                    }
                    else if (device is PowerPointRecorder
                        && DeviceState.Error != device.DeviceState && DeviceState.Stopped != device.DeviceState)
                    {
                        if (this.StartPowerPointSucceeded != null)
                        {
                            this.StartPowerPointSucceeded(this, EventArgs.Empty);
                        }
                    }
                    else if (device is VideoDevice && op == DeviceOperation.StartPreview && VideoPreviewStarted != null)
                    {
                        VideoPreviewStarted(this, new ContentEventArgs<BandwidthScalingInfo>((device as VideoDevice).BandwidthScalingInfo));
                    }
                }

                Logger.Log(EventDefinition.Recorder_CurrentRecording_OnDeviceOperationCompleteReturning, device.Info.Name, op, result, this.RecordingState);
            }
        }

        private void OnSlidePreviewChanged(object sender, ContentEventArgs<Bitmap> e)
        {
            PowerPointRecorder pptDevice = (PowerPointRecorder)sender;
            // Conversion runs on this object's dispatcher; the GDI handle from GetHbitmap is freed
            // after the BitmapSource is made from it.
            this.Dispatcher.BeginInvoke((Action)delegate
            {
                IntPtr hBitmap = e.Content.GetHbitmap();
                BitmapSource image = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                pptDevice.ImageSource = image;
                DeleteObject(hBitmap);
            });
        }

        private void OnAppCaptureDevicesUpdated(IEnumerable<Recordable> oldDevices, IEnumerable<Recordable> newDevices)
        {
            // Devices in the old list are removed, and new ones are wired up and added back as
            // secondaries when they replace a selected device. Losing the fake primary during
            // recording stops the recording unless a video device with the same device ID arrives,
            // which then becomes the new fake primary.
            try
            {
                List<String> selectedDeviceIds = new List<String>();

                bool lostPrimaryDevice = false;
                String deviceId = null;
                String deviceName = null;
                VideoDevice videoDevice = null;

                if (oldDevices != null)
                {
                    foreach (Recordable device in oldDevices)
                    {
                        // Removing the fake primary puts primary audio back into ActiveDevices,
                        // undoing SetupForStartRecording.
                        if (device == FakePrimaryDevice && IsRecording())
                        {
                            lostPrimaryDevice = true;
                            deviceId = device.Info.DeviceID;
                            deviceName = device.Info.Name;
                            RemoveDeviceInternal(device);

                            lock (ActiveDevices)
                            {
                                ActiveDevices.Add(PrimaryAudioDevice);
                            }
                        }
                        else if (ActiveDevices.Contains(device))
                        {
                            // Removed devices are remembered for re-adding only while active.
                            if (IsActive)
                            {
                                selectedDeviceIds.Add(device.Info.DeviceID);
                            }
                            RemoveDeviceInternal(device);
                        }
                        // The slide preview handler is detached from any PowerPoint recorder that
                        // goes away.
                        if (device is PowerPointRecorder)
                        {
                            ((PowerPointRecorder)device).SlidePreviewChanged -= OnSlidePreviewChanged;
                        }
                    }
                }
                if (newDevices != null)
                {
                    foreach (Recordable device in newDevices)
                    {
                        // The PowerPoint device already tracked is not subscribed again, so it
                        // gets no duplicate handlers.
                        if (device != m_powerPointDevice)
                        {
                            device.OnDeviceOperationComplete += OnDeviceOperationComplete;
                            device.OnDeviceNotification += OnDeviceNotification;
                        }

                        // A new PowerPoint recorder gets a slide preview handler and a
                        // ContentControl preview, and becomes the tracked PowerPoint device.
                        if (device is PowerPointRecorder && device != m_powerPointDevice)
                        {
                            PowerPointRecorder pptDevice = (PowerPointRecorder)device;
                            pptDevice.SlidePreviewChanged += OnSlidePreviewChanged;
                            ContentControl viewContainer = new ContentControl();
                            viewContainer.Content = pptDevice;
                            pptDevice.Preview = viewContainer;
                            m_powerPointDevice = pptDevice;
                        }

                        // Same device ID as the lost fake primary: a video replacement resumes
                        // recording; anything else leaves the recording lost.
                        if (deviceId == device.Info.DeviceID)
                        {
                            videoDevice = device as VideoDevice;
                            lostPrimaryDevice = (videoDevice == null);
                        }
                        else if (selectedDeviceIds.Contains(device.Info.DeviceID))
                        {
                            AddSecondaryDevice(device);
                        }
                        else if (selectedDeviceIds.Count == 1 && 1 == oldDevices.Count() && 1 == newDevices.Count())
                        {
                            // One selected device removed with exactly one old and one new device
                            // is treated as a replacement even with a new ID; oldDevices is not
                            // null here because selectedDeviceIds is only filled from it.
                            AddSecondaryDevice(device);
                        }
                    }
                }

                // A lost primary stops the recording with a device-lost message, consumed later by
                // OnRecordingCompleted.
                if (lostPrimaryDevice)
                {
                    Logger.LogSafe(EventDefinition.Recorder_AppCaptureDeviceLost, GetRecordingId(), GetSessionId(), deviceName, deviceId);

                    m_forceStopErrorMessage = string.Format(Resources.CurrentRecording_DeviceLost, deviceName);
                    StopRecording();
                }
                else if (videoDevice != null)
                {
                    // Swap: monitoring pauses, the replacement becomes fake primary and is added
                    // without starting, primary audio leaves ActiveDevices, its audio is routed
                    // into the new device and recording starts, then monitoring restarts from tick
                    // zero.
                    StopDeviceMonitorTimer();
                    FakePrimaryDevice = videoDevice;
                    AddSecondaryDevice(videoDevice, false); //add the new device, but don't start it
                    this.ActiveDevices.Remove(this.PrimaryAudioDevice);
                    FakePrimaryDevice.StopDeviceAndSetAudio(this.PrimaryAudioDevice.Info, m_captureSystemAudio);
                    this.AudioLevelSource = FakePrimaryDevice;
                    DeviceStartRecordingAsync(FakePrimaryDevice);
                    StartDeviceMonitorTimer();
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and do not reach the caller.
                Logger.LogSafe(EventDefinition.Recorder_CurrentRecording_OnAppCaptureDevicesUpdated_Exception, e);
            }
        }
    }
}
