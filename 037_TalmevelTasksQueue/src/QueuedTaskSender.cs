/*
 * Opens one queue at construction and sends each task to it, wrapped in a TaskMessage, at Normal
 * priority. Opening and sending each go through a three-retry Polly policy. If the queue still
 * can't be opened, the failure is logged and the constructor throws. A send that still fails is
 * logged with the serialized message and reported as false.
 */
using System;
using Talmevel.Log.Application;
using Newtonsoft.Json;
using Polly;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// A task that gets sent to the send task queue
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class QueuedTaskSender<T> : IQueuedTaskSender<T>
    {
        private IQueue Queue { get; }

        private QueueFactory QueueFactory { get; }

        /// <summary>
        /// Retries on an exception or a null queue, waiting 2, 4 and 8 seconds (2^attempt). That
        /// gives at most four attempts and about 14 seconds of waiting. An exception from the last
        /// attempt is rethrown.
        /// </summary>
        private static readonly Polly.Retry.RetryPolicy<IQueue> PolicyRetryOnFailureIQueueThreeTimes =
            Policy.Handle<Exception>()
                .OrResult<IQueue>(r => r == null)
                .WaitAndRetry(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));

        /// <summary>
        /// Same schedule, but it retries when Send returns false or throws.
        /// </summary>
        private static readonly Polly.Retry.RetryPolicy<bool> PolicyRetryOnFailureBoolThreeTimes =
            Policy.Handle<Exception>()
                .OrResult<bool>(r => r == false)
                .WaitAndRetry(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));

        public static IQueuedTaskSender<T> CreateInstance(
            QueueProvider provider,
            string queueFqdn,
            string queueNamespace,
            string id,
            string account,
            string password,
            TimeSpan timeout)
        {
            return new QueuedTaskSender<T>(
                provider: provider,
                queueFqdn: queueFqdn,
                id: id,
                account: account,
                password: password,
                queueNamespace: queueNamespace,
                timeout: timeout);
        }
    
        private QueuedTaskSender(
            QueueProvider provider,
            string queueFqdn,
            string queueNamespace,
            string id,
            string account,
            string password,
            TimeSpan timeout)
        {
            // OpenQueue returns null for a provider it doesn't handle, so an unknown provider goes
            // through all retries and then reaches the throw below.
            this.QueueFactory = new QueueFactory();
            this.Queue =
                PolicyRetryOnFailureIQueueThreeTimes.Execute(() => this.QueueFactory.OpenQueue(
                    provider: provider,
                    queueFqdn: queueFqdn,
                    queueNamespace: queueNamespace,
                    queueId: id,
                    username: account,
                    password: password,
                    timeout: timeout));

            // Only reached as null when every attempt returned null. If the last attempt throws,
            // that exception leaves the constructor before this check.
            if (this.Queue == null)
            {
                // Exceptions get swallowed by Queue Managers, so we need to log failures here
                ApplicationLogger.LogSafe(EventDefinition.QueueTaskSender_Open_Failure, id);

                throw new Exception($"Queue {id} was not found or not able to open.");
            }
        }

        /// <summary>
        /// Sends a task to the task queue
        /// </summary>
        /// <param name="task">The task to send</param>
        /// <returns>True if send succeeded, false otherwise</returns>
        public bool Send(T task)
        {
            var message = new TaskMessage<T>(task);

            // An exception on the fourth attempt propagates out of Send and is not logged by the
            // block below.
            var sendSucceeded = PolicyRetryOnFailureBoolThreeTimes.Execute(() => this.Queue.Send(message, Priority.Normal));
            if (!sendSucceeded)
            {
                string serializedMessage;

                // The serialization is guarded so that a message that can't be serialized still
                // gets its send failure logged.
                try
                {
                    serializedMessage = JsonConvert.SerializeObject(message);
                }
                catch
                {
                    serializedMessage = "(failed to dump)";
                }

                // Exceptions get swallowed by Queue Managers, so we need to log failures here
                ApplicationLogger.LogSafe(EventDefinition.QueueTaskSender_Send_Failure, this.Queue.ToString(), serializedMessage);
            }

            return sendSucceeded;
        }
    }
}
