using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// A dummy queue implementation that we can use for testing long-running QA tests
    /// </summary>
    public class DummyQueue : Talmevel.Common.SafeDisposable, IQueue
    {
        /// <summary>
        /// The max send count for a message. After a message has been sent this many times it will be sent to
        /// the dead-letter queue instead
        /// </summary>
        public int MaxSendCount { get; }

        /// <summary>
        /// Messages are kept in one FIFO per priority index, in a SortedDictionary keyed by index.
        /// Count is the total across all of them.
        /// </summary>
        private class PriorityQueue
        {
            public int Count { get; private set; }
            public bool IsEmpty => Count == 0;

            public void Enqueue(string value, Priority priority)
            {
                lock (objLock)
                {
                    Count++;
                    // A per-priority queue is created on first use. Dequeue removes it again once
                    // it empties, so every queue in the dictionary is non-empty.
                    if (!dict.ContainsKey(priority.Index))
                    {
                        dict[priority.Index] = new Queue<string>();
                    }
                    dict[priority.Index].Enqueue(value);
                }
            }
            public string Dequeue()
            {
                lock (objLock)
                {
                    // An empty queue returns null rather than throwing. The sender loop skips null
                    // and whitespace bodies.
                    if (IsEmpty)
                    {
                        return null;
                    }
                    Count--;
                    // Last() on a SortedDictionary gives the highest index, so Urgent (4) is
                    // dequeued before Idle (0). Within one priority, order is FIFO.
                    var q = dict.Last();
                    // The key is removed before the final item is taken out. The local reference q
                    // still holds that queue, so the Dequeue below still works.
                    if (q.Value.Count == 1)
                    {
                        dict.Remove(q.Key);
                    }
                    return q.Value.Dequeue();
                }
            }
            public void Clear()
            {
                lock (objLock)
                {
                    Count = 0;
                    dict.Clear();
                }
            }


            private SortedDictionary<int, Queue<string>> dict = new SortedDictionary<int, Queue<string>>();

            private readonly object objLock = new object();
        }
        private PriorityQueue sendQueue = new PriorityQueue();

        /// <summary>
        /// The sender thread uses this to signal that it's time to shut down
        /// </summary>
        private CancellationTokenSource stopSending = new CancellationTokenSource();

        /// <summary>
        /// The sender waits on this signal and sends everything when this signal comes on
        /// </summary>
        private AutoResetEvent messageAddedToQueueSignal = new AutoResetEvent(false);

        private string queueId;

        /// <summary>
        /// This thread checks the sendQueue for messages, serializes them and sends them over the outbound pipe
        /// </summary>
        private Task sender;

        /// <summary>
        /// This is 0 until the first Send or Reject starts the sender task. It is incremented so
        /// that Start runs only once.
        /// </summary>
        private int firstSend;

        private object deadLetterQueueLock = new object();

        private Queue<string> deadLetterQueue = new Queue<string>();

        /// <summary>
        /// A simple queue implementation for testing queue processing
        /// All messages are sent on a server-side named pipe that clients can connect and receive messages from
        /// </summary>
        /// <param name="id">The id of the queue to create</param>
        /// <param name="maxSendCount">The maximum number of times a message will be sent to the queue</param>
        public DummyQueue(string id, int maxSendCount)
        {
            this.queueId = id;
            this.MaxSendCount = maxSendCount;

            // This thread takes messages off the queue and serializes messages that are queued on the sendQueue
            this.sender = new Task<Task>(async () =>
            {
                // Each wake-up drains the whole queue. An AutoResetEvent set several times before
                // the wait still releases only one pass, and that pass sends everything.
                while (!this.stopSending.IsCancellationRequested)
                {
                    // This will block until something comes along to process, or we're told to stop
                    this.messageAddedToQueueSignal.WaitOne();

                    // Dispose sets the signal after cancelling, so this check stops the loop
                    // instead of opening a new pipe.
                    if (this.stopSending.IsCancellationRequested)
                    {
                        break;
                    }

                    // The pipe name is the fixed "talmeveldev" prefix plus the queue id. Receive
                    // builds the same name for its client.
                    using (var namedPipeServer = new NamedPipeServerStream("talmeveldev" + id, PipeDirection.InOut, 10, PipeTransmissionMode.Byte, PipeOptions.WriteThrough))
                    {
                        while (this.sendQueue.Count > 0)
                        {
                            // Each message goes to a fresh connection. The previous client is
                            // dropped so that each receiver gets exactly one message.
                            if (namedPipeServer.IsConnected)
                            {
                                namedPipeServer.Disconnect();
                            }

                            await namedPipeServer.WaitForConnectionAsync(this.stopSending.Token).ConfigureAwait(continueOnCapturedContext: false);
                            var sendMessageBody = this.sendQueue.Dequeue();
                            if (!string.IsNullOrWhiteSpace(sendMessageBody))
                            {
                                var buffer = Encoding.UTF8.GetBytes(sendMessageBody);
                                namedPipeServer.Write(buffer, 0, buffer.Length);
                                // The call waits until the client has read the bytes before
                                // disconnecting, so the message is not lost when the next
                                // iteration calls Disconnect.
                                // Off Windows the pipe is a socket, which delivers what was written before the disconnect; it has no drain to wait for.
                                if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
                                {
                                    namedPipeServer.WaitForPipeDrain();
                                }
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Tries to access the outbound pipe for the process, times out if the pipe isn't created in time
        /// </summary>
        /// <param name="timeout">The time to wait for the pipe before timing out</param>
        /// <returns></returns>
        public IQueueMessage Receive(TimeSpan timeout)
        {
            using (var namedPipeClient = new NamedPipeClientStream(".", "talmeveldev" + this.queueId, PipeDirection.InOut))
            {
                // this will block until timeout expires, or a server starts up successfully and we connect to it
                try
                {
                    // The timeout is truncated to whole milliseconds. A timeout longer than
                    // int.MaxValue ms overflows the int cast.
                    namedPipeClient.Connect((int)(timeout.TotalMilliseconds));

                    string messageBody;
                    using (var sr = new System.IO.StreamReader(namedPipeClient))
                    {
                        // ReadToEnd returns once the server disconnects, which it does after each
                        // single message.
                        messageBody = sr.ReadToEnd();
                    }

                    if (string.IsNullOrWhiteSpace(messageBody))
                    {
                        return null;
                    }

                    return DummyQueueMessage.CreateFromReceived(messageBody, this);
                }
                catch (TimeoutException)
                {
                    return null;
                }
                catch (System.IO.IOException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Sends a message on a named pipe that clients can connect to.
        /// Client receives a message body (in json), priority and delivery count
        /// </summary>
        /// <param name="message"></param>
        /// <param name="priority"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public bool Send<T>(T message, Priority priority)
        {
            // Queue messages don't go straight to sender
            // Messages are added to the outbound queue and then the sender is signaled

            var msgBody = RetryingMessageBody.Create(
                deliveryCount: 0,
                priority: priority,
                messageBody: QueueMessageBase.SerializedMessage(message));
            return this.Send(msgBody, priority);
        }

        private bool Send(RetryingMessageBody messageBody, Priority priority)
        {
            // It's important that we start the sender AFTER the message has been added to the queue
            this.sendQueue.Enqueue(messageBody.Serialize(), priority);
            this.messageAddedToQueueSignal.Set();

            // The cheap read of firstSend skips the Interlocked call after startup. Only the
            // caller that moves the value from 0 to 1 calls Start, which prevents a second Start
            // from throwing.
            if (this.firstSend == 0 && Interlocked.Increment(ref this.firstSend) == 1)
            {
                this.sender.Start();
            }

            return true;
        }

        public bool Reject(int deliveryCount, Priority priority, string messageBody)
        {
            // A message is re-queued while its delivery count is below MaxSendCount. For example,
            // with MaxSendCount 3, deliveries 1 and 2 are re-queued and delivery 3 goes to the
            // dead-letter queue.
            if (deliveryCount < this.MaxSendCount)
            {
                // Requeue the message that was supposed to be rejected
                var msgBody = RetryingMessageBody.Create(deliveryCount: deliveryCount, priority: priority, messageBody: messageBody);
                this.sendQueue.Enqueue(msgBody.Serialize(), priority);
            }
            else
            {
                // If we've already rejected this message the max number of times send it to the dead letter queue instead
                this.SendDeadLetter(messageBody);
            }

            // Signal the sender that we have messages to send
            this.messageAddedToQueueSignal.Set();

            if (this.firstSend == 0 && Interlocked.Increment(ref this.firstSend) == 1)
            {
                this.sender.Start();
            }
            return true;
        }

        /// <summary>
        /// Asynchronously sends a message to the queue
        /// </summary>
        /// <param name="message">The message to send</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>True if message is sent successfully</returns>
        public Task<bool> SendAsync<T>(T message, Priority priority, CancellationToken token)
        {
            // The work is synchronous. The token is not observed after the call starts.
            return Task.FromResult(Send(message, priority));
        }

        /// <summary>
        /// This method sends events in batches as specified by the caller.
        /// Failed events are collected and returned back for the caller to decide what to do with failed messages
        /// If caller decides to retry them these are errors that need to be handled by the caller
        /// </summary>
        /// <typeparam name="T">The task queue message type to be sent by the queue</typeparam>
        /// <param name="messagesByPriority">Dictionary of lists of messages and their consumed units provided by the caller
        /// This is an input to this method that is trusted to properly control batch sizes
        /// </param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Returns a SendBatchResult object.
        /// The SendBatchResult contains an array of object containing all events and 
        /// consumed units that failed to send along with detailed error in an ExceptionList object.
        /// SendBatchResult also contains status value that provides a summary of the operation 
        /// SendBatchResult.Status Code list
        /// 1. Status.FailedMissingArgument - Required argument empty or not provided
        /// 2. Status.FailedLoggingSendBatch - Failed to log start event
        /// 3. Status.FailedToAcquireRateLimiterSpots - ConsumedUnits are over capacity (never going to succeed before throttle is cleared)
        /// 4. Status.FailedToAcquireNetworkPolicyAllSpots - Failed to use max concurrent request spots (possible we are falling behind due to throttling)
        /// 5. Status.SentOnlySomeMessages - Some of the messages were sent, check errors for specific ones. At least one message actually succeeded
        /// 6. Status.SentNoMessages - Batch entirely failed, no messages sent.
        /// 7. Status.SentAllMessages - Success. All messages sent.
        /// </returns>
        public Task<SendBatchResult<T>> SendBatchAsync<T>(
            IDictionary<Priority, IList<(int, T)>> messagesByPriority, CancellationToken cancellationToken)
        {
            // Cancellation is checked only once, before any message is enqueued.
            cancellationToken.ThrowIfCancellationRequested();

            Talmevel.Common.ChkArg.IsNotNullOrEmpty(messagesByPriority, nameof(messagesByPriority));
            try
            {
                foreach (var priority in messagesByPriority.Keys)
                {
                    // The consumed units are ignored here. Each message goes through the
                    // single-message path with its own priority.
                    foreach (var (units, messageBody) in messagesByPriority[priority])
                    {
                        this.Send(messageBody, priority);
                    }
                }

                var sendResult = new SendBatchResult<T>(this.queueId);
                return Task.FromResult(sendResult);
            }
            catch (Exception e)
            {
                // An exception partway through leaves the earlier messages already queued, while
                // the whole batch is reported as failed.
                var sendResult = new SendBatchResult<T>(this.queueId, e);
                return Task.FromResult(sendResult);
            }
        }

        /// <summary>
        /// Purges all the events out of the queue
        /// </summary>
        public bool Purge()
        {
            // A new PriorityQueue is swapped in. Items already dequeued by the sender are not
            // affected.
            this.sendQueue = new PriorityQueue();
            return true;
        }

        public IQueueMessage ReceiveDeadLetter(TimeSpan timeout)
        {
            // This never waits for the timeout. It returns null at once when the dead-letter queue
            // is empty.
            lock (deadLetterQueueLock)
            {
                if (this.deadLetterQueue.Count > 0)
                {
                    return DummyQueueMessage.CreateFromReceived(this.deadLetterQueue.Dequeue(), this);
                }
            }
            return null;
        }

        public void SendDeadLetter(string body)
        {
            // The delivery count resets to 0 and the priority becomes Normal, so dead-lettered
            // messages lose their original priority.
            var messageBody = RetryingMessageBody.Create(
                deliveryCount: 0,
                priority: Priority.Normal,
                messageBody: body);
            var serializedMessageBody = messageBody.Serialize();
            lock (deadLetterQueueLock)
            {
                this.deadLetterQueue.Enqueue(serializedMessageBody);
            }
        }

        public Task<bool> DestroyQueueAsync(CancellationToken token) => Task.FromResult(true);

        public Task<bool> ExistsAsync(Priority priority, CancellationToken token) => Task.FromResult(true);

        protected override void CleanupDisposableObjects()
        {
            // Pending messages are dropped, so the sender loop stops sending after its current
            // message.
            this.sendQueue.Clear();

            // cancel those processes that are waiting for a message
            lock (this.stopSending)
            {
                if (!this.stopSending.IsCancellationRequested)
                {
                    this.stopSending.Cancel();
                    // The sender is woken so it can see the cancellation and leave its WaitOne.
                    this.messageAddedToQueueSignal.Set();

                    this.stopSending.Dispose();
                }
            }

            // The signal is set again unconditionally, so a sender that was not yet waiting during
            // the first Set is still released.
            this.messageAddedToQueueSignal.Set();
        }

        protected override void CleanupUnmanagedResources()
        {
        }
    }
}
