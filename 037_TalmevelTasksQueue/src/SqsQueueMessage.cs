using Amazon.Runtime;
using Amazon.SQS;
using Amazon.SQS.Model;
using System.Diagnostics;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Wraps one received SQS message and maps heartbeat, reject, acknowledge and dead-letter onto
    /// visibility timeout changes, deletes and sends on the source queue.
    /// </summary>
    internal class SqsQueueMessage : QueueMessageBase
    {
        private const string ReceiptHandleIsInvalidErrorCode = "ReceiptHandleIsInvalid";

        /// <summary>
        /// Gets the source queue of the message.
        /// </summary>
        private SqsQueue Source { get; }

        /// <summary>
        /// Gets the URL of the source queue.
        /// </summary>
        private string QueueUrl { get; }

        /// <summary>
        /// Gets the original SQS message.
        /// </summary>
        private Message Message { get; }

        /// <summary>
        /// Gets the stopwatch used to record the message heartbeats.
        /// </summary>
        private Stopwatch LastHeartbeat { get; } = new Stopwatch();

        /// <summary>
        /// Gets the minimum number of seconds that must elapse between a heartbeat and the previous heartbeat to null.
        /// </summary>
        private int MinimumHeartbeatSeconds { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqsQueueMessage"/> class.
        /// </summary>
        /// <param name="source">The source queue of the message.</param>
        /// <param name="queueUrl">The URL of the source queue.</param>
        /// <param name="message">The original SQS message.</param>
        /// <param name="messageBody">The raw body of the message.</param>
        /// <param name="minimumHeartbeatSeconds">The minimum number of seconds that must elapse between a heartbeat and the previous heartbeat to null.</param>
        public SqsQueueMessage(SqsQueue source, string queueUrl, Message message, string messageBody, int minimumHeartbeatSeconds = 30)
            : base(messageBody)
        {
            Source = source;
            QueueUrl = queueUrl;
            Message = message;
            MinimumHeartbeatSeconds = minimumHeartbeatSeconds;
        }

        /// <summary>
        /// Updates the timeout for the current message.
        /// </summary>
        protected override void HandleHeartbeat()
        {
            try
            {
                // Locks on the message so concurrent heartbeats cannot both pass the elapsed check
                // and reset the stopwatch out of order.
                lock (Message)
                {
                    // The first heartbeat always extends; later ones are throttled to one per
                    // MinimumHeartbeatSeconds, and the new timeout of four times that plus five
                    // (125 seconds at the default of 30) keeps the message hidden across several
                    // missed heartbeats.
                    if (!LastHeartbeat.IsRunning || LastHeartbeat.Elapsed.TotalSeconds >= MinimumHeartbeatSeconds)
                    {
                        // Minimum of 5 seconds, which is the AWS minimum
                        Source.UpdateMessageTimeout(QueueUrl, Message, MinimumHeartbeatSeconds * 4 + 5);
                        // Restart only after a successful update, so a failed call lets the next
                        // heartbeat retry at once.
                        LastHeartbeat.Restart();
                    }
                }
            }
            catch (AmazonSQSException e) when (e.ErrorCode == ReceiptHandleIsInvalidErrorCode)
            {
                // The handle is already invalid and can't be reset on AWS, so we should just do nothing.
            }
        }

        /// <summary>
        /// A zero visibility timeout makes the message visible again right away, so another
        /// receiver can pick it up.
        /// </summary>
        protected override void HandleReject()
        {
            Source.UpdateMessageTimeout(QueueUrl, Message, 0);
        }

        protected override void HandleAcknowledge()
        {
            Source.DeleteFromQueue(QueueUrl, Message);
        }

        /// <summary>
        /// The original is deleted only once the dead-letter copy is sent, so a failed send leaves
        /// it on its queue; a null body is never sent.
        /// </summary>
        protected override void HandleSendToDeadLetterQueue()
        {
            if (MessageBody == null || Source.SendDeadLetter(MessageBody))
            {
                Acknowledge();
            }
        }
    }
}
