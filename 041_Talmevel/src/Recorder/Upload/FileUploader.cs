using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;

namespace Talmevel.Recorder.Upload
{
    /// <summary>
    /// Thread that drives the file uploading
    /// </summary>
    public class FileUploader : BaseFileUploader
    {
        private const string SendChunkVersion1 = "1";
        private const string SendChunkVersion2 = "2";

        private FileUpload fileUpload = null;
        private LinkedList<FileUpload> fileUploads = new LinkedList<FileUpload>();
        private List<IAsyncResult> chunksInFlight = new List<IAsyncResult>();

        private Thread m_WorkerThread = null;

        // Control Parameters
        private string m_pReceiverControlLocation = null;
        private UniDirectionalServiceProxy<ISLReceiver> m_pReceiverNetworkObject = null;
        private bool m_useSSL = false;
        private uint m_chunkSize = 0;
        // Interface version to use between the recorder and the receiver:
        // null, 1: use the Send Chunk 1 protocol.
        // 2: use the Send Chunk 2 protocol.
        private string m_sendChunkVersion = null;

        // Used to send exceptions to MonitoredChunkProcessor.
        private Action<Exception> m_onExceptionFunc = null;

        private EventWaitHandle m_StreamListSignal = new ManualResetEvent(false);
        private EventWaitHandle m_DisposingSignal = new ManualResetEvent(false);

        private Talmevel.Network.IWCFReceiver m_localReceiver;

        // Track the last state of each ongoing upload.
        private IDictionary<string, FileUploadStuckState> lastModifiedUploadStates = new Dictionary<string, FileUploadStuckState>();

        private Talmevel.Shared.IFileManager m_fileManager;

        /// <summary>
        /// Constructor, sets up working thread that will drive uploading
        /// </summary>
        /// <param name="localReceiver">The receiver from the same process as the recorder for local uploading,
        /// if null a receiver loaction is used</param>
        /// <param name="receiverLocation">location of the receiver if local is not given.</param>
        /// <param name="chunkSize">The size of chunk the data should be sent in.  Sent to the receiver.</param>
        /// <param name="useSSL">whether to use SSL</param>
        /// <param name="onExceptionFunc">used to catch any exceptions in the FileUploader</param>
        /// <param name="fileManager">our file manager for accessing files</param>
        public FileUploader(Talmevel.Network.IWCFReceiver localReceiver, string receiverLocation, uint chunkSize,
            bool useSSL, string sendChunkVersion, Talmevel.Shared.IFileManager fileManager, Action<Exception> onExceptionFunc)
        {
            m_localReceiver = localReceiver;
            m_pReceiverControlLocation = receiverLocation;
            m_chunkSize = chunkSize;
            m_useSSL = useSSL;
            m_onExceptionFunc = onExceptionFunc;

            m_sendChunkVersion = sendChunkVersion ?? SendChunkVersion1;

            m_fileManager = fileManager;

            // Create and launch the worker thread
            m_WorkerThread = new Thread(DriverStart);
            m_WorkerThread.Start();
        }

