/*
 * Wraps a body read from DummyQueue as a message whose reject and dead-letter actions go back to
 * that same queue instance. CreateFromReceived unpacks the RetryingMessageBody envelope, raises
 * its delivery count and keeps body, count and priority. Acknowledge and heartbeat do nothing,
 * because DummyQueue has already taken the message off its queues when it was read.
 */
namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Message that would be delivered by the dummy queue
    /// </summary>
    // ReSharper disable once InconsistentNaming
    internal class DummyQueueMessage : QueueMessageBase
    {
        private DummyQueue Queue { get; }

        private int DeliveryCount { get; }

        public static DummyQueueMessage CreateFromReceived(string messageBody, DummyQueue queue)
        {
            var bodyToParse = RetryingMessageBody.Deserialize(messageBody);
            // A send starts at 0, so the first receive sees 1. With MaxSendCount 3, rejects at
            // counts 1 and 2 requeue, and the reject at 3 goes to the dead-letter queue.
            bodyToParse.DeliveryCount += 1;

            return new DummyQueueMessage(bodyToParse.GetBody(), bodyToParse.DeliveryCount, bodyToParse.GetPriority(), queue);
        }

        private Priority Priority { get; }

        private DummyQueueMessage(string messageBody, int deliveryCount, Priority priority, DummyQueue queue): base(messageBody)
        {
            this.DeliveryCount = deliveryCount;
            this.Priority = priority;
            this.Queue = queue;
        }

        #region IQueueMessage        

        protected override void HandleAcknowledge()
        {
        }

        protected override void HandleHeartbeat()
        {
        }

        protected override void HandleReject()
        {
            try
            {
                // The base Reject still holds the state lock here, so this moves Unacked to Acked,
                // and the base then sets Rejected. The finally still requeues if acknowledging
                // throws.
                this.Acknowledge();
            }
            finally
            {
                this.Queue.Reject(this.DeliveryCount, this.Priority, this.MessageBody);
            }
        }

        protected override void HandleSendToDeadLetterQueue()
        {
            this.Queue.SendDeadLetter(this.MessageBody);
        }
        #endregion
    }
}
