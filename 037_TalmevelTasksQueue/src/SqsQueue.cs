using Amazon;
using Amazon.Runtime;
using Amazon.SQS;
using Amazon.SQS.Model;
using MoreLinq;
using Newtonsoft.Json;
using Talmevel.Common;
using Talmevel.Log.Application;
using Polly;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Generic queue wrapper for sending and receiving serialized messages to / from an Amazon SQS queue.
    /// </summary>
    public class SqsQueue : SafeDisposable, IQueue
    {
        /// <summary>
        /// The SQS client.
        /// </summary>
        private IAmazonSQS SqsClient { get; }

        /// <summary>
        /// Determines if a single set of queues should be used for all types of
        /// messages or if each type should have its own set of queues.
        /// </summary>
        private bool SinglePriority { get; }

        /// <summary>
        /// Network policy used for retries and timeouts.
        /// </summary>
        private NetworkPolicy NetworkPolicy { get; }

        /// <summary>
        /// Optional - AWS account ID. https://docs.aws.amazon.com/general/latest/gr/acct-identifiers.html
        /// </summary>
        private string AccountId { get; }

        /// <summary>
        /// Table that maps priority to the URL for the queue.
        /// </summary>
        private Dictionary<Priority, SqsQueueDescription> QueueDescriptionsByPriority = null;

        /// <summary>
        /// Builds the table of queue descriptions by priority, including the dead letter queue.
        /// </summary>
        /// <param name="region">The AWS region of the queues</param>
        /// <param name="queueId">The queue ID</param>
        /// <param name="singlePriority">If set, only the normal priority queue is described.</param>
        private Dictionary<Priority, SqsQueueDescription> GetQueuesByPriority(RegionEndpoint region, string queueId, bool singlePriority)
        {
            var queueDescriptionsByPriority = new Dictionary<Priority, SqsQueueDescription>();
            queueId.Split(':');

            // When the flag is set, only the Normal queue and the dead letter queue are described.
            // Otherwise five priority queues share one dead letter queue.
            if (singlePriority)
            {
                queueDescriptionsByPriority[Priority.Normal] = new SqsQueueDescription(region, queueId, Priority.Normal, this.AccountId);
            }
            else
            {
                queueDescriptionsByPriority[Priority.Urgent] = new SqsQueueDescription(region, queueId, Priority.Urgent, AccountId);
                queueDescriptionsByPriority[Priority.High] = new SqsQueueDescription(region, queueId, Priority.High, AccountId);
                queueDescriptionsByPriority[Priority.Normal] = new SqsQueueDescription(region, queueId, Priority.Normal, AccountId);
                queueDescriptionsByPriority[Priority.Low] = new SqsQueueDescription(region, queueId, Priority.Low, AccountId);
                queueDescriptionsByPriority[Priority.Idle] = new SqsQueueDescription(region, queueId, Priority.Idle, AccountId);
            }

            // The dead letter queue is added in both modes because it is shared by every priority
            // queue.
            queueDescriptionsByPriority[Priority.DeadLetter] = new SqsQueueDescription(region, queueId, Priority.DeadLetter, AccountId);
            return queueDescriptionsByPriority;
        }

        /// <summary>
        /// Constructor. Sets up the SQS client and the queue descriptions.
        /// </summary>
        /// <param name="awsAccountId">Account number of the provider of this queue.</param>
        /// <param name="queueFqdn">The AWS region system name for the SQS queue you are connecting to</param>
        /// <param name="queueId">the queue ID for the queue you are connecting to.
        ///     If a colon is included, as the second part indicates the priority level.
        ///     In which case we remove the priority from the queueName
        /// </param>
        /// <param name="accessKey">The AWS key for access to the queue</param>
        /// <param name="secretKey">The AWS secret for access to the queue</param>
        /// <param name="timeout">The timeout to wait when sending and receiving messages</param>
        /// <param name="singlePriority">
        /// Indicates whether only the normal queue should be used to handle single priority queue use.
        /// If this is set all types of messages go to the same queue.
        /// </param>
        /// <param name="networkPolicy">Network policy object (allows overriding of retry policy and timeouts). Required for creating queues and sending batches.</param>
        public SqsQueue(
            string awsAccountId,
            string queueFqdn,
            string queueId,
            string accessKey,
            string secretKey,
            TimeSpan timeout,
            bool singlePriority,
            NetworkPolicy networkPolicy)
        {
            ChkArg.IsNotNull(networkPolicy, nameof(networkPolicy));
            this.NetworkPolicy = networkPolicy;
            this.AccountId = awsAccountId;

            ApplicationLogger.LogSafe(EventDefinition.BackendTaskWorker_StartSqsQueueInitialization);
            this.SinglePriority = singlePriority;

            AmazonSQSConfig sqsConfig = new AmazonSQSConfig();
            // queueFqdn must be an AWS region system name. The resulting endpoint is also passed
            // into every queue description, and the queue URLs are built from it.
            sqsConfig.RegionEndpoint = RegionEndpoint.GetBySystemName(queueFqdn);
            ApplicationLogger.LogSafe(EventDefinition.BackendTaskWorker_InitializedRegionEndpoint);
            sqsConfig.Timeout = timeout;
            
            // With no access key, credentials come from the instance profile and secretKey is
            // ignored. Otherwise both keys are used.
            if (string.IsNullOrEmpty(accessKey))
            {
                InstanceProfileAWSCredentials awsCredentials = new InstanceProfileAWSCredentials();
                ApplicationLogger.LogSafe(EventDefinition.BackendTaskWorker_InitializedInstanceCredentials);
                this.SqsClient = new AmazonSQSClient(awsCredentials, sqsConfig);
            }
            else
            {
                BasicAWSCredentials awsCredentials = new BasicAWSCredentials(accessKey, secretKey);
                this.SqsClient = new AmazonSQSClient(awsCredentials, sqsConfig);
            }

            ApplicationLogger.LogSafe(EventDefinition.BackendTaskWorker_InitializedAWSSqsClient);

            // The descriptions are built only from local values, and no AWS call is made here.
            // Whether the queues exist is checked only by CreateOrOpenQueue or ExistsAsync.
            this.QueueDescriptionsByPriority = GetQueuesByPriority(sqsConfig.RegionEndpoint, queueId, this.SinglePriority);

            ApplicationLogger.LogSafe(EventDefinition.BackendTaskWorker_CompletedSqsQueueInitialization);
        }

        /// <summary>
        /// Factory method to create a queue object given the input parameters and connect to the queue. This method will throw an exception if the queue does not exist and cannot be created.
        /// </summary>
        /// <param name="awsAccountId">Account number of the provider of this queue.</param>
        /// <param name="queueFqdn">The AWS region system name for the SQS queue you are connecting to</param>
        /// <param name="queueId">the queue ID for the queue you are connecting to.
        ///     If a colon is included, as the second part indicates the priority level.
        ///     In which case we remove the priority from the queueName
        /// </param>
        /// <param name="accessKey">The AWS key for access to the queue</param>
        /// <param name="secretKey">The AWS secret for access to the queue</param>
        /// <param name="timeout">The timeout to wait when sending and receiving messages</param>
        /// <param name="singlePriority">
        /// Indicates whether only the normal queue should be used to handle single priority queue use.
        /// If this is set all types of messages go to the same queue.
        /// </param>
        /// <param name="networkPolicy">Network policy object (allows overriding of retry policy and timeouts). Required for creating queues and sending batches.</param>
        public static async Task<SqsQueue> CreateOrOpenQueue(
            string awsAccountId,
            string queueFqdn,
            string queueId,
            string accessKey,
            string secretKey,
            TimeSpan timeout,
            bool singlePriority,
            NetworkPolicy networkPolicy,
            int maxSendCount,
            string environmentTag,
            string roleTag,
            CancellationToken token)
        {
            SqsQueue queue = new SqsQueue(awsAccountId, queueFqdn, queueId, accessKey, secretKey, timeout, singlePriority, networkPolicy);

            // The constructor only builds local state, so the queues are created or verified here,
            // before the instance is returned. Any creation failure is thrown from this call.
            await queue.CreateQueuesIfNeeded(maxSendCount, environmentTag, roleTag, token).ConfigureAwait(false);
            return queue;
        }


        /// <summary>
        /// Create the DlQ and all other queues if they do not exist.
        /// </summary>
        private async Task CreateQueuesIfNeeded(int maxSendCount, string environmentTag, string roleTag, CancellationToken token)
        {
            try
            {
                //Always create the DLQ first, since the other queues need its Arn for their redrive policy.
                string dlqArn = await this.CreateDlqIfNeeded(environmentTag, roleTag, token).ConfigureAwait(false);

                List<Task> creationTasks = new List<Task>();
                foreach (var prioritizedQueueDescription in this.QueueDescriptionsByPriority.Values)
                {
                    if (prioritizedQueueDescription.Priority != Priority.DeadLetter)
                    {
                        // The priority queues do not depend on each other, so they are created at
                        // the same time. The dead letter queue is skipped here because it was
                        // already handled above.
                        creationTasks.Add(this.CreateQueueIfNeeded(dlqArn, prioritizedQueueDescription.Priority, maxSendCount, environmentTag, roleTag, token));
                    }
                }

                await Task.WhenAll(creationTasks).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_CreateQueuesIfNeeded_Exception, this.ToString(), exception);
                throw;
            }
        }

        /// <summary>
        /// Creates the queue for the given priority with a redrive policy to the dead letter queue, if it does not exist.
        /// </summary>
        private async Task CreateQueueIfNeeded(string dlqArn, Priority priority, int maxResendCount, string environmentTag, string roleTag, CancellationToken token)
        {
            try
            {
                // Queue creation is skipped for queues that already exist, so the existing
                // attributes and tags of those queues are left as they are.
                if (!(await this.CheckQueueExists(priority, token).ConfigureAwait(false)))
                {
                    // A message that has been received more than maxReceiveCount times is moved by
                    // SQS to the dead letter queue named by deadLetterTargetArn. Literal braces in
                    // the format string are doubled so that string.Format leaves them in place.
                    string maxResendPolicyString = string.Format("{{ \"deadLetterTargetArn\" : \"{0}\", \"maxReceiveCount\" : \"{1}\"}}", dlqArn, maxResendCount.ToString());
                    string queueName = this.QueueDescriptionsByPriority[priority].Id;
                    var sqsRequest = new Amazon.SQS.Model.CreateQueueRequest()
                    {
                        QueueName = queueName,
                        Attributes = new Dictionary<string, string>
                        {
                            { "RedrivePolicy", maxResendPolicyString }
                        },
                        Tags = new Dictionary<string, string>
                        {
                            { "Environment", environmentTag },
                            { "Role", roleTag}
                        }
                    };

                    Amazon.SQS.Model.CreateQueueResponse sqsResult = await this.SqsClient.CreateQueueAsync(sqsRequest, token).ConfigureAwait(false);

                    if (this.IsSuccessStatusCode(sqsResult.HttpStatusCode))
                    {
                        ApplicationLogger.LogSafe(EventDefinition.SQS_QueueCreated, queueName);
                        // The URL that SQS returns must match the one derived in
                        // SqsQueueDescription. Later send and receive calls use the derived URL,
                        // so a mismatch means they would target a different queue.
                        ChkExpect.AreEqual(this.QueueDescriptionsByPriority[priority].Url.ToLowerInvariant(), sqsResult.QueueUrl.ToLowerInvariant(), "QueueUrl");
                    }
                    else
                    {
                        throw new Exception(string.Format("Dlq creation request did not succeed. Result code={0}. ResponseMetadata={1}", sqsResult.HttpStatusCode, sqsResult.ResponseMetadata));
                    }
                }
            }
            catch (Exception exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_CreateQueueIfNeeded_Exception, this.ToString(), exception);
                throw;
            }
        }

        /// <summary>
        /// Checks to see if the dead letter queue exists and creates it if it does not.
        /// </summary>
        /// <returns>
        /// The Arn of the dead letter queue. 
        /// Will throw an exception if no queue can either be found or created.
        /// </returns>
        private async Task<string> CreateDlqIfNeeded(string environmentTag, string roleTag, CancellationToken token)
        {
            try
            {
                string dlqArn;
                //If we already have a dlq, then we know what its Url is and we can go ahead and get its Arn directly.
                if (await this.CheckQueueExists(Priority.DeadLetter, token).ConfigureAwait(false))
                {
                    GetQueueAttributesRequest getAttributesRequest = new Amazon.SQS.Model.GetQueueAttributesRequest()
                    {
                        QueueUrl = this.QueueDescriptionsByPriority[Priority.DeadLetter].Url,
                        AttributeNames = new List<string>() { "QueueArn" }
                    };
                    GetQueueAttributesResponse attributesResponse = await this.SqsClient.GetQueueAttributesAsync(getAttributesRequest, token).ConfigureAwait(false);
                    dlqArn = attributesResponse.Attributes["QueueArn"];

                }
                //If we had to create a dlq, then we know what its URL is and we can go ahead and get its Arn directly.
                else
                {
                    string queueName = this.QueueDescriptionsByPriority[Priority.DeadLetter].Id;
                    var sqsRequest = new CreateQueueRequest()
                    {
                        QueueName = queueName,
                        Tags = new Dictionary<string, string>
                        {
                            { "Environment", environmentTag },
                            { "Role", roleTag}
                        }
                    };

                    CreateQueueResponse sqsResult = await this.SqsClient.CreateQueueAsync(sqsRequest, token).ConfigureAwait(false);

                    if (this.IsSuccessStatusCode(sqsResult.HttpStatusCode))
                    {
                        ApplicationLogger.LogSafe(EventDefinition.SQS_QueueCreated, queueName);
                        ChkExpect.AreEqual(this.QueueDescriptionsByPriority[Priority.DeadLetter].Url.ToLowerInvariant(), sqsResult.QueueUrl.ToLowerInvariant(), "QueueUrl");
                        GetQueueAttributesRequest getAttributesRequest = new Amazon.SQS.Model.GetQueueAttributesRequest()
                        {
                            QueueUrl = sqsResult.QueueUrl,
                            AttributeNames = new List<string>() { "QueueArn" }
                        };
                        GetQueueAttributesResponse attributesResponse = await this.SqsClient.GetQueueAttributesAsync(getAttributesRequest, token).ConfigureAwait(false);
                        dlqArn = attributesResponse.Attributes["QueueArn"];
                    }
                    else
                    {
                        throw new Exception(string.Format("Dlq creation request did not succeed. Result code={0}. ResponseMetadata={1}", sqsResult.HttpStatusCode, sqsResult.ResponseMetadata));
                    }
                }


                return dlqArn;
            }
            catch (Exception exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_CreateDlqIfNeeded_Exception, this.ToString(), exception);
                throw;
            }
        }

        private async Task<bool> CheckQueueExists(Priority priority, CancellationToken token)
        {
            // If no exception occurs during get queue URL, the queue exists with given name. Else, get queue URL
            // throws an exception and we know the queue does not exist
            bool queueExists = true;
            var request = new GetQueueUrlRequest()
            {
                QueueOwnerAWSAccountId = this.AccountId,
                QueueName = this.QueueDescriptionsByPriority[priority].Id
            }; 

            try
            {
                // GetQueueUrl throws QueueDoesNotExistException for a missing queue, and that is
                // treated as "does not exist". A blank URL is treated the same way. Any other
                // error is logged and rethrown, so the caller cannot mistake an outage for a
                // missing queue.
                string checkQueueUrl = (await this.SqsClient.GetQueueUrlAsync(request, token).ConfigureAwait(false)).QueueUrl;
                queueExists = !string.IsNullOrWhiteSpace(checkQueueUrl);
            }
            catch (QueueDoesNotExistException)
            {
                queueExists = false;
            }
            catch (Exception exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_CheckQueueExists_Exception, this.ToString(), exception);
                throw;
            }

            return queueExists;
        }

        #region IQueue Members

        /// <summary>
        /// Waits for the specified amount of time for a message to appear in the queue. Returns any message that
        /// appears, or returns null if no message appears by the timeout. This method can optionally be
        /// set to attempt to get messages in a non-blocking fashion with a zero timeout. Though useful for
        /// busy waiting, such usage will subject the client to AWS throttling rules.
        /// </summary>
        /// <param name="timeout">The specified timeout</param>
        /// <returns>A QueueMessage containing the next available message, or null if there is no message available before the timeout expires.</returns>
        public IQueueMessage Receive(TimeSpan timeout)
        {
            IQueueMessage message = null;
            try
            {
                if (this.SinglePriority)
                {
                    // In single priority mode only the Normal queue is polled, for the full
                    // timeout in one long poll.
                    message = this.GetMessageFromQueue(this.QueueDescriptionsByPriority[Priority.Normal], timeout);
                }
                else
                {
                    message = this.GetMessageFromQueues(timeout);
                }
            }
            catch (ThreadAbortException)
            {
                // ignore ThreadAbortException, which processing will not move further in this case.
            }
            catch (Exception exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_ReceivePeekFailure, this.ToString(), exception);
                throw;
            }

            return message;
        }

        /// <summary>
        /// Tries to process one message from the queues using one second timeout for each queue.
        /// </summary>
        /// <param name="timeout">Timeout for receive call</param>
        /// <returns>Message if any was available.</returns>
        private SqsQueueMessage GetMessageFromQueues(TimeSpan timeout)
        {
            Stopwatch watch = Stopwatch.StartNew();
            var exceptions = new List<Exception>();
            while (true)
            {
                // Each queue is polled in the order given by Priority.OrderedPriorities with a one
                // second wait, and the first message found is returned. A lower priority queue is
                // therefore only reached when every queue before it came back empty in this pass.
                foreach (Priority priority in Priority.OrderedPriorities)
                {
                    try
                    {
                        SqsQueueMessage message = this.GetMessageFromQueue(this.QueueDescriptionsByPriority[priority], TimeSpan.FromSeconds(1));
                        if (message != null)
                        {
                            return message;
                        }
                    }
                    catch (Exception exception)
                    {
                        // A failure on one queue is recorded and polling moves on to the next
                        // priority, so one failing queue does not block delivery from the others.
                        // The recorded errors are only thrown if no message turns up before the
                        // timeout.
                        exceptions.Add(exception);
                    }
                }

                // Remaining budget is measured from the start of the whole call, not of this pass,
                // so a pass that takes longer than the timeout ends the loop even if the timeout
                // is short. For example, with a 10 second timeout and 7 seconds already spent,
                // 3000 ms are left and the loop sleeps 3000 ms before one final pass.
                int millisecondsLeft = (int)(timeout - watch.Elapsed).TotalMilliseconds;
                if (millisecondsLeft <= 0)
                {
                    break;
                }

                // The sleep between passes is capped at 15 seconds so that the queues are polled
                // again at least that often. With a 60 second timeout and 5 seconds spent, the
                // loop sleeps 15000 ms rather than 55000 ms.
                Thread.Sleep(Math.Min(millisecondsLeft, 15000));
            }

            // If any exceptions happened and no message was returned, we'll throw.
            if (exceptions.Any())
            {
                Exception combined = new AggregateException("Exceptions thrown in GetMessageFromQueues and no message was eventually returned", exceptions);
                ApplicationLogger.LogSafe(EventDefinition.SQS_GetMessageFromQueues_Exception, this.ToString(), combined);
                throw combined;
            }

            return null;
        }

        /// <summary>
        /// Attempts to receive a message from a given queue with patience within the specified timeout value (timeout granularity is in seconds).
        /// </summary>
        /// <param name="queueDescription">Queue description to try to receive a message from until timeout.</param>
        /// <param name="timeout">Specified timeout.</param>
        /// <returns>SQSQueueMessage retrieved from queue if no exception is met and timeout permits.</returns>
        /// <exception cref="ApplicationException">Throws ApplicationException if unable to poll message from SQS.</exception>
        private SqsQueueMessage GetMessageFromQueue(SqsQueueDescription queueDescription, TimeSpan timeout)
        {
            SqsQueueMessage message = null;
            try
            {
                // Catch the timeout into an int
                int timeoutSeconds = (int)timeout.TotalSeconds;
                if (timeoutSeconds <= 0)
                {
                    // We need at least one for AWS API to work.
                    timeoutSeconds = 1;
                }

                // The long poll wait cannot exceed twenty seconds.
                timeoutSeconds = Math.Min(timeoutSeconds, 20);

                ReceiveMessageResponse result = AsyncHelper.RunSync(() => this.SqsClient.ReceiveMessageAsync(
                    new ReceiveMessageRequest(queueDescription.Url)
                    {
                        WaitTimeSeconds = timeoutSeconds,
                        MaxNumberOfMessages = 1
                    }));
                message = this.HandleReceiveMessageResponse(result, queueDescription.Url);
            }
            catch (ThreadAbortException)
            {
                message = null;
            }
            catch (OperationCanceledException)
            {
                // If we aborted from large waits it thows OperationCanceledException
                message = null;
            }
            catch (Exception exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_GetMessageFromQueue_Exception, this.ToString(), queueDescription.Url);
                // Other failures are rethrown as ApplicationException with the original exception
                // attached as the inner exception. The log line above records only the queue URL
                // and not the exception.
                throw new ApplicationException(string.Format(EventDefinition.SQS_GetMessageFromQueue_Exception.Message, this.ToString(), queueDescription.Url), exception);
            }

            return message;
        }

        private SqsQueueMessage HandleReceiveMessageResponse(ReceiveMessageResponse response, string queueUrl)
        {
            if (!this.IsSuccessStatusCode(response.HttpStatusCode))
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_ReceiveMessageFailure, response.HttpStatusCode, queueUrl);
                return null;
            }

            // A successful response with no messages means the long poll timed out empty, and null
            // is returned.
            if (response != null && response.Messages?.Count > 0)
            {
                // Only one message is requested at a time.
                ChkExpect.AreEqual(response?.Messages?.Count, 1, "Multiple messages were received.");
                Amazon.SQS.Model.Message desiredMessage = response.Messages[0];
                // The message is wrapped together with its queue URL, so that later visibility
                // updates and deletes go to the queue it came from.
                return new SqsQueueMessage(this, queueUrl, desiredMessage, desiredMessage.Body, 30);
            }

            return null;
        }

        /// <summary>
        /// Updates the invisibility of a message so its no longer avaialable for processing.
        /// It's visibility can be set back to zero to allow re-processing e.g. to indicate a retry.
        /// </summary>
        /// <param name="queueUrl">The queue Url on which the message resides</param>
        /// <param name="messages">The message to update. It should already have been read from the queue</param>
        /// <param name="timeoutSeconds">The Invisibility duration in seconds</param>
        public void UpdateMessageTimeout(string queueUrl, Amazon.SQS.Model.Message messages, int timeoutSeconds)
        {
            try
            {
                // A visibility timeout of zero makes the message receivable again right away,
                // which can be used to request a retry. A larger value keeps the message hidden
                // from other consumers for that many seconds.
                ChangeMessageVisibilityRequest request = new ChangeMessageVisibilityRequest(queueUrl, messages.ReceiptHandle, timeoutSeconds);
                Amazon.SQS.Model.ChangeMessageVisibilityResponse result = AsyncHelper.RunSync(() => this.SqsClient.ChangeMessageVisibilityAsync(request));
                // A non-success status is logged but does not throw. Only exceptions from the
                // client call are rethrown.
                if (!this.IsSuccessStatusCode(result.HttpStatusCode))
                {
                    ApplicationLogger.LogSafe(EventDefinition.SQS_ChangeMessageVisibilityFailure, result.HttpStatusCode, queueUrl);
                }
            }
            catch (Exception exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_ChangeMessageVisibility_Exception, this.ToString(), queueUrl, exception);
                throw;
            }
        }

        /// <summary>
        /// Deletes a message from the given queue.
        /// </summary>
        /// <param name="queueUrl">The queue Url on which the message resides</param>
        /// <param name="message">The message to delete. It should already have been read from the queue.</param>
        public void DeleteFromQueue(string queueUrl, Amazon.SQS.Model.Message message)
        {
            // The receipt handle comes from the receive that delivered the message, so the message
            // must have been received first. A failed status is only logged, and the caller is not
            // told.
            Amazon.SQS.Model.DeleteMessageResponse result = AsyncHelper.RunSync(() => this.SqsClient.DeleteMessageAsync(queueUrl, message.ReceiptHandle));
            if (!this.IsSuccessStatusCode(result.HttpStatusCode))
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_DeleteFailure, result.HttpStatusCode, queueUrl);
            }
        }

        /// <summary>
        /// Sends a message to the queue. The message will be marshalled to a JSON string and sent.
        /// </summary>
        /// <typeparam name="T">The type of the message</typeparam>
        /// <param name="message">A reference to the message object</param>
        /// <param name="priority">Priority of the message. This dictates which queue the message gets delivered to.</param>
        public bool Send<T>(T message, Priority priority)
        {
            return AsyncHelper.RunSync(() => SendAsync(message, priority, CancellationToken.None));
        }

        private async Task<bool> SendAsyncNoRetry(string queueUrl, string serializedMessage, CancellationToken token)
        {
            bool succeeded = true;
            // This check happens before each attempt, so a retry policy stops sending once the
            // token is cancelled.
            token.ThrowIfCancellationRequested();
            Amazon.SQS.Model.SendMessageResponse result = await this.SqsClient.SendMessageAsync(queueUrl, serializedMessage, token).ConfigureAwait(false);
            if (!this.IsSuccessStatusCode(result.HttpStatusCode))
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_SendFailure, result.HttpStatusCode, queueUrl);
                succeeded = false;
            }

            return succeeded;
        }

        /// <summary>
        /// Sends a message to the queue. The message will be marshalled to a JSON string and sent.
        /// </summary>
        /// <typeparam name="T">The type of the message</typeparam>
        /// <param name="message">A reference to the message object</param>
        /// <param name="priority">Priority of the message. This dictates which queue the message gets delivered to.</param>
        /// <param name="token">CancellationToken for this task</param>
        public async Task<bool> SendAsync<T>(T message, Priority priority, CancellationToken token)
        {
            bool succeeded = true;
            ChkArg.IsNotNull(message, nameof(message));
            token.ThrowIfCancellationRequested();
            // In single priority mode only the Normal queue exists, so any other priority is
            // rejected before a lookup that would fail.
            if (this.SinglePriority && priority != Priority.Normal)
            {
                throw new Exception("This queue supports only single priority level (Normal).");
            }

            try
            {
                string queueUrl = this.QueueDescriptionsByPriority[priority].Url;
                string serializedMessage = QueueMessageBase.SerializedMessage(message);
                // Serialization happens once, outside the retry policy, so every attempt sends the
                // same body. ExecuteAndCaptureAsync does not throw when retries run out. The final
                // exception is logged here, and the captured Result is returned.
                PolicyResult<bool> result = await this.NetworkPolicy.SendAsyncPolicy.ExecuteAndCaptureAsync(tkn => SendAsyncNoRetry(queueUrl, serializedMessage, tkn), token).ConfigureAwait(false);
                if (result.FinalException != null)
                {
                    ApplicationLogger.LogSafe(EventDefinition.SQS_SendClientFailure, this.QueueDescriptionsByPriority[priority].Url, result.FinalException);
                }

                succeeded = result.Result;
            }
            catch (Exception exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_SendClientFailure, this.QueueDescriptionsByPriority[priority].Url, exception);
                // Send failures are reported through the return value, not thrown. Callers must
                // check the returned bool.
                succeeded = false;
            }

            return succeeded;
        }

        /// <summary>
        /// Sends provided messages in batches receivable by SQS worker.
        /// </summary>
        /// <typeparam name="T">Type of messages.</typeparam>
        /// <param name="messagesByPriority">
        /// Messages with associated IDs (correlation IDs, if not provided use index 0..n) per priority.
        /// 
        /// At least one prioritized group of messages must be provided.
        /// </param>
        /// <param name="cancellationToken">Cancellation token with which to abort batch sending.</param>
        /// <returns>Batch result of which provides a IList%lt;T&gt; failedMessages which can be retried.</returns>
        public async Task<SendBatchResult<T>> SendBatchAsync<T>(
            IDictionary<Priority, IList<(int index, T message)>> messagesByPriority, 
            CancellationToken cancellationToken)
        {
            object messageResultLock = new object();

            var messagesById = new Dictionary<string, T>();
            var unsentMessageIds = new HashSet<string>(); 

            cancellationToken.ThrowIfCancellationRequested();
            ChkArg.IsNotNullOrEmpty(messagesByPriority, nameof(messagesByPriority));

            try
            {
                if (this.SinglePriority)
                {
                    // In single priority mode, only one queue (Normal) is described, so exactly
                    // one key is allowed and it must be Normal.
                    ChkExpect.AreEqual(1, messagesByPriority.Keys.Count, "Count");
                    ChkExpect.AreEqual(Priority.Normal, messagesByPriority.Keys.First(), "messagesByPriority.Keys.First()");
                }

                var sendBatchTasks = new List<Task<PolicyResult<bool>>>();

                foreach (var priority in messagesByPriority.Keys)
                {
                    // MoreLinq Batch splits each priority's list into chunks of at most
                    // MaxQueueBatch entries, and each chunk becomes one SendMessageBatch request
                    // with its own retry policy. For example, 25 messages with a limit of 10 give
                    // chunks of 10, 10 and 5.
                    foreach (var messageBatch in messagesByPriority[priority].Batch(Talmevel.Settings.SettingsProvider<Settings>.Default.MaxQueueBatch))
                    {
                        List<SendMessageBatchRequestEntry> entries = new List<SendMessageBatchRequestEntry>();

                        foreach (var pair in messageBatch)
                        {
                            (int id, T message) = pair;
                            // The integer ID becomes the batch entry ID and the key into the
                            // shared tables. IDs must be unique across all priorities in one call.
                            // A repeated ID overwrites the stored message, and only one entry of
                            // the pair can be tracked as unsent. The entry ID is parsed back to an
                            // int when failures are collected.
                            string idStr = $"{id}";
                            entries.Add(new SendMessageBatchRequestEntry(idStr, QueueMessageBase.SerializedMessage(message)));

                            // remember the messages we are processing
                            lock (messageResultLock)
                            {
                                messagesById[idStr] = message;
                                unsentMessageIds.Add(idStr);
                            }
                        }

                        async Task<bool> sendAsync(CancellationToken tkn)
                        {
                            List<SendMessageBatchRequestEntry> entriesToSend;
                            // messagesById and unsentMessageIds are shared by every batch task,
                            // which all run at the same time. Every read and write of
                            // unsentMessageIds inside the tasks therefore takes messageResultLock.
                            lock (messageResultLock)
                            {
                                // reset the list to ones that failed to send in previous attempt
                                entriesToSend = entries.Where(e => unsentMessageIds.Contains(e.Id)).ToList();
                            }

                            if (entriesToSend.Any())
                            {
                                Amazon.SQS.Model.SendMessageBatchResponse batchResult = await this.SqsClient.SendMessageBatchAsync(this.QueueDescriptionsByPriority[priority].Url, entriesToSend, tkn)
                                    .ConfigureAwait(false);

                                // removed successes from state
                                lock (messageResultLock)
                                {
                                    foreach (SendMessageBatchResultEntry entry in batchResult.Successful ?? new List<SendMessageBatchResultEntry>())
                                    {
                                        if (unsentMessageIds.Contains(entry.Id))
                                        {
                                            unsentMessageIds.Remove(entry.Id);
                                        }
                                    }
                                }

                                // False (some entries failed) makes the policy retry those entries.
                                return !(batchResult.Failed?.Any() ?? false);
                            }

                            return true;
                        }

                        sendBatchTasks.Add(this.NetworkPolicy.SendAsyncPolicy.ExecuteAndCaptureAsync(sendAsync, cancellationToken));
                    }
                }

                List<Exception> exceptions = new List<Exception>();
                // ExecuteAndCaptureAsync captures each task's final exception instead of throwing
                // it, so WhenAll waits for every batch to finish. Every failure is then gathered
                // into one AggregateException.
                foreach (var sendBatchTask in await Task.WhenAll(sendBatchTasks).ConfigureAwait(false))
                {
                    if (sendBatchTask.FinalException != null)
                    {
                        exceptions.Add(sendBatchTask.FinalException);
                    }
                }

                AggregateException exception = null;
                if (exceptions.Any())
                {
                    // The partial result is returned together with the aggregated exception, so
                    // callers can retry the failed messages.
                    exception = new AggregateException(exceptions);
                    ApplicationLogger.LogSafe(EventDefinition.SqsQueue_SendBatchAsync_Failure, this.ToString(), exception);
                }

                var failedMessages = new List<(int Id, T Message)>();
                // Any ID still in this set after all tasks finish is reported as failed. This
                // includes entries that SQS rejected in a batch and entries from batches whose
                // retries ran out.
                foreach (string stringId in unsentMessageIds)
                {
                    int id = int.Parse(stringId);
                    failedMessages.Add((id, messagesById[stringId]));
                }

                return new SendBatchResult<T>(this.ToString(), failedMessages, exception);
            }
            catch (Exception exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.SqsQueue_SendBatchAsync_Failure, this.ToString(), exception);
                // When an exception is thrown before the sends complete, the result holds only the
                // exception and lists no failed messages.
                return new SendBatchResult<T>(this.ToString(), exception);
            }
        }

        /// <summary>
        /// Removes all messages from the queue.
        /// </summary>
        /// <returns>Value indicating whether all queues are supposed to have been purged.</returns>
        public bool Purge()
        {
            try
            {
                bool succeeded = true;
                // Every described queue is purged, and that includes the dead letter queue. The
                // loop continues past a failing queue, and the result is false if any queue
                // failed.
                var queueUrls = this.QueueDescriptionsByPriority.Values.Select(qd => qd.Url).ToList();
                foreach (string queueUrl in queueUrls)
                {
                    var sqsResult = AsyncHelper.RunSync(() => this.SqsClient.PurgeQueueAsync(queueUrl));
                    if (!this.IsSuccessStatusCode(sqsResult.HttpStatusCode))
                    {
                        succeeded = false;
                        ApplicationLogger.LogSafe(EventDefinition.SQS_PurgeFailure, sqsResult.HttpStatusCode, queueUrl);
                    }
                }

                return succeeded;
            }
            catch (Exception exception)
            {
                // An exception while purging stops the loop, so the remaining queues are not
                // purged, and false is returned.
                ApplicationLogger.LogSafe(EventDefinition.SQS_PurgeClientFailure, this.QueueDescriptionsByPriority.First().Value.Id, exception);
                return false;
            }
        }

        /// <summary>
        /// Waits for the specified amount of time for a message to appear in the dead letter queue. Returns any message that
        /// appears, or returns null if no message appears by the timeout.
        /// </summary>
        /// <param name="timeout">The specified timeout</param>
        /// <returns>A QueueMessage containing the next available message, or null if there is no message available before the timeout expires.</returns>
        public IQueueMessage ReceiveDeadLetter(TimeSpan timeout)
        {
            IQueueMessage message = null;
            try
            {
                message = this.GetMessageFromQueue(this.QueueDescriptionsByPriority[Priority.DeadLetter], timeout);
            }
            catch (Exception exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.Queue_ReceiveDlq_Exception, this.ToString(), exception);
                throw;
            }

            return message;
        }
        #endregion

        /// <summary>
        /// Destroys the queues associated with this queue client.
        /// </summary>
        public async Task<bool> DestroyQueueAsync(CancellationToken token)
        {
            try
            {

                List<Task<PolicyResult<bool>>> tasks = new List<Task<PolicyResult<bool>>>();
                foreach (SqsQueueDescription queueDescription in this.QueueDescriptionsByPriority.Values)
                {
                    // Every described queue is deleted, including the dead letter queue. The
                    // deletes run in parallel, and each has its own retry policy.
                    tasks.Add(this.NetworkPolicy.SendAsyncPolicy.ExecuteAndCaptureAsync(tkn => DestroyQueueAsyncNoRetry(queueDescription.Url, tkn), token));
                }

                // The result is true only if every queue's final attempt reported success.
                return (await Task.WhenAll(tasks).ConfigureAwait(false)).All(r => r.Result);
            }
            catch (Exception exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_DestroyQueueAsync_Exception, this.ToString(), exception);
                throw;
            }
        }

        private async Task<bool> DestroyQueueAsyncNoRetry(string queueUrl, CancellationToken token)
        {
            DeleteQueueRequest sqsRequest = new DeleteQueueRequest()
            {
                QueueUrl = queueUrl
            };

            try
            {
                Amazon.SQS.Model.DeleteQueueResponse sqsResult = await this.SqsClient.DeleteQueueAsync(sqsRequest, token).ConfigureAwait(false);
                if (this.IsSuccessStatusCode(sqsResult.HttpStatusCode))
                {
                    ApplicationLogger.LogSafe(EventDefinition.SQS_DestoryQueue_Complete, queueUrl);
                    return true;
                }
                else
                {
                    ApplicationLogger.LogSafe(EventDefinition.SQS_DestoryQueue_Failure, queueUrl, sqsResult.HttpStatusCode.ToString(), sqsResult.ResponseMetadata.ToString());
                    return false;
                }
            }
            catch (Exception exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_DestoryQueue_Exception, queueUrl, exception);
                throw;
            }
        }

        /// <summary>
        /// Determine if the queue for the given priority exists already.
        /// </summary>
        public async Task<bool> ExistsAsync(Priority priority, CancellationToken token)
        {
            return await this.CheckQueueExists(priority, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the message to the dead-letter queue. It is assumed that the message is already pre-serialized.
        /// </summary>
        /// <param name="messageBody">The serialized message body</param>
        /// <returns>True if the message was successfully sent. False otherwise.</returns>
        public bool SendDeadLetter(string messageBody)
        {
            try
            {
                SqsQueueDescription dlqDescription = this.QueueDescriptionsByPriority[Priority.DeadLetter];
                // The body is sent as it is, with no serialization and no retry policy. Failures
                // return false instead of throwing.
                var sqsResult = AsyncHelper.RunSync(() => this.SqsClient.SendMessageAsync(dlqDescription.Url, messageBody));
                if (!this.IsSuccessStatusCode(sqsResult.HttpStatusCode))
                {
                    ApplicationLogger.LogSafe(EventDefinition.SQS_SendFailure, sqsResult.HttpStatusCode, dlqDescription.Url);
                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_SendClientFailure, this.QueueDescriptionsByPriority[Priority.DeadLetter].Url, exception);
                return false;
            }
        }

        public override string ToString()
        {
            // The dead letter queue is always added to the table, so this branch is reached only
            // if the table is empty.
            if (!this.QueueDescriptionsByPriority.Any())
            {
                return base.ToString();
            }

            // The first entry is used to label the log messages. Every description is built from
            // the same queueId.
            var firstQueueDescription = this.QueueDescriptionsByPriority.First().Value;
            var queueId = firstQueueDescription.Id;
            return "SQS queue set: " + queueId;
        }

        /// <summary>
        /// Checks if a status code is success or not.
        /// Under the hood, SQS calls various AWS API which returns various status code.
        /// </summary>
        /// <param name="httpStatusCode">Status code.</param>
        /// <returns>Value indicating whether status code is success or not.</returns>
        private bool IsSuccessStatusCode(HttpStatusCode httpStatusCode)
        {
            int statusCode = (int)httpStatusCode;
            // Any status code from 200 through 299 counts as success.
            return ((statusCode >= 200) && (statusCode <= 299));
        }

        #region SafeDisposable

        protected override void CleanupDisposableObjects()
        {
            // The SQS client is the only disposable resource this class owns.
            Dispose(SqsClient);
        }

        protected override void CleanupUnmanagedResources()
        {
            // no op.
        }

        #endregion
    }
}