        /// <summary>
        /// Main feed processing function.  Picks off active uploads and uploads
        /// their contents as received.
        /// </summary>
        private void DriverStart()
        {
            while (true)
            {
                try
                {
                    // Index 0 is the disposing signal, so WaitAny returns 0 whenever disposal has
                    // begun, even if uploads are still queued. Shutdown therefore wins over
                    // pending work.
                    WaitHandle[] signals = new EventWaitHandle[] { m_DisposingSignal, m_StreamListSignal };
                    if (WaitHandle.WaitAny(signals) == 0)
                    {
                        break;
                    }

                    bool bShouldSleepAfterIteration = false;

                    // Start processing the stream from the queue
                    try
                    {
                        lock (this)
                        {
                            // The list signal is set only while the queue is non-empty. It is
                            // reset in the finally block once the queue drains, so First is
                            // expected to be non-null here.
                            fileUpload = fileUploads.First.Value;
                            fileUploads.RemoveFirst();
                            // The receiver is set up lazily under the lock. The exception handler
                            // clears m_pReceiverNetworkObject, and this call rebuilds the proxy on
                            // the next pass.
                            InitializeReceiver();
                        }

                        // The wait happens before any receiver call, so at most three sends are in
                        // flight when this upload's chunks are queued.
                        BlockUntilChunkSlotIsAvaialble();

                        // Copy streamDescriptor out
                        bool setChunkSize = false;
                        bool needLocalChunkCheck = false;
                        lock (fileUpload)
                        {
                            setChunkSize = (this.fileUpload.StreamDescriptor.ChunkSize == 0);
                            // When the upload has no sendable data, the receiver is asked for a
                            // fresh response. Otherwise the cached ReceiverResponse from an
                            // earlier pass is reused.
                            needLocalChunkCheck = (!this.fileUpload.HasSendableData);
                        }

                        if (setChunkSize)
                        {
                            // A nonzero configured chunk size takes precedence. Zero means the
                            // receiver decides.
                            uint chunkSize = m_chunkSize != 0 ? m_chunkSize : GetChunkSize();
                            lock (fileUpload)
                            {
                                this.fileUpload.StreamDescriptor.ChunkSize = chunkSize;
                            }
                        }

                        bool lastChunkIsPartial = false;
                        StreamDescriptor rmtSD;
                        lock (fileUpload)
                        {
                            if (!this.fileUpload.StreamDescriptor.Finalized)
                            {
                                // calculate the length of the stream manually and see if the
                                // last chunk is full or a partial chunk...

                                ulong lengthInBytes = GetFileSize(fileUpload);

                                // For a stream that is still growing, Length is rounded to a chunk
                                // boundary so that a partly written final chunk is not posted. For
                                // example, with a chunk size of 1000 and a file of 2500 bytes,
                                // Length becomes the offset of the computed chunk index.
                                int chunkIndex = this.fileUpload.StreamDescriptor.OffsetToChunkIndex(lengthInBytes);
                                // If the computed index equals ChunkCount, the file ends inside a
                                // chunk that is not yet complete, and this iteration posts
                                // nothing.
                                lastChunkIsPartial = (this.fileUpload.StreamDescriptor.ChunkCount == chunkIndex); // i.e., calculated last chunk == last chunk in stream
                                this.fileUpload.StreamDescriptor.Length = this.fileUpload.StreamDescriptor.ChunkIndexToOffset(chunkIndex);
                            }
                            // Create copy of StreamDescriptor for duration of POST
                            rmtSD = (StreamDescriptor)this.fileUpload.StreamDescriptor.Clone();
                        }

                        if (!lastChunkIsPartial)
                        {
                            // This default only survives if neither branch sets a type. Again
                            // makes the loop sleep before the next pass.
                            StreamPostResponseType responseType = StreamPostResponseType.Again;
                            if (needLocalChunkCheck)
                            {
                                StreamPostResponse response = PostDataStream(rmtSD);
                                lock (fileUpload)
                                {
                                    this.fileUpload.ReceiverResponse = response;
                                    this.fileUpload.BytesValidated = response.BytesValidated;
                                    this.fileUpload.BytesSent = response.BytesReceived;
                                }
                                responseType = response.ResponseType;
                            }
                            else
                            {
                                lock (fileUpload)
                                {
                                    responseType = this.fileUpload.ReceiverResponse.ResponseType;
                                }
                            }

                            switch (responseType)
                            {
                                // A receiver of the older protocol answers SendChunks / Validating, Complete and
                                // TryAgainLater where a newer one acknowledges, completes or asks again.
                                case StreamPostResponseType.SingleAck:
                                case StreamPostResponseType.CumulativeAck:
                                case StreamPostResponseType.SendChunks:
                                case StreamPostResponseType.Validating:
                                    bool bSyncNeeded = false;
                                    lock (fileUpload)
                                    {
                                        // The receiver's chunk size overrides the local one, and
                                        // SendChunks computes offsets from it.
                                        this.fileUpload.StreamDescriptor.ChunkSize = this.fileUpload.ReceiverResponse.ChunkSize;
                                        bSyncNeeded = this.fileUpload.ReceiverResponse.SenderNeedsToSynchronizeChunks;
                                    }

                                    // Synchronize with StreamReceiver if needed
                                    if ((bSyncNeeded && this.fileUpload.StreamDescriptor.Finalized) ||
                                        this.fileUpload.NeedLocalChunkCheck)
                                    {
                                        // Get status of chunks on Receiver and determine which ones to resend
                                        StreamLocalStatus pReceiverStreamStatus = GetReceiverStreamStatus(rmtSD.ID);

                                        // This determines which chunks need a resend since we may be recording to the existing content uplod
                                        HashSet<int> resendChunks = this.fileUpload.GetChangedChunks(pReceiverStreamStatus);

                                        if (resendChunks.Any())
                                        {
                                            // Tell Receiver which chunks to resend
                                            ProvideChunkResendList(rmtSD.ID, resendChunks);
                                        }

                                        // Unblock Receiver so it can make progress
                                        SetSynchronizationState(rmtSD.ID, false);

                                        // Reset flag
                                        lock (fileUpload)
                                        {
                                            // The flag is cleared only after the resend list and
                                            // the synchronization call succeed, so a failed call
                                            // repeats the check on the upload's next turn.
                                            this.fileUpload.NeedLocalChunkCheck = false;
                                        }
                                    }

                                    // Put all completed chunks in an initialized state
                                    HarvestChunks();

                                    // The receiver's needed list is fetched only when nothing for
                                    // this upload is in flight or queued. This avoids
                                    // re-requesting chunks that are already on their way.
                                    if (!GetChunksInFlight(this.fileUpload) && !fileUpload.ChunksToSend.Any())
                                    {
                                        // If the stream is not being sent at the moment and there are no chunks
                                        // to follow up on, fetch all chunks that are needed from the server.
                                        // This happens if this is the first update of the stream to the server,
                                        // or alternatively can happen when a stream is resent because it did not
                                        // ack back as a valid correct POST of the stream.
                                        var chunksNeededByServer = GetNeededChunks(rmtSD.ID);
                                        lock (fileUpload)
                                        {
                                            this.fileUpload.ChunksToSend = chunksNeededByServer;
                                        }
                                    }

                                    // Populate and send all outstanding chunks possible
                                    SendChunks(this.fileUpload, rmtSD);
                                    break;
                                case StreamPostResponseType.StreamComplete:
                                case StreamPostResponseType.Complete:
                                    CompleteUpload(this.fileUpload);
                                    break;
                                case StreamPostResponseType.Again:
                                case StreamPostResponseType.TryAgainLater:
                                    bShouldSleepAfterIteration = true;
                                    break;
                                case StreamPostResponseType.Decline:
                                default:
                                    // There is nothing we can really do...  deal.
                                    break;
                            }
                        }
                    }
                    catch (AcquireChunkException ex)
                    {                        
                        // The exception handler is called first, and then the upload is failed for
                        // good. Because fileUpload is set to null, the finally block does not
                        // requeue it.
                        OnException(ex);

                        // This means we could not read data out of our source in a meaningful way
                        this.fileUpload.SetException(ex.InnerException);

                        // This path is only reached once fileUpload has been assigned.
                        // GetFileSize, which raises this exception, runs after the dequeue.
                        this.fileUpload.InvokeCallback(FileUploadEventType.Failed);
                        lock (this)
                        {
                            lastModifiedUploadStates.Remove(this.fileUpload.StreamDescriptor.ID);
                            this.fileUpload = null;
                        }
                    }
                    catch (FaultException<ArgumentException> faultException)
                    {
                        OnException(faultException);

                        // A fault carrying an ArgumentException from the receiver is treated as
                        // permanent for this upload.
                        this.fileUpload.SetException(faultException.Detail);
                        this.fileUpload.InvokeCallback(FileUploadEventType.Failed);
                        lock (this)
                        {
                            lastModifiedUploadStates.Remove(this.fileUpload.StreamDescriptor.ID);
                            this.fileUpload = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        OnException(ex);

                        bShouldSleepAfterIteration = true;

                        if (this.fileUpload != null)
                        {
                            lock (fileUpload)
                            {
                                // Clearing the response makes HasSendableData-driven logic ask the
                                // receiver again on the upload's next turn. The upload itself
                                // stays queued.
                                this.fileUpload.ReceiverResponse = null;
                            }
                        }
                        else
                        {
                            Logger.Log(EventDefinition.FileUploader_DriverStart);
                        }

                        // In the event of an exception, wait out all chunks still in flight.
                        DrainAllChunks();

                        // In case we had an exception while starting the HTTP POST request, m_pReceiverNetworkObject will be defined.
                        // Cancel the request so that the thread gets cleaned up and we can come back here and potentially finish
                        // processing the backlog instead of getting stuck in a permanently defunct state where the channel is 'busy'
                        // waiting for a response.
                        m_pReceiverNetworkObject = null;
                    }
                    finally
                    {
                        lock (this)
                        {
                            if (this.fileUpload != null)
                            {
                                // Anything still current is rotated to the tail, so queued uploads
                                // are served round-robin.
                                this.fileUploads.AddLast(this.fileUpload);
                                // Stuck detection runs only for uploads that stay in the queue.
                                // Uploads that are finished, failed or stopped were already
                                // removed from the state map.
                                DetectAndLogStuckUpload();
                            }

                            if (this.fileUploads.Count == 0)
                            {
                                // The signal is reset under the same lock StartUpload uses to add
                                // items and set it, so a concurrent add cannot be lost.
                                this.m_StreamListSignal.Reset();
                            }

                            // null out current streamDescriptor...
                            this.fileUpload = null;
                        }
                    }

                    // The queue is read here outside the lock. All() on an empty queue returns
                    // true, so the loop sleeps once when the queue empties.
                    if (bShouldSleepAfterIteration || fileUploads.All(fileUpload => fileUpload.IsStuck))
                    {
                        // Sleep before proccessing next file in queue that is not stuck in an unanticipated waiting state.
                        // If all remaining files are in a stuck state, sleep (do not proceed until the next file can progress).
                        Thread.Sleep(Talmevel.Shared.Constants.FileUploaderThrottle);
                    }
                }
                catch (Exception ex)
                {
                    OnException(ex);

                    // Don't log ThreadAbortExceptions  :-)
                    if (!(ex is ThreadAbortException))
                    {
                        Logger.Log(EventDefinition.FileUploader_Thread_Exception, ex, GetType());
                        // Put a wait in here in case something gets stuck in a loop and sucks lots of CPU.
                        try
                        {
                            // Interrupt can also break this sleep, so its exception is swallowed
                            // to keep the loop alive until the disposing check.
                            Thread.Sleep(Talmevel.Shared.Constants.FileUploaderThrottle);
                        }
                        catch { }
                    }
                }
            }
        }

        private ulong GetFileSize(FileUpload fileUpload)
        {
            ulong result = 0;

            try
            {
                result = (ulong)this.m_fileManager.GetFileLength(fileUpload.FileInfo.FilePath);
            }
            catch (Exception ex)
            {
                Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.FileUploader_FailedToGetFileSize, fileUpload.FileInfo.FilePath, ex);
                // Wrapping the error makes DriverStart fail the upload permanently instead of
                // retrying it.
                throw new AcquireChunkException(ex);
            }

            return result;
        }

