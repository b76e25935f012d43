/*
 * Repairs faulted recordings held by the UploadManager. It checks each stream's files on disk,
 * drops missing or empty ones, fills in stream and recording start and end times, and marks each
 * recording with a repair status and fault message. RepairRecordingsAsync takes one eligible
 * recording at a time from GetNextFaultedRecording, repairs it, then removes it from the
 * UploadManager, saves it and adds it back. RepairedRecordings notes each recording that reached a
 * final status; the next lookup skips it, which lets the loop end. Cancellation is rethrown, and
 * other exceptions become failure statuses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Recorder.Properties;
using Talmevel.Shared;
using Talmevel.Shared.Locations;

using FileInfo = Talmevel.Recorder.FileInfo;
using MediaFileInfo = System.IO.FileInfo;
using Stream = Talmevel.Recorder.Stream;

namespace Talmevel.Recorder
{
    public class RecordingRepairer
    {
        /// <summary>
        /// Public IDs of recordings already given a final repair status by this instance; the set
        /// lives only as long as the instance, so a new instance can select them again.
        /// </summary>
        private HashSet<Guid> RepairedRecordings { get; } = new HashSet<Guid>();
        private UploadManager UploadManager { get; }
        private IFileManager FileManager { get; }
        private CancellationToken CancellationToken { get; }
        /// <summary>
        /// Optional callback invoked only on a successful repair, before RepairRecordingAsync
        /// returns; when driven by RepairRecordingsAsync, it runs before the recording is saved.
        /// </summary>
        private Action<RecordingInfoExt> OnRepairSuccessFunc { get; }

        public RecordingRepairer(UploadManager uploadManager, IFileManager fileManager, Action<RecordingInfoExt> onRepairSuccessFunc = null)
        {
            this.UploadManager = uploadManager;
            this.FileManager = fileManager;
            this.OnRepairSuccessFunc = onRepairSuccessFunc;
        }
        
        /// <summary>
        /// Processes recordings one by one until none is eligible or cancellation is requested.
        /// Cancellation thrown during a repair propagates out, so that recording is neither saved
        /// nor re-added.
        /// </summary>
        public async Task RepairRecordingsAsync(CancellationToken cancellationToken)
        {
            Logger.Log(EventDefinition.RecorderShared_RecordingRepairer_RepairNextRecording);
            var recording = this.GetNextFaultedRecording();
            while (recording != null && !cancellationToken.IsCancellationRequested)
            {
                await this.RepairRecordingAsync(recording, cancellationToken).ConfigureAwait(false);
                // Remove, Save and Add run in this order for each recording that gets here,
                // whether its repair succeeded or failed.
                this.UploadManager.RemoveRecording(recording);
                recording.Save();
                this.UploadManager.AddRecording(recording);
                recording = this.GetNextFaultedRecording();
            }
            return;
        }
        
        /// <summary>
        /// Works in three passes: per-stream cleanup of files and times, removal of streams left
        /// without files, and a recording-level check. That check either computes start and end
        /// times or records why repair failed. A null recording does nothing.
        /// </summary>
        public async Task RepairRecordingAsync(RecordingInfoExt recording, CancellationToken cancellationToken)
        {
            try
            {
                if (recording != null)
                {
                    Logger.Log(EventDefinition.RecorderShared_RecordingRepairer_RepairNextRecording_Info, recording.PublicID);
                    var streamsToRemove = new List<Stream>();
                    for (int i = 0; i < recording.Streams.Count && !cancellationToken.IsCancellationRequested; i++)
                    {
                        // An invalid stream start first falls back to the recording's start; if
                        // that is also invalid, a surviving file's creation time is tried further
                        // down.
                        if (!recording.Streams[i].IsStartTimeValid)
                        {
                            recording.Streams[i].StartTime = recording.StartTime;
                        }

                        double streamDuration = 0;

                        int processedFileCount = 0;
                        List<FileInfo> filesToRemove = new List<FileInfo>();
                        // Files are only collected here for removal, because removing from Files
                        // while enumerating it would throw.
                        foreach (var fileInfo in recording.Streams[i].Files)
                        {
                            string filePath = fileInfo.FilePath;
                            if (!FileManager.FileExists(filePath))
                            {
                                filesToRemove.Add(fileInfo);
                                continue;
                            }

                            //If the file is empty then there is something wrong. try to recover the file
                            //or remove it from the manifest or ignore it.
                            var filePathInfo = new MediaFileInfo(filePath);
                            // An empty histogram file is kept by appending a single null
                            // character, giving it a length of one; any other empty file is
                            // dropped from the manifest.
                            if (filePathInfo.Length == 0)
                            {
                                if (FileLocations.IsHistogramFilename(filePath))
                                {
                                    using (var fileStream = FileManager.GetFileStream(filePath, FileMode.Append,
                                        FileAccess.Write, FileShare.None, FileOptions.Asynchronous)) 
                                    using (var indexFileWriter = new StreamWriter(fileStream))
                                    {
                                        await indexFileWriter.WriteAsync('\0').ConfigureAwait(false);
                                    }
                                    fileInfo.Length = 1;
                                }
                                else
                                {
                                    filesToRemove.Add(fileInfo);
                                    continue;
                                }
                            }

                            if (!recording.Streams[i].IsStartTimeValid)
                            {
                                //Mark this unknown start time as the file creation time.
                                recording.Streams[i].StartTime = filePathInfo.CreationTime;
                            }
                            ++processedFileCount;
                        }

                        foreach (FileInfo fileInfo in filesToRemove)
                        {
                            Logger.Log(EventDefinition.RecorderShared_RecordingRepairer_RemovingFileFromManifest, fileInfo.FilePath);
                            recording.Streams[i].Files.Remove(fileInfo);
                        }

                        // Empty streams are also collected and removed after the loop, since
                        // removing one now would shift the indexes the for loop relies on.
                        if (recording.Streams[i].Files.Count == 0)
                        {
                            Logger.Log(EventDefinition.RecorderShared_RecordingRepairer_RemovingStreamFromManifest,
                                recording.Streams[i].PublicID);
                            streamsToRemove.Add(recording.Streams[i]);
                            continue;
                        }

                        if (recording.Streams[i].EndTime <= recording.Streams[i].StartTime
                            && processedFileCount == recording.Streams[i].Files.Count)
                        {
                            recording.Streams[i].EndTime = recording.Streams[i].StartTime.AddSeconds(streamDuration);
                        }
                    }

                    foreach (Stream stream in streamsToRemove)
                    {
                        recording.Streams.Remove(stream);
                    }

                    // The query is deferred, so each use below re-reads Streams after the empty
                    // streams are gone. When cancellation ended the stream loop early, unvisited
                    // streams may still be invalid and send the recording down the failure branch.
                    IEnumerable<Stream> invalidStreams = from stream in recording.Streams where !stream.IsStartTimeValid select stream;
                    // Success needs every remaining stream to have a valid start, plus at least
                    // one stream or event stream.
                    if (!invalidStreams.Any() && (recording.Streams.Any() || recording.EventStreams.Any()))
                    {
                        //Calculate the start and end time of the recording using the start and end times of the streams.
                        if (recording.Streams.Any())
                        {
                            // Example: streams spanning 5 s to 60 s and 0 s to 50 s from a common
                            // origin give a recording from 0 s to 60 s.
                            recording.StartTime = (from stream in recording.Streams select stream.StartTime).Min();
                            recording.EndTime = (from stream in recording.Streams select stream.EndTime).Max();
                        }
                        //Calculate the start and end time of the recording using the timestamps of events.
                        else if (recording.EventStreams.Any())
                        {
                            // Events from every target of every event stream are flattened, so the
                            // earliest and latest timestamps bound the recording.
                            var events = (from eventStream in recording.EventStreams
                                from eventTarget in eventStream.EventTargets
                                from evnt in eventTarget.Events
                                select evnt);
                            if (events.Any())
                            {
                                recording.StartTime = (from evnt in events select evnt.TimeStamp).Min();
                                recording.EndTime = (from evnt in events select evnt.TimeStamp).Max();
                            }
                            else if (recording.IsStartTimeValid())
                            { //No events, no streams. All we have is the start time, make sure we don't put 0 for the end time.
                                Logger.Log(EventDefinition.RecorderShared_RecordingRepairer_NoMediaContentInRecording, recording.PublicID);
                                // With neither streams nor events, a valid start gets a one-minute
                                // span; an invalid start leaves both times unchanged.
                                recording.EndTime = recording.StartTime + TimeSpan.FromMinutes(1);
                            }
                        }

                        if (recording.SessionID != Guid.Empty)
                        {
                            recording.UploadStatus = RecordingUploadStatus.UploadEnabled;
                        }
                        else
                        {
                            recording.UploadStatus = RecordingUploadStatus.UploadDisabled;
                        }

                        Logger.Log(EventDefinition.RecorderShared_RecordingRepairer_DoRepairWork, recording.PublicID);
                        recording.RepairStatus = RecordingRepairStatus.Success;
                        OnRepairSuccessFunc?.Invoke(recording);
                    }
                    else
                    {
                        // The IDs are joined with commas into the fault message; for example, two
                        // invalid streams give "idA,idB".
                        var invalidStreamIds = string.Join(",", (from stream in invalidStreams select stream.PublicID.ToString()).ToArray());
                        if (invalidStreams.Any())
                        {
                            Logger.Log(EventDefinition.RecorderShared_RecordingRepairer_FailedToFixRecordingFailedStreams,
                                recording.PublicID, invalidStreamIds, cancellationToken.IsCancellationRequested);
                            recording.RepairStatus = RecordingRepairStatus.FailedInvalidStream;
                            recording.FaultMessage = string.Format(Resources.RecordingRepairer_FailedInvalidStream, invalidStreamIds);
                        }
                        else
                        {
                            // Reached when no stream or event stream is left;
                            // GetNextFaultedRecording never selects a FailedNoContent recording
                            // again.
                            Logger.Log(EventDefinition.RecorderShared_RecordingRepairer_FailedToFixRecordingNoMediaContent,
                                recording.PublicID, cancellationToken.IsCancellationRequested);
                            recording.RepairStatus = RecordingRepairStatus.FailedNoContent;
                            recording.FaultMessage = Resources.RecordingRepairer_FailedNoContent;
                        }
                    }
                    // Marking the recording here, after success and failure alike, keeps
                    // GetNextFaultedRecording from returning it again.
                    RepairedRecordings.Add(recording.PublicID);
                }
            }
            catch (Exception ex)
            {
                // This COM error code is reported as a class-not-registered failure and, like the
                // other failures, ends further attempts on the recording.
                if (ex is COMException && (ex as COMException).ErrorCode == unchecked((int)0x80040154))
                {
                    Logger.LogSafe(EventDefinition.RecorderShared_ASFCHOPNotRegistered, recording != null ? recording.PublicID.ToString() : "unknown", ex);
                    if (recording != null)
                    {
                        recording.RepairStatus = RecordingRepairStatus.FailedClassNotRegistered;
                        recording.FaultMessage = Resources.RecordingRepairer_FailedClassNotRegistered;
                        RepairedRecordings.Add(recording.PublicID);
                    }
                }
                else if (ex is OperationCanceledException ||
                         (ex is AggregateException && ((AggregateException)ex).InnerExceptions.All(e => e is OperationCanceledException)))
                {
                    // Cancellation, whether alone or wrapped in an AggregateException that holds
                    // only cancellations, is rethrown without marking the recording, so a later
                    // run can pick it up again.
                    throw;
                }
                else
                {
                    // Any other error becomes FailedUnknown; the exception is logged, not
                    // rethrown, so RepairRecordingsAsync moves on to the next recording.
                    Logger.LogSafe(EventDefinition.RecorderShared_FixingRecordingFailed, recording != null ? recording.PublicID.ToString() : "unknown", ex);
                    if (recording != null)
                    {
                        recording.RepairStatus = RecordingRepairStatus.FailedUnknown;
                        recording.FaultMessage = Resources.RecordingRepairer_FailedUnknown;
                        RepairedRecordings.Add(recording.PublicID);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the first faulted recording this instance has not handled yet. It skips upload and
        /// unrecoverable errors, content-less failures and recordings flagged DoNotAutoRepair.
        /// </summary>
        private RecordingInfoExt GetNextFaultedRecording()
        {
            return UploadManager.GetFaultedRecordings()
                .Where(recording => !this.RepairedRecordings.Contains(recording.PublicID)
                                    && recording.FaultedReason != RecordingFaultedReason.UploadError
                                    && recording.FaultedReason != RecordingFaultedReason.UnrecoverableError
                                    && recording.RepairStatus != RecordingRepairStatus.FailedNoContent
                                    && !recording.DoNotAutoRepair)
                .FirstOrDefault();
        }
    }
}
