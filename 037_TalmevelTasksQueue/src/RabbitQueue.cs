/*
 * Wraps a RabbitMQ connection as an IQueue. The constructor opens one connection and one channel
 * and declares a work queue plus its "dlq-" companion; every later call uses that shared channel.
 * Outgoing messages are wrapped in a RetryingMessageBody envelope that carries a delivery count
 * and a priority index, and are published persistently through the NetworkPolicy send policy.
 * Received messages become RabbitQueueMessage objects that are acknowledged later on the same
 * channel. Rejected messages come back through Reject, which reposts them or moves them to the
 * dead-letter queue once MaxSendCount is reached.
 */
using System;
using System.Linq;
using Talmevel.Common;
using Talmevel.Log.Application;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.MessagePatterns;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Polly;
using Talmevel.Settings;
using System.Collections.Generic;
using MoreLinq;

namespace Talmevel.Tasks.Queue
{
	public class RabbitQueue : SafeDisposable, IQueue
	{
		private IConnection connection;
		internal IModel channel;

		private int MaxSendCount { get; }

		private NetworkPolicy NetworkPolicy { get; }

		private int Port = -1;
		private string Fqdn = string.Empty;
		private string QueueName = string.Empty;
		private string DlqQueueName = string.Empty;

		public RabbitQueue(string queueFqdn, string queueId, string username, string password, TimeSpan timeout, NetworkPolicy networkPolicy, int maxSendCount)
		{
			// Splits the address into host and port, so "localhost:5672" gives Fqdn "localhost"
			// and Port 5672; any value without exactly one colon fails this check.
			ChkExpect.IsTrue(TryParseFqdn(queueFqdn, out Fqdn, out Port), $"Error parsing queue fdqn ({queueFqdn})");
			ChkArg.IsNotNull(networkPolicy, nameof(networkPolicy));
			this.NetworkPolicy = networkPolicy;
			this.MaxSendCount = maxSendCount;
			QueueName = queueId;

			var factory = new ConnectionFactory()
			{
				HostName = Fqdn,
				Port = Port,
				UserName = username,
				Password = password,
				SocketReadTimeout = timeout,
				SocketWriteTimeout = timeout,
				AutomaticRecoveryEnabled = true,
				TopologyRecoveryEnabled = true,
				// Run heartbeats on a background thread and service network communication on a specific number of background threads
				UseBackgroundThreadsForIO = true,
			};

			// With SSL on, TLS 1.2 is used and the expected certificate name is the parsed host,
			// not the full "host:port" text.
			if (SettingsProvider<Settings>.Default.RabbitMQUseSSL)
			{
				factory.Ssl.Enabled = true;
				factory.Ssl.Version = System.Security.Authentication.SslProtocols.Tls12;
				factory.Ssl.ServerName = Fqdn;
			}

			connection = factory.CreateConnection();
			channel = connection.CreateModel();
			// A prefetch count of 1 (size 0 meaning unlimited) keeps at most one unacknowledged
			// delivery on this channel, which matters because messages are acked later by
			// RabbitQueueMessage.
			channel.BasicQos(0, 1, false); // Receive only one message at a time
			var queueArgs = new Dictionary<string, object>();
			// RabbitMQ refuses to redeclare an existing queue with different arguments, so this
			// value must match how both queues were first created.
			queueArgs.Add("x-max-priority", 5); // priority is specified as an integer 0..5, with 5 being the highest
			this.DlqQueueName = "dlq-" + this.QueueName; ;
			channel.QueueDeclare(QueueName, durable: true, exclusive: false, autoDelete: false, arguments: queueArgs);
			channel.QueueDeclare(DlqQueueName, durable: true, exclusive: false, autoDelete: false, arguments: queueArgs);

			ApplicationLogger.LogSafe(EventDefinition.RabbitMQ_OpenSuccess, Fqdn, Port, SettingsProvider<Settings>.Default.RabbitMQUseSSL, QueueName);
		}

		public IQueueMessage Receive(TimeSpan timeout)
		{
			// The non-blocking BasicGet is tried first; only on an empty queue does a temporary
			// subscription wait up to the timeout. Either way autoAck is off, so the message stays
			// unacknowledged until the returned RabbitQueueMessage settles it.
			var rawMessage = channel.BasicGet(QueueName, autoAck: false);
			if (rawMessage != null)
			{
				return RabbitQueueMessage.CreateFromReceived(this, rawMessage.DeliveryTag, rawMessage.Body.ToArray());
			}
			else
			{
				BasicDeliverEventArgs result = null;
				// The subscription lives for a single Next call and is disposed right after, so no
				// consumer stays registered between receives.
				using (var subscription = new Subscription(channel, QueueName, false))
				{
					subscription.Next((int)timeout.TotalMilliseconds, out result);
				}
				if (result != null)
				{
					return RabbitQueueMessage.CreateFromReceived(this, result.DeliveryTag, result.Body.ToArray());
				}
			}
			return null;
		}