        private void CompleteUpload(FileUpload fileUpload)
        {
            Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.FileUploader_OnSuccess, fileUpload.StreamDescriptor.ID,
                fileUpload.StreamDescriptor.Length, fileUpload.StreamDescriptor.Finalized);
            lock (fileUpload)
            {
                // Completion reports the full descriptor length as both sent and validated,
                // whatever the last receiver response said.
                fileUpload.BytesSent = fileUpload.StreamDescriptor.Length;
                fileUpload.BytesValidated = fileUpload.StreamDescriptor.Length;
                fileUpload.Complete = true;
                fileUpload.IsSending = false;
            }
            fileUpload.InvokeCallback(FileUploadEventType.Success);

            lock (this)
            {
                lastModifiedUploadStates.Remove(fileUpload.StreamDescriptor.ID);
                // Setting this to null stops the finally block in DriverStart from requeuing the
                // completed upload.
                this.fileUpload = null;
            }
        }

        /// <summary>
        /// If the local receiver is null, then the network proxy is initialized to 
        /// the proper binding/address with the desired endpoint extensions.
        /// </summary>
        private void InitializeReceiver()
        {
            // The proxy is built once per connection. A local receiver bypasses networking
            // completely.
            if (m_localReceiver == null && m_pReceiverNetworkObject == null)
            {
                // Create receiver network object
                System.ServiceModel.HttpBindingBase receiverBinding;
                Uri controlLocation = new Uri(m_pReceiverControlLocation);

                if (m_useSSL)
                {
                    if (controlLocation.Scheme == Uri.UriSchemeHttp)
                    {
                        // The stored location is rewritten so the endpoint scheme matches the
                        // binding chosen by m_useSSL, whatever the configured URL says.
                        m_pReceiverControlLocation = ConvertUrlToHttpScheme(m_pReceiverControlLocation, Uri.UriSchemeHttps);
                    }
                    receiverBinding = new ReceiverHTTPSBinding();
                }
                else
                {
                    if (controlLocation.Scheme == Uri.UriSchemeHttps)
                    {
                        m_pReceiverControlLocation = ConvertUrlToHttpScheme(m_pReceiverControlLocation, Uri.UriSchemeHttp);
                    }
                    receiverBinding = new ReceiverHTTPBinding();
                }
                m_pReceiverNetworkObject = new UniDirectionalServiceProxy<ISLReceiver>(receiverBinding, new EndpointAddress(m_pReceiverControlLocation), null);
                m_pReceiverNetworkObject.Endpoint.Behaviors.Add(UserAgentInjectingEndpointBehavior.Instance);
            }
        }

