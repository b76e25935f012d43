using System;
using System.Collections.Generic;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Class for passing messages to taskprocessor.
    /// </summary>
    public class QueueFactory<T>
        where T : class
    {
        /// <summary>
        /// Opens a queue of the given provider.
        /// </summary>
        public static IQueue<T> OpenQueue(QueueProvider provider, string id, string account, string password, TimeSpan timeout)
        {
            // Stays null for a provider not listed below, such as Undefined, so callers of this
            // overload must check for null.
            IQueue<T> queue = null;

            if (provider == QueueProvider.Sqs)
            {
                // The two SQS variants differ only in the two flags passed here.
                queue = new SqsQueue<T>(id, account, password, timeout, false, true);
            }
            else if (provider == QueueProvider.SqsSingle)
            {
                queue = new SqsQueue<T>(id, account, password, timeout, true, false);
            }
            else if (provider == QueueProvider.RabbitMQ)
            {
                queue = new RabbitQueue<T>(id, account, password, timeout);
            }
            else if (provider == QueueProvider.Dummy)
            {
                queue = new DummyQueue<T>(id);
            }

            return queue;
        }

        /// <summary>
        /// Opens the provided queue by name.
        /// </summary>
        /// <param name="id">The Task worker remote instance id for this Task Service instance</param>
        /// <param name="account">AWS Account ID</param>
        /// <param name="password">AWS Account Password</param>
        /// <param name="timeout">AWS Operation Timeout</param>
        /// <param name="queueProviderName">QueueType string, to be converted to QueueProvider type (see related enum)</param>
        /// <returns>An open queue that can be used for SQS operations.</returns>
        public static IQueue<T> OpenQueue(string queueProviderName, string id, string account, 
            string password, TimeSpan timeout)
        {
            QueueProvider queueProvider = QueueProvider.Undefined;

            // On a failed parse the out value is reset to the default enum value, which the check
            // below rejects as not one of the four known providers.
            Enum.TryParse(queueProviderName, true, out queueProvider);

            if (queueProvider != QueueProvider.Sqs && 
                queueProvider != QueueProvider.SqsSingle && 
                queueProvider != QueueProvider.RabbitMQ &&
                queueProvider != QueueProvider.Dummy)
            {
                // Only a provider name outside the four known ones throws; case is ignored when
                // matching.
                throw new ApplicationException($"Invalid queue type was passed by the server: {queueProviderName}");
            }

            return OpenQueue(queueProvider, id, account, password, timeout);
        }

        /// <summary>
        /// Opens an enumerator of queues.
        /// </summary>
        /// <param name="account">The Amazon SQS account number.</param>
        /// <param name="password">The Amazon SQS account password.</param>
        /// <returns>An enumerator of queues.</returns>
        public static IEnumerable<IQueue<T>> OpenQueues(QueueProvider provider, IEnumerable<string> queueIds, string account, string password, TimeSpan timeout)
        {
            foreach (string id in queueIds)
            {
                // Queues are opened lazily, one per enumeration step, so enumerating twice opens
                // each queue twice.
                yield return OpenQueue(provider, id, account, password, timeout);
            }
        }

        /// <summary>
        /// Opens all queues by state type name
        /// </summary>
        /// <param name="providerName"></param>
        /// <param name="account"></param>
        /// <param name="password"></param>
        /// <param name="timeout"></param>
        /// <param name="queueIds"></param>
        /// <returns></returns>
        public static IEnumerable<IQueue<T>> OpenQueues(string providerName, IEnumerable<string> queueIds, string account, string password, TimeSpan timeout)
        {
            foreach (string id in queueIds)
            {
                yield return OpenQueue(providerName, id, account, password, timeout);
            }
        }
    }
}
