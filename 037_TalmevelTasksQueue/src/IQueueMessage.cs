namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Interface for interacting with queue messages.
    /// Can be used across multiple threads.
    /// </summary>
    public interface IQueueMessage
    {
        void Acknowledge();
        void Reject();
        /// <summary>
        /// Call while work goes on so the message stays hidden from other receivers.
        /// </summary>
        void Heartbeat();
        void SendToDeadLetterQueue();
        string MessageBody { get; }
        /// <summary>
        /// Deserializes the raw MessageBody into the requested type.
        /// </summary>
        T DeserializeBody<T>();
    }
}