        private uint GetChunkSize()
        {
            if (m_localReceiver != null)
            {
                return m_localReceiver.ChunkSize();
            }
            else
            {
                // Begin is immediately followed by End, so this call is effectively synchronous.
                IAsyncResult result = m_pReceiverNetworkObject.Channel.BeginChunkSize(null, null);
                return m_pReceiverNetworkObject.Channel.EndChunkSize(result);
            }
        }

        private StreamPostResponse PostDataStream(StreamDescriptor lastKnownStreamState)
        {
            if (m_localReceiver != null)
            {
                return m_localReceiver.PostDataStream(lastKnownStreamState);
            }
            else
            {
                IAsyncResult result = m_pReceiverNetworkObject.Channel.BeginPostDataStream(lastKnownStreamState, null, null);
                return m_pReceiverNetworkObject.Channel.EndPostDataStream(result);
            }
        }

        private StreamLocalStatus GetReceiverStreamStatus(string streamID)
        {
            if (m_localReceiver != null)
            {
                return m_localReceiver.SlGetReceiverLocalStatus(streamID);
            }
            else
            {
                IAsyncResult result = m_pReceiverNetworkObject.Channel.BeginSlGetReceiverLocalStatus(streamID, null, null);
                return m_pReceiverNetworkObject.Channel.EndSlGetReceiverLocalStatus(result);
            }
        }

