using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Common;
using Talmevel.Log;
using Talmevel.Log.Application;
using Talmevel.Settings;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Dummy Queue
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DummyQueue<T> : IDisposable, IQueue<T>
        where T : class
    {
        /// <summary>
        /// One serializer is shared by the sender task and Receive; both use the contract of T, so
        /// the pipe format is DataContract JSON on both ends.
        /// </summary>
        private DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
        private string queueId;
        private CancellationTokenSource stopSending = new CancellationTokenSource();
        /// <summary>
        /// Priority-ordered backlog drained by the sender task; Purge swaps in a new instance
        /// rather than clearing this one.
        /// </summary>
        private PriorityQueue sendQueue = new PriorityQueue();
        private AutoResetEvent messageAddedToQueueSignal = new AutoResetEvent(false);
        private Task sender;
        /// <summary>
        /// Guards only the dead-letter queue; the send queue has its own lock inside PriorityQueue.
        /// </summary>
        private Object deadLetterQueueLock = new Object();
        private Queue<T> deadLetterQueue = new Queue<T>();
        // firstSend is intended to be used with Interlocked.Increment to flag only the first call to Send
        // 0 for not sent, otherwise sent
        private int firstSend = 0;

        /// <summary>
        /// Dummy Queue
        /// </summary>
        /// <param name="id"></param>
        public DummyQueue(string id)
        {
            queueId = id;
            // The sender task is created unstarted and only started by the first Send, so a queue
            // that never sends opens no pipe.
            sender = new Task<Task>(
                async () =>
                {
                    //Loop until this instance is disposed.
                    while (!this.stopSending.IsCancellationRequested)
                    {
                        // wait until a message is added to the queue
                        this.messageAddedToQueueSignal.WaitOne();

                        // if we are supposed to stop # Check once more after notification was sent
                        if (!this.stopSending.IsCancellationRequested)
                        {
                            // The pipe name must match the one Receive connects to; both use the
                            // "talmeveldev" prefix plus the queue id.
                            using (NamedPipeServerStream namedPipeServer = new NamedPipeServerStream("talmeveldev" + id, PipeDirection.InOut, 10, PipeTransmissionMode.Byte, PipeOptions.WriteThrough))
                            {
                                // Each pass serves one message per client connection, so a
                                // receiver gets exactly one message per connect.
                                while (this.sendQueue.Count > 0)
                                {
                                    if (namedPipeServer.IsConnected)
                                    {
                                        // Drops the previous reader before accepting the next one;
                                        // without this WaitForConnectionAsync would fail on an
                                        // already connected pipe.
                                        namedPipeServer.Disconnect();
                                    }

                                    // Cancelled by Dispose through the token, which ends a wait
                                    // for a reader that never comes.
                                    await namedPipeServer.WaitForConnectionAsync(this.stopSending.Token);

                                    T message = this.sendQueue.Dequeue();
                                    // Dequeue returns null when Purge or Dispose emptied the queue
                                    // after Count was read.
                                    if (message != null)
                                    {
                                        this.serializer.WriteObject(namedPipeServer, message);
                                        // Blocks until the reader has taken all bytes, so the
                                        // disconnect on the next pass does not cut the message
                                        // short.
                                        // Off Windows the pipe is a socket, which delivers what was written before the disconnect; it has no drain to wait for.
                                        if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
                                        {
                                            namedPipeServer.WaitForPipeDrain();
                                        }
                                    }
                                }
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Blocking Receive
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public IQueueMessage<T> Receive(TimeSpan timeout)
        {
            NamedPipeClientStream namedPipe;

            using (namedPipe = new NamedPipeClientStream(".", "talmeveldev" + this.queueId, PipeDirection.InOut))
            {
                try
                {
                    // Timeout is truncated to whole milliseconds; 1.9 ms becomes 1 ms.
                    namedPipe.Connect((int)timeout.TotalMilliseconds);

                    MemoryStream outputStream = new MemoryStream();
                    // Reads until the server disconnects, which is how one message is delimited on
                    // the byte-mode pipe.
                    namedPipe.CopyTo(outputStream);
                    // An empty read means the server disconnected without writing, so no message
                    // is reported.
                    if (outputStream.Length == 0)
                    {
                        return null;
                    }

                    outputStream.Position = 0;
                    // The message keeps a reference to this queue so Reject and
                    // SendToDeadLetterQueue can route back here.
                    return new DummyQueueMessage<T>((T)this.serializer.ReadObject(outputStream), this);
                }
                // If the connection times out directly by the time out setting.
                catch (TimeoutException)
                {
                    return null;
                }
                // If the connection times out because no client connected.
                catch (IOException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Send with priority.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="priority"></param>
        /// <returns></returns>
        public Boolean Send(T message, Priority priority)
        {
            // Add message to queue
            this.sendQueue.Enqueue(message, priority);

            // Set message added to queue signal to start sending to pipe
            this.messageAddedToQueueSignal.Set();

            // On first send, start the queue sending
            if (this.firstSend == 0 && Interlocked.Increment(ref this.firstSend) == 1)
            {
                // Interlocked.Increment lets only the first caller see 1, so Start is never called
                // twice on the task.
                this.sender.Start();
            }

            return true;
        }

        /// <summary>
        /// Purge
        /// </summary>
        /// <returns></returns>
        public Boolean Purge()
        {
            // Replacing the instance drops queued messages.
            this.sendQueue = new PriorityQueue();
            return true;
        }

        public Boolean IsPersistent()
        {
            // Messages live only in memory and in the pipe, so nothing survives a restart.
            return false;
        }

        public IQueueMessage<T> ReceiveDeadLetter(TimeSpan timeout)
        {
            lock (this.deadLetterQueueLock)
            {
                // Never blocks; the timeout is ignored and null is returned when the dead-letter
                // queue is empty.
                return this.deadLetterQueue.Count > 0 ? new DummyQueueMessage<T>(this.deadLetterQueue.Dequeue(), this) : null;
            }
        }

        public void SendDeadLetter(T body)
        {
            lock (this.deadLetterQueueLock)
            {
                this.deadLetterQueue.Enqueue(body);
            }
        }

        /// <summary>
        /// IDisposable pattern
        /// </summary>
        public void Dispose()
        {
            this.sendQueue.Clear();

            lock (this.stopSending)
            {
                // Signal for most recent task to stop waiting
                if (!this.stopSending.IsCancellationRequested)
                {
                    // Cancel before Set so the woken sender sees the cancellation and leaves its
                    // loop instead of serving a pipe.
                    this.stopSending.Cancel();
                    this.messageAddedToQueueSignal.Set();
                    this.stopSending.Dispose();
                }
            }

            // Set the signal after shutting down to stop any waiting thread
            this.messageAddedToQueueSignal.Set();
        }

        /// <summary>
        /// Simple Priority queue
        /// </summary>
        private class PriorityQueue
        {
            /// <summary>
            /// Count in the queue
            /// </summary>
            public int Count { get; private set; }

            /// <summary>
            /// IsEmpty Queue
            /// </summary>
            public bool IsEmpty { get { return Count == 0; } }

            #region Private Field


            /// <summary>
            /// Keys are priority indexes in ascending order, so the last entry is the highest
            /// priority; each key maps to a FIFO of equal-priority messages.
            /// </summary>
            private SortedDictionary<int, Queue<T>> dict = new SortedDictionary<int, Queue<T>>();
            private object objLock = new object();

            #endregion

            #region Public Methods

            /// <summary>
            /// Enqueue with priority
            /// </summary>
            /// <param name="value"></param>
            /// <param name="priority"></param>
            public void Enqueue(T value, Priority priority)
            {
                lock (this.objLock)
                {
                    this.Count++;
                    // A bucket is created on first use and removed by Dequeue when it empties, so
                    // no empty buckets remain.
                    if (!this.dict.ContainsKey(priority.Index))
                    {
                        this.dict[priority.Index] = new Queue<T>();
                    }

                    this.dict[priority.Index].Enqueue(value);
                }
            }

            /// <summary>
            /// Dequeue with priority
            /// </summary>
            /// <returns></returns>
            public T Dequeue()
            {
                lock (this.objLock)
                {
                    if (IsEmpty)
                    {
                        return default(T);
                    }

                    this.Count--;

                    // Find the highest priority
                    KeyValuePair<int, Queue<T>> lastPair = this.dict.Last();
                    // Removing the emptied bucket now keeps Last() always pointing at a non-empty
                    // queue.
                    if (lastPair.Value.Count == 1)
                    {
                        this.dict.Remove(lastPair.Key);
                    }

                    return lastPair.Value.Dequeue();
                }
            }

            /// <summary>
            /// Clear Queue data.
            /// </summary>
            public void Clear()
            {
                lock (this.objLock)
                {
                    this.Count = 0;
                    this.dict.Clear();
                }
            }

            #endregion
        }
    }
}