		public bool Send<T>(T message, Priority priority)
		{
			var result = true;

			try
			{
				// New messages start at delivery count 0; CreateFromReceived adds one on each
				// receive, so the first receive sees 1.
				var retryingMessageBody = RetryingMessageBody.Create(0, priority, QueueMessageBase.SerializedMessage(message));
				// ExecuteAndCapture retries per the policy and captures the last exception instead
				// of throwing it; on failure Result is false.
				var policyResult = NetworkPolicy.SendPolicy.ExecuteAndCapture(() => SendNoRetry(retryingMessageBody.Serialize(), priority));
				if(policyResult.FinalException != null)
				{
					ApplicationLogger.LogSafe(EventDefinition.RabbitMQ_SendFailure, ToString(), policyResult.FinalException);
				}

				result = policyResult.Result;
			}
			catch (Exception e)
			{
				ApplicationLogger.LogSafe(EventDefinition.RabbitMQ_SendFailure, ToString(), e);
				result = false;
			}

			return result;
		}

		public void Reject(int deliveryCount, Priority priority, string body)
		{
			// With MaxSendCount 10, a message whose received count is 1 to 9 is republished
			// carrying that count. When it arrives again with count 10, it goes to the dead-letter
			// queue.
			if (deliveryCount < MaxSendCount)
			{
				// repost message to same queue
				var retryingMessageBody = RetryingMessageBody.Create(deliveryCount, priority, body);
				var policyResult = NetworkPolicy.SendPolicy.ExecuteAndCapture(() => SendNoRetry(retryingMessageBody.Serialize(), priority));
				ChkExpect.IsTrue(policyResult.Result, policyResult.ToString());
			}
			else
			{
				// post message to DLQ 
				SendDeadLetter(body);
			}
		}

		public Task<bool> SendAsync<T>(T message, Priority priority, CancellationToken token)
		{
			// The send runs synchronously; the task is already completed when returned.
			return Task.FromResult(Send(message, priority));
		}

		public Task<SendBatchResult<T>> SendBatchAsync<T>(IDictionary<Priority, IList<(int index, T message)>> messagesByPriority, CancellationToken cancellationToken)
		{
			SendBatchResult<T> result;
			var failedAttempts = new List<(int taskId, T contents)>();
			ChkArg.IsNotNullOrEmpty(messagesByPriority, nameof(messagesByPriority));

			cancellationToken.ThrowIfCancellationRequested();
			try
			{
				var exceptions = new List<Exception>();

				foreach (var priority in messagesByPriority.Keys)
				{
					// Even though we are using a single actual queue for all priorities, we still use multiple messagesByPriority entries
					// due to the way our higher level code is structured. Do not assume we should process them all in one batch.

					foreach (var messages in messagesByPriority[priority].Batch(SettingsProvider<Settings>.Default.MaxQueueBatch))
					{
						var messageBatch = new List<(int taskId, T contents)>(messages);
						var messageBodies = new List<T>(messageBatch.Select(m => m.contents));

						var policyResult = NetworkPolicy.SendPolicy.ExecuteAndCapture(() => SendSubBatchNoRetry<T>(messageBodies, priority));
						if (policyResult.FinalException != null)
						{
							ApplicationLogger.LogSafe(EventDefinition.SqsQueue_SendBatchAsync_Failure, ToString(), policyResult.FinalException);
							exceptions.Add(policyResult.FinalException);
						}
						// A failed chunk is recorded whole by task id, even if some of its
						// messages were published before the failure.
						if (policyResult.Result == false)
						{
							failedAttempts.AddRange(messageBatch);
						}
					}
				}

				// Failed ids take precedence and carry any exceptions along. Exceptions alone
				// still produce a failed result, and only neither gives a success.
				var aggregateException = exceptions.Any() ? new AggregateException(exceptions) : null;
				if (failedAttempts.Any())
				{
					result = new SendBatchResult<T>(QueueName, failedAttempts, aggregateException);
				}
				else if (aggregateException != null)
				{
					result = new SendBatchResult<T>(QueueName, aggregateException);
				}
				else
				{
					result = new SendBatchResult<T>(QueueName);
				}
			}
			catch(Exception e)
			{
				ApplicationLogger.LogSafe(EventDefinition.SqsQueue_SendBatchAsync_Failure, ToString(), e);
				result = new SendBatchResult<T>(QueueName, e);
			}

			return Task.FromResult(result);
		}

