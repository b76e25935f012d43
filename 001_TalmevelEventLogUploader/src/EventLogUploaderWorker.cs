using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Recorder;
using Talmevel.Recorder.Properties;
using Talmevel.Recorder.Upload;
using Talmevel.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Talmevel.Common;
using Talmevel.UploadApiClient;

namespace Talmevel.EventLogUploader
{
    /// <summary>
    /// Specifies which application the <see cref="EventLogUploaderWorker"/> will be hosted in.
    /// </summary>
    public enum EventLogUploaderHost
    {
        WindowsRecorder,
        RemoteRecorder,
    }

    /// <summary>
    /// Used to periodically check for logs that needs to be uploaded and upload them
    /// </summary>
    public class EventLogUploaderWorker : SafeDisposable
    {
        private EventLogUploaderHost EventLogUploaderHost { get; }
        private Func<bool, System.Net.Cookie> GetAuthCookieFunc { get; }

        /// <summary>
        /// Both host types use this name, so only the instance owning the mutex does the work.
        /// </summary>
        private const string eventLogUploaderMutexName = "TalmevelEventLogUploader";

        //list of uploaders uploading log files
        private List<EventLogUploader> uploaders = new List<EventLogUploader>();

        // timer responsible for looking for log files
        private Talmevel.Common.SafeTimer.SafeTimer eventLogTimer;

        //folder where log files should be written and where to look for them
        private string eventLogFolder;
        //SiteName t use for locally written log files. If empty no log files will be written.
        private string talmevelSiteFQDN;
        //Uploader used to submit log files. If null no log files will be submit.
        private IFileUploader talmevelFileUploader;
        // The minimum version of UploadApi the file uploader must support
        // We check this to ensure we don't attempt to submit requests to an unsupported version
        private string uploadApiMinimumSupportedVersion;

        //mutex to ensure only one of these workers is running
        private AppMutex eventLogUploaderMutex;

        static EventLogUploaderWorker()
        {
            // Runs once, before the type is first used.
            Recorder.Common.EnforceValidationOfServerCertificates();
        }

        /// <param name="eventLogUploaderHost">
        /// Which application is hosting the <see cref="EventLogUploaderWorker"/> service.
        /// </param>
        /// <param name="getAuthCookieFunc">
        /// A function that retrives a Talmevel auth cookie for use with the <see cref="IFileUploader"/>.
        /// </param>
        public EventLogUploaderWorker(EventLogUploaderHost eventLogUploaderHost, Func<bool, System.Net.Cookie> getAuthCookieFunc)
        {
            this.EventLogUploaderHost = eventLogUploaderHost;
            this.GetAuthCookieFunc = getAuthCookieFunc;
        }

        /// <summary>
        /// Called when this worker should be ran in the service
        /// </summary>
        public void RunInService()
        {
            // TryToRun fires every EventLogInterval (default one hour).
            eventLogTimer = new Talmevel.Common.SafeTimer.SafeTimer(TryToRun, Talmevel.EventLogUploader.Properties.Settings.Default.EventLogInterval);
            eventLogTimer.LogExceptions = true;
        }
        /// <summary>
        /// Tries to run this worker. If this worker is already running because another owner of the mutex instance it will release the mutex instance.
        /// </summary>
        private void TryToRun()
        {
            //Get mutex if we don't already have it
            if (eventLogUploaderMutex == null)
            {
                // If another owner holds the mutex, it is disposed below and recreated on the next
                // tick, so this instance can take over once the other releases it.
                eventLogUploaderMutex = new AppMutex(eventLogUploaderMutexName, false);
            }

            if (eventLogUploaderMutex.IsOwned)
            {
                LookForEventLogs();
            }
            else
            {
                eventLogUploaderMutex.Dispose();
                eventLogUploaderMutex = null;
            }
        }