        private void ProvideChunkResendList(string streamID, HashSet<int> resendSet)
        {
            if (m_localReceiver != null)
            {
                m_localReceiver.SlProvideChunkResendList(streamID, resendSet);
            }
            else
            {
                IAsyncResult result = m_pReceiverNetworkObject.Channel.BeginSlProvideChunkResendList(streamID, resendSet, null, null);
                m_pReceiverNetworkObject.Channel.EndSlProvideChunkResendList(result);
            }
        }

        private void SetSynchronizationState(string streamID, bool isSynchronizationNeeded)
        {
            if (m_localReceiver != null)
            {
                m_localReceiver.SetSynchronizationState(streamID, isSynchronizationNeeded);
            }
            else
            {
                IAsyncResult result = m_pReceiverNetworkObject.Channel.BeginSetSynchronizationState(streamID, isSynchronizationNeeded, null, null);
                m_pReceiverNetworkObject.Channel.EndSetSynchronizationState(result);
            }
        }

        private HashSet<int> GetNeededChunks(string streamID)
        {
            if (m_localReceiver != null)
            {
                return m_localReceiver.SlGetChunksNeedingSend(streamID);
            }
            else
            {
                IAsyncResult result = m_pReceiverNetworkObject.Channel.BeginSlGetChunksNeedingSend(streamID, null, null);
                return m_pReceiverNetworkObject.Channel.EndSlGetChunksNeedingSend(result);
            }
        }

        // If the method sends the chunk via WCF, we store the IAsyncResult along with the FileUpload object the chunk
        // came from so that we can pull out and close the transmission when it completes/we could not send the chunk
        // If the chunk goes to the local receiver, it is sent synchronously and nothing is tracked.
        private void SendChunk(string streamID, StreamChunk streamChunk, object state)
        {
            // The version is compared case-insensitively. An unknown version only logs, and the
            // chunk is silently not sent. The caller still counts it as sent.
            if (m_sendChunkVersion.Equals(SendChunkVersion2, StringComparison.InvariantCultureIgnoreCase))
            {
                if (m_localReceiver != null)
                {
                    m_localReceiver.SendChunkV2(streamID, streamChunk);
                }
                else
                {
                    // The upload is passed as async state so GetChunksInFlight can tell which
                    // upload owns each pending call.
                    chunksInFlight.Add(m_pReceiverNetworkObject.Channel.BeginSendChunkV2(streamID, streamChunk, null, state));
                }
            }
            else if (m_sendChunkVersion.Equals(SendChunkVersion1, StringComparison.InvariantCultureIgnoreCase))
            {
                if (m_localReceiver != null)
                {
                    m_localReceiver.SendChunk(streamID, streamChunk);
                }
                else
                {
                    chunksInFlight.Add(m_pReceiverNetworkObject.Channel.BeginSendChunk(streamID, streamChunk, null, state));
                }
            }
            else
            {
                Logger.LogSafe(EventDefinition.FileUploader_InvalidSendChunkVersion, m_sendChunkVersion ?? "null");
            }
        }

