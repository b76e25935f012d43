using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Common;
using Talmevel.LoggerLib;
using Talmevel.Recorder.RecorderService;
using Talmevel.Recorder.Upload;
using Talmevel.Shared;
using Talmevel.Shared.Locations;
using Talmevel.EventLogUploader;
using Talmevel.UCSWatchFolder;
using System.Windows;
using Talmevel.Log.Application;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.Windows.Threading;
using Talmevel.VideoWatchFolder;
using System.Web;
using Talmevel.Recorder.Properties;
using Talmevel.UploadApiClient;
using Polly;
using Polly.Timeout;
using SysDebugger = System.Diagnostics.Debugger;
using RecorderMutex = Talmevel.Shared.PassiveMutex;
using MachineInfo = Talmevel.Recorder.RecorderService.MachineInfo;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Recorder
{
    public class Worker : TalmevelService
    {
        private TaskCompletionSource<bool> m_innerLoopCompletion { get; set; }
        private readonly TaskCompletionSource<bool> m_workerCompletion = new TaskCompletionSource<bool>();

        private RecorderMutex m_talmevelRecorderMutex = new RecorderMutex("TalmevelRecorder");
        private RecorderMutex m_remoteRecorderMutex = new RecorderMutex("TalmevelRemoteRecorder");

        private EventWaitHandle m_talmevelRecorderMutexFree = new EventWaitHandle(false, EventResetMode.ManualReset);
        private EventWaitHandle m_remoteRecorderMutexFree = new EventWaitHandle(false, EventResetMode.ManualReset);
        private EventWaitHandle m_uploadFolderOnRelease = new EventWaitHandle(false, EventResetMode.ManualReset);

        private VideoWatchFolderWorker m_VideoWatchFolderWorker;
        private UCSWatchFolderWorker m_UCSWatchFolderWorker;
        private EventLogUploaderWorker m_EventLogUploaderWorker;
        private Talmevel.Recorder.RecorderService.Recorder m_Server;
        private LoginResult m_loginResult;

        private WaitHandle[] m_StopSignals;

        // Calls Common.UpdateNetSecurity static constructor
        static Worker()
        {
            Common.UpdateNetSecurity();
        }

        /// <summary>
        /// Go!
        /// </summary>
        public Worker()
        {
            // Index 0 is the release signal and index 1 is cancellation; WaitAny returns
            // WaitTimeout only when neither is set.
            m_StopSignals = new WaitHandle[] { m_uploadFolderOnRelease, CancellationTokenSource.Token.WaitHandle };
        }

        /// <summary>
        /// No startup necessary in this class
        /// </summary>
        public override void Start()
        {
        }

        /// <summary>
        /// Notifies logic to exit worker thread
        /// </summary>
        public override void Close()
        {
            // time to exit; the logic threads will all die since this is a service
            CancellationTokenSource.Cancel();
            // If the worker thread does not finish in time, the process is ended with exit code 0
            // rather than left hanging; the token source is disposed only after a clean finish.
            if (!m_workerCompletion.Task.WaitAndIgnoreCancellation(Talmevel.Recorder.Properties.Settings.Default.RecorderServiceShutdownTimeout))
            {
                Logger.Log(EventDefinition.Recorder_FailedToShutdownRecorderWorkerInTime);
                Environment.Exit(0);
            }
            CancellationTokenSource.Dispose();
        }

        /// <summary>
        /// Handles Mutex release signal
        /// If Worker object is uploading the video it releases,
        /// dispatches event 
        /// </summary>
        /// <param name="pMutex"> Mutex which has been released causing this signal</param>
        private void OnRelease(RecorderMutex pMutex)
        {
            // Holds the same lock as the loop head and tail, so a release cannot interleave with
            // the reset of the free events or with the decision whether to release the mutex here.
            lock(this)
            {
                // Setting this event first puts the uploader and the slow-spin waits into their
                // stop path, so the inner loop can finish while this callback waits on
                // m_innerLoopCompletion.
                m_uploadFolderOnRelease.Set();
                if (m_innerLoopCompletion != null)
                {
                    // wait for the uploader object to exit
                    m_innerLoopCompletion.Task.WaitAndIgnoreCancellation();
                }

                // Reset after the inner loop has finished, so the next pass of the outer loop is
                // not stopped at once by a stale signal.
                m_uploadFolderOnRelease.Reset();

                if (pMutex == m_talmevelRecorderMutex)
                {
                    m_talmevelRecorderMutexFree.Set();
                }
                else
                {
                    m_remoteRecorderMutexFree.Set();
                }
            }
        }

        /// <summary>
        /// Thread body
        /// </summary>
        public override void WorkerThreadStart()
        {
            // ensure that _workerCompletion is completed when this function exits
            try
            {
                StartWatchFolderWorkers();

                Logger.Log(EventDefinition.RecorderShared_UploadServiceStarting);

                while (!CancellationTokenSource.Token.IsCancellationRequested)
                {
                    lock (this)
                    {
                        // A new completion source each pass, so OnRelease waits only on the
                        // current inner loop.
                        m_innerLoopCompletion = new TaskCompletionSource<bool>();

                        // Reset Mutex notification objects
                        m_talmevelRecorderMutexFree.Reset();
                        m_remoteRecorderMutexFree.Reset();
                    }

                    Logger.Log(EventDefinition.RecorderShared_WaitingForRightToUpload);
                    // Both recorder mutexes must be held before anything in the recording folder
                    // is touched; each WaitOne registers OnRelease and also returns when
                    // cancellation is signalled.
                    bool waitedForRemoteRecorderMutex = m_remoteRecorderMutex.WaitOne(OnRelease, CancellationTokenSource.Token.WaitHandle);
                    bool waitedForRecorderMutex = m_talmevelRecorderMutex.WaitOne(OnRelease, CancellationTokenSource.Token.WaitHandle);
                    Logger.LogSafe(EventDefinition.RecorderShared_AppMutexValidationComplete, waitedForRecorderMutex, waitedForRemoteRecorderMutex);

                    try
                    {
                    // after each mutex free event we should wait until Presenter/Remote releases the recording profile value
                    if (waitedForRemoteRecorderMutex && waitedForRecorderMutex)
                    {
                        // Settings are reloaded on each pass, so Server and BackgroundUpload
                        // changes made while the recorder app held the mutexes take effect.
                        SystemSettings.Default.Reload();
                        Logger.Log(EventDefinition.RecorderShared_LoadingRegistrySettings);

                        using (var uploadManager = new UploadManager(null, () => true, fileManager: new FileManager(), forUpload: true))
                        {
                            // make sure the uploader can upload whatever is in the recording folder at the time we were started up
                            uploadManager.UpdateRecordingSets(Common.GetRecordingFolder(), null);

                            // Dispatch an uploader and wait for it to exit
                            var repairer = new RecordingRepairer(uploadManager, new FileManager());
                            // Repair runs before the stop check and before upload, so recordings
                            // left half-written are fixed even when upload is about to be skipped.
                            repairer.RepairRecordingsAsync(CancellationTokenSource.Token).WaitAndIgnoreCancellation();

                            // Should we still upload?
                            if (WaitHandle.WaitAny(m_StopSignals, TimeSpan.Zero) != WaitHandle.WaitTimeout)
                            {
                                Logger.Log(EventDefinition.RecorderShared_StopSignal_BeforeUpload);
                            }
                            else
                            {
                                // Start uploading
                                if (SystemSettings.Default.BackgroundUpload && !string.IsNullOrEmpty(SystemSettings.Default.Server))
                                {
                                    StartUploading(uploadManager);
                                }

                                // Validate that service has not been asked to exit.  upload service should continue uploading as long as talmevel app is run
                                // using delay between upload attempts, but otherwise not pressured to check for new content sent by server.
                                if (WaitHandle.WaitAny(m_StopSignals, Properties.Common.Default.UploadServiceSpinRateSlow) != WaitHandle.WaitTimeout)
                                {
                                    Logger.Log(EventDefinition.RecorderShared_StopSignal_PostUpload);
                                }
                            }
                        }
                    }
                    }
                    finally
                    {
                    // Wait for Inner Loop to exit
                    m_innerLoopCompletion.SetResult(true);

                    // If Worker Object has received the release signal previously, then the Mutex will already be released
                    // Else release the Mutex here
                    lock (this)
                    {
                        // Release only if no OnRelease callback set this event for the mutex, so
                        // the mutex is released once rather than a second time after it was
                        // already given up.
                        if (waitedForRecorderMutex && !m_talmevelRecorderMutexFree.WaitOne(0))
                            m_talmevelRecorderMutex.PassiveReleaseMutex();

                        if (waitedForRemoteRecorderMutex && !m_remoteRecorderMutexFree.WaitOne(0))
                            m_remoteRecorderMutex.PassiveReleaseMutex();
                    }
                    }

                    // Wait for release signals
                    if (waitedForRemoteRecorderMutex)
                        m_remoteRecorderMutexFree.WaitOne();

                    if (waitedForRecorderMutex)
                        m_talmevelRecorderMutexFree.WaitOne();
                }

                // The watch-folder workers are started once and stopped only when the service
                // exits, not each time the recorder mutexes are lost.
                StopWatchFolderWorkers();

                Logger.Log(EventDefinition.RecorderShared_UploadServiceExiting);
            }
            finally
            {
                // Set in finally so Close's wait ends even when the loop throws.
                m_workerCompletion.SetResult(true);
            }
        }

        private void StartWatchFolderWorkers()
        {
            if (m_VideoWatchFolderWorker == null)
            {
                m_VideoWatchFolderWorker = new VideoWatchFolderWorker();
                m_VideoWatchFolderWorker.RunInService();
            }

            if (m_UCSWatchFolderWorker == null)
            {
                m_UCSWatchFolderWorker = new UCSWatchFolderWorker();
                m_UCSWatchFolderWorker.RunInService();
            }

            if (m_EventLogUploaderWorker == null)
            {
                m_EventLogUploaderWorker = new EventLogUploaderWorker(
                    EventLogUploaderHost.WindowsRecorder,
                    (_) => Common.GetLoginCookie(this.m_Server));
                m_EventLogUploaderWorker.RunInService();
            }
        }

        private void StopWatchFolderWorkers()
        {
            if (m_VideoWatchFolderWorker != null)
            {
                m_VideoWatchFolderWorker.Dispose();
            }

            if (m_UCSWatchFolderWorker != null)
            {
                m_UCSWatchFolderWorker.Dispose();
            }

            if (m_EventLogUploaderWorker != null)
            {
                m_EventLogUploaderWorker.Dispose();
            }
        }

        /// <summary>
        /// Start uploading using TalmevelFileUploader instances.
        /// </summary>
        /// <param name="uploadManager"> UploadManager against which app uploads are being serviced </param>
        /// <remarks>This method blocks until the signal has been received or the file has completed uploading</remarks>
        private void StartUploading(UploadManager uploadManager)
        {
            // Try to login until either told to stop or we have logged in.
            while (WaitHandle.WaitAny(m_StopSignals, 0) == WaitHandle.WaitTimeout)
            {
                if (LoginToServer(uploadManager))
                {
                    Logger.Log(EventDefinition.RecorderShared_StartUploading_LoggedIn, SystemSettings.Default.Server);
                    break;
                }

                // Failed logins are retried at the slow spin rate; a stop signal cuts the wait
                // short and ends the loop.
                WaitHandle.WaitAny(m_StopSignals, Properties.Common.Default.UploadServiceSpinRateSlow);
            }

            // Set up the uploader only if a login succeeded and no stop signal came in while
            // logging in.
            if (WaitHandle.WaitAny(m_StopSignals, 0) == WaitHandle.WaitTimeout)
            {
                Logger.Log(EventDefinition.RecorderShared_StartUploading_UploadingFrom, Common.GetRecordingFolder());

                IFileManager fileManager = new FileManager();
                // Timeouts and concurrency come from the login result; a missing value is logged
                // below as -1.
                var fileUploaderFactory = new TalmevelFileUploaderFactory(
                    new TalmevelUploadApiClient(
                        m_loginResult.RuntimeConfig.UploadApiEndpoint,
                        // Inject cookie resolution func
                        (_) => Common.GetLoginCookie(this.m_Server),
                        fileManager,
                        UploadHelpers.GetUploadPolicyConfigurations(
                            m_loginResult.RecorderApiRequestTimeoutInSeconds,
                            m_loginResult.RecorderUploadRequestTimeoutInSeconds,
                            m_loginResult.RecorderApiConcurrentRequestCount,
                            m_loginResult.RecorderUploadConcurrentRequestCount)),
                    new TalmevelFileUploaderOptions());

                uploadManager.InitializeFileUploader(fileUploaderFactory,
                    UploadHelpers.GetSetUploadStatusApiClient(m_loginResult.RuntimeConfig.UploadApiEndpoint,
                        (_) => Common.GetLoginCookie(this.m_Server),
                        SystemSettings.Default.SuppressAuthTokenRefreshPeriod),
                    Properties.Common.Default.DeleteAfterUploadDelay,
                    m_loginResult.UploadApiWindowsRecorderMinVersion,
                    SystemSettings.Default.Server,
                    (recordingManifest) => this.m_Server.FinalizeRecording(recordingManifest));

                Logger.LogSafe(
                    EventDefinition.UploadConfigurationApplied,
                    m_loginResult.UploadApiWindowsRecorderMinVersion,
                    m_loginResult.RuntimeConfig.DataReceiverEndpoint,
                    m_loginResult.RuntimeConfig.UploadApiEndpoint,
                    m_loginResult.UploaderChunkSize,
                    m_loginResult.LegacyUploadSendChunkVersion,
                    m_loginResult.RecorderApiRequestTimeoutInSeconds ?? -1,
                    m_loginResult.RecorderUploadRequestTimeoutInSeconds ?? -1,
                    m_loginResult.RecorderApiConcurrentRequestCount ?? -1,
                    m_loginResult.RecorderUploadConcurrentRequestCount ?? -1);

                uploadManager.StartUploading();
            }

            // Blocks until a release or cancellation; uploading goes on in the UploadManager while
            // this waits.
            WaitHandle.WaitAny(m_StopSignals);
        }

        /// <summary>
        /// Create the SOAP client proxy object and log in to the server
        /// </summary>
        /// <returns>True if the login succeeded, false if a failure occurred</returns>
        private bool LoginToServer(UploadManager uploadManager)
        {
            bool retVal = false;

            // Error conditions include but are not limited to:
            // - Web Service url is bad (NullReferenceException, WebException)
            // - User credentials are bad (SecurityException)
            // - Versions have changed and are incompatible (Exception)
            try
            {
                // A new proxy and cookie container on each attempt, so no cookies carry over from
                // a failed session.
                m_Server = new Talmevel.Recorder.RecorderService.Recorder();
                m_Server.CookieContainer = new CookieContainer();
                m_Server.Url = ServiceLocations.GetRecorderServiceLocationFromHostName(SystemSettings.Default.Server);
                m_Server.Proxy = LoginManager.GetProxy();
                // This needs to be set manually because it is in Asp.Net format not .Net WebServiceClient
                // format and we use a custom gateway proxy which expects the Talmevel format.
                m_Server.UserAgent = Constants.TalmevelClientUserAgent;
                var loginAsync = new LoginWithPasswordDelegate(m_Server.LoginWithPassword);
                IAsyncResult loginResult =
                    loginAsync.BeginInvoke(Properties.Common.Default.UploadServiceLogin, Properties.Common.Default.UploadServiceCredential,
                        Constants.ClientAppsVersion, Common.GetMachineInfo(), null, null);

                List<WaitHandle> waitHandles = new List<WaitHandle>(m_StopSignals);
                waitHandles.Add(loginResult.AsyncWaitHandle);

                // The login handle is added last, so any index below Count - 1 means a stop signal
                // came first and the login is abandoned through the catch below.
                if (WaitHandle.WaitAny(waitHandles.ToArray()) != waitHandles.Count - 1)
                    throw new Exception("Login aborted by signal");

                LoginResult loginState = loginAsync.EndInvoke(loginResult);
                if (!loginState.LoginSuccess)
                {
                    // A failed login is read as incompatibility when the recorder is not
                    // supported, and as rejected credentials otherwise.
                    if (!loginState.RecorderIsSupported)
                    {
                        throw new Exception("We are incompatible with server at " + SystemSettings.Default.Server);
                    }
                    else
                    {
                        throw new SecurityException("credentials in config file were rejected by "
                                                    + SystemSettings.Default.Server);
                    }
                }

                // Kept only after success; StartUploading reads it once LoginToServer has returned
                // true.
                m_loginResult = loginState;

                retVal = true;
            }
            catch (Exception e)
            {
                // Every failure, including the abort by signal, is logged and turned into false so
                // the caller retries.
                Logger.Log(
                    EventDefinition.Recorder_ProblemContructingCommunicationWithServer_Exception,
                    e,
                    this.GetType());
            }

            return retVal;
        }

        private delegate LoginResult LoginWithPasswordDelegate(string user, string pass, string recorderVersion, MachineInfo machine);
    }
}
