/*
 * Uploads a recording's files by creating one CDataSender per file and tracking each sender until
 * it reports back. Upload finalizes the lengths of senders that UploadProgressive already started.
 * It then adds senders for every other ready file in the streams, event sources and client-side
 * event files, and starts them all. Each sender's Success, Failure and Stopped events go to
 * SenderCallback. SenderCallback moves the sender to the completed or failed list. When no active
 * senders remain, it saves the recording as Uploaded or Faulted and runs the completion callback.
 * Every change to the sender lists happens under lock(this), and GetTransferPercents only tries
 * that lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using System.Xml.Linq;
using System.Threading;
using System.IO;

using Talmevel.Network;
using Talmevel.LoggerLib;

namespace Talmevel.Recorder
{
    public class RecordingUploader
    {
        private RecordingInfoExt m_recording { get; set; }
        /// <summary>
        /// Active senders; once one finishes, it moves to m_completedSenders or m_failedSenders and
        /// stays there, counted in progress totals, until the upload completes or is disposed.
        /// </summary>
        private List<CDataSender> m_senders { get; set; }
        private List<CDataSender> m_failedSenders { get; set; }
        private List<CDataSender> m_completedSenders { get; set; }

        /// <summary>
        /// Caller-supplied factory; CreateOneTimeSender then swaps in its own transfer helper and
        /// wires the events, so the factory only has to build the sender.
        /// </summary>
        public delegate CDataSender CreateSenderDelegate(RecorderStreamDescriptor descriptor, FileDestination destination);
        public delegate void UploadCompleteCallback(RecordingInfoExt info);
        /// <summary>
        /// Set by Upload. Upload invokes it directly when there is nothing to send; otherwise
        /// SenderCallback invokes it once the last active sender finishes.
        /// </summary>
        private UploadCompleteCallback m_uploadCompleteCallback;

        public RecordingUploader(RecordingInfoExt info)
        {
            this.m_recording = info;
            this.m_senders = new List<CDataSender>();
            this.m_failedSenders = new List<CDataSender>();
            this.m_completedSenders = new List<CDataSender>();
        }

        public void Upload(CreateSenderDelegate createSender, UploadCompleteCallback callback)
        {
            lock (this)
            {
                // The callback is stored before the status check, so a rejected call still
                // replaces the previously stored callback.
                m_uploadCompleteCallback = callback;
                // Only an Uploaded status is rejected; a Faulted or interrupted recording can be
                // uploaded again.
                if (m_recording.UploadStatus == RecordingUploadStatus.Uploaded)
                {
                    throw new Exception("Trying to upload an already uploaded recording");
                }
                // The Uploading status is saved before any sender is created or started.
                m_recording.UploadStatus = RecordingUploadStatus.Uploading;
                m_recording.Save();

                FileInfo senderFile;
                // Any senders already present came from UploadProgressive and were created with
                // length 0. If a file is missing or empty, every sender is stopped and disposed
                // and Upload throws; otherwise FinalizeLength is called on the sender.
                foreach (var sender in m_senders)
                {
                    senderFile = ((RecorderStreamDescriptor)sender.GetCurrentState().File).StreamFile;
                    if (!IsFileReadyForUpload(senderFile.FilePath))
                    {
                        ThrowOnRecordingFaulted(senderFile.FilePath);
                    }

                    sender.FinalizeLength();
                }

                foreach (var stream in m_recording.Streams)
                {
                    // Files already marked Completed are skipped, and so is any file whose path
                    // matches an existing sender, so progressive streams are not sent twice. The
                    // else branch logs both kinds of skip.
                    foreach (var file in stream.Files)
                    {
                        // make sure there isn't a sender already for this file
                        if (file.FileUploadStatus != FileUploadStatus.Completed && m_senders.Find(sender => ((RecorderStreamDescriptor)sender.GetCurrentState().File).StreamFile.FilePath == file.FilePath) == null)
                        {
                            // A missing or empty file is only logged and left out, so the rest of
                            // the recording still uploads; unlike the progressive case above, this
                            // does not throw.
                            if (IsFileReadyForUpload(file.FilePath))
                            {
                                // Stream files go straight under the session folder: session S and
                                // file C:\rec\a.mp4 give the ID S\a.mp4 in CreateOneTimeSender.
                                var serverPath = m_recording.SessionID.ToString();
                                m_senders.Add(CreateOneTimeSender(stream.PublicID, createSender, file, serverPath, false));
                            }
                            else
                                Logger.LogSafe(EventDefinition.RecorderShared_FileMissing, "Stream", file.FilePath, m_recording.PublicID, m_recording.SessionID);
                        }
                        else
                        {
                            Logger.LogSafe(EventDefinition.RecordingUploader_Upload_SkippingFile, file.FilePath);
                        }
                    }
                }

                foreach (var eventStream in m_recording.EventStreams)
                {
                    foreach (var target in eventStream.EventTargets)
                    {
                        // file upload
                        var file = target.EventSource;

                        // make sure there isn't a sender already for this file
                        if (file.FileUploadStatus != FileUploadStatus.Completed && m_senders.Find(sender => ((RecorderStreamDescriptor)sender.GetCurrentState().File).StreamFile.FilePath == file.FilePath) == null)
                        {
                            if (IsFileReadyForUpload(file.FilePath))
                            {
                                var serverPath = Path.Combine(m_recording.SessionID.ToString(), target.PublicID.ToString() + "_ET");
                                m_senders.Add(CreateOneTimeSender(target.PublicID, createSender, file, serverPath, false));
                            }
                            else
                                Logger.LogSafe(EventDefinition.RecorderShared_FileMissing, "EventStream.EventTarget.EventSource", file.FilePath, m_recording.PublicID, m_recording.SessionID);
                        }

                        // capture upload
                        if (target.EventContentOnClient)
                        {
                            // Captured event files are sent only when the target marks its content
                            // as held on the client.
                            foreach (var eventFile in target.EventFiles)
                            {
                                // make sure there isn't a sender already for this file
                                if (eventFile.FileUploadStatus != FileUploadStatus.Completed && m_senders.Find(sender => ((RecorderStreamDescriptor)sender.GetCurrentState().File).StreamFile.FilePath == eventFile.FilePath) == null)
                                {
                                    if (IsFileReadyForUpload(eventFile.FilePath))
                                    {
                                        // The presentation ID is the last folder of the file's
                                        // directory, so C:\rec\P1\slide.png gives P1 and the
                                        // server ID S\T_ET\P1\slide.png.
                                        string presentationId = Path.GetDirectoryName(eventFile.FilePath)
                                            .Split("\\".ToCharArray()).Last();
                                        var serverPath = Path.Combine(m_recording.SessionID.ToString(), target.PublicID.ToString() + "_ET");
                                        serverPath = Path.Combine(serverPath, presentationId);
                                        m_senders.Add(CreateOneTimeSender(target.PublicID, createSender, eventFile, serverPath, false));
                                    }
                                    else
                                        Logger.LogSafe(EventDefinition.RecorderShared_FileMissing, "EventStream.EventTarget.EventFile", eventFile.FilePath, m_recording.PublicID, m_recording.SessionID);
                                }
                            }

                        }
                    }
                }

                // With nothing to send, the recording is marked Uploaded and the callback runs at
                // once, while the lock is still held. The start loop below then has nothing to do.
                if (m_senders.Count == 0)
                {
                    Logger.Log(EventDefinition.RecorderShared_Upload_NoSendersFound, m_recording.PublicID);

                    m_recording.UploadStatus = RecordingUploadStatus.Uploaded;
                    m_recording.Save();

                    if (m_uploadCompleteCallback != null)
                    {
                        m_uploadCompleteCallback(m_recording);
                    }
                }

                // Senders start only after every one of them is in m_senders. Because of this,
                // SenderCallback's remaining-sender count cannot reach zero while files are still
                // being added.
                foreach (var sender in m_senders)
                {
                    sender.StartSending(0, 0);
                }
            }
        }

        /// <summary>
        /// Upload progressive streams asynchronously
        /// </summary>
        public void UploadProgressive(CreateSenderDelegate createSender)
        {
            // Creates a sender with length 0 and not finalized for each stream file still marked
            // Uploading, and starts it at once. Upload later finalizes these senders.
            lock (this)
            {
                // Any exception stops and disposes every tracked sender and is swallowed, so the
                // caller gets no error.
                try
                {
                    foreach (var stream in m_recording.Streams)
                    {
                        foreach (var file in stream.Files)
                        {
                            if (file.FileUploadStatus == FileUploadStatus.Uploading)
                            {
                                var serverPath = m_recording.SessionID.ToString();
                                var sender = CreateOneTimeSender(stream.PublicID, createSender, file, serverPath, true);
                                m_senders.Add(sender);
                                sender.StartSending(0, 0);
                            }
                        }
                    }
                }
                catch
                {
                    // make sure all senders are shut down in case of failure
                    StopUploading(true);
                }
            }
        }

        /// <summary>
        /// Stops and disposes all senders before throwing, so nothing keeps sending after Upload
        /// fails. The recording keeps the Uploading status that Upload saved.
        /// </summary>
        private void ThrowOnRecordingFaulted(string filePath)
        {
            StopUploading(true);

            Logger.LogSafe(EventDefinition.RecordingUploader_ThrowOnRecordingFaulted, filePath);

            throw new Exception(String.Format("Unable to upload file '{0}'", filePath));
        }

        /// <summary>
        /// Tells the uploader to stop uploading and shut down all senders.
        /// </summary>
        /// <param name="dispose">If true, this call will also dispose the transfer helpers and forget all senders.</param>
        public void StopUploading(bool dispose)
        {
            // Without dispose, the senders stay in m_senders; their Stopped events do not remove
            // them, so the upload is never reported complete. With dispose, all three lists are
            // emptied and progress drops to zero.
            lock (this)
            {
                foreach (var sender in m_senders)
                {
                    sender.StopSending();
                }

                if (dispose)
                {
                    // Disposing also frees the helper each sender reads its file through. Its
                    // events are ignored from then on because the sender is no longer in
                    // m_senders.
                    foreach (var sender in m_senders)
                    {
                        ((RecorderStreamDescriptor)sender.GetCurrentState().File).Helper.Dispose();
                    }
                    m_senders.Clear();
                    m_completedSenders.Clear();
                    m_failedSenders.Clear();
                }
            }
        }

        /// <summary>
        /// Receives all three events from every sender created by CreateOneTimeSender.
        /// </summary>
        public void SenderCallback(Object obj, DataSenderEventArgs args)
        {
            CDataSender sender = obj as CDataSender;
            var isCompleted = false;

            lock (this)
            {
                // Events from senders that are no longer tracked, such as after
                // StopUploading(true), are ignored.
                if (m_senders.Contains(sender))
                {
                    DataSenderState currentState = sender.GetCurrentState();
                    // Success and Failure dispose the sender's helper and remove the sender from
                    // the active list. Stopped leaves the sender active, so it still counts as
                    // pending.
                    if (args.EventCondition != DataSenderEventCondition.Stopped)
                    {
                        ((RecorderStreamDescriptor)currentState.File).Helper.Dispose();
                        ((RecorderStreamDescriptor)currentState.File).Helper = null;
                        FileInfo file = ((RecorderStreamDescriptor)currentState.File).StreamFile;
                        m_senders.Remove(sender);
                        // Only success marks the file Completed, which lets a later Upload skip
                        // it.
                        if (args.EventCondition == DataSenderEventCondition.Success)
                        {
                            file.FileUploadStatus = FileUploadStatus.Completed;
                            m_completedSenders.Add(sender);
                        }
                        else if (args.EventCondition == DataSenderEventCondition.Failure)
                        {
                            Logger.Error(currentState.Fault,
                                        "Recording {0} encountered sender failure for {1}",
                                        m_recording.PublicID,
                                        file.FilePath);
                            m_failedSenders.Add(sender);
                        }
                    }
                    // The outcome is decided when the active list empties. For example, with three
                    // senders where one failed, the third event marks the recording Faulted with
                    // an upload error; only when none failed is it marked Uploaded.
                    if (m_senders.Count == 0)
                    {
                        if (m_failedSenders.Count == 0)
                        {
                            m_recording.UploadStatus = RecordingUploadStatus.Uploaded;
                        }
                        else
                        {
                            Logger.Error("There were {0} failed senders for recording {1} for session {2}. Marking as faulted.",
                                        m_failedSenders.Count, m_recording.PublicID, m_recording.SessionID);

                            m_recording.UploadStatus = RecordingUploadStatus.Faulted;
                            m_recording.FaultedReason = RecordingFaultedReason.UploadError;
                            m_recording.FaultMessage = Properties.Resources.RecordingUploader_UploadError;
                        }
                        m_recording.Save();
                        // The finished lists are cleared after saving, so later progress queries
                        // report 0 until new senders exist.
                        m_completedSenders.Clear();
                        m_failedSenders.Clear();
                        isCompleted = true;
                    }
                }
            }

            // The callback runs after the lock is released, so caller code never runs while this
            // uploader is locked.
            if (isCompleted && m_uploadCompleteCallback != null)
            {
                m_uploadCompleteCallback(m_recording);
            }
        }

        /// <summary>
        /// Returns fractions from 0 to 1, not percentages: 400 bytes in total with 100 sent gives
        /// 0.25. If the lock is busy, it returns at once and leaves both ref values unchanged.
        /// </summary>
        public void GetTransferPercents(ref double transfered, ref double verified)
        {
            if (Monitor.TryEnter(this, 0))
            {
                try
                {
                    ulong length = 0,
                          transferedTotal = 0,
                          verifiedTotal = 0;

                    foreach (var sender in m_senders)
                    {
                        var currentState = sender.GetCurrentState();

                        length += currentState.File.Length;
                        transferedTotal += currentState.BytesSent;
                        verifiedTotal += currentState.BytesValidated;
                    }

                    // Finished and failed senders stay in the totals, so the ratio does not drop
                    // back as senders leave the active list.
                    foreach (var sender in m_completedSenders)
                    {
                        var currentState = sender.GetCurrentState();

                        length += currentState.File.Length;
                        transferedTotal += currentState.BytesSent;
                        verifiedTotal += currentState.BytesValidated;
                    }

                    foreach (var sender in m_failedSenders)
                    {
                        var currentState = sender.GetCurrentState();

                        length += currentState.File.Length;
                        transferedTotal += currentState.BytesSent;
                        verifiedTotal += currentState.BytesValidated;
                    }

                    // With no bytes to send, including when there are no senders, both results are
                    // 0 instead of a division by zero.
                    transfered = length == 0 ? 0 : (double)transferedTotal / length;
                    verified = length == 0 ? 0 : (double)verifiedTotal / length;
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Sets up the sender for one file and subscribes its events. A finalized sender's length
        /// is the file's current size on disk; a progressive sender starts at 0. The server ID is
        /// serverPath plus the file name.
        /// </summary>
        private CDataSender CreateOneTimeSender(Guid objectID, CreateSenderDelegate createSender, FileInfo file, String serverPath, bool progressive)
        {
            RecorderStreamDescriptor descriptor = new RecorderStreamDescriptor();
            descriptor.StreamFile = file;
            descriptor.Length = progressive ? 0 : (ulong)(new System.IO.FileInfo(file.FilePath)).Length;
            descriptor.Finalized = !progressive;
            descriptor.Replaceable = false;
            descriptor.ObjectID = objectID;
            descriptor.ID = Path.Combine(serverPath, Path.GetFileName(file.FilePath));

            CDataSender sender = createSender(descriptor, file.Destination);

            // Replace the helper with one that doesn't remove the file after transfer is complete
            descriptor.Helper = new TransferHelper(Path.GetDirectoryName(file.FilePath), System.IO.FileAccess.Read);

            // Chunk reads and length queries both go through this helper, which is opened
            // read-only on the file's directory. SenderCallback and StopUploading dispose it.
            sender.AcquireChunk = descriptor.Helper.AcquireChunk;
            sender.GetCurrentStreamLength = descriptor.Helper.DefaultStreamLengthDelegate;

            // All three events are subscribed before any caller can start the sender.
            sender.Success += SenderCallback;
            sender.Failure += SenderCallback;
            sender.Stopped += SenderCallback;

            Logger.LogSafe(EventDefinition.RecordingUploader_CreateOneTimeSender, descriptor.ObjectID, descriptor.StreamFile.FilePath, descriptor.Length);

            return sender;
        }

        /// <summary>
        /// True only for a file that exists and has at least one byte. Any exception, such as a
        /// malformed path or denied access, also counts as not ready.
        /// </summary>
        public static bool IsFileReadyForUpload(string filePath)
        {
            try
            {
                var info = new System.IO.FileInfo(filePath);
                if (info.Exists && info.Length > 0)
                    return true;

                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
