using System.Collections.Generic;
using System;
using Talmevel.Settings;

namespace Talmevel.Tasks.Queue
{
    public class QueueFactory
    {
        private static Talmevel.Tasks.Queue.Settings QueueSettings => Talmevel.Settings.SettingsProvider<Talmevel.Tasks.Queue.Settings>.Default;

        public static QueueFactory Instance => LazyInstance.Value;

        private static System.Lazy<QueueFactory> LazyInstance { get; } = new System.Lazy<QueueFactory>(() => new QueueFactory());

        /// <summary>
        /// Create/open a Queue instance of the appropriate type
        /// </summary>
        /// <param name="provider">The type of queue to open (rabbitmq, sqs)</param>
        /// <param name="queueFqdn">If the queue provider is rabbitmq, then this is the fqdn of the queue server</param>
        /// <param name="queueId">Id of the queue to open</param>
        /// <param name="username">Username from the queue server</param>
        /// <param name="password">Password from the queue server</param>
        /// <param name="timeout">Timeout to use when contacting the queue server</param>
        /// <param name="networkPolicy">The network policy to use when accessing the servers</param>
        /// <param name="maxSendCount">The max number of times we'll try to resend a message if it gets rejected before sending to the dead letter queue</param>
        /// <returns>The opened queue instance, or null of we weren't able to create/open the queue</returns>
        public virtual IQueue CreateAndOpenQueue(
            QueueProvider provider,
            string queueFqdn,
            string queueNamespace,
            string queueId,
            string username,
            string password,
            System.TimeSpan timeout,
            string environmentTag,
            string roleTag,
            NetworkPolicy networkPolicy = null,
            int? maxSendCount = null)
        {
            IQueue queue = null;
            networkPolicy = networkPolicy ?? NetworkPolicy.Default;

            if (provider == QueueProvider.Sqs || provider == QueueProvider.SqsSingle)
            {
                // SQS defaults to MaxSendCount. RabbitMQ and Dummy default to
                // MaxRejectCountForNonSQS.
                maxSendCount = maxSendCount ?? QueueSettings.MaxSendCount;
                // The async create is blocked on synchronously, so its exceptions surface here
                // directly.
                queue = SqsQueue.CreateOrOpenQueue(
                    awsAccountId: queueNamespace,
                    queueFqdn: queueFqdn,
                    queueId: queueId,
                    accessKey: username,
                    secretKey: password,
                    timeout: timeout,
                    singlePriority: provider == QueueProvider.SqsSingle,
                    networkPolicy: networkPolicy,
                    maxSendCount: maxSendCount.Value,
                    roleTag: roleTag,
                    environmentTag: environmentTag,
                    token: System.Threading.CancellationToken.None)
                    .GetAwaiter()
                    .GetResult();
            }
            else if (provider == QueueProvider.RabbitMQ)
            {
                maxSendCount = maxSendCount ?? QueueSettings.MaxRejectCountForNonSQS;
                queue = new RabbitQueue(
                    queueFqdn: queueFqdn,
                    queueId: queueId,
                    username: username,
                    password: password,
                    timeout: timeout,
                    networkPolicy: networkPolicy,
                    maxSendCount: maxSendCount.Value);
            }
            else if (provider == QueueProvider.Dummy)
            {
                maxSendCount = maxSendCount ?? QueueSettings.MaxRejectCountForNonSQS;
                queue = new Talmevel.Tasks.Queue.DummyQueue(queueId, (int)maxSendCount);
            }

            // An unhandled provider returns null rather than throwing.
            return queue;
        }

        /// <summary>
        /// Open a Queue instance of the appropriate type
        /// </summary>
        /// <param name="provider">The type of queue to open (rabbitmq, sqs)</param>
        /// <param name="queueFqdn">If the queue provider is rabbitmq, then this is the fqdn of the queue server</param>
        /// <param name="queueId">Id of the queue to open</param>
        /// <param name="username">Username from the queue server</param>
        /// <param name="password">Password from the queue server</param>
        /// <param name="timeout">Timeout to use when contacting the queue server</param>
        /// <param name="networkPolicy">The network policy to use when accessing the servers</param>
        /// <param name="maxSendCount">The max number of times we'll try to resend a message if it gets rejected before sending to the dead letter queue</param>
        /// <returns>The opened queue instance, or null of we weren't able to open the queue</returns>
        public virtual IQueue OpenQueue(
            QueueProvider provider,
            string queueFqdn,
            string queueNamespace,
            string queueId,
            string username,
            string password,
            System.TimeSpan timeout,
            NetworkPolicy networkPolicy = null,
            int? maxSendCount = null)
        {
            IQueue queue = null;
            networkPolicy = networkPolicy ?? NetworkPolicy.Default;

            if (provider == QueueProvider.Sqs)
            {
                maxSendCount = maxSendCount ?? QueueSettings.MaxSendCount;
                // The SQS open path resolves maxSendCount but does not pass it to the constructor.
                queue = new SqsQueue(
                    awsAccountId: queueNamespace,
                    queueFqdn: queueFqdn,
                    queueId: queueId,
                    accessKey: username,
                    secretKey: password,
                    timeout: timeout,
                    singlePriority: false,
                    networkPolicy: networkPolicy);
            }
            else if (provider == QueueProvider.SqsSingle)
            {
                maxSendCount = maxSendCount ?? QueueSettings.MaxSendCount;
                queue = new SqsQueue(
                    awsAccountId: queueNamespace,
                    queueFqdn: queueFqdn,
                    queueId: queueId,
                    accessKey: username,
                    secretKey: password,
                    timeout: timeout,
                    singlePriority: true,
                    networkPolicy: networkPolicy);
            }
            else if (provider == QueueProvider.RabbitMQ)
            {
                maxSendCount = maxSendCount ?? QueueSettings.MaxRejectCountForNonSQS;
                queue = new RabbitQueue(
                    queueFqdn: queueFqdn,
                    queueId: queueId,
                    username: username,
                    password: password,
                    timeout: timeout,
                    networkPolicy: networkPolicy,
                    maxSendCount: maxSendCount.Value);
            }
            else if (provider == QueueProvider.Dummy)
            {
                maxSendCount = maxSendCount ?? QueueSettings.MaxRejectCountForNonSQS;
                queue = new Talmevel.Tasks.Queue.DummyQueue(queueId, (int)maxSendCount);
            }

            return queue;
        }

        public virtual IEnumerable<IQueue> OpenQueues(
            QueueProvider provider,
            string queueFqdn,
            string queueNamespace,
            IEnumerable<string> queueIds,
            string account,
            string password,
            TimeSpan timeout,
            NetworkPolicy networkPolicy = null,
            int? maxSendCount = null)
        {
            networkPolicy = networkPolicy ?? NetworkPolicy.Default;
            // SQS defaults to MaxSendCount. RabbitMQ and Dummy default to
            // MaxRejectCountForNonSQS.
            maxSendCount = maxSendCount ?? ((provider == QueueProvider.Sqs || provider == QueueProvider.SqsSingle)
                ? QueueSettings.MaxSendCount
                : QueueSettings.MaxRejectCountForNonSQS);
            // This is lazy: queues are opened only as the result is enumerated, and again on each
            // enumeration.
            foreach (var queueId in queueIds)
            {
                yield return this.OpenQueue(
                    provider: provider,
                    queueFqdn: queueFqdn,
                    queueNamespace: queueNamespace,
                    queueId: queueId,
                    username: account,
                    password: password,
                    timeout: timeout,
                    networkPolicy: networkPolicy,
                    maxSendCount: maxSendCount);
            }
        }
    }
}
