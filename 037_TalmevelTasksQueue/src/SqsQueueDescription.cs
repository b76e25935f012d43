using Amazon;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Describes one priority-specific SQS queue; the id and url are fixed at construction and
    /// derived only from the inputs.
    /// </summary>
    internal class SqsQueueDescription
    {
        /// <summary>
        /// Gets the identifier of the queue.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the priority of the queue.
        /// </summary>
        public Priority Priority { get; }

        /// <summary>
        /// Gets the url of the queue.
        /// </summary>
        public string Url { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqsQueueDescription"/> class.
        /// </summary>
        /// <param name="region">The region in which to contact.</param>
        /// <param name="idPrefix">The identifier prefix of the queue.</param>
        /// <param name="priority">The priority of the items in the queue.</param>
        /// <param name="accountId">The account identifier of the hosting account.</param>
        public SqsQueueDescription(RegionEndpoint region, string idPrefix, Priority priority, string accountId)
        {
            Priority = priority;
            // The id is prefix, a hyphen, then the priority prefix, lowercased, so "Tasks" with
            // priority prefix "High" gives "tasks-high".
            Id = (idPrefix + "-" + priority.Prefix).ToLowerInvariant();
            Url = GetQueueUrl(region, accountId, Id);
        }

        /// <summary>
        /// Gets the url of the specified queue.
        /// </summary>
        /// <param name="region">The region of the queue.</param>
        /// <param name="accountId">The id of the account in which the queue exists.</param>
        /// <param name="queueId">The identifier of the queue.</param>
        /// <returns>The url of the queue.</returns>
        private string GetQueueUrl(RegionEndpoint region, string accountId, string queueId)
        {
            // API Reference: http://docs.aws.amazon.com/AWSSimpleQueueService/latest/SQSDeveloperGuide/sqs-api.html
            return string.Format(Talmevel.Settings.SettingsProvider<Settings>.Default.SqsServiceUrl, region.SystemName) + "/" + accountId + "/" + queueId;
        }
    }
}
