using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Talmevel.Common;
using Talmevel.Data.Public.Models.UploadAPI;
using Talmevel.LoggerLib;
using Talmevel.Recorder.Upload;
using Talmevel.Shared;
using Talmevel.UploadApiClient;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Keeps the recordings of the recording folder and uploads them. Recordings are read from their manifests
    /// (UpdateRecordingSets); those whose times don't add up are marked faulted for the repairer. A recording that
    /// has ended and belongs to a session is uploaded file by file through the file uploader it is given after
    /// login (InitializeFileUploader); once every file is in, the server is told the recording is complete (the
    /// upload API's status for recorders at or above its minimum version, else the recorder service's
    /// FinalizeRecording with the manifest), and a recording marked for deletion is deleted after the delay.
    /// </summary>
    public class UploadManager : SafeDisposable
    {
        private readonly Dispatcher dispatcher;
        private readonly Func<bool> canUpload;
        private readonly IFileManager fileManager;
        private readonly bool forUpload;
        private readonly object syncRoot = new object();
        private readonly List<RecordingInfoExt> recordings = new List<RecordingInfoExt>();
        private readonly HashSet<Guid> finalizedRecordings = new HashSet<Guid>();

        private IFileUploader fileUploader;
        private IUploadApiClient setUploadStatusClient;
        private TimeSpan deleteAfterUploadDelay;
        private Action<string> finalizeRecording;

        /// <param name="dispatcher">The UI dispatcher RecordingsChanged is raised on; null raises it on the caller's thread.</param>
        /// <param name="canUpload">Asked before uploads are started.</param>
        /// <param name="fileManager">File access.</param>
        /// <param name="forUpload">True in the upload service, which owns the recordings it uploads: it also deletes
        /// those whose deletion time has come.</param>
        public UploadManager(Dispatcher dispatcher, Func<bool> canUpload, IFileManager fileManager, bool forUpload)
        {
            this.dispatcher = dispatcher;
            this.canUpload = canUpload ?? (() => true);
            this.fileManager = fileManager;
            this.forUpload = forUpload;
        }

        /// <summary>
        /// Raised when recordings are added, removed or change upload state.
        /// </summary>
        public event EventHandler RecordingsChanged;

        /// <summary>
        /// The server the file uploader uploads to.
        /// </summary>
        public string CurrentServer { get; private set; }

        /// <summary>
        /// The lowest recorder version the server finalizes through the upload API.
        /// </summary>
        public string UploadApiMinVersion { get; private set; }

        public bool IsUploading { get; private set; }

        public IEnumerable<RecordingInfoExt> Recordings
        {
            get { lock (syncRoot) { return recordings.ToList(); } }
        }

        /// <summary>
        /// The recordings whose upload has completed.
        /// </summary>
        public IEnumerable<RecordingInfoExt> UploadedRecordings
        {
            get
            {
                return Recordings.Where(r => r.UploadStatus == RecordingUploadStatus.Offline || r.UploadStatus == RecordingUploadStatus.Uploaded);
            }
        }

        /// <summary>
        /// Reads the recordings of the folder (each in "&lt;folder&gt;\&lt;id&gt;\&lt;id&gt;.xml"; with userRecordingSubFolderName,
        /// also those in its per-user sub-folders) and replaces the known set with them.
        /// </summary>
        public void UpdateRecordingSets(string recordingFolder, string userRecordingSubFolderName = null)
        {
            IEnumerable<string> directories = !Directory.Exists(recordingFolder)
                ? Enumerable.Empty<string>()
                : userRecordingSubFolderName == null
                    ? Directory.GetDirectories(recordingFolder)
                    : fileManager.GetRecordingDirectories(recordingFolder, userRecordingSubFolderName);

            var found = new List<RecordingInfoExt>();
            foreach (string directory in directories)
            {
                string manifestPath = Path.Combine(directory, Path.GetFileName(directory) + ".xml");
                RecordingInfoExt recording = RecordingInfoExt.Open(manifestPath);
                if (recording != null)
                {
                    found.Add(recording);
                }
            }

            lock (syncRoot)
            {
                foreach (RecordingInfoExt gone in recordings.Where(r => !found.Any(f => f.PublicID == r.PublicID)).ToList())
                {
                    recordings.Remove(gone);
                }
            }

            foreach (RecordingInfoExt recording in found)
            {
                if (GetRecording(recording.PublicID) == null)
                {
                    AddRecording(recording);
                }
            }

            Logger.Log(EventDefinition.UploadManager_RecordingSetsUpdated, recordingFolder, found.Count);
        }

        /// <summary>
        /// Takes a recording in. One whose start or end time is missing, or whose streams' times are, had its
        /// recording cut short: it is marked faulted with invalid times for the repairer.
        /// </summary>
        public void AddRecording(RecordingInfoExt recording)
        {
            bool done = recording.UploadStatus == RecordingUploadStatus.Offline || recording.UploadStatus == RecordingUploadStatus.Uploaded;
            if (!done && !recording.AllTimesValid() && recording.RepairStatus != RecordingRepairStatus.Success)
            {
                recording.FaultedReason = RecordingFaultedReason.InvalidTimes;
                recording.UploadStatus = RecordingUploadStatus.FaultedFinalizing;
            }
            else if (recording.FaultedReason == RecordingFaultedReason.InvalidTimes && recording.RepairStatus == RecordingRepairStatus.Success)
            {
                recording.FaultedReason = RecordingFaultedReason.NotFaulted;
            }

            lock (syncRoot)
            {
                recordings.RemoveAll(r => r.PublicID == recording.PublicID);
                recordings.Add(recording);
            }

            OnRecordingsChanged();
        }

        public void RemoveRecording(RecordingInfoExt recording)
        {
            lock (syncRoot)
            {
                recordings.RemoveAll(r => r.PublicID == recording.PublicID);
            }

            OnRecordingsChanged();
        }

        public RecordingInfoExt GetRecording(Guid publicId)
        {
            lock (syncRoot)
            {
                return recordings.FirstOrDefault(r => r.PublicID == publicId);
            }
        }

        /// <summary>
        /// The recordings whose recording or upload failed.
        /// </summary>
        public IEnumerable<RecordingInfoExt> GetFaultedRecordings()
        {
            return Recordings.Where(r => r.UploadStatus == RecordingUploadStatus.FaultedFinalizing || r.UploadStatus == RecordingUploadStatus.Faulted);
        }

        /// <summary>
        /// The most recently started recording, or null.
        /// </summary>
        public RecordingInfoExt GetLastRecording()
        {
            return Recordings.OrderByDescending(r => r.StartTime).FirstOrDefault();
        }

        /// <summary>
        /// Sets up uploading to a server after login.
        /// </summary>
        /// <param name="fileUploaderFactory">Makes the uploader the files go through.</param>
        /// <param name="setUploadStatusClient">Tells the upload API a session's upload is complete.</param>
        /// <param name="deleteAfterUploadDelay">How long an uploaded recording marked for deletion is kept.</param>
        /// <param name="uploadApiMinVersion">The lowest recorder version the server finalizes through the upload API.</param>
        /// <param name="server">The server uploaded to.</param>
        /// <param name="finalizeRecording">Finalizes a recording with the recorder service (its manifest), for older flows.</param>
        public void InitializeFileUploader(IFileUploaderFactory fileUploaderFactory, IUploadApiClient setUploadStatusClient, TimeSpan deleteAfterUploadDelay,
            string uploadApiMinVersion, string server, Action<string> finalizeRecording)
        {
            IFileUploader previous;
            lock (syncRoot)
            {
                previous = this.fileUploader;
                this.fileUploader = fileUploaderFactory.CreateFileUploader();
                this.setUploadStatusClient = setUploadStatusClient;
                this.deleteAfterUploadDelay = deleteAfterUploadDelay;
                this.UploadApiMinVersion = uploadApiMinVersion;
                this.CurrentServer = server;
                this.finalizeRecording = finalizeRecording;
            }

            previous?.Dispose();
        }

        /// <summary>
        /// Starts uploading every recording that is ready: ended (or repaired), belonging to a session of the current
        /// server, and neither faulted, paused nor uploaded. In the upload service, also deletes the uploaded
        /// recordings whose time has come.
        /// </summary>
        public void StartUploading()
        {
            IsUploading = true;

            if (forUpload)
            {
                DeleteExpiredRecordings();
            }

            if (fileUploader == null || !canUpload())
            {
                return;
            }

            foreach (RecordingInfoExt recording in Recordings.Where(IsReadyToUpload))
            {
                StartUploads(recording, false, true);
            }
        }

        /// <summary>
        /// Uploads the recording's files that are not uploaded or uploading yet. With includeRecordingFiles, files
        /// still being recorded are uploaded as they grow.
        /// </summary>
        public void StartUploads(RecordingInfoExt recording, bool includeRecordingFiles, bool saveRecording)
        {
            IFileUploader uploader = fileUploader;
            if (uploader == null)
            {
                return;
            }

            var uploads = new List<IFileUpload>();
            lock (recording)
            {
                bool recordingEnded = HasEnded(recording);
                if (recordingEnded)
                {
                    // Files uploaded while they were recorded have their final length now.
                    foreach (IFileUpload progressive in recording.GetAllUploads().Where(upload => !upload.Finalized))
                    {
                        progressive.FinalizeLength();
                    }
                }

                foreach (var file in GetUploadFiles(recording))
                {
                    if (file.Item2.FileUploadStatus == FileUploadStatus.Completed || recording.FileUploadExists(file.Item2)
                        || (!recordingEnded && !includeRecordingFiles))
                    {
                        continue;
                    }

                    var upload = new TalmevelFileUpload(
                        recording.SessionID,
                        file.Item1,
                        file.Item2,
                        fileManager,
                        recordingEnded,
                        file.Item2.BitRate,
                        FileUploaderType.UploadApi,
                        (fileUpload, eventType) => OnFileUploadEvent(recording, fileUpload, eventType));
                    file.Item2.FileUploadStatus = FileUploadStatus.Uploading;
                    recording.AddFileUpload(upload);
                    uploads.Add(upload);
                }

                recording.UpdateRecordingStatusToUploading(saveRecording);
            }

            Logger.Log(EventDefinition.UploadManager_StartUploads, recording.PublicID, recording.SessionID, uploads.Count);
            OnRecordingsChanged();

            if (!recording.HasUploadInProgress())
            {
                // Nothing (left) to send: the recording is complete as it is.
                OnRecordingUploaded(recording);
                return;
            }

            foreach (IFileUpload upload in uploads)
            {
                uploader.StartUpload(upload);
            }
        }

        /// <summary>
        /// Stops the recording's uploads, waiting up to waitTime for them to stop; with clearUploads they are
        /// forgotten, so a later start begins them again (each resumes from its saved state).
        /// </summary>
        public void StopUploads(RecordingInfoExt recording, bool clearUploads, TimeSpan waitTime)
        {
            IFileUploader uploader = fileUploader;
            if (uploader != null)
            {
                var stops = recording.GetAllUploads().Select(upload => uploader.StopUpload(upload)).ToArray();
                if (!Task.WhenAll(stops).WaitAndIgnoreCancellation(waitTime))
                {
                    Logger.Log(EventDefinition.UploadManager_StopUploadsTimedOut, recording.PublicID, waitTime);
                }
            }

            if (clearUploads)
            {
                recording.ClearUploads();
            }
        }

        public void StopAllUploads(TimeSpan waitTime)
        {
            IsUploading = false;
            foreach (RecordingInfoExt recording in Recordings)
            {
                StopUploads(recording, true, waitTime);
            }
        }

        /// <summary>
        /// Holds a recording's upload until UploadRecording.
        /// </summary>
        public void PauseRecording(RecordingInfoExt recording)
        {
            StopUploads(recording, true, Properties.SystemSettings.Default.UploadShutdownShortWaitTime);
            recording.UploadStatus = RecordingUploadStatus.Paused;
            recording.Save();
            OnRecordingsChanged();
        }

        /// <summary>
        /// Uploads a recording now (a paused one, or one given a session after it was recorded).
        /// </summary>
        public void UploadRecording(RecordingInfoExt recording)
        {
            recording.UploadStatus = RecordingUploadStatus.UploadEnabled;
            recording.Save();
            StartUploads(recording, false, true);
        }

        /// <summary>
        /// Deletes a recording and its folder. False when the folder could not be deleted.
        /// </summary>
        public bool RecycleRecording(RecordingInfoExt recording)
        {
            StopUploads(recording, true, Properties.SystemSettings.Default.UploadShutdownShortWaitTime);
            RemoveRecording(recording);

            try
            {
                if (fileManager.DirectoryExists(recording.RecordingDir))
                {
                    fileManager.DeleteDirectory(recording.RecordingDir);
                }

                Logger.Log(EventDefinition.UploadManager_RecordingDeleted, recording.PublicID, recording.RecordingDir);
                return true;
            }
            catch (Exception e)
            {
                Logger.Log(EventDefinition.UploadManager_DeleteRecording_Exception, e, recording.PublicID, recording.RecordingDir);
                return false;
            }
        }

        /// <summary>
        /// Detaches a recording from its session so it stays on this machine (and can be uploaded to another
        /// session later).
        /// </summary>
        public void SetRecordingOffline(RecordingInfoExt recording, string faultMessage)
        {
            StopUploads(recording, true, Properties.SystemSettings.Default.UploadShutdownShortWaitTime);
            recording.SetOffline(faultMessage);
            OnRecordingsChanged();
        }

        protected override void CleanupDisposableObjects()
        {
            StopAllUploads(Properties.SystemSettings.Default.UploadShutdownShortWaitTime);
            fileUploader?.Dispose();
            fileUploader = null;
        }

        /// <summary>
        /// A recording has ended when its end time is set, or when the repairer gave it back for upload.
        /// </summary>
        private static bool HasEnded(RecordingInfoExt recording)
        {
            return recording.IsEndTimeValid() || recording.RepairStatus == RecordingRepairStatus.Success;
        }

        private bool IsReadyToUpload(RecordingInfoExt recording)
        {
            bool uploadableStatus = recording.UploadStatus == RecordingUploadStatus.Waiting
                || recording.UploadStatus == RecordingUploadStatus.UploadEnabled
                || recording.UploadStatus == RecordingUploadStatus.Uploading
                || recording.UploadStatus == RecordingUploadStatus.Finalizing;

            return uploadableStatus
                && recording.SessionID != Guid.Empty
                && HasEnded(recording)
                && recording.FaultedReason == RecordingFaultedReason.NotFaulted
                && (string.IsNullOrEmpty(recording.Server) || string.Equals(recording.Server, CurrentServer, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The recording's files with their paths below the session folder on the server: a stream's files by
        /// name, an event target's source in "&lt;target&gt;_ET" and its images in a folder of it named after
        /// their own folder.
        /// </summary>
        private static IEnumerable<Tuple<string, FileInfo>> GetUploadFiles(RecordingInfoExt recording)
        {
            foreach (Stream stream in recording.Streams)
            {
                foreach (FileInfo file in stream.Files)
                {
                    yield return Tuple.Create(Path.GetFileName(file.FilePath), file);
                }
            }

            foreach (EventStream eventStream in recording.EventStreams)
            {
                foreach (EventTarget target in eventStream.EventTargets)
                {
                    string targetFolder = target.PublicID + "_ET";
                    if (target.EventSource != null)
                    {
                        yield return Tuple.Create(targetFolder + "/" + Path.GetFileName(target.EventSource.FilePath), target.EventSource);
                    }

                    if (target.EventContentOnClient)
                    {
                        foreach (FileInfo file in target.EventFiles)
                        {
                            string presentationFolder = Path.GetFileName(Path.GetDirectoryName(file.FilePath));
                            yield return Tuple.Create(targetFolder + "/" + presentationFolder + "/" + Path.GetFileName(file.FilePath), file);
                        }
                    }
                }
            }
        }

        private void OnFileUploadEvent(RecordingInfoExt recording, IFileUpload fileUpload, FileUploadEventType eventType)
        {
            recording.OnFileUploadEvent(fileUpload, eventType);
            OnRecordingsChanged();

            if (eventType == FileUploadEventType.Completed && recording.UploadStatus == RecordingUploadStatus.Offline)
            {
                OnRecordingUploaded(recording);
            }
        }

        /// <summary>
        /// Every file is in: tells the server the recording is complete, and schedules the deletion of a
        /// recording marked for it. A failure leaves the recording faulted in finalizing, to be tried again.
        /// </summary>
        private void OnRecordingUploaded(RecordingInfoExt recording)
        {
            lock (recording)
            {
                // Each file's completion can find the recording done; it is finalized once.
                bool first;
                lock (syncRoot)
                {
                    first = finalizedRecordings.Add(recording.PublicID);
                }

                if (!first)
                {
                    return;
                }

                recording.UploadStatus = RecordingUploadStatus.Finalizing;
                recording.IsFinalized = true;
                recording.LastFinalizeCall = DateTime.Now;

                try
                {
                    if (UsesUploadApiFinalization())
                    {
                        SetStatusResponse response = setUploadStatusClient.SetStatusAsync(
                            new SetStatusRequest { SessionID = recording.SessionID, Success = true },
                            NLog.LogManager.CreateNullLogger(),
                            CancellationToken.None).Result;
                        if (response?.Error != null)
                        {
                            throw new InvalidOperationException(response.Error.ToString());
                        }
                    }
                    else
                    {
                        finalizeRecording?.Invoke(recording.SerializeToString());
                    }

                    recording.UploadStatus = RecordingUploadStatus.Offline;
                    if (recording.DeleteWhenUploadComplete)
                    {
                        recording.DeleteAfterTime = DateTime.Now + deleteAfterUploadDelay;
                    }

                    Logger.Log(EventDefinition.UploadManager_RecordingUploaded, recording.PublicID, recording.SessionID);
                }
                catch (Exception e)
                {
                    lock (syncRoot)
                    {
                        finalizedRecordings.Remove(recording.PublicID);
                    }

                    recording.FinalizeFailureCount++;
                    recording.UploadStatus = RecordingUploadStatus.FaultedFinalizing;
                    recording.FaultedReason = RecordingFaultedReason.FinalizeFailed;
                    recording.FaultMessage = e.Message;
                    Logger.Log(EventDefinition.UploadManager_FinalizeRecording_Exception, e, recording.PublicID, recording.SessionID);
                }

                recording.Save();
            }

            OnRecordingsChanged();
        }

        /// <summary>
        /// True when this recorder's version is at or above the server's minimum for finalizing through the
        /// upload API.
        /// </summary>
        private bool UsesUploadApiFinalization()
        {
            Version minimum;
            if (setUploadStatusClient == null || !Version.TryParse(UploadApiMinVersion ?? string.Empty, out minimum))
            {
                return false;
            }

            Version current = UploadHelpers.ClientBinaryVersionOverride
                ?? Assembly.GetEntryAssembly()?.GetName().Version
                ?? Version.Parse(Constants.ClientAppsVersion);
            return current >= minimum;
        }

        private void DeleteExpiredRecordings()
        {
            foreach (RecordingInfoExt recording in UploadedRecordings.Where(r => r.DeleteAfterTime.HasValue && r.DeleteAfterTime.Value <= DateTime.Now).ToList())
            {
                RecycleRecording(recording);
            }
        }

        private void OnRecordingsChanged()
        {
            EventHandler handler = RecordingsChanged;
            if (handler == null)
            {
                return;
            }

            if (dispatcher == null || dispatcher.CheckAccess())
            {
                handler(this, EventArgs.Empty);
            }
            else
            {
                dispatcher.BeginInvoke((Action)(() => handler(this, EventArgs.Empty)));
            }
        }
    }
}
