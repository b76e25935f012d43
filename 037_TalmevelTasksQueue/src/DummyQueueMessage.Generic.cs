namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Message received from a dummy queue.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class DummyQueueMessage<T> : IQueueMessage<T>
        where T : class
    {
        private DummyQueue<T> queue;

        /// <summary>
        /// Dummy message constructor
        /// </summary>
        /// <param name="response">body of the message</param>
        /// <param name="queue">queue the message belongs to</param>
        public DummyQueueMessage(T response, DummyQueue<T> queue)
        {
            // The queue reference lets Reject and dead-lettering go back to the owning DummyQueue.
            this.queue = queue;
            this.Body = response;
        }

        /// <summary>
        /// Message body
        /// </summary>
        public T Body { get; }

        /// <summary>
        /// Noop
        /// </summary>
        public void Acknowledge()
        {
        }

        /// <summary>
        /// Noop
        /// </summary>
        public void Heartbeat()
        {
        }

        /// <summary>
        /// Sends the message back to the queue with normal priority.
        /// </summary>
        public void Reject()
        {
            // The message is re-sent at Normal priority whatever priority it was sent with, and
            // the retry is not limited.
            this.queue.Send(this.Body, Priority.Normal);
        }

        /// <summary>
        /// Moves the message to the dead letter queue.
        /// </summary>
        public void SendToDeadLetterQueue()
        {
            // Dead letters are held in memory by the owning queue and read back through
            // ReceiveDeadLetter.
            this.queue.SendDeadLetter(this.Body);
        }
    }
}
