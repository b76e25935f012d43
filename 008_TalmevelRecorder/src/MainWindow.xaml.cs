/*
 * Runs the recorder's main window: it hosts the create, manage and settings tabs, the login
 * surfaces and a notification banner, and it is also the singleton service object behind a WCF
 * remote-control endpoint. On load it starts uploading and launches a worker thread that
 * repeatedly repairs recordings and restarts uploads until an exit signal is set. It also hooks
 * the window procedure to react to session end, display changes, media graph events and device
 * arrival or removal. Remote-control calls and UI handlers both drive the single Recording page
 * held in m_recording, mostly under lock(this). OnClosing tears this down in a fixed order once
 * the recording page agrees to close.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Threading;
using Talmevel.LoggerLib;
using Talmevel.Log.Application;
using Talmevel.Recorder.Properties;
using Talmevel.Media;
using System.ServiceModel;
using Talmevel.RemoteRecorderAPI.V1;
using System.Threading.Tasks;
using Talmevel.RecorderShared.Notifications;
using Talmevel.Recorder.Notifications;
using Talmevel.Shared;
using Talmevel.Network;
using System.Windows.Navigation;
using System.Windows.Forms;
using System.Windows.Threading;
using Application = System.Windows.Application;
using Logger = Talmevel.LoggerLib.Logger;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public partial class MainWindow : Window, INotifyPropertyChanged, IRemoteRecorderController
    {
        #region Fields

        /// <summary>
        /// Routed command whose text comes from resources; ShareCommandExecuted treats the command
        /// parameter as a service name.
        /// </summary>
        public static RoutedUICommand ShareCommand = new RoutedUICommand(Properties.Resources.MainWindow_Share, "Share", typeof(Talmevel.Recorder.MainWindow));

        /// <summary>
        /// Registered without metadata, so it starts at the enum's default value until SetState
        /// writes it during load.
        /// </summary>
        public static readonly DependencyProperty RecordingStateProperty = DependencyProperty.Register("RecordingState", typeof(CreateRecordingState), typeof(Talmevel.Recorder.MainWindow));

        public CreateRecordingState RecordingState
        {
            get
            {
                return (CreateRecordingState)GetValue(RecordingStateProperty);
            }
            set
            {
                SetValue(RecordingStateProperty, value);
            }
        }

        /// <summary>
        /// Mirrors the tab control's selected index (see Tabs_SelectionChanged); SetTab reads it to
        /// decide whether to activate the recording page or select its tab.
        /// </summary>
        public static readonly DependencyProperty TabStateProperty = DependencyProperty.Register("TabState", typeof(ManagerTab), typeof(Talmevel.Recorder.MainWindow));

        public ManagerTab TabState
        {
            get
            {
                return (ManagerTab)GetValue(TabStateProperty);
            }
            set
            {
                SetValue(TabStateProperty, value);
            }
        }

        /// <summary>
        /// Raised through FirePropertyChanged; in this class only ActiveNotifications uses it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The one recording page, created lazily by SetTab and set to null on logout and on close.
        /// The message hook, tab handlers and remote-control paths read it, mostly inside
        /// lock(this).
        /// </summary>
        Recording m_recording;
        /// <summary>
        /// Set when the recording page agreed to close on WM_QUERYENDSESSION and so shut down its devices; the
        /// application then closes on WM_ENDSESSION even when the session goes on.
        /// </summary>
        bool m_closedForEndSession;
        /// <summary>
        /// Legacy login control while it is shown, otherwise null; ShowLegacyLogin and
        /// CleanupLegacyLogin keep it in step with the grid's children.
        /// </summary>
        public Login m_login;

        /// <summary>
        /// Created with default settings, so it is a foreground thread; OnClosing signals it and
        /// joins it before the window goes away.
        /// </summary>
        Thread m_workerThread;
        /// <summary>
        /// Manual reset: once OnClosing sets it, it stays signaled, so every later WaitAny in
        /// WorkerThread returns index 0 and the loop ends.
        /// </summary>
        private EventWaitHandle m_workerThreadExitSignal = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// Order matters: index 0 is the exit signal and index 1 the repairer trigger, and
        /// WorkerThread stops only when WaitAny returns 0.
        /// </summary>
        private WaitHandle[] m_stopSignals;
        /// <summary>
        /// Lets OnClosing remove the window hook only when MainWindow_Loaded actually added it.
        /// </summary>
        private bool m_addedDeviceMessageHandler;
        /// <summary>
        /// Debounces device-list refreshes after WM_DEVICECHANGE; it is created in
        /// MainWindow_Loaded and started only by DeviceMessageHandler.
        /// </summary>
        private DispatcherTimer m_updateDeviceListTimer;

        /// <summary>
        /// Lets SetTab offer to resume an abnormally ended recording at most once, on its first
        /// call.
        /// </summary>
        private bool m_checkTerminatedRecording = true;

        /// <summary>
        /// Spacing between retries after a refresh attempt that did not succeed.
        /// </summary>
        private static readonly TimeSpan UpdateDeviceListRetryInterval = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// Time of the latest WM_DEVICECHANGE; every new message moves it forward and so extends
        /// the retry window in UpdateDeviceListWrapper.
        /// </summary>
        private DateTime m_updateDeviceListStartTime = DateTime.MinValue;

        /// <summary>
        /// A new source is created for each repair pass; the pass's continuation disposes it and
        /// sets it back to null, and OnClosing cancels it if it is still set.
        /// </summary>
        private CancellationTokenSource CancellationTokenSource;
        /// <summary>
        /// Holds the continuation task rather than the repair task itself, so waiting on it also
        /// covers the disposal of the token source.
        /// </summary>
        private Task RecordingRepairerTask;

        private ObservableCollection<NotificationEntry> m_activeNotifications;

        #endregion

        /// <summary>
        /// DataContext is the window itself, so XAML bindings resolve against its properties. The
        /// WCF listener is opened here, before the window is shown.
        /// </summary>
        public MainWindow()
        {
            this.DataContext = this;
            this.InitializeComponent();

            // ServiceHost is given this instance, which WCF accepts only because the class is
            // marked InstanceContextMode.Single.
            SetupControllerListener();

            this.Loaded += MainWindow_Loaded;

            App.Instance.LoginManager.PropertyChanged += (s, e) =>
            {
                // Once a login completes, the legacy login control is removed if it is present.
                if (e.PropertyName == nameof(LoginManager.LoginStatus) && App.Instance.LoginManager.LoginStatus == LoginStatus.LoggedIn)
                {
                    CleanupLegacyLogin();
                }
            };
        }

        #region LegacyLogin

        /// <summary>
        /// Replaces any existing legacy login with a fresh control, styled from the LoginStyle
        /// resource and centered in the grid.
        /// </summary>
        public void ShowLegacyLogin()
        {
            CleanupLegacyLogin();

            m_login = new Login();
            m_login.Style = FindResource("LoginStyle") as Style;
            m_login.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            m_login.VerticalAlignment = VerticalAlignment.Center;

            // add it to normal grid.
            MainWindowGrid.Children.Insert(0, m_login);

            // The two login surfaces are exclusive: showing the legacy one collapses the browser
            // login.
            m_login.Visibility = Visibility.Visible;
            m_browserLogin.Visibility = Visibility.Collapsed;

            // Initialize is called only after the control is in the visual tree and visible.
            m_login.Initialize();
        }

        /// <summary>
        /// Safe to call repeatedly: it does nothing when no legacy login is present, and otherwise
        /// removes the control, releases its browser and sets the field to null.
        /// </summary>
        public void CleanupLegacyLogin()
        {
            if (m_login != null)
            {
                MainWindowGrid.Children.Remove(m_login);
                m_login.CleanupWebBrowser();
                m_login = null;
            }
        }
        #endregion

        #region BrowserLogin

        /// <summary>
        /// Removes the legacy login first, so only the browser login remains visible before it
        /// initializes.
        /// </summary>
        public void ShowBrowserLogin()
        {
            CleanupLegacyLogin();
            m_browserLogin.Visibility = Visibility.Visible;
            m_browserLogin.Initialize();
        }
 
        #endregion

        protected override void OnSourceInitialized(EventArgs e)
        {
            // The HWND exists by this point. If the source is an HwndSource, its composition
            // target is switched to software-only rendering before the base handler runs.
            HwndSource presentationSource = PresentationSource.FromVisual(this) as HwndSource; 

            if (presentationSource != null)
            {
                presentationSource.CompositionTarget.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            }

            base.OnSourceInitialized(e);
        }

        public void HideWelcomeTourFilter()
        {
            WelcomeTourWindowFilter.Visibility = Visibility.Collapsed;
        }

        #region Event Handlers
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // TransformToDevice converts device-independent units to physical pixels, the units of
            // Screen.Bounds; for example, at 150% scaling a width of 1000 becomes 1500 pixels.
            System.Windows.Media.Matrix m =
                PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
            Rect mainWindowRect = new Rect(this.Left, this.Top, this.ActualWidth, this.ActualHeight);
            mainWindowRect.Transform(m);

            // The screen is chosen from the window's top-left corner only.
            Screen screen = Screen.FromPoint(
                new System.Drawing.Point((int)mainWindowRect.Left, (int)mainWindowRect.Top));

            // A normal window that is larger than that screen or starts left of or above the
            // origin is reset to its minimum size at the origin and then maximized.
            if (this.WindowState == WindowState.Normal &&
                (mainWindowRect.Width > screen.Bounds.Width ||
                    mainWindowRect.Height > screen.Bounds.Height ||
                    mainWindowRect.Left < 0 ||
                    mainWindowRect.Top < 0))
            {
                this.Top = 0;
                this.Left = 0;
                this.Width = this.MinWidth;
                this.Height = this.MinHeight;
                this.WindowState = WindowState.Maximized;
            }

            // Built here rather than in the constructor, and before the worker thread starts,
            // because WorkerThread waits on this array.
            m_stopSignals = new WaitHandle[] { m_workerThreadExitSignal, App.Instance.RepairerTriggerEvent };
            
            App.Instance.UploadManager.StartUploading();

            // Started after uploading begins; the thread runs until OnClosing sets the exit
            // signal.
            m_workerThread = new Thread(WorkerThread);
            m_workerThread.Start();

            // Don't force the user to create recordings until after they have visited the settings tab
            if (Settings.Default.FirstTimeRunning || !App.Instance.DiskManager.PathValid())
                SetTab(ManagerTab.Settings);

            // After this stage, users might have made changes that should have triggered recordings to be deleted.
            SetState(CreateRecordingState.RecordingSetup, null);

            // Receive windows message notifications from devices
            (PresentationSource.FromDependencyObject(this) as HwndSource).AddHook(new HwndSourceHook(DeviceMessageHandler));
            // Recorded so that OnClosing removes the hook only when it was added.
            m_addedDeviceMessageHandler = true;

            // Bound to the window's dispatcher, so Tick runs on the UI thread; it is created
            // stopped.
            m_updateDeviceListTimer = new DispatcherTimer(DispatcherPriority.Normal, this.Dispatcher);
            m_updateDeviceListTimer.Tick += UpdateDeviceListWrapper;

            // Both banner and toast notifiers are registered only when the common setting allows
            // banner notifications.
            if (Properties.Common.Default.AllowBannerNotifications)
            {
                NotificationCenter.Instance.RegisterNotifer(new BannerNotifier(this));
                NotificationCenter.Instance.RegisterNotifer(new ToastNotifier(this));
            }
        }

        /// <summary>
        /// Repairs all recoverable recordings on the device
        /// </summary>
        private void RepairAllRecordings()
        {
            // Blocks the calling worker thread until the repair pass and its continuation finish;
            // no repair runs when App.Instance.RecordingRepairer is null, which OnClosing can
            // cause.
            Logger.Log(EventDefinition.Recorder_RepairAllRecordings);

            if (App.Instance.RecordingRepairer != null)
            {
                this.CancellationTokenSource = new CancellationTokenSource();
                // ContinueWith with no options runs after the repair task finishes in any state,
                // so the token source is disposed and cleared whether the pass succeeds, fails or
                // is cancelled.
                this.RecordingRepairerTask = App.Instance.RecordingRepairer.RepairRecordingsAsync(this.CancellationTokenSource.Token).ContinueWith((task) =>
                {
                    this.CancellationTokenSource.Dispose();
                    this.CancellationTokenSource = null;
                });

                // Waits with no timeout, using the shared wait helper.
                Shared.TaskExtensions.WaitAndIgnoreCancellation(this.RecordingRepairerTask, Timeout.InfiniteTimeSpan);
            }

            Logger.Log(EventDefinition.Recorder_RepairAllRecordingsReturning);
        }

        /// <summary>
        /// Thread to upload files
        /// </summary>
        public void WorkerThread()
        {
            // Each cycle repairs recordings and may restart uploading. An exception is logged and
            // the loop keeps going. WaitAny then returns 0 when the exit signal is set, which ends
            // the loop. It returns 1 when the repairer trigger is set, which starts the next cycle
            // at once, or WaitTimeout after RepairerThreadInterval, which also starts the next
            // cycle.
            int waitResult;
            do
            {
                try
                {
                    RepairAllRecordings();

                    // A zero timeout polls the stop signals without blocking; StartUploading runs
                    // only if neither signal is set and the upload manager reports it is
                    // uploading.
                    if (WaitHandle.WaitAny(m_stopSignals, 0) == WaitHandle.WaitTimeout && App.Instance.UploadManager.IsUploading)
                    {
                        App.Instance.UploadManager.StartUploading();
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogSafe(EventDefinition.Recorder_RepairUploadError, ex);
                }
            }
            while ((waitResult = WaitHandle.WaitAny(m_stopSignals, Settings.Default.RepairerThreadInterval)) != 0);
        }

        /// <summary>
        /// Win32 message identifiers and the ENDSESSION_CLOSEAPP lParam flag that
        /// DeviceMessageHandler compares against.
        /// </summary>
        const int WM_QUERYENDSESSION = 0x0011;
        const int ENDSESSION_CLOSEAPP = 0x0001;
        const int WM_ENDSESSION = 0x0016;
        const int WM_DISPLAYCHANGE = 0x007E;

        /// <summary>
        /// Receive windows messages
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr DeviceMessageHandler(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // WM_QUERYENDSESSION with lParam equal to exactly ENDSESSION_CLOSEAPP. The recording
            // page decides through OnWindowClose(true); a nonzero return lets the session end and
            // zero asks to keep it. With no recording page, the result is nonzero.
            if (msg == WM_QUERYENDSESSION && lParam == new IntPtr(ENDSESSION_CLOSEAPP))
            {
                handled = true;
                bool suspend = true;
                if (m_recording != null)
                {
                    suspend = m_recording.OnWindowClose(true);
                }
                // True only when a page existed and agreed, so a window with no recording page
                // does not take the forced-close path on WM_ENDSESSION.
                m_closedForEndSession = m_recording != null && suspend;
                return new IntPtr(suspend ? 1 : 0);
            }
            else if (msg == WM_ENDSESSION && (wParam != IntPtr.Zero || m_closedForEndSession))
            {
                // Matches WM_ENDSESSION when wParam is nonzero (the session is ending) or when the
                // page already agreed to close on the query.
                handled = true;
                // Finalizes only a recording that is actually running, then shuts the application
                // down because the session is ending (or the recording page has already closed).
                lock (this)
                {
                    if (m_recording != null && m_recording.CurrentRecording.RecordingState == RecordingStates.Recording)
                    {
                        m_recording.OnWindowClose(false);
                    }
                }
                Application.Current.Shutdown();
                return new IntPtr(1);
            }
            // Repaint the recording page when the display settings change
            else if (msg == WM_DISPLAYCHANGE)
            {
                // Checked under lock(this) because m_recording can be cleared on logout or close.
                lock (this)
                {
                    if (m_recording != null)
                    {
                        m_recording.Repaint();
                    }
                }
            }
            else if (msg == CRecordableDevice.WM_GRAPHEVENT) // Graph events
            {
                // return immediately for events with no recordables
                if (Recordable.MediaEventHandles.Count <= 0)
                {
                    // The count is checked before taking the lock; with no registered handles the
                    // message is ignored.
                    return IntPtr.Zero;
                }

                // Retrieve events from device
                lock (Recordable.MediaEventHandles)
                {

                    // Finds the recordable whose event handle equals lParam; when none matches,
                    // FirstOrDefault returns the default pair with a null key, which the next
                    // check filters out.
                    var event_handle = Recordable.MediaEventHandles.FirstOrDefault(pair => pair.Value == lParam);

                    if (!event_handle.Equals(default(KeyValuePair<Recordable, IntPtr>)))
                    {
                        // Built once per message and attached to every log entry for the events
                        // decoded below.
                        string device_name_and_id_string = string.Format(@"[Device Name=""{0}"", ID=""{1}""]", event_handle.Key.Info.Name, event_handle.Key.Info.DeviceID);

                        foreach (GraphEventInterop graph_event in CRecordableDevice.DecodeGraphEvents(lParam))
                        {
                            // Codes outside GraphEventCode are logged with their raw number in the
                            // else branch.
                            if (Enum.IsDefined(typeof(GraphEventCode), graph_event.lEventCode))
                            {
                                switch ((GraphEventCode)graph_event.lEventCode)
                                {
                                    // log routine device events to verbose logs, so they don't clutter up default logs
                                    case GraphEventCode.EC_QUALITY_CHANGE:
                                    case GraphEventCode.EC_CLOCK_CHANGED:
                                    case GraphEventCode.EC_PAUSED:
                                    case GraphEventCode.EC_GRAPH_CHANGED:
                                    case GraphEventCode.EC_VMR_RENDERDEVICE_SET:
                                    case GraphEventCode.EC_WMT_INDEX_EVENT:
                                        Logger.Log(EventDefinition.MediaEvent_Generic_Verbose, ((GraphEventCode)graph_event.lEventCode).ToString(), device_name_and_id_string);
                                        break;

                                    // log device state change events at a separte event id so the event id describes the meaning, not the code
                                    case GraphEventCode.EC_STATE_CHANGE:
                                        // Defaults to the raw number as text, and only the
                                        // stopped, paused and running filter states are replaced
                                        // by names.
                                        var state = graph_event.lParam1.ToString();
                                        switch (graph_event.lParam1)
                                        {
                                            case (int) MediaNET.FilterState.State_Stopped:
                                                state = "Stopped";
                                                break;
                                            case (int) MediaNET.FilterState.State_Paused:
                                                state = "Paused";
                                                break;
                                            case (int) MediaNET.FilterState.State_Running:
                                                state = "Running";
                                                break;
                                        }
                                        Logger.Log(EventDefinition.MediaEvent_StateChange, state, device_name_and_id_string);
                                        break;

                                    // log screencap aborts as warnings, warn the user about other device aborts during a recording
                                    case GraphEventCode.EC_ERRORABORT:
                                        // Screen-capture aborts are only logged. For any other
                                        // device, the recording state is read under lock(this); if
                                        // a recording is running, an error dialog is shown, and in
                                        // both cases the abort is logged with that flag.
                                        if (event_handle.Key.Info is ScreenCaptureDeviceDescription)
                                        {
                                            Logger.Log(EventDefinition.MediaEvent_Abort_Screencap, device_name_and_id_string);
                                        }
                                        else
                                        {
                                            var inRecording = false;
                                            lock (this)
                                            {
                                                inRecording = m_recording != null && m_recording.CurrentRecording.RecordingState == RecordingStates.Recording;
                                            }

                                            // show critical error dialog to the user
                                            if (inRecording)
                                            {
                                                // Shows the error dialog with a single OK button
                                                // whose result value is 0.
                                                CommandDialog.Show(Properties.Resources.MainWindow_Error, Properties.Resources.MainWindow_WarningErrorReceived,
                                                    new Dictionary<string, int>() { { Properties.Resources.MainWindow_Dialog_OK, 0 } }, CommandDialog.CommandDialogImage.Error, TimeSpan.Zero, true);
                                            }

                                            Logger.Log(EventDefinition.MediaEvent_Abort_Critical, inRecording.ToString(), device_name_and_id_string);
                                        }

                                        break;

                                    // log remaining events as informational, with a generic message of the graph event name
                                    default:
                                        // All remaining defined codes are logged at informational
                                        // level under the event's enum name.
                                        Logger.LogSafe(EventDefinition.MediaEvent_Generic_Info, ((GraphEventCode)graph_event.lEventCode).ToString(), device_name_and_id_string);
                                        break;
                                }
                            }
                            else
                            {
                                Logger.Log(EventDefinition.MediaEvent_Generic_Info_Unknown, graph_event.lEventCode, device_name_and_id_string);
                            }
                        }
                    }
                }
            }
            // WM_DEVICECHANGE was sent, handle devices being added/removed
            else if (msg == CRecordableDevice.WM_DEVICECHANGE && App.Instance.DeviceManager != null)
            {
                // Each WM_DEVICECHANGE restarts the retry window. If the timer is idle, a zero
                // interval makes the first refresh run on the next dispatcher pass; messages that
                // arrive while it is running only move the start time.
                m_updateDeviceListStartTime = DateTime.UtcNow;
                if (!m_updateDeviceListTimer.IsEnabled)
                {
                    m_updateDeviceListTimer.Interval = TimeSpan.Zero;
                    m_updateDeviceListTimer.Start();
                }
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Runs on the UI thread from the timer. Success stops the timer. Otherwise it retries
        /// every 500 ms until DeviceChangeRetryInterval has passed since the latest device change.
        /// For example, with a 5-second setting and a change at t=0, failures are retried until
        /// about t=5s, and then a timeout is logged and the timer stops.
        /// </summary>
        private void UpdateDeviceListWrapper(object sender, EventArgs args)
        {
            try
            {
                if (App.Instance.DeviceManager.UpdateDeviceList())
                {
                    m_updateDeviceListTimer.Stop();
                }
                else if (DateTime.UtcNow - m_updateDeviceListStartTime <= Settings.Default.DeviceChangeRetryInterval)
                {
                    m_updateDeviceListTimer.Interval = UpdateDeviceListRetryInterval;
                }
                else
                {
                    Logger.Log(EventDefinition.Recorder_UpdateDeviceList_Timeout, Settings.Default.DeviceChangeRetryInterval.ToString("g"));
                    m_updateDeviceListTimer.Stop();
                }
            }
            catch (Exception e)
            {
                // After an exception the timer's state and interval are left unchanged, so it
                // ticks again.
                Logger.Log(EventDefinition.Recorder_UpdateDeviceList_Exception, e);
            }
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Only stores the state in the RecordingState dependency property.
        /// </summary>
        public void SetState(CreateRecordingState state, object stateParams = null)
        {
            RecordingState = state;
        }

        #endregion

        #region Notification Banner Management Code

        private void HideNotificationBanner_Click(object sender, RoutedEventArgs e)
        {
            HideNotificationBanner();
        }

        private void NotificationBannerLink_Click(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Opens the link's absolute URI through the shell's default handler.
                System.Diagnostics.Process.Start(e.Uri.AbsoluteUri);
            }
            catch (Exception ex)
            {
                Logger.LogSafe(EventDefinition.Recorder_BannerNotification_URLClickOpenException, ex);

                // I'm okay consuming this exception, because if they can't get to the supporut page, they can't file tickets anyway
            }
        }

        /// <summary>
        /// Hides the notification banner
        /// </summary>
        public void HideNotificationBanner()
        {
            // Hiding only disables the grid and its close button and leaves Visibility unchanged;
            // ShowWarningBanner turns them on again.
            NotificationBannerCloseButton.IsEnabled = false;
            NotificationBannerGrid.IsEnabled = false;
        }

        /// <summary>
        /// Adds a warning entry to the notification banner
        /// </summary>
        /// <param name="notifications"></param>
        public void ShowWarningBanner(List<NotificationEntry> notifications)
        {
            // A new collection is built from a copy of the list, so the reference always differs
            // and PropertyChanged fires. This assignment happens on the calling thread.
            ActiveNotifications = new ObservableCollection<NotificationEntry>(notifications);

            // Dispatcher.Invoke runs the UI changes on the window's thread and blocks the caller
            // until they finish.
            this.Dispatcher.Invoke(new Action(() =>
            {
                NotificationBannerGrid.Visibility = Visibility.Visible;
                NotificationBannerGrid.IsEnabled = true;
                NotificationBannerCloseButton.IsEnabled = true;

                // The taskbar shows an indeterminate progress state only when the main window has
                // a TaskbarItemInfo.
                if (App.Instance.MainWindow.TaskbarItemInfo != null)
                {
                    App.Instance.MainWindow.TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Indeterminate;
                }
            }));
        }

        public ObservableCollection<NotificationEntry> ActiveNotifications
        {
            get
            {
                return m_activeNotifications;
            }
            set
            {
                // Compares by reference, so PropertyChanged fires only when a different collection
                // instance is assigned.
                if (m_activeNotifications != value)
                {
                    m_activeNotifications = value;
                    FirePropertyChanged("ActiveNotifications");
                }
            }
        }

        #endregion

        #region Manage Tabs

        /// <summary>
        /// Disposes the old content if it is IDisposable before replacing it; pContentToLoad may be
        /// null, which just empties the control.
        /// </summary>
        private static void LoadNewContent(object pContentToLoad, ContentControl pItemToLoadInto)
        {
            // Dispose Resources.
            if (pItemToLoadInto.Content != null && pItemToLoadInto.Content is IDisposable)
            {
                (pItemToLoadInto.Content as IDisposable).Dispose();
            }

            pItemToLoadInto.Content = pContentToLoad;
        }

        /// <summary>
        /// Builds a message with the session label and the long start time. It is modal and returns
        /// true only when the user answers Yes.
        /// </summary>
        private bool CheckResumeRecording(RecordingInfoExt lastRecording)
        {
            String message = String.Format("{0}\n\n{1}: {2}\n{3}: {4}",
                                            Properties.Resources.Recording_AbnormalRecordingTermination_Message,
                                            Properties.Resources.SessionChooser_Session, lastRecording.SessionLabel,
                                            Properties.Resources.ManageRecordings_Header_StartTime, lastRecording.StartTime.ToLongTimeString());

            return (System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, message,
                                            Properties.Resources.Recording_AbnormalRecordingTermination_Caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes);
        }

        /// <summary>
        /// For CreateRecording it may offer to resume the most recent recording and then creates
        /// the page or brings it forward; other tabs only change the selection. Any call clears the
        /// one-time check, so the first call decides. For example, when MainWindow_Loaded sends a
        /// first run to Settings, later CreateRecording calls never prompt.
        /// </summary>
        public void SetTab(ManagerTab tab)
        {
            RecordingInfoExt lastRecordingInfo = null;

            if (tab == ManagerTab.CreateRecording)
            {
                lock (this)
                {
                    // Check for prior PRs that terminated abnormally so we can offer to resume them
                    if (Settings.Default.EnableCrashDetection && m_checkTerminatedRecording)
                    {
                        // Get most recent recording
                        RecordingInfoExt lastRecording = App.Instance.UploadManager.GetLastRecording();

                        // Resuming needs crash detection enabled, a recording that is recoverable
                        // for this user within the append window, and a Yes answer; otherwise
                        // lastRecordingInfo stays null.
                        if (lastRecording != null && lastRecording.IsRecoverable(Settings.Default.UserID, Settings.Default.AppendRecordingTimeWindow) && CheckResumeRecording(lastRecording))
                        {
                            lastRecordingInfo = lastRecording;
                        }
                    }

                    if (m_recording == null)
                    {
                        // First visit: the new page receives the resume candidate, replaces the
                        // tab content and selects the tab.
                        m_recording = new Recording();
                        m_recording.RecordingToLoad = lastRecordingInfo;
                        LoadNewContent(m_recording, m_newRecordingTab);
                        m_tabs.SelectedItem = m_newRecordingTab;
                    }
                    else
                    {
                        // Assigned even when it is null, which clears any earlier resume candidate
                        // on an existing page.
                        m_recording.RecordingToLoad = lastRecordingInfo;
                        if (TabState == tab)
                        {
                            // If the create tab is already shown and visible, just activate it
                            m_recording.Activate();
                        }
                        else
                        {
                            m_tabs.SelectedItem = m_newRecordingTab;
                        }
                    }
                }
            }
            else if (tab == ManagerTab.ManageRecordings)
            {
                // Selecting the tab item leads to Tabs_SelectionChanged updating TabState.
                m_tabs.SelectedItem = m_manageRecordingsTab;
            }
            else if (tab == ManagerTab.Settings)
            {
                m_tabs.SelectedItem = m_settingsTab;
            }

            m_checkTerminatedRecording = false;
        }

        public bool IsCreateTabSelected()
        {
            // True only when the create tab is selected and its page exists and is loaded.
            return m_tabs.SelectedItem == m_newRecordingTab && m_recording != null && m_recording.IsLoaded;
        }

        public void ResetRecording()
        {
            // Reset the existing recording page to prevent a stale video preview
            lock (this)
            {
                // Reset is skipped when no page exists or the page is not loaded.
                if (m_recording != null && m_recording.IsLoaded)
                {
                    m_recording.Reset();
                }
            }
        }

        /// <summary>
        /// Leaving the create tab suspends the current recording under lock(this).
        /// </summary>
        private void RecordingTab_Unselected(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                if (m_recording != null)
                {
                    m_recording.CurrentRecording.Suspend();
                }
            }
        }

        /// <summary>
        /// A new Configuration is created each time the tab raises Loaded.
        /// </summary>
        private void SettingsTab_Loaded(object sender, RoutedEventArgs e)
        {
            ((ContentControl)sender).Content = new Configuration();
        }

        private void ManageTab_Loaded(object sender, RoutedEventArgs e)
        {
            // Goes through LoadNewContent, so a disposable page from an earlier load is disposed
            // before the new one takes its place.
            LoadNewContent(new ManageRecordings(), sender as ContentControl);
        }

        private void RecordingTab_Loaded(object sender, RoutedEventArgs e)
        {
            // The create page is opened automatically only when a user name is stored.
            if (Settings.Default.UserName != string.Empty)
            {
                SetTab(ManagerTab.CreateRecording);
            }
        }

        /// <summary>
        /// The recording page can veto closing. If it refuses, the window stays open and nothing
        /// below has run. Otherwise teardown proceeds: page, WCF listener, repair pass, worker
        /// thread, device timer, upload, device and login managers, and finally the window hook.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            lock (this)
            {
                if (m_recording != null)
                {
                    if (!m_recording.OnWindowClose(true))
                    {
                        e.Cancel = true;
                        return;
                    }

                    m_recording.Dispose();
                    m_recording = null;
                }
            }

            StopControllerListener();

            // Cancels an in-progress repair pass so RepairAllRecordings on the worker thread can
            // return.
            if (this.CancellationTokenSource != null)
            {
                this.CancellationTokenSource.Cancel();
            }

            if (this.RecordingRepairerTask != null)
            {
                // Waits at most 5 seconds, then clears the app's repairer so a worker cycle that
                // is still running skips repairing.
                this.RecordingRepairerTask.WaitAndIgnoreCancellation(TimeSpan.FromSeconds(5));
                this.RecordingRepairerTask = null;
                App.Instance.RecordingRepairer = null;
            }

            if (m_workerThread != null && m_workerThread.IsAlive)
            {
                // Wait for worker thread to exit
                m_workerThreadExitSignal.Set();
                // The manual-reset exit signal ends the loop at its next wait; Join gives up after
                // 5 seconds and the thread is not interrupted.
                m_workerThread.Join(5000);
            }

            if (m_updateDeviceListTimer != null)
            {
                m_updateDeviceListTimer.Stop();
            }

            // Each manager is disposed and then set to null on App.Instance; the null
            // DeviceManager also makes DeviceMessageHandler ignore later device-change messages.
            if (App.Instance.UploadManager != null)
            {
                ((Talmevel.Common.SafeDisposable)App.Instance.UploadManager).Dispose();
                App.Instance.UploadManager = null;
            }

            if (App.Instance.DeviceManager != null)
            {
                App.Instance.DeviceManager.Dispose();
                App.Instance.DeviceManager = null;
            }

            if (App.Instance.LoginManager != null)
            {
                App.Instance.LoginManager.Dispose();
                App.Instance.LoginManager = null;
            }

            if (m_addedDeviceMessageHandler)
            {
                HwndSource hwndSource = PresentationSource.FromDependencyObject(this) as HwndSource;
                if (hwndSource != null)
                {
                    // A new delegate is built for the same method and target, because the one
                    // passed to AddHook was not stored.
                    hwndSource.RemoveHook(new HwndSourceHook(DeviceMessageHandler));
                }
            }

            base.OnClosing(e);
        }

        private void Tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedIndex is cast straight to ManagerTab, so the order of tabs in the
                // control must match the enum's order.
                TabState = (ManagerTab)((System.Windows.Controls.TabControl)sender).SelectedIndex;
            }
            catch (Exception)
            {
                // can happen if selection switches to something other than input from user, ignore it
                return;
            }
        }

        private void SettingsTab_Unselected(object sender, RoutedEventArgs e)
        {
            // Settings have been done, reset recording settings to be overriden
            Configuration.ResetSettings();
        }

        #endregion

        private void ShowLoginPage_Click(object sender, RoutedEventArgs e)
        {
            // Logs out, shows the browser login and drops the recording page, so the next
            // CreateRecording visit builds a fresh page.
            if (App.Instance != null && App.Instance.LoginManager != null)
            {
                // Invalidate API calls
                App.Instance.LoginManager.Logout();
                ShowBrowserLogin();

                lock (this)
                {
                    // After logging out, don't try to re-login for the prior recording, use a blank recording.
                    m_recording = null;
                    // m_recording is already null here; LoadNewContent still disposes the old page
                    // through the tab's current content and leaves the tab empty.
                    LoadNewContent(m_recording, m_newRecordingTab);
                }
            }
        }


        /// <summary>
        /// If download URL is defined, will open that URL in default browser.
        /// </summary>
        private void UpgradeButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no download URL is set; otherwise the URL opens through the
            // shell.
            string clientDownloadUrl = ClientVersionManager.Instance.ClientDownloadUrl;

            if (!string.IsNullOrEmpty(clientDownloadUrl))
            {
                Process.Start(clientDownloadUrl);
            }
        }

        private void ShareCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter is cast to a string service name, and an empty or null name
            // does nothing.
            string service = (string)e.Parameter;

            // open webbrowser but just don't pass username/password to it
            if (!String.IsNullOrEmpty(service))
            {
                try
                {
                    // Opens the URL the login manager builds for the service; any failure is
                    // caught and logged with the service name.
                    Process.Start(App.Instance.LoginManager.AuthBounceUrl(service));
                }
                catch
                {
                    Logger.Log(EventDefinition.Recorder_MainWindow_ShareCommandExecuted, service);
                }
            }
        }

        private void FirePropertyChanged(string propertyName)
        {
            // Handlers are invoked synchronously on the calling thread.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool StartNextRecording(Guid recordingId)
        {
            return false;
        }

        /// <summary>
        /// Starts only when the page is active and Record can execute. A broadcast-locked page
        /// needs the requested mode to match; for example, a page locked to webcast with isWebcast
        /// false returns false. True means the command was executed, not that recording was
        /// confirmed.
        /// </summary>
        public bool StartNewRecording(bool isWebcast)
        {
            Logger.LogSafe(EventDefinition.RemoteRecorderController_StartNewRecording, isWebcast);

            bool started = false;

            if (IsActiveAndCanExecute(MediaCommands.Record))
            {
                if (!m_recording.IsBroadcastLocked || isWebcast == m_recording.Broadcast)
                {
                    m_recording.Broadcast = isWebcast;

                    MediaCommands.Record.Execute(null, m_recording);
                    started = true;
                }
            }

            return started;
        }

        public bool PauseCurrentRecording(Guid recordingId)
        {
            Logger.LogSafe(EventDefinition.RemoteRecorderController_PauseCurrentRecording, recordingId);

            bool paused = false;

            // The recording id must equal the current SessionID. Pause and resume share the
            // toggling Pause command, so the result is read back from IsPaused after executing it.
            if (IsActiveAndCanExecute(MediaCommands.Pause, recordingId))
            {
                if (!CurrentRecording.IsPaused)
                {
                    MediaCommands.Pause.Execute(null, m_recording);
                    paused = CurrentRecording.IsPaused;
                }
            }

            return paused;
        }

        public bool ResumeCurrentRecording(Guid recordingId)
        {
            Logger.LogSafe(EventDefinition.RemoteRecorderController_ResumeCurrentRecording, recordingId);

            bool resumed = false;

            // Uses MediaCommands.Pause too; it acts only when currently paused, and success means
            // IsPaused turned false.
            if (IsActiveAndCanExecute(MediaCommands.Pause, recordingId))
            {
                if (CurrentRecording.IsPaused)
                {
                    MediaCommands.Pause.Execute(null, m_recording);
                    resumed = !CurrentRecording.IsPaused;
                }
            }

            return resumed;
        }

        public bool StopCurrentRecording(Guid recordingId)
        {
            Logger.LogSafe(EventDefinition.RemoteRecorderController_StopCurrentRecording, recordingId);

            bool stopped = false;

            // Reports success only if the recording is no longer running after Stop executes.
            if (IsActiveAndCanExecute(MediaCommands.Stop, recordingId))
            {
                MediaCommands.Stop.Execute(null, m_recording);
                stopped = !CurrentRecording.IsRecording();
            }

            return stopped;
        }

        public bool StopAndDeleteCurrentRecording(Guid recordingId)
        {
            return false;
        }

        public bool ExtendCurrentRecording(Guid recordingId)
        {
            return false;
        }

        public RemoteRecorderState GetCurrentState()
        {
            // Offline when there is no page or it is not active, Idle when active but not
            // recording or lacking recording info, and otherwise Recording or Paused with the
            // recording's details.
            var state = new RemoteRecorderState { Status = RemoteRecorderStatus.Offline };

            if (CurrentRecording != null && CurrentRecording.IsActive)
            {
                if ((CurrentRecording.IsRecording()) && CurrentRecording.RecordingInfo != null)
                {
                    state.Status = CurrentRecording.IsPaused ? RemoteRecorderStatus.Paused : RemoteRecorderStatus.Recording;
                    state.CurrentRecording = GetRecording(CurrentRecording.RecordingInfo);
                }
                else
                {
                    state.Status = RemoteRecorderStatus.Idle;
                }
            }

            return state;
        }

        public RemoteRecorderAPI.V1.Recording GetNextRecording()
        {
            return null;
        }

        public Version GetRecorderVersion()
        {
            return new Version("12.0.3.00003");
        }

        /// <summary>
        /// Null whenever no recording page exists, which every remote-control check relies on.
        /// </summary>
        private CurrentRecording CurrentRecording { get { return m_recording == null ? null : m_recording.CurrentRecording; } }

        private bool IsActiveAndCanExecute(RoutedUICommand command)
        {
            // Requires an existing, active recording and a command that can execute against the
            // recording page.
            return CurrentRecording != null && CurrentRecording.IsActive && command.CanExecute(null, m_recording);
        }

        private bool IsActiveAndCanExecute(RoutedUICommand command, Guid recordingId)
        {
            // Also requires recording info whose SessionID equals the requested id.
            return IsActiveAndCanExecute(command) && CurrentRecording.RecordingInfo != null && CurrentRecording.RecordingInfo.SessionID == recordingId;
        }

        private RemoteRecorderAPI.V1.Recording GetRecording(RecordingInfoExt recordingInfo)
        {
            // Copies the id, label and start and end times into the API's Recording type.
            return new RemoteRecorderAPI.V1.Recording
            {
                Id = recordingInfo.SessionID,
                Name = recordingInfo.SessionLabel,
                StartTime = recordingInfo.StartTime,
                EndTime = recordingInfo.EndTime
            };
        }

        /// <summary>
        /// Static lock and host, so there is one listener per process; each call to
        /// SetupControllerListener replaces the stored host.
        /// </summary>
        private static readonly object recorderControllerSetupLock = new object();
        private static ServiceHost recorderControllerHost;

        private void SetupControllerListener()
        {
            lock (recorderControllerSetupLock)
            {
                recorderControllerHost = new ServiceHost(this);
                // The binding and address both come from the WindowsRecorderControllerEndpoint
                // setting.
                recorderControllerHost.AddServiceEndpoint(typeof(IRemoteRecorderController), Settings.Default.WindowsRecorderControllerEndpoint.GetWCFBinding(), Settings.Default.WindowsRecorderControllerEndpoint);
                // Opened from the constructor on the UI thread; with WCF's default
                // UseSynchronizationContext, calls are dispatched through that thread's
                // synchronization context.
                recorderControllerHost.Open();
            }
        }

        private void StopControllerListener()
        {
            lock (recorderControllerSetupLock)
            {
                // Abort closes the host at once without waiting for calls in progress, unlike
                // Close.
                recorderControllerHost.Abort();
            }
        }
    }
}