        /// <summary>
        /// Update settings, go through log files on disk and act on them
        /// </summary>
        private void LookForEventLogs()
        {
            // Reloaded on every tick so that settings changes apply without a restart.
            Talmevel.EventLogUploader.Properties.Settings.Default.Reload();
            SystemSettings.Default.Reload();

            //make sure log folder exists
            var eventLogNewFolder = EventLogState.EnsureEventLogFolder();
            var talmevelSiteNewFQDN = SystemSettings.Default.Server;

            //on all settings that should cause uploaders to stop
            if (!string.Equals(talmevelSiteFQDN, talmevelSiteNewFQDN, StringComparison.InvariantCultureIgnoreCase)
                || !string.Equals(eventLogFolder, eventLogNewFolder, StringComparison.InvariantCultureIgnoreCase)
                || !SystemSettings.Default.UploadEventLogs)
            {
                // Reached when the server or folder changes or uploads are disabled. On the first
                // tick both fields are null, so this branch also initialises them.
                StopUploading(SystemSettings.Default.UploadShutdownLongWaitTime);
                DisposeUploader();

                talmevelSiteFQDN = SystemSettings.Default.Server;
                eventLogFolder = eventLogNewFolder;
            }

            // refresh the upload client if necessary
            if (SystemSettings.Default.UploadEventLogs &&
               !string.IsNullOrEmpty(talmevelSiteFQDN) &&
               !string.IsNullOrEmpty(eventLogFolder) &&
               Directory.Exists(eventLogFolder))
            {
                // Lowercased because ProcessEventLogState compares it with the lowercased site
                // name in each state file.
                talmevelSiteFQDN = talmevelSiteFQDN.ToLowerInvariant();

                if (talmevelFileUploader == null)
                {
                    //create a new one
                    if (!InitializeFileUploader())
                    {
                        // Clearing the site name makes the next tick see a change, go through the
                        // reset above and retry the login.
                        talmevelSiteFQDN = null;
                    }
                }
            }

            //look for event log state and upload as specified
            EventLogState eventLogState = null;
            if (talmevelFileUploader != null)
            {
                // Only top-level files ending in .eventLogState are picked up.
                var files = Directory.GetFiles(eventLogFolder, string.Format("*{0}", ".eventLogState"), SearchOption.TopDirectoryOnly);
                foreach (var file in files)
                {
                    try
                    {
                        // The same variable is reused for every file.
                        if (EventLogState.TryDeserialize(file, ref eventLogState))
                        {
                            ProcessEventLogState(eventLogState);
                        }
                        else
                        {
                            //couldn't deserialize it, if the log file hasn't been modified in awhile we should just delete it
                            var fileInfo = new System.IO.FileInfo(file);
                            // With the default one-hour interval the threshold is 10 × 3600 s,
                            // i.e. 10 hours.
                            var magicValue = 10;
                            var threshold = (magicValue * Talmevel.EventLogUploader.Properties.Settings.Default.EventLogInterval.TotalSeconds);
                            if (fileInfo.LastWriteTimeUtc < (DateTime.UtcNow - TimeSpan.FromSeconds(threshold)))
                            {
                                // The .err suffix takes the file out of the search pattern, so it
                                // is not retried.
                                Win32.MovePath(file, file + ".err", true);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure on one state file is logged and the loop goes on with the
                        // rest.
                        Logger.LogSafe(EventDefinition.EventLogUploaderWorker_LookForEventLogs_Exception, file, e);
                        //couldn't deserialize it, report exception don't log anything else or crash
                    }
                }
            }
        }

        /// <summary>
        /// Asssuming that the site state matches the site name in the log file that needs to be worked with, this Processes the log state and act on it  
        /// </summary>
        private void ProcessEventLogState(EventLogState eventLogState)
        {
            // State files written while logged into a different site are left untouched.
            if (eventLogState.IsValid() && eventLogState.TalmevelSiteFQDN.ToLowerInvariant() == talmevelSiteFQDN)
            {
                var evaluate = true;
                // Lets a state advance several steps in one tick, e.g. from not generated to
                // generated to uploading.
                while (evaluate)
                {
                    switch (eventLogState.Status)
                    {
                        case EventLogStatus.EventLogNotGenerated:
                            //generate event log
                            evaluate = GenerateEventLogs(eventLogState);
                            break;
                        case EventLogStatus.EventLogGenerated:
                        // Uploading is restarted here after a service restart or a failed attempt;
                        // StartEventLogUploader skips recordings that already have an uploader.
                        case EventLogStatus.Uploading:
                            //upload event log
                            if (eventLogState.TalmevelSiteFQDN.ToLowerInvariant() == talmevelSiteFQDN)
                            {
                                StartEventLogUploader(eventLogState);
                            }
                            evaluate = false;
                            break;
                        // DeleteFiles removes the state file last, so this case is only seen again
                        // if a deletion failed.
                        case EventLogStatus.Uploaded:
                            //delete files
                            DeleteFiles(eventLogState);
                            evaluate = false;
                            break;
                        //don't need to do anything with these
                        case EventLogStatus.Failure:
                        // Failure states stay on disk and are never acted on again.
                        default:
                            evaluate = false;
                            break;
                    }
                }         
            }
            else
            {
                //otherwise we should just ignore the event log because the recorder (windows, desktop etc...) that wrote the log
                //is logged into a different site
            }
        }

        /// <summary>
        /// Creates compressed event logs for the recording
        /// </summary>
        /// <returns></returns>
        private bool GenerateEventLogs(EventLogState eventLogState)
        {
            // Returns true only when a zip was produced and the state moved to EventLogGenerated.
            var evaluate = false;

            try
            {
                var fileInfos = new List<Talmevel.Recorder.FileInfo>();
                var sessionFolder = EventLogState.GetTempLogFolderPath(eventLogState.RecordingId);
                if (!Directory.Exists(sessionFolder))
                {
                    Directory.CreateDirectory(sessionFolder);
                }
                TalmevelEventLogEntry.GenerateEventLogs(eventLogState, sessionFolder);

                var zippedLogFile = EventLogState.GetZippedLogFilePath(eventLogState.RecordingId);
                // ZipFile.CreateFromDirectory throws if the destination already exists.
                if (System.IO.File.Exists(zippedLogFile))
                {
                    System.IO.File.Delete(zippedLogFile);
                }
                ZipFile.CreateFromDirectory(sessionFolder, zippedLogFile);
                var info = new Talmevel.Recorder.FileInfo
                {
                    FilePath = zippedLogFile,
                    FileUploadStatus = FileUploadStatus.Waiting
                };
                fileInfos.Add(info);
                eventLogState.FileInfos = fileInfos.ToArray();
            }
            catch (Exception e)
            {
                // something bad happened, hopefully subsequent attempts will work
                Logger.LogSafe(EventDefinition.EventLogUploaderWorker_CreateCompressedLogsFailed, eventLogState.SessionId, e);
            }

            // Runs even if generation threw, so every failed attempt is counted and persisted.
            lock (this)
            {
                // update status in state file on disk, so if service restarts we dont repeatably create and upload log file
                if (eventLogState.FileInfos != null && eventLogState.FileInfos.Any())
                {
                    //only evaluate this state again if the logs were generated
                    eventLogState.Status = EventLogStatus.EventLogGenerated;
                    // Reset so the upload phase gets its own attempt budget.
                    eventLogState.AttemptCount = 0;
                    evaluate = true;
                }
                else if (eventLogState.AttemptCount < Talmevel.EventLogUploader.Properties.Settings.Default.EventLogMaxAttempts)
                {
                    // With EventLogMaxAttempts = 5 and a count starting at 0, the count reaches 5
                    // after five failures and the sixth failure sets Failure.
                    eventLogState.AttemptCount++;
                }
                else
                {
                    eventLogState.Status = EventLogStatus.Failure;
                    eventLogState.ErrorInfo = "Unable to generate event logs";
                }

                eventLogState.Serialize();
            }

            return evaluate;
        }

        /// <summary>
        /// Starts an uploader to upload log files that need to be read
        /// </summary>
        private void StartEventLogUploader(EventLogState eventLogState)
        {
            lock (this)
            {
                // At most one uploader per recording; later ticks that see Uploading do not start
                // a duplicate.
                if (talmevelFileUploader != null && !uploaders.Any(u => u.GetRecordingId() == eventLogState.RecordingId))
                {
                    //start an uploader to submit it to the server
                    var eventLogUploader = new EventLogUploader(eventLogState, talmevelFileUploader);
                    uploaders.Add(eventLogUploader);

                    // Persisted before starting, so a restart resumes at the upload step rather
                    // than regenerating the logs.
                    eventLogState.Status = EventLogStatus.Uploading;
                    eventLogState.Serialize();

                    try
                    {
                        eventLogUploader.Upload(OnUploadComplete);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogSafe(EventDefinition.EventLogUploaderWorker_StartEventLogUploader_Exception, eventLogState.FilePath, ex);
                        // Removed so the next tick can try again for this recording.
                        uploaders.Remove(eventLogUploader);
                        eventLogUploader.StopUploading(SystemSettings.Default.UploadShutdownLongWaitTime);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes all the files described in the event log state
        /// </summary>
        private void DeleteFiles(EventLogState eventLogState)
        {
            if (eventLogState != null && eventLogState.FileInfos != null)
            {
                // The &= operator does not short-circuit, so deletion is attempted for every file
                // even after one fails.
                var success = true;
                foreach (var fileInfo in eventLogState.FileInfos)
                {
                    success &= DeleteFile(fileInfo.FilePath);
                }

                // Order matters: the zipped files, then the session folder, then the state file.
                // If any deletion fails, the state file stays marked Uploaded and deletion is
                // retried on the next tick.
                if (success)
                {
                    //lastly delete the session folder
                    var tempLogFolderPath = EventLogState.GetTempLogFolderPath(eventLogState.RecordingId);
                    try
                    {
                        if (Directory.Exists(tempLogFolderPath))
                        {
                            System.IO.Directory.Delete(tempLogFolderPath, true);
                        }
                    }
                    catch (Exception e)
                    {
                        success = false;
                        Logger.LogSafe(EventDefinition.EventLogUploaderWorker_DeleteTempLogFolderFailed, tempLogFolderPath, e);
                    }
                }

                if (success)
                {
                    DeleteFile(eventLogState.FilePath);
                }
            }
        }
        /// <summary>
        /// Deletes the file at file path if it exists and handles logging and exceptions
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private bool DeleteFile(string file)
        {
            var success = true;
            try
            {
                // A file that no longer exists counts as deleted.
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
            catch (Exception e)
            {
                //if we can't delete it we just don't repeat the upload
                success = false;
                Logger.LogSafe(EventDefinition.EventLogUploaderWorker_DeleteFile_Exception, file, e);
            }
            return success;
        }

        /// <summary>
        /// Performs login with Talmevel servers and initializes a TalmevelFileUploader for uploading log files
        /// </summary>
        /// <returns>True if a file uploader is sucessfully initialized; false otherwise</returns>
        private bool InitializeFileUploader()
        {
            Recorder.RecorderService.LoginResult loginResult;
            Recorder.RecorderService.Recorder recorder;

            // Login happens outside the lock.
            loginResult = Recorder.Common.LoginAsUploadService(talmevelSiteFQDN, out recorder); 

            if (loginResult.LoginSuccess && loginResult.RuntimeConfig != null)
            {
                lock (this)
                {
                    try
                    {
                        // The minimum supported Upload API version depends on which host runs this
                        // worker.
                        if(EventLogUploaderHost == EventLogUploaderHost.WindowsRecorder)
                        {
                            this.uploadApiMinimumSupportedVersion = loginResult.UploadApiWindowsRecorderMinVersion;
                        }
                        else if(EventLogUploaderHost == EventLogUploaderHost.RemoteRecorder)
                        {
                            this.uploadApiMinimumSupportedVersion = loginResult.UploadApiRemoteRecorderMinVersion;
                        }                        

                        var uploadApiClient = new TalmevelUploadApiClient(
                            loginResult.RuntimeConfig.UploadApiEndpoint,
                            refreshAuthCookie => GetAuthCookieFunc(refreshAuthCookie),
                            new FileManager(),
                            UploadHelpers.GetUploadPolicyConfigurations(
                                loginResult.RecorderApiRequestTimeoutInSeconds,
                                loginResult.RecorderUploadRequestTimeoutInSeconds,
                                loginResult.RecorderApiConcurrentRequestCount,
                                loginResult.RecorderUploadConcurrentRequestCount));

                        // The uploader keeps no state on disk; retries are driven by the status
                        // and attempt count in the state file.
                        talmevelFileUploader = new TalmevelFileUploaderFactory(
                            uploadApiClient,
                            new TalmevelFileUploaderOptions { WriteUploadStateToDisk = false })
                            .CreateFileUploader();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogSafe(EventDefinition.EventLogUploaderWorker_InitializeFileUploader_Exception, talmevelSiteFQDN, loginResult.RuntimeConfig.DataReceiverEndpoint, ex);
                        // Leaves talmevelFileUploader null, so this returns false and the caller
                        // clears the site name.
                        DisposeUploader();
                    }
                }
            }
            else
            {
                Logger.LogSafe(EventDefinition.EventLogUploaderWorker_InitializeFileUploader_Failure, talmevelSiteFQDN, loginResult.LoginSuccess, loginResult.LicenseStatus.ToString(), loginResult.RecorderIsSupported, loginResult.NotAuthenticated);
            }

            return talmevelFileUploader != null;
        }

        /// <summary>
        /// Wrapper around stopping the uploads
        /// </summary>
        /// <param name="uploadShutdownWaitTime">Time to wait before the uploads are forcefully stopped</param>
        private void StopUploading(TimeSpan uploadShutdownWaitTime)
        {
            lock (this)
            {
                //delegate to stop each uploader
                foreach (var uploader in uploaders)
                {
                    uploader.StopUploading(uploadShutdownWaitTime);
                }
                // A new list is assigned, so OnUploadComplete finds no stopped uploader to remove.
                uploaders = new List<EventLogUploader>();
            }
        }
        /// <summary>
        /// Calls Dispose on the uploader if there is one and sets it to null.
        /// </summary>
        private void DisposeUploader()
        {
            if (talmevelFileUploader != null)
            {
                talmevelFileUploader.Dispose();
                talmevelFileUploader = null;
            }
        }

        /// <summary>
        /// Handles completing an upload of a log file
        /// </summary>
        private void OnUploadComplete(EventLogState eventLogState)
        {
            lock (this)
            {
                //check to see if the file has uploaded
                var uploadComplete = eventLogState.FileInfos.All(info => info.FileUploadStatus == FileUploadStatus.Completed || info.FileUploadStatus == FileUploadStatus.Failed);
                // Called after each file event; a result is decided only once every file has a
                // final status.
                if (uploadComplete)
                {
                    if (eventLogState.FileInfos.All(info => info.FileUploadStatus == FileUploadStatus.Completed))
                    {
                        eventLogState.Status = EventLogStatus.Uploaded;
                    }
                    else if (eventLogState.AttemptCount < Talmevel.EventLogUploader.Properties.Settings.Default.EventLogMaxAttempts)
                    {
                        // Status stays Uploading and the uploader is removed below, so a later
                        // tick starts a fresh upload. The attempt limit matches the generation
                        // step: six failed uploads end in Failure.
                        eventLogState.AttemptCount++;
                    }
                    else
                    {
                        eventLogState.Status = EventLogStatus.Failure;
                        eventLogState.ErrorInfo = "Upload failed";
                    }
                }
                // Saved on every event, even before all files are finished.
                eventLogState.Serialize(); //persist it in case we crash

                if (uploadComplete)
                {
                    var uploader = uploaders.FirstOrDefault(u => u.GetRecordingId() == eventLogState.RecordingId);
                    if (uploader != null)
                    {
                        uploaders.Remove(uploader);
                    }
                }
            }
        }

        /// <summary>
        /// Derived classes should override this method to cleanup disposable member variables
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            // Cleanup timer, to stop it firing
            if (eventLogTimer != null)
            {
                // The timer is stopped first so that no tick runs during the rest of the cleanup.
                eventLogTimer.Shutdown(0);
                eventLogTimer = null;
            }

            StopUploading(SystemSettings.Default.UploadShutdownShortWaitTime);
            DisposeUploader();

            if (eventLogUploaderMutex != null)
            {
                // Released before disposal so that another instance can acquire the mutex on its
                // next tick.
                eventLogUploaderMutex.Release();
                eventLogUploaderMutex.Dispose();
                eventLogUploaderMutex = null;
            }
        }
        /// <summary>
        /// Derived classes should consider overriding this method to cleanup unmanaged resources and overriding finalizers.
        /// </summary>
        protected override void CleanupUnmanagedResources()
        {
            //no op
        }
    }
}
