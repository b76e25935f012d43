using Newtonsoft.Json;
using System;

namespace Talmevel.Tasks.Queue
{
    public abstract class QueueMessageBase : IQueueMessage
    {

        protected enum MessageState
        {
            Uninitialized = 0,
            Unacked = 1,
            Acked = 2,
            Rejected = 3,
            Dlqed = 4
        }

        private MessageState State { get; set; }
        private object StateLock = new object();

        public string MessageBody { get; }

        internal QueueMessageBase(string messageBody)
        {
            this.MessageBody = messageBody;
            // Every message starts as Unacked. Exactly one of ack, reject or dead-letter moves it
            // to a final state.
            this.State = MessageState.Unacked;
        }

        /// <summary>
        /// This method should be overriden by implementor when deserializing message body to handle versioning
        /// </summary>
        /// <typeparam name="T">object type to deserialize message body into</typeparam>
        /// <returns></returns>
        public virtual T DeserializeBody<T>()
        {
            return JsonConvert.DeserializeObject<T>(this.MessageBody);
        }

        public static string SerializedMessage<T>(T message)
        {
            return JsonConvert.SerializeObject(message);
        }
        #region IQueueMessage        

        protected abstract void HandleAcknowledge();
        protected abstract void HandleHeartbeat();
        protected abstract void HandleReject();
        protected abstract void HandleSendToDeadLetterQueue();


        /// <summary>
        /// Acknowledge that this message has been processed successfully.
        /// A message left unacknowledged will be returned to the queue.
        /// Never acknowledge a message whose processing has failed.
        /// </summary>
        public void Acknowledge()
        {
            // The state is read without the lock for a fast path, then checked again under the
            // lock. Only one thread runs the handler, and a message in another final state throws.
            var state = this.State;
            switch (state)
            {
                case MessageState.Unacked:
                    lock (this.StateLock)
                    {
                        if (this.State == MessageState.Unacked)
                        {
                            this.HandleAcknowledge();
                            // The state is set only after the handler returns, so a handler that
                            // throws leaves the message Unacked and able to be retried.
                            this.State = MessageState.Acked;
                        }
                    }
                    break;

                case MessageState.Acked:
                    // Don't throw since this might double-ack a message and it should be idempotent
                    // Thank you re-entrancy bugs
                    break;

                default:
                    throw new InvalidOperationException($"Message cannot me ack'ed. It wasn't in the unack'ed state. State={this.State}");
            }
        }

        /// <summary>
        /// Reset the time-to-expire of a message. Indicate that this
        /// task is still being processed. This prevents the message from
        /// being delivered to another consumer.
        /// </summary>
        public void Heartbeat()
        {
            // Heartbeats after any final state are silently ignored.
            if (this.State == MessageState.Unacked)
            {
                this.HandleHeartbeat();
            }
        }

        /// <summary>
        /// Return the message to the queue for re-delivery to another
        /// consumer. Rejecting a message has the same effect as if processing
        /// timed out without being completed.
        /// </summary>
        public void Reject()
        {
            // The same pattern as Acknowledge applies. A repeat reject is a no-op, while rejecting
            // an acked or dead-lettered message throws.
            var state = this.State;
            switch (state)
            {
                case MessageState.Unacked:
                    lock (this.StateLock)
                    {
                        if (this.State == MessageState.Unacked)
                        {
                            // The dummy HandleReject calls Acknowledge inside this lock. This does
                            // not deadlock because lock is re-entrant, but the state ends up
                            // Rejected, not Acked.
                            this.HandleReject();
                            this.State = MessageState.Rejected;
                        }
                    }
                    break;

                case MessageState.Rejected:
                    // Don't throw since this might double-reject a message and it should be idempotent
                    // Thank you re-entrancy bugs
                    break;

                default:
                    throw new InvalidOperationException($"Message cannot me rejected'ed. It wasn't in the unack'ed state. State={this.State}");
            }
        }

        /// <summary>
        /// Send the message to the dead-letter queue instead of
        /// returning it for re-delivery.
        /// </summary>
        public void SendToDeadLetterQueue()
        {
            // A repeat dead-letter is a no-op, while dead-lettering an acked or rejected message
            // throws.
            var state = this.State;
            switch (state)
            {
                case MessageState.Unacked:
                    lock (this.StateLock)
                    {
                        if (this.State == MessageState.Unacked)
                        {
                            this.HandleSendToDeadLetterQueue();
                            this.State = MessageState.Dlqed;
                        }
                    }
                    break;

                case MessageState.Dlqed:
                    // Don't throw since this might double-dlq a message and it should be idempotent
                    // Thank you reentrancy bugs
                    break;

                default:
                    throw new InvalidOperationException($"Message cannot be DLQ'ed. It wasn't in the unack'ed state. State={this.State}");
            }
        }
        #endregion
    }
}
