using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Talmevel.LoggerLib;

namespace Talmevel.Network
{
	/// <summary> This event handler is signaled when the state of the response type returned changes. </summary> 
	public partial class ResponseTypeChangedEventArgs : EventArgs
	{
		/// <summary> Response type posted by the receiver for this upload. </summary>
		public StreamPostResponseType OldResponseType;
		/// <summary>
		/// The updated response type the caller indicates; OldResponseType keeps the one the
		/// receiver posted.
		/// </summary>
		public StreamPostResponseType NewResponseType;

		/// <summary> Create a ResponseTypeChangedEventArgs that encapsulates the response type posted by the destination of the upload. </summary>
		/// <param name="pOld">The response type the receiver posted originally. </param>
		/// <param name="pNew">The response type the updatered the caller has indicated. </param>
		public ResponseTypeChangedEventArgs(StreamPostResponseType pOld, StreamPostResponseType pNew) : base()
		{
			this.OldResponseType = pOld;
			this.NewResponseType = pNew;
		}
	}

    /// <summary>
    /// Implements a CDataSender for which multiple senders are "brokered" by a base CQueueDataExecutive
    /// </summary>
    public class CQueueDataSender : CDataSender
    {
        /// <summary> The executive servicing this sender. </summary>
        protected CQueueDataSenderExecutive m_pExecutive;

        #region SafeAsynchronousEvents

        /// <summary> threads that are still invoking events. </summary>
        protected HashSet<IAsyncResult> m_pEventsFiring = new HashSet<IAsyncResult>();

        /// <summary> Lock for p_pFailureListeners and p_pSuccessListeners. </summary>
        private object m_eventLock = new object();

	/// <summary>
	/// Backing delegates, read and changed only under m_eventLock so that subscribing cannot race
	/// with firing.
	/// </summary>
	private event DataSenderEventHandler m_pFailure;
	private event DataSenderEventHandler m_pSuccess;
	private event DataSenderEventHandler m_pStopped;

        /// <summary>
        /// Register a delegate to receive failure notifications
        /// on CQueueDataSenderExecutive::StartSending(...)
        /// </summary>
        public override event DataSenderEventHandler Failure
        {
            // Handlers are invoked while m_eventLock is held, so adding or removing from another
            // thread waits until any firing in progress is done.
            add
            {
                lock (m_eventLock)
                {
                    m_pFailure += value;
                }
            }

            remove
            {
                lock (m_eventLock)
                {
                    m_pFailure -= value;
                }
            }
        }