		private bool SendNoRetry(string messageBody, Priority priority)
		{
			var messageEncoded = Encoding.UTF8.GetBytes(messageBody);

			var prop = channel.CreateBasicProperties();
			prop.Persistent = true;

			// Values above the queue's x-max-priority of 5 are treated by RabbitMQ as 5.
			prop.Priority = (byte)priority.Index;

			// The empty exchange name is the default exchange, which routes by the routing key
			// straight to the queue of that name.
			channel.BasicPublish(string.Empty, QueueName, prop, messageEncoded);
			return true;
		}

		private bool SendSubBatchNoRetry<T>(List<T> messages, Priority priority)
		{
			foreach(var message in messages)
			{
				var retryingMessageBody = RetryingMessageBody.Create(0, priority, QueueMessageBase.SerializedMessage(message));
				SendNoRetry(retryingMessageBody.Serialize(), priority);
			}
			return true;
		}

		public bool Purge()
		{
			channel.QueuePurge(QueueName);
			return true;
		}

		public Task<bool> DestroyQueueAsync(CancellationToken token)
		{
			// Only the work queue is deleted; the dead-letter queue is left in place.
			channel.QueueDelete(QueueName);
			return Task.FromResult(true);
		}

		public Task<bool> ExistsAsync(Priority priority, CancellationToken token)
		{
			var prop = channel.CreateBasicProperties();

			// Existence is judged only by whether the channel is open; the priority argument does
			// not affect the answer.
			return Task.FromResult(channel.IsOpen);
		}

		/// <summary>
		/// Accessor for the dead-letter queue
		/// </summary>
		public IQueueMessage ReceiveDeadLetter(TimeSpan timeout)
		{
			// Same get-then-subscribe flow as Receive, on the dead-letter queue. Messages received
			// here are acked on the shared channel like normal ones.
			var rawMessage = channel.BasicGet(DlqQueueName, autoAck: false);
			if (rawMessage != null)
			{
				return RabbitQueueMessage.CreateFromReceived(this, rawMessage.DeliveryTag, rawMessage.Body.ToArray());
			}
			else
			{
				BasicDeliverEventArgs result = null;
				using (var subscription = new Subscription(channel, DlqQueueName, false))
				{
					subscription.Next((int)timeout.TotalMilliseconds, out result);
				}
				if (result != null)
				{
					return RabbitQueueMessage.CreateFromReceived(this, result.DeliveryTag, result.Body.ToArray());
				}
			}
			return null;
		}

		/// <summary>
		/// Accessor for the dead-letter queue
		/// </summary>
		public void SendDeadLetter(string messageBody)
		{
			// The envelope is reset to count 0 and Normal priority. The publish sets no priority
			// property and does not go through the retry policy.
			var retryingMessageBody = RetryingMessageBody.Create(0, Priority.Normal, messageBody);
			var messageString = retryingMessageBody.Serialize();

			var prop = channel.CreateBasicProperties();
			prop.Persistent = true;

			channel.BasicPublish(string.Empty, DlqQueueName, prop, Encoding.UTF8.GetBytes(messageString));
		}

		public static bool TryParseFqdn(string queueFqdn, out string hostname, out int port)
		{
			var result = true;
			hostname = string.Empty;
			port = -1;

			try
			{
				// "host:5672" parses; "host" and IPv6-style text with extra colons give the wrong
				// part count. "host:abc" or null input throws inside the try and ends as false
				// with host empty and port -1.
				var components = queueFqdn.Split(':');
				if (components.Length == 2 && !string.IsNullOrWhiteSpace(components[0]))
				{
					port = int.Parse(components[1]);
					hostname = components[0];
					result = true;
				}
				else
				{
					result = false;
				}
			}
			catch
			{
				hostname = string.Empty;
				port = -1;
				result = false;
			}

			return result;
		}

		protected override void CleanupDisposableObjects()
		{
			// The channel is disposed before the connection it was created from. Both fields are
			// nulled so a second cleanup skips them.
			if (this.channel != null)
			{
				this.channel.Dispose();
				this.channel = null;
			}
			if (this.connection != null)
			{
				this.connection.Dispose();
				this.connection = null;
			}
		}

		protected override void CleanupUnmanagedResources()
		{
			// nothing to cleanup
		}

		public override string ToString()
		{
			// Until a queue name is set, the base type's text is returned instead of a description
			// with an empty name.
			if (string.IsNullOrEmpty(this.QueueName))
			{
				return base.ToString();
			}

			return string.Format("RabbitMQ queue={0}, Server={1}:{2}", this.QueueName, Fqdn, Port);
		}
	}
}
