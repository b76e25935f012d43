using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Interface for suspended task queues.
    /// NOTE:
    /// IQueue may be used ACROSS THREADS, while ISuspendedTaskClient should only be used by a single thread.
    /// </summary>
    public interface IQueue : IDisposable
    {
        IQueueMessage Receive(TimeSpan timeout);
        bool Send<T>(T message, Priority priority);
        Task<bool> SendAsync<T>(T message, Priority priority, CancellationToken token);
        /// <summary>
        /// Each message carries its index in the caller's list, so the result can report outcomes
        /// by original position across all priority groups.
        /// </summary>
        Task<SendBatchResult<T>> SendBatchAsync<T>(IDictionary<Priority, IList<(int index, T message)>> messagesByPriority, CancellationToken token);
        /// <summary>
        /// Returns whether the purge succeeded rather than throwing.
        /// </summary>
        bool Purge();
        /// <summary>
        /// Reads from the dead-letter queue instead of the priority queues, with the same timeout
        /// semantics as Receive.
        /// </summary>
        IQueueMessage ReceiveDeadLetter(TimeSpan timeout);

        /// <summary>
        /// Attempts to asynchronously destroy this queue.
        /// </summary>
        /// <param name="token">Used to cancel this operation.</param>
        /// <returns>True if this queue existed and was destroyed.</returns>
        Task<bool> DestroyQueueAsync(CancellationToken token);

        /// <summary>
        /// Checks if a queue with the given priority suffix exists.
        /// </summary>
        /// <param name="priority">The priority suffix of the queue to be checked for.</param>
        /// <param name="token">Used to cancel the operation.</param>
        /// <returns>True if the queue with the given priority exists.</returns>
        Task<bool> ExistsAsync(Priority priority, CancellationToken token);
    }
}