        /// <summary>
        /// Register a delegate to receive success notifications
        /// on CQueueDataSenderExecutive::StartSending(...)
        /// </summary>
        public override event DataSenderEventHandler Success
        {
            add
            {
                lock (m_eventLock)
                {
                    m_pSuccess += value;
                }
            }

            remove
            {
                lock (m_eventLock)
                {
                    m_pSuccess -= value;
                }
            }
        }

        
        /// <summary>
        /// Register a delegate to receive stopped notifications
        /// on CQueueDataSenderExecutive::StopSending(...)
        /// </summary>
        public override event DataSenderEventHandler Stopped
        {
            add
            {
                lock (m_eventLock)
                {
                    m_pStopped += value;
                }
            }

            remove
            {
                lock (m_eventLock)
                {
                    m_pStopped -= value;
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// These properties are shared with the executive's driver thread and are read and written
        /// under lock(this) on this sender.
        /// </summary>
        internal bool IsSending { get; set; }
        internal ulong BytesSent { get; set; }         
        internal ulong BytesValidated { get; set; }
        internal bool Complete { get; set; }
        internal Exception Fault { get; set; }
        /// <summary>
        /// Set by FinalizeLength. While true, HasSendableData is false until the executive has
        /// compared the committed chunks with the local data.
        /// </summary>
        internal bool NeedLocalChunkCheck { get; set; }

        internal StreamDescriptor StreamDescriptor { get; set; }
        /// <summary>
        /// Chunk indices still to send. The executive replaces the whole set with the receiver's
        /// list.
        /// </summary>
        internal HashSet<int> ChunksToSend { get; set; }
        /// <summary>
        /// Null when nothing is pending. CheckLocalChunks fills it, and the executive resets it to
        /// null once the receiver has the resend list.
        /// </summary>
        internal HashSet<int> ChunksFoundChanged { get; set; }
        /// <summary>
        /// Null until the first post, and set back to null after a failed pass so that the next
        /// pass posts again.
        /// </summary>
        internal StreamPostResponse ReceiverResponse { get; set; }

        /// <summary>
        /// Called by Server receiver information when it needs to sent a chunk.
        /// </summary>
        public override AcquireChunkDelegate AcquireChunk { set; get; }

        /// <summary>
        /// Called by the Receiver when it's validated some data and needs a status on the actual length of
        /// the stream.
        /// </summary>
        public override GetCurrentStreamLengthDelegate GetCurrentStreamLength { set; get; }
        #endregion

        /// <summary>
        /// Construct the sender to send the given file
        /// </summary>
        /// <param name="pStreamDescriptor">the stream to create the file for</param>
        /// <param name="pExecutive">the CDataSenderExeuctive servicing this request</param>
        public CQueueDataSender(StreamDescriptor pStreamDescriptor, CQueueDataSenderExecutive pExecutive)
        {
            StreamDescriptor = pStreamDescriptor;
            // Starts empty, so HasSendableData is false until the executive fetches the receiver's
            // list.
            ChunksToSend = new HashSet<int>();
            this.m_pExecutive = pExecutive;
        }

        /// <summary>
        /// Starts the asynchonrous sending of the file via the CQueueDataSenderExeuctive that
        /// serviced our CreateFileSender(...) request.  
        /// </summary>
        /// <param name="uBytesBelievedSent">If we think part of the file has been transferred already, provide the amount, otherwise, provide 0.
        /// Used for retrying after failure due to time-out.</param>
        /// <param name="uBytesBelievedValidated">If we think part of the file has been validated as being transferred already, provide the amount, otherwise, provide 0.
        /// Used for retrying after failure due to time-out.</param>
        public override void StartSending(ulong uBytesBelievedSent, ulong uBytesBelievedValidated)
        {
            // The executive also locks this instance, so this is the lock shared with the driver
            // thread.
            lock (this)
            {
                // Only the first call enqueues. Repeated calls while sending neither enqueue again
                // nor replace the byte counts.
                if (!IsSending)
                {
                    // These guesses are overwritten by the receiver's BytesReceived and
                    // BytesValidated after the first post.
                    BytesSent = uBytesBelievedSent;
                    BytesValidated = uBytesBelievedValidated;

                    Logger.LogSafe(EventDefinition.Sender_StartSending, StreamDescriptor.ObjectID, StreamDescriptor.Length, StreamDescriptor.Finalized);
                    // SendData throws if no receiver is set. IsSending then stays false, because
                    // the next line is never reached.
                    m_pExecutive.SendData(this);
                }
                IsSending = true;
            }
        }

		/// <summary>
		/// Only the first call samples the length; later calls do nothing. GetCurrentStreamLength
		/// must be assigned before this is called.
		/// </summary>
		public override void FinalizeLength()
		{
			lock (this)
			{
				if (!StreamDescriptor.Finalized)
				{
                    StreamDescriptor.Length = GetCurrentStreamLength(StreamDescriptor);
                    StreamDescriptor.Finalized = true;
					// Forces the executive to compare every committed chunk with local data before
					// it sends anything more.
					this.NeedLocalChunkCheck = true;
                    Logger.LogSafe(EventDefinition.Sender_FinalizeLength, StreamDescriptor.ObjectID, StreamDescriptor.Length);
                }
			}
		}

        /// <summary>
        /// Returns the current state of the CDataSender object.
        /// </summary>
        /// <returns>A snapshot of the state of the object</returns>
        public override DataSenderState GetCurrentState()
        {
            lock (this)
            {
                // File refers to the live descriptor, not a copy, so later length or chunk changes
                // show through the snapshot.
                DataSenderState lDataSenderState = new DataSenderState
                                                        {
                                                            File = StreamDescriptor,
                                                            BytesSent = BytesSent,
                                                            BytesValidated = BytesValidated,
                                                            Complete = Complete,
                                                            Fault = Fault 
                                                        };
                return lDataSenderState;
            }        
        }

        /// <summary>
        /// Stops sending the file that's currently being sent.
        /// </summary>
        public override void StopSending()
        {
            lock (this)
            {
                // Does nothing for a sender that is not sending, so Stopped fires at most once per
                // StartSending.
                if (IsSending)
                {
                    Logger.LogSafe(EventDefinition.Sender_StopSending, StreamDescriptor.ObjectID, StreamDescriptor.Length, StreamDescriptor.Finalized);
                    // The lock order here is sender then executive, as in StartSending. Taking
                    // them in reverse order elsewhere could deadlock.
                    this.m_pExecutive.StopSending(this);

                    IsSending = false;
                    // Fires on the caller's thread with the sender lock held. The driver thread
                    // may not yet have left its pass for this sender.
                    OnStopped();
                }
            }
        }

        /// <summary>
        /// Used to invoke failure listeners on the work item. 
        /// Invoked by the executive (or Receiver thread) managing the transfer.
        /// </summary>
        /// <param name="e"></param>
        public void OnFailure(Exception e)
        {
            Logger.LogSafe(EventDefinition.Sender_OnFailure, StreamDescriptor.ObjectID, StreamDescriptor.Length, StreamDescriptor.Finalized, e);

            // The state is updated before listeners run, so a handler calling GetCurrentState sees
            // the fault.
            lock (this)
            {
                this.Fault = e;
                this.IsSending = false;
            }

            lock (m_eventLock)
            {
                if (m_pFailure != null)
                {
                    DataSenderEventArgs lResult = new DataSenderEventArgs();
                    lResult.EventCondition = DataSenderEventCondition.Failure;

                    InvokeEvent(m_pFailure, lResult);
                }
            }
        }

        /// <summary>
        /// Used to invoke success listeners on the work item. 
        /// Invoked by the executive (or Receiver thread) managing the transfer.
        /// </summary>
        public void OnSuccess()
        {
            Logger.LogSafe(EventDefinition.Sender_OnSuccess, StreamDescriptor.ObjectID, StreamDescriptor.Length, StreamDescriptor.Finalized);

            lock (this)
            {
                // On success both counters jump to the full length, whatever was counted before.
                this.BytesSent = StreamDescriptor.Length;
                this.BytesValidated = StreamDescriptor.Length;
                this.Complete = true;
                this.IsSending = false;
            }

            lock (m_eventLock)
            {
                if (m_pSuccess != null)
                {
                    DataSenderEventArgs lResult = new DataSenderEventArgs();
                    lResult.EventCondition = DataSenderEventCondition.Success;

                    InvokeEvent(m_pSuccess, lResult);
                }
            }
        }

        /// <summary>
        /// Used to invoke stopped listeners on the work item. 
        /// Invoked by the executive (or User thread) managing the transfer.
        /// </summary>
        public void OnStopped()
        {
            lock (m_eventLock)
            {
                if (m_pStopped != null)
                {
                    DataSenderEventArgs lResult = new DataSenderEventArgs();
                    lResult.EventCondition = DataSenderEventCondition.Stopped;

                    InvokeEvent(m_pStopped, lResult);
                }
            }
        }

        /// <summary>
        /// Fire the given event
        /// </summary>
        /// <param name="pEvent">the event to invoke</param>
        /// <param name="pArgs">the event arguments to use</param>
        private void InvokeEvent(DataSenderEventHandler pEvent, DataSenderEventArgs pArgs)
        {
            // Each handler is called separately, so one that throws does not stop the rest. Its
            // exception is logged and not rethrown.
            foreach (DataSenderEventHandler i_Handler in pEvent.GetInvocationList())
            {
                try
                {
                    i_Handler(this, pArgs);
                }
                catch (Exception e)
                {
                    Logger.Log(EventDefinition.Sender_ConsumerInvokeEvent_Exception, e, this.GetType());
                }
            }
        }

        /// <summary>
        /// Callback for the arbitrary event that was fired by Sender.
        /// </summary>
        /// <param name="pResult"></param>
        private void EventCallback(IAsyncResult pResult)
        {
            lock (this)
            {
                m_pEventsFiring.Remove(pResult);

                try
                {
                    (pResult.AsyncState as DataSenderEventHandler).EndInvoke(pResult);
                }
                catch (Exception e)
                {
                    Logger.Log(EventDefinition.Sender_ConsumerCallbackEvent_Exception, e, this.GetType());
                }
            }
        }

        #region ChunkChecking
        /// <summary>
        /// Another thread has found that we may have dirty chunks
        /// </summary>
		/// <param name="pStreamStatusOnReceiver"></param>
		public void CheckLocalChunks(StreamLocalStatus pStreamStatusOnReceiver)
        {
            // Results are gathered in a local set, so an exception partway through leaves
            // ChunksFoundChanged unchanged.
            HashSet<int> chunksFoundChanged = new HashSet<int>();
            try
            {
                foreach (StreamChunkDescriptor commitedChunk in pStreamStatusOnReceiver.CommitedChunks.Values)
                {
                    // Committed chunks at or past the local length are not checked.
                    if (commitedChunk.Offset < this.StreamDescriptor.Length)
                    {
                        StreamChunk lChunkToCheck = this.AcquireChunk(this.StreamDescriptor, commitedChunk);
                        // A null result from AcquireChunk counts as unchanged.
                        if (lChunkToCheck != null)
                        {
                            if (!commitedChunk.ChunkHash.SequenceEqual(lChunkToCheck.ChunkDescriptor.ChunkHash))
                            {
                                // Records the chunk index, not the byte offset, using the receiver
                                // descriptor's conversion.
                                chunksFoundChanged.Add(pStreamStatusOnReceiver.Descriptor.OffsetToChunkIndex(commitedChunk.Offset));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // we wrap the exception so that it can be passed through the executive to the sender
                throw new AcquireChunkException(e);
            }

            // Created lazily; UnionWith keeps indices from earlier calls that have not yet been
            // reported.
            if (this.ChunksFoundChanged == null)
            {
                this.ChunksFoundChanged = new HashSet<int>();
            }

            this.ChunksFoundChanged.UnionWith(chunksFoundChanged);
        }
        #endregion

        /// <summary>
        /// Are there outstanding chunks that need sending.
        /// </summary>
        public bool HasSendableData
        {
            get
            {
                lock (this)
                { 	                
                    // All three must hold: chunks are pending, no local check is pending, and the
                    // last response was SendChunks or Validating. A null response gives false.
                    return this.ChunksToSend.Count > 0 && 
                           !this.NeedLocalChunkCheck &&
                           (ReceiverResponse != null && 
                               (ReceiverResponse.ResponseType == StreamPostResponseType.SendChunks || 
                                   ReceiverResponse.ResponseType == StreamPostResponseType.Validating ));
                }
            }
        }
    }
}