        private bool ChunkSlotAvailable
        {
            // This fixed limit caps concurrent network sends at three. Local sends never occupy a
            // slot.
            get { return chunksInFlight.Count < 3; }
        }

        private void OnException(Exception e)
        {
            if (m_onExceptionFunc != null)
            {
                m_onExceptionFunc(e);
            }
        }

        private WaitHandle[] GetChunkSlotWaitHandles()
        {
            return chunksInFlight.Select(chunk => chunk.AsyncWaitHandle).ToArray();
        }

        /// <summary>
        /// Wait until there's a chunk slot available.  This function will also
        /// harvest any chunks found in the flight array that have finished.
        /// </summary>
        private void BlockUntilChunkSlotIsAvaialble()
        {
            if (!ChunkSlotAvailable)
            {
                // Only called when the list is full, so the handle array is never empty. WaitAny
                // would throw on an empty array.
                int index = WaitHandle.WaitAny(GetChunkSlotWaitHandles());
                HarvestChunkResult(index);
            }
        }

        /// <summary>
        /// Walk the in flight chunks and reclaim any that are done
        /// </summary>
        private void HarvestChunks()
        {
            // The loop runs backwards so that RemoveAt inside HarvestChunkResult does not shift
            // entries that have not been visited yet.
            for (int i = chunksInFlight.Count - 1; i >= 0; --i)
            {
                if (chunksInFlight[i].IsCompleted)
                {
                    HarvestChunkResult(i);
                }
            }
        }

        private bool GetChunksInFlight(FileUpload fileUpload)
        {
            foreach (IAsyncResult chunk in chunksInFlight)
            {
                FileUpload asyncChunkFileUpload = chunk.AsyncState as FileUpload;
                if (asyncChunkFileUpload == fileUpload)
                {
                    return true;
                }
            }
            return false;
        }

        private void DrainAllChunks()
        {
            while (chunksInFlight.Count > 0)
            {
                try
                {
                    int index = WaitHandle.WaitAny(GetChunkSlotWaitHandles());
                    HarvestChunkResult(index);
                }
                catch { } // Catch any exceptions that occurred in the course of waiting on the chunk slot handles.
            }
        }

        /// <summary>
        /// This function collects up the result in the chunks in flight array at index and cleans up the 
        /// IAsyncResult asynchrous call object
        /// </summary>
        /// <param name="index">the index to be harvested in the chunks in flight array</param>
        private void HarvestChunkResult(int index)
        {
            // -1 is guarded against, but WaitAny with no timeout never returns it.
            if (index != -1)
            {
                // We aren't guaranteed to pick up a chunk in order.  This way we
                // can complete whatever chunk has finished.
                IAsyncResult call = chunksInFlight[index];
                // The call is removed before End* is invoked, so a throwing End still frees the
                // slot.
                chunksInFlight.RemoveAt(index);

                // end Async call
                if (m_sendChunkVersion.Equals(SendChunkVersion2, StringComparison.InvariantCultureIgnoreCase))
                {
                    m_pReceiverNetworkObject.Channel.EndSendChunkV2(call);
                }
                else if (m_sendChunkVersion.Equals(SendChunkVersion1, StringComparison.InvariantCultureIgnoreCase))
                {
                    m_pReceiverNetworkObject.Channel.EndSendChunk(call);
                }
                else
                {
                    Logger.LogSafe(EventDefinition.FileUploader_InvalidSendChunkVersion, m_sendChunkVersion ?? "null");
                }
            }
        }

