using System;
using System.Collections.Generic;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// A message handed out by Receive stays locked until it is acknowledged, rejected or sent to
    /// the dead-letter queue.
    /// </summary>
    public interface IQueueMessage<T>
    {
        void Acknowledge();

        void Reject();

        void Heartbeat();

        void SendToDeadLetterQueue();

        T Body { get; }
    }

    public interface IQueue<T> : IDisposable
    {
        IQueueMessage<T> Receive(TimeSpan timeout);

        /// <summary>
        /// Returns false instead of throwing on send failures.
        /// </summary>
        bool Send(T message, Priority priority);

        bool Purge();

        bool IsPersistent();

        /// <summary>
        /// Retrieves a single message from the dead letter queue, if there is one present.
        /// </summary>
        IQueueMessage<T> ReceiveDeadLetter(TimeSpan timeout);
    }
}
