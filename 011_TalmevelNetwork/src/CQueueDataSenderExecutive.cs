using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Talmevel.LoggerLib;
using Talmevel.Shared;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Talmevel.Network
{
	/// <summary>
	/// An executive client that supports a queue of files to send
	/// 
	/// This executive addes files to a queue, then goes and services the 
	/// queue thread by thread, transferring files piece by piece
	/// </summary>
	public class CQueueDataSenderExecutive : CDataSenderExecutive
	{
		/// <summary>
		/// Caller abstraction creator
		/// </summary>
		public static CDataSenderExecutive CreateSender()
		{
			// The executive starts its worker thread at once and defaults to HTTP. It must be
			// disposed, or that thread keeps running.
			return new CQueueDataSenderExecutive();
		}

		/// <summary>
		/// Build an executive with the default address for the receiver.
		/// 
		/// Defaults to HTTP unless overridden with SetReceiver.
		/// </summary>
		public CQueueDataSenderExecutive()
			: this(Uri.UriSchemeHttp)
		{
			
		}

		#region PrivateData
		/// <summary> The list of streams the senders wants to send. </summary>
		private LinkedList<CQueueDataSender> m_pWorkItems = new LinkedList<CQueueDataSender>();

		/// <summary> The current stream being sent by the sender. This work item is removed from the m_pWorkItems list </summary>
		private CQueueDataSender m_pWorkItemInProgress;

		/// <summary> The signal fired when there's work to do. </summary>
		private EventWaitHandle m_StreamListSignal = new ManualResetEvent(false);

		/// <summary> A flag indicating the speed limit of the executive </summary>
		private long m_lBps = -1;

		/// <summary> The signal fired when the rate limiting semantics say that next send should happen. </summary>
		private EventWaitHandle m_SendRateSignal = new ManualResetEvent(true);

		/// <summary> The location of the receiver to upload the file to. </summary>
		private string m_pReceiverControlLocation;

		/// <summary> The long lived driving thread that services requests in m_RequestList </summary>
		private Thread m_WorkerThread;

		/// <summary> The network object that we use to talk to the receiver. </summary>
		private UniDirectionalServiceProxy<ISLReceiver> m_pReceiverNetworkObject;

		/// <summary> The event that that will be fired when we are shutting down. </summary>
		private EventWaitHandle m_DisposingSignal = new ManualResetEvent(false);

		/// <summary> Boolean indicating that we are shutting down. This will prevent the worker thread from requeueing a stream. </summary>
		private bool m_bDisposing;

		/// <summary> Boolean indicating we have already been shut down. </summary>
		private bool m_bDisposed;

		/// <summary> Should the sender use SSL when connecting to the receiver? </summary>
		private bool m_shouldUseSSLForReceiver;

		/// <summary> Scheme for the Uri. </summary>
		private string m_uriScheme;
		#endregion

        /// <summary>
        /// Creates the executive.
        /// </summary>
        /// <param name="uriScheme">Scheme (HTTP/HTTPS) to use when connecting to a receiver.</param>
        public CQueueDataSenderExecutive(string uriScheme)
        {
            m_uriScheme = uriScheme;
            // The new thread is a foreground thread, so the process cannot exit until Dispose has
            // stopped it.
            m_WorkerThread = new Thread(DriverStart);
            m_WorkerThread.Start();
        }

        /// <summary>
        /// This is the body of the thread who is operating as the RequestList servicer.
        /// 
        /// At a high level, this driver method just services requests in the RequestList
        /// by breaking a big request up into many small requests, running them and firing
        /// failure/success when done
        /// </summary>
        private void DriverStart()
        {
            while (true)
            {
                try
                {
                    // wait for a list to be signaled
                    WaitHandle[] lHandles = new WaitHandle[] { m_DisposingSignal, m_StreamListSignal };

                    CQueueDataSender pCurrentWorkItem = null;
                    // Both signals are manual-reset. The list signal stays set while items remain,
                    // so the loop keeps cycling without being signalled again.
                    WaitHandle.WaitAny(lHandles);

                    bool lSleep = false;
                    try
                    {
                        lock (this)
                        {
                            // Checked before taking work, so queued items do not keep a disposing
                            // executive running.
                            if (m_bDisposing)
                            {
                                // we need to quit immediately
                                break;
                            }
							
                            // get the next request for a file to upload
                            pCurrentWorkItem = m_pWorkItems.First.Value;
                            m_pWorkItems.RemoveFirst();
                            // The item has left the queue, so StopSending finds it only through
                            // this field.
                            m_pWorkItemInProgress = pCurrentWorkItem;

                            // The proxy is built lazily and discarded after any unexpected
                            // exception, so the next pass reconnects.
                            if (m_pReceiverNetworkObject == null)
                            {
                                // let's build the endpoint to talk to the receiver with
								Uri receiverControlUri = new Uri(m_pReceiverControlLocation);
								HttpBindingBase basicHttpBinding;
								if (m_shouldUseSSLForReceiver)
								{
									// The scheme is made to match the SSL flag. The stored
									// location is rewritten, so later rebuilds already use the
									// converted URL.
									if (receiverControlUri.Scheme == Uri.UriSchemeHttp)
									{
										m_pReceiverControlLocation = ConvertUrlToHttpScheme(m_pReceiverControlLocation, Uri.UriSchemeHttps);
									}
									basicHttpBinding = new ReceiverHTTPSBinding();
                                }
                                else
								{
									if (receiverControlUri.Scheme == Uri.UriSchemeHttps)
									{
										m_pReceiverControlLocation = ConvertUrlToHttpScheme(m_pReceiverControlLocation, Uri.UriSchemeHttp);
									}
									basicHttpBinding = new ReceiverHTTPBinding();
                                }
                                // Every rebuilt proxy gets the user-agent behavior again (on the factory its channels come from).
								m_pReceiverNetworkObject = new UniDirectionalServiceProxy<ISLReceiver>(basicHttpBinding, new EndpointAddress(m_pReceiverControlLocation), new[] { UserAgentInjectingEndpointBehavior.Instance });
                            }
                        }

                        // Block until we have an available chunk slot, if there is no space available currently.                        
                        BlockUntilChunkSlotIsAvaialble();

                        // verify we have requested chunk size.
						bool lFirstSend;
						bool lJustCheckStatus;
						lock (pCurrentWorkItem)
						{
							// A chunk size of zero means the receiver has not yet been asked for
							// one.
							lFirstSend = (pCurrentWorkItem.StreamDescriptor.ChunkSize == 0);
							// With no cached response worth acting on, this pass posts the stream
							// to get a fresh one.
							lJustCheckStatus = !pCurrentWorkItem.HasSendableData;
                        }
						if (lFirstSend)
						{
							// Begin and End are called back to back, so this is a blocking call on
							// the driver thread.
							IAsyncResult pChunkSizeTask = m_pReceiverNetworkObject.Channel.BeginChunkSize(null,null);
							uint chunkSize = m_pReceiverNetworkObject.Channel.EndChunkSize(pChunkSizeTask);
							lock (pCurrentWorkItem)
							{
								pCurrentWorkItem.StreamDescriptor.ChunkSize = chunkSize;
							}
						}

                        // make sure we have the file descriptor handy for this next part
                        StreamDescriptor pCurrentStreamDescriptor;
                        lock (pCurrentWorkItem)
						{
                            // An unfinalized stream may still be growing, so the chunk count is
                            // recomputed from the current local length on every pass.
                            if (!pCurrentWorkItem.StreamDescriptor.Finalized)
                            {
                                ulong attemptedCurrentLength = pCurrentWorkItem.GetCurrentStreamLength(pCurrentWorkItem.StreamDescriptor);
                                int attemptedCurrentChunkCount = pCurrentWorkItem.StreamDescriptor.OffsetToChunkIndex(attemptedCurrentLength);

                                // No new chunk boundary since the last pass, so the pass skips the
                                // network and sleeps.
                                if (attemptedCurrentChunkCount == pCurrentWorkItem.StreamDescriptor.ChunkCount)
                                {
                                    // We have sent as much as we can already...
                                    lSleep = true;
                                }
                                pCurrentWorkItem.StreamDescriptor.Length = pCurrentWorkItem.StreamDescriptor.ChunkIndexToOffset(attemptedCurrentChunkCount);
                            }

							// Network calls use this copy outside the lock. The live descriptor's
							// later ChunkSize update is not seen until the next pass.
							pCurrentStreamDescriptor = (StreamDescriptor) pCurrentWorkItem.StreamDescriptor.Clone();
						}

						if (!lSleep)
						{
							StreamPostResponseType receiverResponseType = StreamPostResponseType.TryAgainLater;

							// if we don't have a cached chunk list to send from, post the stream to the receiver
							if (lJustCheckStatus)
							{
								IAsyncResult pPostTask = m_pReceiverNetworkObject.Channel.BeginPostDataStream(pCurrentStreamDescriptor, null, null);
								StreamPostResponse pResult = m_pReceiverNetworkObject.Channel.EndPostDataStream(pPostTask);
								// The response is cached and reused by later passes for as long as
								// HasSendableData holds.
								lock (pCurrentWorkItem) pCurrentWorkItem.ReceiverResponse = pResult;
								receiverResponseType = pResult.ResponseType;
							}
							else
							{
								lock (pCurrentWorkItem) receiverResponseType = pCurrentWorkItem.ReceiverResponse.ResponseType;
							}

							switch (receiverResponseType)
							{
								case StreamPostResponseType.SendChunks:
								case StreamPostResponseType.Validating:
									{
										bool lSent = false;
										bool lCheckStatus = false;

										lock (pCurrentWorkItem)
										{
											if (lJustCheckStatus)
											{
												// the receiver may have already received some data -- let them tell us how much it already has, and what they think the chunk size is
												pCurrentWorkItem.BytesValidated = pCurrentWorkItem.ReceiverResponse.BytesValidated;
												// These receiver figures replace the values passed
												// to StartSending.
												pCurrentWorkItem.BytesSent = pCurrentWorkItem.ReceiverResponse.BytesReceived;
											}

											// The receiver's chunk size overrides the one obtained
											// from the ChunkSize call.
											pCurrentWorkItem.StreamDescriptor.ChunkSize = pCurrentWorkItem.ReceiverResponse.ChunkSize;

											lCheckStatus = pCurrentWorkItem.ReceiverResponse.SenderNeedsToSynchronizeChunks;
										}

										StreamLocalStatus pStreamStatusOnReceiver = null;
										// A check runs when the receiver asks for one on a
										// finalized stream, or after FinalizeLength.
										if ((lCheckStatus && pCurrentWorkItem.StreamDescriptor.Finalized) || pCurrentWorkItem.NeedLocalChunkCheck)
										{
											pStreamStatusOnReceiver = m_pReceiverNetworkObject.Channel.EndSlGetReceiverLocalStatus(m_pReceiverNetworkObject.Channel.BeginSlGetReceiverLocalStatus(pCurrentStreamDescriptor.ID, null, null));

											lock (pCurrentWorkItem)
											{
												// Cleared before the check, so HasSendableData can
												// turn true again. A failed check ends the sender
												// through AcquireChunkException instead of
												// repeating.
												pCurrentWorkItem.NeedLocalChunkCheck = false;
											}

											pCurrentWorkItem.CheckLocalChunks(pStreamStatusOnReceiver);
											// A local check counts as progress, so this pass does
											// not sleep.
											lSent = true;
										}

										if (pCurrentWorkItem.ChunksFoundChanged != null)
										{
											// The resend list is sent before synchronization is
											// turned off. The set is cleared only after both calls
											// succeed, so a failure resends it next pass.
											m_pReceiverNetworkObject.Channel.EndSlProvideChunkResendList(m_pReceiverNetworkObject.Channel.BeginSlProvideChunkResendList(pCurrentStreamDescriptor.ID, pCurrentWorkItem.ChunksFoundChanged, null, null));
											m_pReceiverNetworkObject.Channel.EndSetSynchronizationState(m_pReceiverNetworkObject.Channel.BeginSetSynchronizationState(pCurrentStreamDescriptor.ID, false, null, null));

											pCurrentWorkItem.ChunksFoundChanged = null;
										}

                                        // harvest any chunks in flight that are now completed.
                                        HarvestChunks();

										// ask the receiver what chunks that it needs, if there aren't already chunks in flight for this sender.
										if (!ChunksInFlightForThisSender(pCurrentWorkItem))
										{
											// Asked only when none of this sender's chunks are in
											// flight; otherwise chunks still travelling could be
											// listed and sent twice.
											HashSet<int> lNeeds = m_pReceiverNetworkObject.Channel.EndSlGetChunksNeedingSend(m_pReceiverNetworkObject.Channel.BeginSlGetChunksNeedingSend(pCurrentStreamDescriptor.ID, null, null));

											lock (pCurrentWorkItem)
											{
												pCurrentWorkItem.ChunksToSend = lNeeds;
											}
										}

										// send whatever becomes available as long as chunks are pending and there is a slot available to send in.
										int chunksSent = SendChunks(pCurrentWorkItem, pCurrentStreamDescriptor);
                                        lSent = lSent || chunksSent > 0;

                                       
                                        // The break leaves only the switch; lSleep makes the loop
                                        // pause before the next pass.
                                        if (!lSent)
                                        {
                                            // we're maxed out sending chunks, sleep in a bit
                                            lSleep = true;
                                            break;
                                        }
                                        
										break;
									}

								case StreamPostResponseType.Complete:
									// Success handlers run on the driver thread.
									pCurrentWorkItem.OnSuccess();

                                    // Clearing this keeps the finally block from requeuing a
                                    // finished stream.
                                    lock (this) m_pWorkItemInProgress = null;
									break;

								case StreamPostResponseType.TryAgainLater:

									lSleep = true;
									break;
							}
						}
                    }
                    catch (AcquireChunkException e)
                    {
                        // A local read failure is final for this sender: it fails with the inner
                        // exception and is not requeued.
                        pCurrentWorkItem.OnFailure(e.InnerException);
                        lock (this) m_pWorkItemInProgress = null;
                    }
                    catch (FaultException<ArgumentException> e)
                    {
                        // A receiver fault carrying an ArgumentException is also final for this
                        // sender.
                        pCurrentWorkItem.OnFailure(e.Detail);
                        lock (this) m_pWorkItemInProgress = null;
                    }
                    catch (Exception)
                    {
                        // Any other exception is treated as transient: in-flight chunks are
                        // drained, the proxy is dropped, and the item is retried after a pause.
                        lSleep = true;

                        // request the receiving connection be recreated next go round
                        if (pCurrentWorkItem != null)
                        {
                            // Forces the next pass to post the stream again instead of trusting
                            // the old response.
                            lock (pCurrentWorkItem) pCurrentWorkItem.ReceiverResponse = null;
                        }
                        else
                        {
                            Logger.Log(EventDefinition.Sender_CQueueDataSenderExecutive_DriverStart);
                        }

                        // if we got any exceptions back, the chunks we were trying to send need to be marked as not sent
                        DrainAllChunks();

                        // invalidate if on exception to force reconnect
                        m_pReceiverNetworkObject = null;
                    }
                    finally
                    {
                        lock (this)
                        {
                            // before we loop, add the request back into processing
                            // IF: We are NOT disposing
                            // AND: The work item was not completed, stopped or aborted this pass
                            if (!m_bDisposing && m_pWorkItemInProgress != null)
                            {
                                // Requeued at the tail, so queued streams take turns. StopSending
                                // clears the in-progress field to keep a stopped item out.
                                m_pWorkItems.AddLast(pCurrentWorkItem);
                            }

                            // if our list is empty, reset the signal
                            // this way, we don't burn a bunch of CPU cycles
                            // spinning waiting for stuff to happen
                            if (m_pWorkItems.Count == 0)
                            {
                                // The signal is reset only when the queue is empty, so the wait at
                                // the top blocks instead of spinning.
                                m_StreamListSignal.Reset();
                            }

                            m_pWorkItemInProgress = null;
                        }
                    }

                    if (lSleep)
                    {
                        Thread.Sleep(Constants.SenderThrottle);
                    }
                }
                catch (Exception e)
                {
                    // A ThreadAbortException is rethrown by the runtime at the end of this catch
                    // anyway, so it is not logged.
                    if (e is ThreadAbortException == false)
                    {
                        Logger.Log(EventDefinition.Sender_Thread_Exception, e, this.GetType());

                        // safely delay because something is seriously wrong
                        try
                        {
                            // The Interrupt from Dispose can land in this sleep; swallowing it
                            // lets the loop reach the disposing check.
                            Thread.Sleep(Constants.SenderThrottle);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        #region ChunkTracking

        /// <summary>
        /// The list of the chunk transfers we are currently servicing, will never contain more than three.
        /// </summary>
        private List<IAsyncResult> chunksInFlight = new List<IAsyncResult>();

        /// <summary>
        /// A chunk slot is available in the list
        /// </summary>
        private bool ChunkSlotAvailable
        {
            get
            {
                // At most three chunk transfers are outstanding across all senders.
                return chunksInFlight.Count < 3;
            }
        }

        /// <summary>
        /// Get a WaitHandle[] of all the chunks in flight.
        /// </summary>
        /// <returns></returns>
        private WaitHandle[] GetChunkSlotWaitHandles()
        {
            // The handles are in the same order as chunksInFlight, so WaitAny's result is an index
            // into that list.
            return chunksInFlight.Select(chunk => chunk.AsyncWaitHandle).ToArray<WaitHandle>();
        }

        /// <summary>
        /// Either retrieves a completed chunk, or blocks until that happens.
        /// </summary>
        private void BlockUntilChunkSlotIsAvaialble()
        {
            // Waits for any in-flight transfer to finish. EndSendChunk may rethrow its failure
            // into the driver loop.
            if (!ChunkSlotAvailable)
            {
                HarvestChunkResult(WaitHandle.WaitAny(GetChunkSlotWaitHandles()));
            }
        }

        /// <summary>
        /// Check the status of all chunks currently being transferred, and close any that have completed.
        /// </summary>
        private void HarvestChunks()
        {
            for (int chunkIndex = 0; chunkIndex < chunksInFlight.Count; chunkIndex++)
            {
                if (chunksInFlight[chunkIndex].IsCompleted)
                {
                    HarvestChunkResult(chunkIndex);
                }
            }
        }

        /// <summary>
        /// Are there transers currently in progress for a given sender.
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
		private bool ChunksInFlightForThisSender(CQueueDataSender sender)
        {
            foreach (IAsyncResult transfer in chunksInFlight)
            {
                // AsyncState is the sender passed as state to BeginSendChunk.
                if ((transfer.AsyncState as CQueueDataSender) == sender)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Close all chunks in the collection, designed for shutdown/wrap-up semantics.
        /// </summary>
        private void DrainAllChunks()
        {
            // Each harvest removes an entry before calling EndSendChunk, so the loop ends even
            // when every End call throws.
            while (chunksInFlight.Count > 0)
            {
                try
                {
                    HarvestChunkResult(WaitHandle.WaitAny(GetChunkSlotWaitHandles()));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Close out a transfer at the given index.
        /// </summary>
        /// <param name="index"></param>
        private void HarvestChunkResult(int index)
        {
            if (index != -1)
            {
                IAsyncResult fileChunk = chunksInFlight[index];
                // Removed before EndSendChunk, so a throwing End still frees the slot.
                chunksInFlight.RemoveAt(index);
                m_pReceiverNetworkObject.Channel.EndSendChunk(fileChunk);
            }
        }

        /// <summary>
        /// Send as many chunks as is appropriate for a sender between iterations of the execution loop.
        /// </summary>
        /// <param name="pCurrentWorkItem">The current sender.</param>
        /// <param name="pCurrentStreamDescriptor">The stream the sender is sending.</param>
        /// <returns>The number of chunks sent</returns>
        private int SendChunks(CQueueDataSender pCurrentWorkItem, StreamDescriptor pCurrentStreamDescriptor)
        {
            int chunksSent = 0;

			// A single descriptor is reused for every AcquireChunk call in this loop.
			StreamChunkDescriptor lChunkSpecs = new StreamChunkDescriptor();
            while (pCurrentWorkItem.HasSendableData && ChunkSlotAvailable)
            {
                StreamPostResponse lCachedResponse;
                int iChunkToSend;
                StreamChunk lChunkSent;
                lock (pCurrentWorkItem)
                {
                    // if we have some chunks to send we send and set the current location to the end of this chunk
                    iChunkToSend = pCurrentWorkItem.ChunksToSend.First();
                    pCurrentWorkItem.ChunksToSend.Remove(iChunkToSend);
                    lCachedResponse = pCurrentWorkItem.ReceiverResponse;
                }

                // if we need to throttle the connection, we wait here on the handle.
                m_SendRateSignal.WaitOne();

                // Offset = chunk size × index, e.g. 1,048,576 × 3 = 3,145,728. The index is
                // widened to ulong before multiplying.
                lChunkSpecs.Offset = lCachedResponse.ChunkSize * (ulong)iChunkToSend;
                lChunkSpecs.Length = lCachedResponse.ChunkSize;
                lChunkSent = pCurrentWorkItem.AcquireChunk(pCurrentStreamDescriptor, lChunkSpecs);
                if (lChunkSent != null)
                {
                    // A null or short non-final chunk is not sent. Its index is already removed
                    // and returns only when the list is next fetched from the receiver.
                    if (lChunkSent.ChunkDescriptor.Length == lCachedResponse.ChunkSize || pCurrentStreamDescriptor.IsFinalChunk(lChunkSent.ChunkDescriptor))
                    {
                        // we send but do not validate that sending succeeded.
                        IAsyncResult transfer = m_pReceiverNetworkObject.Channel.BeginSendChunk(pCurrentStreamDescriptor.ID, lChunkSent, null, pCurrentWorkItem);
                        chunksInFlight.Add(transfer);
                        chunksSent += 1;
                    }
                }

                lock (pCurrentWorkItem)
                {
                    // if the chunk were sending is offsetting the end of the file
                    // make sure bytes sent never go beyond the length of the file
                    long lLimitCalc =
                        (long)lCachedResponse.ChunkSize * pCurrentWorkItem.ChunksToSend.Count;
                    // BytesSent = length − chunk size × chunks remaining, floored at 0. E.g.
                    // 10,000,000 − 1,048,576 × 2 = 7,902,848. Chunks still in flight already
                    // count.
                    pCurrentWorkItem.BytesSent =
                        (UInt64)Math.Max(
                            0L,
                            (long)pCurrentWorkItem.StreamDescriptor.Length - lLimitCalc);
                }
            }

            return chunksSent;
        }

        #endregion

        /// <summary>
        /// Sets the location of the receiver to push data into
        /// </summary>
        /// <param name="baseURI">The base URI of the receiver.</param>
        /// <param name="shouldUseSSLForReceiver">Indicates whether the baseURI is an HTTPS URI.</param>
        public override void SetReceiver(string baseURI, bool shouldUseSSLForReceiver)
        {
            // The receiver can be set only once; a second call throws.
            if (m_pReceiverControlLocation != null)
            {
                throw new ArgumentException("Receiver location already set!");
            }

            m_pReceiverControlLocation = baseURI;
            m_shouldUseSSLForReceiver = shouldUseSSLForReceiver;
        }

        /// <summary>
        /// Sets the executive max data rate
        /// -1 denotes unlimited, 0 denotes do not send, otherwise the value denotes 
        /// the rate in bytes per second.
        /// </summary>
        /// <param name="lBps"></param>
        public override void SetMaxDataRate(long lBps)
        {
            // Only zero pauses sending. Minus one and every positive value leave the signal set,
            // so no byte rate is applied here.
            m_lBps = lBps;
            if (m_lBps == 0)
            {
                m_SendRateSignal.Reset();
            }
            else
            {
                // we are not limiting
                m_SendRateSignal.Set();
            }
        }

        /// <summary>
        /// Create a work item that the executive servicer can use to know what to send, how fast, how much done already, and what to do when the processing is finished.
        /// </summary>
        /// <param name="pStreamDescriptor">The stream to send</param>
        /// <returns>A new sender for the stream.</returns>
        public override CDataSender CreateSender(StreamDescriptor pStreamDescriptor)
        {
            return new CQueueDataSender(pStreamDescriptor, this);
        }

        /// <summary>
        /// Enqueue the work item (that sent from CreateSender) to send a file
        /// </summary>
        /// <param name="pWorkItem">The work item to add into the stream</param>
        public void SendData(CQueueDataSender pWorkItem)
        {
            // SetReceiver must come first, or enqueuing throws.
            if (m_pReceiverControlLocation == null)
            {
                throw new Exception("Receiver location not yet set!");
            }

            // put the new request at the end of the list and set the signal to make 
            // sure the driver thread is going for work
            lock (this)
            {
                m_pWorkItems.AddLast(pWorkItem);
                // Wakes the driver thread if it is waiting for work.
                m_StreamListSignal.Set();
            }
        }

        /// <summary>
        /// Stop working on the work item, remode it from the work item list if it's there, abort the work item if it's currently being serviced
        /// </summary>
        /// <param name="pIWorkItem">the work item to remove</param>
        public void StopSending(CDataSender pIWorkItem)
        {
            if (pIWorkItem != null)
            {
                CQueueDataSender pWorkItem = (CQueueDataSender) pIWorkItem;

                lock (this)
                {
                    // if we are working on the work item, stop
                    if (m_pWorkItemInProgress == pWorkItem)
                    {
                        // Aborting makes the driver's pending call throw, which ends its pass. If
                        // no proxy exists yet, the item stays in progress.
                        if (m_pReceiverNetworkObject != null)
                        {
                            try
                            {
                                m_pReceiverNetworkObject.Abort();
                            }
                            finally
                            {
                                // Cleared even if Abort throws, so the finally block in the driver
                                // does not requeue the item.
                                m_pWorkItemInProgress = null;
                            }
                        }
                    }
                    else
                    {
                        // otherwise remove it from the queue
                        LinkedListNode<CQueueDataSender> pItemToRemove = null;

                        // A linear search; an item not found in the queue is ignored.
                        pItemToRemove = m_pWorkItems.Find(pWorkItem);

                        if (pItemToRemove != null)
                        {
                            m_pWorkItems.Remove(pItemToRemove);
                        }
                    }
                }
            }
        }

        private static string ConvertUrlToHttpScheme(string requestUrl, string httpScheme)
        {
            UriBuilder converted = new UriBuilder(requestUrl);
            // This is read before the scheme changes; otherwise port 80 would be carried over into
            // the https URL.
            bool isDefaulPort = converted.Uri.IsDefaultPort;
            converted.Scheme = httpScheme;
            converted.Port = isDefaulPort ? -1 : converted.Port;
            return converted.ToString();
        }

        #region IDispose::Dispose
		/// <summary>
        /// Protected dispose that actually closes down the driver thread
        /// </summary>
        /// <param name="bDisposing">true when explicitly being disposed</param>
        protected override void Dispose(bool bDisposing)
        {
            // Runs once. The finalizer path only marks the object disposed and leaves the thread
            // alone.
            if (!m_bDisposed)
            {
                if (bDisposing)
                {
                    lock (this)
                    {
                        // first, flag that we are disposing, and set the signal
                        // to make sure the thread exits loop
                        m_bDisposing = true;
                        // The flag and signal are set first so that the driver exits instead of
                        // retrying after the abort below.
                        m_DisposingSignal.Set();

                        if (m_pReceiverNetworkObject != null)
                        {
                            // abort the currently servicing request, if any
                            try
                            {
                                // Aborting the proxy unblocks any network call the driver thread
                                // is waiting on.
                                m_pReceiverNetworkObject.Abort();
                            }
                            catch
                            {
                            }
                        }                       
                    }

                    // get the exiting thread out of it's wait and shut down
                    m_WorkerThread.Interrupt();
                    // Must not be called on the driver thread, for example from a Success handler,
                    // since Join would wait for itself.
                    m_WorkerThread.Join();

                    // remove any more requests
                    m_pWorkItems.Clear();
                }
                
                m_bDisposed = true;
            }
        }
        #endregion        
	}
}