        /// <summary>
        /// Sending all the chunks that it can, not waiting if the channel is saturated
        /// </summary>
        /// <param name="fileUpload">the fileupload that is the active upload</param>
        /// <param name="pCurrentStreamDescriptor">the streamdescriptor of the upload</param>
        /// <returns>the number of chunks that were posted in this function</returns>
        private int SendChunks(FileUpload fileUpload, StreamDescriptor pCurrentStreamDescriptor)
        {
            int chunksSent = 0;
            StreamChunkDescriptor requestedChunk = new StreamChunkDescriptor();

            // Send all the chunks we can
            while (fileUpload.HasSendableData && ChunkSlotAvailable)
            {
                StreamPostResponse receiverResponse;
                int chunkIndex;

                lock (fileUpload)
                {
                    // HashSet.First takes whatever order the set yields, so chunks can go out of
                    // index order.
                    chunkIndex = fileUpload.ChunksToSend.First();
                    fileUpload.ChunksToSend.Remove(chunkIndex);

                    receiverResponse = fileUpload.ReceiverResponse;
                }

                // The offset is the chunk index multiplied by the receiver's chunk size. For
                // example, index 3 with a chunk size of 1000 starts at byte 3000.
                requestedChunk.Offset = receiverResponse.ChunkSize * (ulong)chunkIndex;
                requestedChunk.Length = receiverResponse.ChunkSize;

                // Get the requested chunk off the drive
                StreamChunk toSend = TransferHelper.GetStreamChunkWithTempFileStream(pCurrentStreamDescriptor, requestedChunk, fileUpload.FileInfo.FilePath);

                // If we got a stream chunk back make sure it's ready to be sent and then load it in
                if (toSend != null)
                {
                    // A short chunk is sent only if it is the stream's final chunk. Otherwise it
                    // is dropped, and it has already been removed from ChunksToSend.
                    if (toSend.ChunkDescriptor.Length == receiverResponse.ChunkSize || pCurrentStreamDescriptor.IsFinalChunk(toSend.ChunkDescriptor))
                    {
                        SendChunk(pCurrentStreamDescriptor.ID, toSend, fileUpload);
                        chunksSent++;
                    }
                }

                lock (fileUpload)
                {
                    // Approximate what is actually remaining on the receiver
                    long pendingPostLength = ((long)receiverResponse.ChunkSize) * fileUpload.ChunksToSend.Count;

                    // Sent length is the stream descriptor length minus the pending amount computed above
                    fileUpload.BytesSent = (ulong)Math.Max(0, (long)fileUpload.StreamDescriptor.Length - pendingPostLength);
                }
            }

            return chunksSent;
        }

        /// <summary>
        /// Start the upload of the file
        /// </summary>
        /// <param name="fileUpload">a fileupload structure representing the file to start uploading</param>
        public override void StartUpload(IFileUpload fileUpload)
        {
            // This is checked even when a local receiver is used.
            if (m_pReceiverControlLocation == null)
            {
                throw new Exception("Receiver location not yet set!");
            }

            FileUpload pUploadTask = fileUpload as FileUpload;
            // An upload that is already sending is not enqueued a second time. Repeat calls only
            // reassert IsSending.
            if (!pUploadTask.IsSending)
            {
                pUploadTask.BytesSent = 0;
                pUploadTask.BytesValidated = 0;
                Logger.LogSafe(EventDefinition.FileUploader_StartSending, pUploadTask.StreamDescriptor.ID,
                    pUploadTask.StreamDescriptor.Length, pUploadTask.StreamDescriptor.Finalized);

                lock (this)
                {
                    this.fileUploads.AddLast(pUploadTask);
                    this.m_StreamListSignal.Set();
                }
            }

            pUploadTask.IsSending = true;
        }

