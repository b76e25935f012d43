namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Message implementation that does not have a backing queue. 
    /// Use this for test classes
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class NoopQueueMessage<T> : IQueueMessage<T>
    {
        /// <summary>
        /// Noop message constructor
        /// </summary>
        /// <param name="response">body of noop message</param>
        public NoopQueueMessage(T response)
        {
            // No backing queue exists, so Acknowledge, Reject and dead-lettering have no effect.
            this.Body = response;
        }

        /// <summary>
        /// Noop message is just a wrapper for this member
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
        /// Noop
        /// </summary>
        public void Reject()
        {
        }

        /// <summary>
        /// Noop
        /// </summary>
        public void SendToDeadLetterQueue()
        {
        }
    }
}
