/*
 * Uploads every file listed in one event-log state and reports progress back to the owner. Upload
 * creates one file upload per FileInfo and starts each on the shared file uploader. Upload events
 * return through FileUploadCallback, which marks the matching FileInfo Completed or Failed and
 * hands the whole state to the stored callback. StopUploading stops all uploads, waits up to a
 * time limit, then empties the list. All three entry points lock on this instance, so a callback
 * never runs alongside Upload or StopUploading on another thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Recorder;
using Talmevel.Recorder.Upload;
using Talmevel.Shared;

namespace Talmevel.EventLogUploader
{
    /// <summary>
    /// Used to attempt to upload logs to the server while recording
    /// </summary>
    public class EventLogUploader
    {
        /// <summary>
        /// Callback used to indicate that an upload is complete and that the RecordingServices should be notified
        /// </summary>
        public delegate void UploadCompleteCallback(EventLogState info);

        /// <summary>
        /// Holds uploads started by this instance; FileUploadCallback ignores any upload that is
        /// not in it.
        /// </summary>
        private List<IFileUpload> fileUploads = new List<IFileUpload>();
        private EventLogState eventLogState;
        private IFileUploader talmevelFileUploader;
        private UploadCompleteCallback uploadCompleteCallback;

        public EventLogUploader(EventLogState eventLogState, IFileUploader talmevelFileUploader)
        {
            this.eventLogState = eventLogState;
            this.talmevelFileUploader = talmevelFileUploader;
        }

        public Guid GetRecordingId()
        {
            return eventLogState.RecordingId;
        }

        /// <summary>
        /// Begin uploading
        /// </summary>
        /// <param name="callback">Callback to use on file upload events</param>
        public void Upload(UploadCompleteCallback callback)
        {
            lock (this)
            {
                // Stored before any upload starts, so an event raised as soon as StartUpload runs
                // already finds the callback.
                uploadCompleteCallback = callback;

                foreach (var fileInfo in eventLogState.FileInfos)
                {
                    var fileUpload = CreateFileUpload(fileInfo);
                    fileUploads.Add(fileUpload);
                    talmevelFileUploader.StartUpload(fileUpload);
                }
            }
        }
        /// <summary>
        /// Stop uploading
        /// </summary>
        /// <param name="uploadShutdownTime">Stops all current uploads if they dont finish in time</param>
        public void StopUploading(TimeSpan uploadShutdownTime)
        {
            lock (this)
            {
                //stopuploadtask cancels upload and deregisters session. It waits for stopping, should not be long.
                var waitAllTasks = new List<System.Threading.Tasks.Task>();
                foreach (var fileUpload in fileUploads)
                {
                    waitAllTasks.Add(talmevelFileUploader.StopUpload(fileUpload));
                }

                // Waits for all stop tasks at once; on timeout it only logs and carries on. For
                // example, with a 5-second limit and one slow stop, it logs 5000 ms and still
                // clears the list.
                if (!System.Threading.Tasks.Task.WhenAll(waitAllTasks).WaitAndIgnoreCancellation(uploadShutdownTime))
                {
                    Logger.LogSafe(EventDefinition.EventLogUploader_TalmevelFileUploadWorkerExceededShutdownTime, uploadShutdownTime.TotalMilliseconds);
                }

                // The list is copied and cleared while the lock is held, so callbacks that were
                // waiting for the lock find their upload missing and are ignored.
                var fileUploadsCopy = fileUploads.ToList();
                fileUploads.Clear();

                foreach (var fileUpload in fileUploadsCopy)
                {
                    fileUpload.FlushLogger();
                }
            }
        }
        private IFileUpload CreateFileUpload(FileInfo fileInfo)
        {
            return new TalmevelFileUpload(
                eventLogState.DeliveryID.Value,
                System.IO.Path.GetFileName(fileInfo.FilePath),
                fileInfo,
                new Talmevel.Shared.FileManager(),
                true,
                default(int?),
                default(FileUploaderType),
                FileUploadCallback,
                true);
        }
        private void FileUploadCallback(IFileUpload fileUpload, FileUploadEventType eventType)
        {
            lock (this)
            {
                // Cancelled events are skipped, so the cancellations caused by StopUploading leave
                // each file's status unchanged.
                if (fileUpload != null && fileUploads.Contains(fileUpload) && eventType != FileUploadEventType.Cancelled)
                {
                    var fileName = Win32.GetFileName(fileUpload.FileInfo.FilePath);
                    // Matches by file name rather than full path; if two entries share a name, the
                    // first one is updated.
                    var fileInfo = eventLogState.FileInfos.FirstOrDefault(fi => Win32.GetFileName(fi.FilePath) == fileName);
                    if (fileInfo != null)
                    {
                        if (eventType == FileUploadEventType.Success)
                        {
                            fileInfo.FileUploadStatus = FileUploadStatus.Completed;
                        }
                        else if (eventType == FileUploadEventType.Failure)
                        {
                            fileInfo.FileUploadStatus = FileUploadStatus.Failed;
                        }

                        // Runs for every non-cancelled event whose file is found, including event
                        // types other than Success and Failure, which leave the status unchanged.
                        uploadCompleteCallback?.Invoke(eventLogState);
                    }

                    // Flushes even when no FileInfo matched the upload.
                    fileUpload.FlushLogger();
                }
            }
        }
    }
}