        /// <summary>
        /// Stop uploading the given file.  
        /// </summary>
        public override System.Threading.Tasks.Task StopUpload(IFileUpload fileUpload)
        {
            lock (this)
            {
                if (fileUpload != null)
                {
                    FileUpload pUploadTask = fileUpload as FileUpload;
                    if (pUploadTask.IsSending)
                    {
                        Logger.LogSafe(EventDefinition.FileUploader_StopSending, pUploadTask.StreamDescriptor.ID,
                                pUploadTask.StreamDescriptor.Length, pUploadTask.StreamDescriptor.Finalized);

                        // For the upload currently being worked on, aborting the proxy makes the
                        // worker's pending call throw. Setting the field to null keeps the finally
                        // block from requeuing it.
                        if (this.fileUpload == pUploadTask)
                        {
                            try
                            {
                                m_pReceiverNetworkObject?.Abort();
                            }
                            finally
                            {
                                this.fileUpload = null;
                            }
                        }
                        else
                        {
                            this.fileUploads.Remove(pUploadTask);
                        }

                        this.lastModifiedUploadStates.Remove(pUploadTask.StreamDescriptor.ID);

                        pUploadTask.IsSending = false;
                        pUploadTask.InvokeCallback(FileUploadEventType.Stopped);
                    }
                }
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Records the state of an upload if updated if it has changed since the last time we saw an update and,
        /// if an "is stuck" state persists for predefined amount of time, logs the stuck state.
        /// </summary>
        private void DetectAndLogStuckUpload()
        {
            try
            {
                var ID = fileUpload.StreamDescriptor.ID;

                // The first sighting records a baseline, and stuck time is measured from that
                // baseline.
                if(!lastModifiedUploadStates.ContainsKey(ID))
                {
                    lastModifiedUploadStates.Add(ID, fileUpload.GetCurrentStuckState());
                    this.fileUpload.IsStuck = false;
                } 
                else
                {
                    var previousState = lastModifiedUploadStates[ID];
                    var newState = fileUpload.GetCurrentStuckState();

                    // Only these fields count as progress. Any change resets the baseline and
                    // clears IsStuck.
                    if (newState.State.BytesSent == previousState.State.BytesSent &&
                        newState.State.BytesValidated == previousState.State.BytesValidated &&
                        newState.Complete == previousState.Complete &&
                        newState.IsSending == previousState.IsSending &&
                        newState.Finalized == previousState.Finalized &&
                        newState.FileSizeInBytes == previousState.FileSizeInBytes &&
                        newState.ChunkCount == previousState.ChunkCount)
                    {
                        var duration = Properties.Settings.Default.StuckUploadDuration;

                        if (newState.SnapshotTime - previousState.SnapshotTime > duration)
                        {                            
                            Logger.LogSafe(EventDefinition.FileUploader_StuckUploadDetected, SerializeStuckFileUploadState(previousState, fileUpload));

                            // Reset the snapshot time on the previous state to avoid logging every time
                            previousState.SnapshotTime = DateTime.UtcNow;
                            lastModifiedUploadStates[ID] = previousState;

                            this.fileUpload.IsStuck = true;
                        }
                    } 
                    else
                    {
                        lastModifiedUploadStates[ID] = newState;
                        this.fileUpload.IsStuck = false;
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogSafe(EventDefinition.FileUploader_FailedToLogStuckUpload, exception);
            }
        }

        private static string SerializeStuckFileUploadState(FileUploadStuckState fileUploadState, FileUpload fileUpload)
        {
            var receiverStateDescription = "No ReceiverResponse";

            if (fileUpload.ReceiverResponse != null)
            {
                receiverStateDescription = string.Format(
                    "Receiver.ResponseType={0} Receiver.BytesReceived={1}, Receiver.BytesValidated={2}, Receiver.SenderNeedsToSynchronizeChunks={3}",
                    fileUpload.ReceiverResponse.ResponseType,
                    fileUpload.ReceiverResponse.BytesReceived,
                    fileUpload.ReceiverResponse.BytesValidated,
                    fileUpload.ReceiverResponse.SenderNeedsToSynchronizeChunks);
            }

            return string.Format(
                "ID={0} BytesSent={1} BytesValidated={2} IsComplete={3} IsSending={4} IsFinalized={5} Length={6} ChunkCount={7} NeedLocalChunkCheck={8} HasSendableData={9} HasChunksToSend={10} {11}",
                fileUpload.StreamDescriptor.ID,
                fileUploadState.State.BytesSent,
                fileUploadState.State.BytesValidated,
                fileUploadState.Complete,
                fileUploadState.IsSending,
                fileUploadState.Finalized,
                fileUploadState.FileSizeInBytes,
                fileUploadState.ChunkCount,
                fileUpload.NeedLocalChunkCheck,
                fileUpload.HasSendableData,
                fileUpload.ChunksToSend.Any(),
                receiverStateDescription);
        }

        private static string ConvertUrlToHttpScheme(string requestUrl, string httpScheme)
        {
            UriBuilder newUrl = new UriBuilder(requestUrl);
            // Get bool value before changing the scheme because the mono VM has a bug
            // where it assumes the port given is the default port for the scheme currently set
            bool useDefaultPort = newUrl.Uri.IsDefaultPort;

            newUrl.Scheme = httpScheme;
            newUrl.Port = useDefaultPort ? -1 : newUrl.Port;            
            return newUrl.ToString();
        }
        
        #region Dispose

        /// <summary>
        /// This class holds no managed resources
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
        }

        /// <summary>
        /// This class uses a worker thread to upload files so we need to make
        /// certain that it is shut down.
        /// </summary>
        protected override void CleanupUnmanagedResources()
        {
            lock (this)
            {
                // The signal is set before Abort, so an in-flight call that fails takes the worker
                // back to a top-of-loop check that exits.
                m_DisposingSignal.Set();
                if (m_pReceiverNetworkObject != null)
                {
                    try
                    {
                        m_pReceiverNetworkObject.Abort();
                    }
                    catch
                    {
                    } // We don't care, shutting down...
                }
            }

            // Interrupt wakes the worker from a throttle sleep. Join blocks until the thread
            // leaves DriverStart.
            m_WorkerThread.Interrupt();
            m_WorkerThread.Join();
        }
        #endregion
    }
}
