using Amazon;
using Amazon.Runtime;
using Amazon.SQS;
using Amazon.SQS.Model;
using Newtonsoft.Json;
using Talmevel.Common;
using Talmevel.Log.Application;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Implements the SQS shared queue operations.
    /// 
    /// Queue naming is based on the environment and base queue name defined in the database QueueServer.QueueConnection
    /// field. It follows the following naming convention:
    /// 
    /// "[BaseQueueName]-[SubQueueName]"
    /// 
    /// Where [SubQueueName] refers to the specific sub queue for a given queue manager instance.
    /// </summary>
    public class SqsQueue<T> : SafeDisposable, IQueue<T>
    {
        private static readonly string DeadLetterPrefix = "deadletter";

        public const string ReceiptHandleIsInvalidErrorCode = "ReceiptHandleIsInvalid";
        public const string MessageNotInflightErrorCode = "AWS.SimpleQueueService.MessageNotInflight";
        private string deadLetterQueueUrl;

        private DataContractJsonSerializer serializer;
        IAmazonSQS sqs;

        // Identifier for the SQS queue set. This should be of the form: '[SQS service endpoint]:[BaseQueueName]'.
        private string id;
        // Priority-ordered array of queue URLs this instance is configured to read/write from.
        private string[] queueUrls;

        /// <summary>
        /// True if this instance of the queue is using single priority.
        /// </summary>
        private readonly bool singlePriority;

        /// <summary>
        /// Initializes an SQS shared queue client.
        /// </summary>
        /// <param name="id">Identifier for the SQS queue set. This should be of the form: '[SQS endpoint]:[BaseQueueName]'</param>
        /// <param name="accessKey">. If this is not provided, InstanceProfileAWSCredentials will be used.</param>
        /// <param name="secretKey">. If this is not provided, InstanceProfileAWSCredentials will be used.</param>
        /// <param name="timeout">Timeout</param>
        /// <param name="singlePriority">True when the queue is configured to have one single priority</param>
        /// <param name="useWcfSerializer">True to use old shared queue serializer, false to use the new one.</param>
        public SqsQueue(string id, string accessKey, string secretKey, TimeSpan timeout, bool singlePriority, bool useWcfSerializer)
        {
            this.id = id;


            // Sender and reader must be built with the same useWcfSerializer value, because a body
            // written by one serializer is only read back by the same serializer in
            // HandleReceiveMessageResponse.
            if (useWcfSerializer)
            {
                this.serializer = new DataContractJsonSerializer(typeof(T));
            }
            this.singlePriority = singlePriority;

            // The id must contain a colon. The part before it must be a region system name
            // accepted by RegionEndpoint.GetBySystemName, and the part after it is the base queue
            // name. An id without a colon throws IndexOutOfRangeException here.
            var parts = id.Split(':');
            var sqsEndpoint = parts[0];
            var baseQueueName = parts[1];

            var sqsConfiguration = new AmazonSQSConfig
            {
                RegionEndpoint = RegionEndpoint.GetBySystemName(sqsEndpoint),
                Timeout = timeout
            };


            // An empty or null access key falls back to instance profile credentials, and the
            // secret key is then ignored.
            if (string.IsNullOrEmpty(accessKey))
            {
                var awsCredentials = new InstanceProfileAWSCredentials();
                sqs = new AmazonSQSClient(awsCredentials, sqsConfiguration);
            }
            else
            {
                var awsCredentials = new BasicAWSCredentials(accessKey, secretKey);
                sqs = new AmazonSQSClient(awsCredentials, sqsConfiguration);
            }

            // The constructor makes network calls. It throws if any priority queue is missing or
            // ambiguous, so an instance never exists with a partial set of priority queues.
            if (singlePriority)
            {
                queueUrls = new string[1];
                queueUrls[0] = this.GetQueueUrl(baseQueueName, Priority.Normal.Prefix);
            }
            else
            {
                queueUrls = new string[Priority.NumberOfElements];

                // VERY IMPORTANT: These must stay in priority order from highest index (Idle) to lowest index (Urgent)
                queueUrls[Priority.Urgent.Index] = this.GetQueueUrl(baseQueueName, Priority.Urgent.Prefix);
                queueUrls[Priority.High.Index] = this.GetQueueUrl(baseQueueName, Priority.High.Prefix);
                queueUrls[Priority.Normal.Index] = this.GetQueueUrl(baseQueueName, Priority.Normal.Prefix);
                queueUrls[Priority.Low.Index] = this.GetQueueUrl(baseQueueName, Priority.Low.Prefix);
                queueUrls[Priority.Idle.Index] = this.GetQueueUrl(baseQueueName, Priority.Idle.Prefix);

                // Reverse URL order so we check for high priority items first on each poll
                Array.Reverse(queueUrls);
            }

            // The dead-letter queue is optional. A null URL here only makes the dead-letter
            // operations throw later, and Purge skips it.
            this.deadLetterQueueUrl = GetDeadLetterQueueUrl(baseQueueName);
        }

        /// <summary>
        /// Task.Run starts the call off the caller's synchronization context, so blocking here
        /// cannot deadlock against a captured UI or request context. GetAwaiter().GetResult()
        /// rethrows the original exception rather than an AggregateException, so the catch blocks
        /// below see SDK exceptions such as AmazonSQSException directly.
        /// </summary>
        private R ExpensiveRunSynchronously<R>(Func<Task<R>> func)
        {
            // This exists specifically to turn async calls into synchronous in a safe manner.
            // According to Microsoft in https://msdn.microsoft.com/en-us/magazine/jj991977.aspx, 
            // blocking on async calls should basically never be done but there is no designed way to 
            // call async code from sync calls and await the result and they state this to work. The 
            // safest method is to wait on the result.

            return Task.Run(func).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Gets the full SQS queue url for the given combination of queue name and priority prefix.
        /// </summary>
        private string GetQueueUrl(string prefix, string priorityPrefix)
        {

            // With the new naming convention, we capitalize queue URLs or make them nondeterministic. Rather than 
            // have to call both with the legacy and new formats, lower case the new queue URL always here. Legacy 
            // queue names are all lowercase so this does not affect legacy.
            string prefixWithPriority = (prefix + "-" + priorityPrefix).ToLowerInvariant();
            // The legacy name has no dash and keeps the caller's casing. It is tried first so that
            // existing queues keep being used when both naming schemes match.
            string prefixWithPriorityLegacy = prefix + priorityPrefix;

            // ListQueues matches by name prefix, so a base name that is itself a prefix of another
            // queue name can return several URLs and trigger the ambiguity error below.
            ListQueuesResponse listQueueResponse = this.ExpensiveRunSynchronously<ListQueuesResponse>(() => sqs.ListQueuesAsync(prefixWithPriorityLegacy));
            if (!this.IsSuccessStatusCode(listQueueResponse.HttpStatusCode))
            {
                Log.Application.ApplicationLogger.LogSafe(EventDefinition.SQS_ListQueueFailure, listQueueResponse.HttpStatusCode);
            }

            if ((listQueueResponse.QueueUrls?.Count ?? 0) == 0)
            {
                listQueueResponse = this.ExpensiveRunSynchronously<ListQueuesResponse>(() => sqs.ListQueuesAsync(prefixWithPriority));
                if (!this.IsSuccessStatusCode(listQueueResponse.HttpStatusCode))
                {
                    Log.Application.ApplicationLogger.LogSafe(EventDefinition.SQS_ListQueueFailure, listQueueResponse.HttpStatusCode);
                }
            }
            else
            {
                // Only used for logging below, so the ambiguity message names the prefix that
                // actually matched.
                prefixWithPriority = prefixWithPriorityLegacy;
            }

            if ((listQueueResponse.QueueUrls?.Count ?? 0) == 0)
            {
                Log.Application.ApplicationLogger.LogSafe(EventDefinition.SQS_NotFound, prefixWithPriorityLegacy);
                Log.Application.ApplicationLogger.LogSafe(EventDefinition.SQS_NotFound, prefixWithPriority);
                throw new Exception("Specified SQS is not found.");
            }
            if (listQueueResponse.QueueUrls.Count > 1)
            {
                Log.Application.ApplicationLogger.LogSafe(EventDefinition.SQS_Ambiguous, prefixWithPriority);
                throw new Exception("Specified SQS is ambiguous.");
            }
            return listQueueResponse.QueueUrls[0];
        }

        /// <summary>
        /// Gets the full SQS queue url for dead letter queue. There is only a single
        /// dead letter queue url. Priorities do not apply to these queues.
        /// </summary>
        private string GetDeadLetterQueueUrl(string prefix)
        {
            // With the new naming convention, we capitalize queue URLs or make them nondeterministic. 
            string prefixFull = (prefix + "-" + DeadLetterPrefix).ToLowerInvariant();

            var listQueueResponse = this.ExpensiveRunSynchronously<ListQueuesResponse>(() => sqs.ListQueuesAsync(prefixFull));
            if (!this.IsSuccessStatusCode(listQueueResponse.HttpStatusCode))
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_ListQueueFailure, listQueueResponse.HttpStatusCode);
            }

            var queueUrls = listQueueResponse.QueueUrls;
            if ((queueUrls?.Count ?? 0) == 0)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_NotFound, prefixFull);
                // Unlike GetQueueUrl, a missing or ambiguous dead-letter queue returns null
                // instead of throwing, which leaves the instance usable without one.
                return null;
            }
            if (queueUrls.Count > 1)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_Ambiguous, prefixFull);
                return null;
            }

            return queueUrls[0];
        }

        /// <summary>
        /// Blocking call to receive an old message, returning null if there are no 
        /// messages to be received before the supplied timeout has elapsed.
        /// </summary>
        public IQueueMessage<T> Receive(TimeSpan timeout)
        {
            try
            {
                if (this.singlePriority)
                {
                    return GetMessageFromQueue(this.queueUrls[0], timeout);
                }
                else
                {
                    return GetMessageFromQueues(this.queueUrls, timeout);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Returning null here means an aborted worker looks the same as an empty queue to
                // the caller.
                return null;
            }
            catch (Exception e)
            {
                // Any other failure is logged and also reported as null, so callers cannot tell a
                // service error from an empty queue.
                Log.Application.ApplicationLogger.LogSafe(EventDefinition.SQS_ReceivePeekFailure, this.ToString(), e);
                return null;
            }
        }

        /// <summary>
        /// Attempts to receive one message from a queue located at one of the queueUrls.
        /// If multiple queues have no available messages, it will wait the specified timeout
        /// before returning a null message.
        /// </summary>
        private SqsQueueMessage GetMessageFromQueues(IList<String> queueUrls, TimeSpan timeout)
        {
            var sw = Stopwatch.StartNew();

            while (true)
            {
                // Each queue gets a one-second long poll, so one full pass over five empty queues
                // takes about five seconds. Higher-priority queues are always checked before lower
                // ones on every pass.
                foreach (var queueUrl in queueUrls)
                {
                    var message = this.GetMessageFromQueue(queueUrl, TimeSpan.FromSeconds(1));

                    if (message != null)
                    {
                        return message;
                    }
                }

                // The timeout is checked only after a full pass, so even a zero timeout polls
                // every queue once before null is returned.
                var remainingTime = (int)(timeout - sw.Elapsed).TotalMilliseconds;
                if (remainingTime <= 0)
                {
                    break;
                }

                // The sleep is capped at 15 seconds so that waiting messages are picked up within
                // one sleep interval plus one pass.
                Thread.Sleep(Math.Min(remainingTime, 15000));
            }

            return null;
        }

        /// <summary>
        /// Blocking call to receive a single message from a single queue. Will wait until the specified
        /// timeout elapses before returning null if no messages are available.
        /// </summary>
        private SqsQueueMessage GetMessageFromQueue(String queueUrl, TimeSpan timeout)
        {
            // The value is truncated to whole seconds. For example, 0.5 seconds becomes 0, and
            // anything at or below zero is raised to 1, so a call always long-polls for at least
            // one second.
            var timeoutSeconds = (int)timeout.TotalSeconds;

            if (timeoutSeconds <= 0)
            {
                timeoutSeconds = 1;
            }

            // SQS accepts a long-poll wait of at most 20 seconds.
            timeoutSeconds = Math.Min(timeoutSeconds, 20);

            var messageResponse = this.ExpensiveRunSynchronously<ReceiveMessageResponse>(() => 
                sqs.ReceiveMessageAsync(new ReceiveMessageRequest(queueUrl)
                {
                    WaitTimeSeconds = timeoutSeconds,
                    MaxNumberOfMessages = 1
                }));

            return this.HandleReceiveMessageResponse(messageResponse, queueUrl);
        }

        /// <summary>
        /// Processes the response from an SQS ReceiveMessage request.
        /// </summary>
        private SqsQueueMessage HandleReceiveMessageResponse(ReceiveMessageResponse response, string queueUrl)
        {
            if (!this.IsSuccessStatusCode(response.HttpStatusCode))
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_ReceiveMessageFailure, response.HttpStatusCode, queueUrl);
                return null;
            }

            if (response == null || !(response.Messages?.Count > 0))
            {
                //This can happen if there is a hole in the message ids, it does not mean there are no more messages
                return null;
            }

            // MaxNumberOfMessages is 1, so the single-message expectation matches the request
            // sent.
            ChkExpect.AreEqual(response?.Messages?.Count, 1, "Mutliple messages were received.");

            Message message = response.Messages[0];
            // A message with a null body yields default(T), so Body may be null for reference
            // types.
            T body = default(T);
            if (message.Body != null)
            {
                if (this.serializer != null)
                {
                    body = (T)this.serializer.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(message.Body)));
                }
                else
                {
                    body = JsonConvert.DeserializeObject<T>(message.Body);
                }
            }

            // The receipt handle inside the message is what Heartbeat, Reject and Acknowledge act
            // on later, and it stays bound to this queue URL.
            return new SqsQueueMessage(this, queueUrl, message, body);
        }

        /// <summary>
        /// Updates queued messages visibility timeout.
        /// </summary>
        private void UpdateMessageTimeout(string queueUrl, Message messages, int timeoutSeconds)
        {
            //Timeout setting is in seconds, and timeout counter will start from when ReceiveMessage call is executed.
            var request = new ChangeMessageVisibilityRequest(queueUrl, messages.ReceiptHandle, timeoutSeconds);

            var response = this.ExpensiveRunSynchronously<ChangeMessageVisibilityResponse>(() => sqs.ChangeMessageVisibilityAsync(request));

            if (!this.IsSuccessStatusCode(response.HttpStatusCode))
            {
                Log.Application.ApplicationLogger.LogSafe(EventDefinition.SQS_ChangeMessageVisibilityFailure, response.HttpStatusCode, queueUrl);
            }
        }

        /// <summary>
        /// Deletes a message from a queue by its ReceiptHandle.
        /// </summary>
        private void DeleteFromQueue(string queueUrl, Message message)
        {
            var response = this.ExpensiveRunSynchronously<DeleteMessageResponse>(() => sqs.DeleteMessageAsync(queueUrl, message.ReceiptHandle));

            if (!this.IsSuccessStatusCode(response.HttpStatusCode))
            {
                Log.Application.ApplicationLogger.LogSafe(EventDefinition.SQS_DeleteFailure, response.HttpStatusCode, queueUrl);
            }
        }

        /// <summary>
        /// Attempts to send a message to the queue.
        /// Returns true if it succeeded.
        /// </summary>
        public bool Send(T message, Priority priority)
        {
            // Single-priority queues reject anything but Normal instead of silently collapsing
            // priorities.
            if (singlePriority && priority != Priority.Normal)
            {
                throw new Exception("This queue supports only single priority level (Normal).");
            }

            try
            {
                int queueIndex;

                if (this.singlePriority)
                {
                    // All priorities are mapped to a single queue.
                    queueIndex = 0;
                }
                else
                {
                    // We order the queueUrls array by priority from lowest index (Idle) to highest index (Urgent)
                    queueIndex = this.queueUrls.Length - priority.Index - 1;
                }

                var response = this.ExpensiveRunSynchronously<SendMessageResponse>(() => sqs.SendMessageAsync(queueUrls[queueIndex], Serialize(message)));

                if (this.IsSuccessStatusCode(response.HttpStatusCode))
                {
                    return true;
                }
                else
                {
                    ApplicationLogger.LogSafe(EventDefinition.SQS_SendFailure, response.HttpStatusCode, queueUrls[queueIndex]);
                    return false;
                }
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_SendClientFailure, this.ToString(), e);
                return false;
            }
        }

        private string Serialize(T body)
        {
            string messageBody;
            if (this.serializer != null)
            {
                var stream = new MemoryStream();
                this.serializer.WriteObject(stream, body);
                // The stream must be rewound after WriteObject, or ReadToEnd would return an empty
                // string.
                stream.Position = 0;
                messageBody = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
            }
            else
            {
                messageBody = JsonConvert.SerializeObject(body);
            }

            return messageBody;
        }

        /// <summary>
        /// Deletes all the Queue messages that are currently in the Queue
        /// https://docs.aws.amazon.com/AWSSimpleQueueService/latest/SQSDeveloperGuide/api_PurgeQueue.html
        /// 
        /// </summary>
        public bool Purge()
        {
            try
            {
                bool success = true;

                // The copy leaves the priority array untouched while the dead-letter URL is
                // appended for this purge only.
                List<string> queueUrls = new List<string>(this.queueUrls);
                if (this.deadLetterQueueUrl != null)
                {
                    queueUrls.Add(this.deadLetterQueueUrl);
                }

                foreach (string queueUrl in queueUrls)
                {
                    var response = this.ExpensiveRunSynchronously<PurgeQueueResponse>(() => sqs.PurgeQueueAsync(queueUrl));

                    if (!this.IsSuccessStatusCode(response.HttpStatusCode))
                    {
                        // A failure on one queue does not stop the loop, so the remaining queues
                        // are still purged and the overall result is false.
                        success = false;
                        ApplicationLogger.LogSafe(EventDefinition.SQS_PurgeFailure, response.HttpStatusCode, queueUrl);
                    }
                }

                return success;
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_PurgeClientFailure, this.ToString(), e);

                return false;
            }
        }

        /// <summary>
        /// Blocking call to receive a dead letter message, returning null if there are no 
        /// messages to be received before the supplied timeout has elapsed.
        /// </summary>
        public IQueueMessage<T> ReceiveDeadLetter(TimeSpan timeout)
        {
            if (this.deadLetterQueueUrl == null)
            {
                throw new Exception("Deadletter queue is not configured.");
            }

            var messageResponse = this.ExpensiveRunSynchronously<ReceiveMessageResponse>(() =>
                sqs.ReceiveMessageAsync(new ReceiveMessageRequest(this.deadLetterQueueUrl)
                {
                    WaitTimeSeconds = Math.Min((int)timeout.TotalSeconds, 20),
                    MaxNumberOfMessages = 1
                }));

            // The message is deleted just below, before it is returned, so it is gone from the
            // dead-letter queue even if the caller never finishes processing it.
            SqsQueueMessage qm = this.HandleReceiveMessageResponse(messageResponse, null);

            // Messages from a dead letter queue will not automatically redrive back to real queues,
            // so we must delete it from the queue manually here.
            if (qm != null)
            {
                this.DeleteFromQueue(this.deadLetterQueueUrl, messageResponse.Messages[0]);
                qm.IsMessageHandleValid = false;
            }
                
            return qm;
        }

        /// <summary>
        /// Attempts to send a message to the dead letter queue.
        /// </summary>
        private bool SendDeadLetter(T message)
        {
            if (this.deadLetterQueueUrl == null)
            {
                throw new Exception("Deadletter queue is not configured.");
            }

            try
            {
                var response = this.ExpensiveRunSynchronously<SendMessageResponse>(() => sqs.SendMessageAsync(this.deadLetterQueueUrl, Serialize(message)));

                if (this.IsSuccessStatusCode(response.HttpStatusCode))
                {
                    return true;
                }
                else
                {
                    ApplicationLogger.LogSafe(EventDefinition.SQS_SendFailure, response.HttpStatusCode, this.deadLetterQueueUrl);
                    return false;
                }
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.SQS_SendClientFailure, this.ToString(), e);
                return false;
            }
        }

        /// <inhertidoc />
        public override string ToString()
        {
            if (string.IsNullOrEmpty(this.id))
            {
                return base.ToString();
            }
            else
            {
                return "SQS queue set: " + this.id;
            }
        }

        /// <summary>
        /// Test if the HttpStatusCode for a given response is a success code (not an error).
        /// Code is C&amp;P from Microsoft (with formatting changes).
        /// </summary>
        private bool IsSuccessStatusCode(HttpStatusCode httpStatusCode)
        {
            int statusCode = (int)httpStatusCode;
            // Only the 2xx range counts as success. For example, 200 and 204 pass, while 300 and
            // 400 fail.
            return (statusCode >= (int)HttpStatusCode.OK) && (statusCode <= 299);
        }

        /// <inheritDoc/>
        public bool IsPersistent()
        {
            return true;
        }

        /// <summary>
        /// Implement this to free all 'owned' managed objects owned by this object.
        ///
        /// This should free anything that the object references that uses a lot of memory or that controls
        /// some other non-memory resource. Set ownedMember references to null to free them.
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            if (this.sqs != null)
            {
                // After disposal the client reference is null, so any later queue call on this
                // instance fails.
                this.sqs.Dispose();
                this.sqs = null;
            }
        }

        /// <summary>
        /// Implement this to free unmanaged resources ONLY such as memory allocated or handles to various memory.
        ///
        /// It is called by the dtor and by Dispose
        /// </summary>
        /// <remarks> Setting member references to null here in most cases doesn't actually have any value. If objects
        /// within cleanupLongLivedObjects are disposed, this should not throw. </remarks>
        protected override void CleanupUnmanagedResources()
        {
        }

        /// <summary>
        /// Model of a message that is returned from SQS.
        /// This includes the unserialized message body and the original message received.
        /// This also has the ability to carry out operations specific
        /// to the message received itself, rather than the queue that it came from
        /// (such as Acknowledge).
        /// </summary>
        internal class SqsQueueMessage : IQueueMessage<T>
        {
            // "Cached" metadata we may want to use for various operations.
            private SqsQueue<T> Source { get; set; }
            public string QueueUrl { get; }
            public Message Message { get; }

            /// <inheritdoc/>
            public T Body { get; }

            // Stopwatch to keep track of when heartbeats are sent as they are rate limited for AWS.
            private Stopwatch LastHeartbeat = new Stopwatch();

            /// <summary>
            /// Flag denoting whether or not the receipt handle for this message is
            /// valid, and thefore if this message is still inflight.
            /// 
            /// We track this to stop heartbeats from being sent after a message
            /// has otherwise been acknowledged.
            /// </summary>
            public bool IsMessageHandleValid { get; set; }

            /// <summary>
            /// The minimum duration in seconds that the message should be retained for.
            /// 
            /// This is limited by SQS's VisibilityTimeout constraint: a receipt handle is valid for the 
            /// amount of time specified by the client action that last returned the receipt handle.
            /// </summary>
            public int MinimumHeartbeatSeconds { get; private set; }

            /// <summary>
            /// Initializes a message body.
            /// </summary>
            public SqsQueueMessage(SqsQueue<T> source, string queueUrl, Message message, T body, int minimumHeartbeatSeconds = 30)
            {
                this.Source = source;
                this.QueueUrl = queueUrl;
                this.Message = message;
                this.Body = body;
                this.MinimumHeartbeatSeconds = minimumHeartbeatSeconds;
                this.IsMessageHandleValid = true;
            }

            /// <summary>
            /// Heartbeat to keep the message locked for a further period derived from MinimumHeartbeatSeconds.
            /// Heartbeats are sent at most once every MinimumHeartbeatSeconds.
            /// Call this every so often if you're working on a message that'll take a while.
            /// </summary>
            public void Heartbeat()
            {
                // SafeDisposables were calling heartbeats twice. This has been added to prevent heartbeats being
                // sent sent if multiple dispose or acknowledge calls are made.

                lock (this.Message)
                {
                    if (this.IsMessageHandleValid && (!LastHeartbeat.IsRunning || LastHeartbeat.Elapsed.TotalSeconds >= MinimumHeartbeatSeconds))
                    {
                        try
                        {
                            // With the default of 30 seconds, this extends visibility to 30 * 4 +
                            // 5 = 125 seconds, leaving room for several missed heartbeats before
                            // the message reappears.
                            this.Source.UpdateMessageTimeout(this.QueueUrl, this.Message, this.MinimumHeartbeatSeconds * 4 + 5);
                        }
                        catch (AmazonSQSException ex)
                        {
                            // If the message handle has been invalidated, we can't hearbeat anymore.
                            if (ex.ErrorCode == ReceiptHandleIsInvalidErrorCode)
                            {
                                this.IsMessageHandleValid = false;
                            }
                            // The error is still rethrown after the flag is cleared, so the caller
                            // sees the failure while later heartbeats become no-ops.
                            throw;
                        }
                        
                        // The stopwatch restarts only after a successful update, so a failed
                        // attempt does not delay the next try.
                        this.LastHeartbeat.Restart();
                    }
                }
            }

            /// <summary>
            /// Resets the timeout so the message will return to the queue as soon as possible.
            /// Usually used when a task couldn't be completed.
            /// </summary>
            public void Reject()
            {
                lock (this.Message)
                {
                    if (this.IsMessageHandleValid)
                    {
                        // The flag is cleared before the call, so later heartbeats and
                        // acknowledgements are skipped even if the visibility change fails.
                        this.IsMessageHandleValid = false;
                        // A visibility of zero makes the message receivable again right away.
                        this.Source.UpdateMessageTimeout(this.QueueUrl, this.Message, 0);
                    }
                }
            }

            /// <summary>
            /// Deletes a message off of the queue (should be called when the consumer is done with a message).
            /// </summary>
            public void Acknowledge()
            {
                lock (this.Message)
                {
                    if (this.IsMessageHandleValid)
                    {
                        // Clearing the flag first makes repeated Acknowledge or Dispose calls
                        // delete at most once.
                        this.IsMessageHandleValid = false;
                        this.Source.DeleteFromQueue(this.QueueUrl, this.Message);
                    }
                }
            }

            /// <summary>
            /// Sends a copy of this message to the dead letter queue, then acknowledges it,
            /// removing it from the queue.
            /// </summary>
            public void SendToDeadLetterQueue()
            {
                // The original is deleted only once the copy is on the dead-letter queue, so a
                // failed send (or a missing dead-letter queue, which throws) leaves the message on
                // its queue. A null body is never forwarded; such a message is only deleted.
                if (Body == null || this.Source.SendDeadLetter(Body))
                {
                    this.Acknowledge();
                }
            }
        }
    }
}
