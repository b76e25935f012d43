/*
 * Wraps a RabbitMQ queue named by a "host:port:queue" id string. The constructor parses that id,
 * opens a connection and channel, and declares a durable queue that supports priorities. Send
 * writes the message as JSON and publishes it as persistent with a priority. Receive first polls
 * once, then waits on a short-lived subscription until the timeout. Each received message keeps
 * its delivery tag and settles it later through the owning queue's channel, so the channel must
 * stay open until messages are acknowledged or rejected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Security.Authentication;
using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.Settings;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.MessagePatterns;

namespace Talmevel.Tasks.Queue
{
    public partial class RabbitQueue<T> : SafeDisposable, IQueue<T>
    {
        /// <summary>
        /// Used only by Send; the nested message class reads bodies with its own static serializer.
        /// </summary>
        private DataContractJsonSerializer serializer;

        private IConnection connection;
        private IModel channel;

        /// <summary>
        /// These defaults match what TryParseId writes on failure; the constructor overwrites all
        /// three from the id.
        /// </summary>
        private int Port = -1;
        private string Fqdn = string.Empty;
        private string QueueName = string.Empty;

        /// <summary>
        /// Unique Identifier for this queue.
        /// </summary>
        private string Id
        {
            // Rebuilt on every read. For example, host "broker", port 5672 and queue "jobs" give
            // "broker:5672:jobs".
            get { return CreateId(Fqdn, Port, QueueName); }
        }

        /// <summary>
        /// Constructs RabbitQueue.
        /// </summary>
        /// <param name="id">Unique identifier of this queue.</param>
        /// <param name="timeout">Socket read and write timeout</param>
        public RabbitQueue(string id, string userName, string password, TimeSpan timeout)
        {
            // The id has to parse before its parts are used below; on failure TryParseId leaves an
            // empty host, port -1 and an empty queue name.
            ChkExpect.IsTrue(TryParseId(id, out Fqdn, out Port, out QueueName), $"Error parsing queue id ({id})");

            serializer = new DataContractJsonSerializer(typeof(T));

            // Open connection to broker
            ConnectionFactory factory = new ConnectionFactory()
            {
                HostName = Fqdn,
                Port = Port,
                UserName = userName,
                Password = password,
                SocketReadTimeout = timeout,
                SocketWriteTimeout = timeout,
                AutomaticRecoveryEnabled = true,
                TopologyRecoveryEnabled = true,
                UseBackgroundThreadsForIO = true,
            };

            // With TLS on, ServerName is set to the broker host so the server certificate is
            // checked against that name.
            if (SettingsProvider<Settings>.Default.RabbitMQUseSSL)
            {
                factory.Ssl.Enabled = true;
                factory.Ssl.Version = SslProtocols.Tls12;
                factory.Ssl.ServerName = Fqdn;
            }

            this.connection = factory.CreateConnection();
            this.channel = connection.CreateModel();

            // Ask for maximum of 1 unacknowledged message. Need to adjust for multiple listeners on the same channel.
            this.channel.BasicQos(0, 1, false);
            // The declare arguments must match any existing queue of this name, or the broker
            // refuses the declare. Send puts Priority.Index in the message's priority byte, and
            // this queue allows up to 5.
            this.channel.QueueDeclare(queue: QueueName, durable: true, exclusive: false, autoDelete: false, arguments: new Dictionary<string, object> { { "x-max-priority", 5 } });
            ApplicationLogger.LogSafe(EventDefinition.RabbitMQ_OpenSuccess, Fqdn, Port, SettingsProvider<Settings>.Default.RabbitMQUseSSL, QueueName);
        }

        /// <summary>
        /// Blocking Receive
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public IQueueMessage<T> Receive(TimeSpan timeout) => Receive(QueueName, timeout);

        private IQueueMessage<T> Receive(string queueName, TimeSpan timeout)
        {
            // autoAck false leaves the message unacknowledged on the broker until the returned
            // message is acknowledged or rejected.
            BasicGetResult result = channel.BasicGet(queue: queueName, autoAck: false);
            if (result != null)
            {
                // Wraps the delivery tag and body into a transportable form
                return new RabbitQueueMessage(source: this, deliveryTag: result.DeliveryTag, body: result.Body.ToArray());
            }

            // Use a fetch subscription if there are no messages left
            BasicDeliverEventArgs eventArgs = null;
            // Disposing the subscription cancels its consumer. If Next times out it returns
            // without a delivery, eventArgs stays null, and the method returns null.
            using (Subscription subscription = new Subscription(channel, queueName, false))
            {
                subscription.Next((int)timeout.TotalMilliseconds, out eventArgs);
            }

            if (eventArgs != null)
            {
                // Wraps the delivery tag and body into a transportable form
                return new RabbitQueueMessage(source: this, deliveryTag: eventArgs.DeliveryTag, body: eventArgs.Body.ToArray());
            }

            // Null means neither the poll nor the wait produced a message.
            return null;
        }

        /// <summary>
        /// Enqueue with priority
        /// </summary>
        /// <param name="message"></param>
        /// <param name="priority"></param>
        /// <returns></returns>
        public Boolean Send(T message, Priority priority)
        {
            Boolean result = true;
            // Serialization sits outside the try, so a body that cannot be written throws to the
            // caller instead of returning false.
            MemoryStream dataStream = new MemoryStream();
            this.serializer.WriteObject(dataStream, message);
            IBasicProperties messageProperties = this.channel.CreateBasicProperties();
            messageProperties.Persistent = true;
            messageProperties.Priority = (byte)priority.Index;

            try
            {
                // The empty exchange name is AMQP's default exchange, which routes by queue name,
                // so the message goes straight to QueueName.
                this.channel.BasicPublish("", QueueName, messageProperties, dataStream.ToArray());
            }
            catch (Exception e)
            {
                // Publish failures are logged and reported as false rather than thrown.
                ApplicationLogger.LogSafe(EventDefinition.RabbitMQ_SendFailure, this.ToString(), e);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Purge
        /// </summary>
        /// <returns></returns>
        public Boolean Purge()
        {
            this.channel.QueuePurge(QueueName);
            return true;
        }

        /// <summary>
        /// Internally constructs unique identifier.
        /// </summary>
        /// <param name="fqdn"></param>
        /// <param name="port"></param>
        /// <param name="queueName"></param>
        /// <returns></returns>
        public static string CreateId(string fqdn, int port, string queueName)
        {
            // This is the inverse of TryParseId; the constructor and Id both rely on this
            // colon-separated format.
            return string.Format("{0}:{1}:{2}", fqdn, port, queueName);
        }

        /// <summary>
        /// Internally used to parse the unique identifier.
        /// </summary>
        /// <param name="queueId"></param>
        /// <param name="fqdn"></param>
        /// <param name="port"></param>
        /// <param name="queueName"></param>
        /// <returns></returns>
        public static bool TryParseId(string queueId, out string fqdn, out int port, out string queueName)
        {
            bool result = true;
            try
            {
                // Parts after the third are ignored, so "broker:5672:jobs:x" gives queue "jobs".
                // Fewer than three parts or a non-numeric port throws, and the catch below turns
                // that into false.
                string[] components = queueId.Split(':');
                fqdn = components[0];
                port = int.Parse(components[1]);
                queueName = components[2];
            }
            catch
            {
                fqdn = string.Empty;
                port = -1;
                queueName = string.Empty;
                result = false;
            }

            return result;
        }

        protected override void CleanupDisposableObjects()
        {
            // The channel is closed before the connection it runs on. Setting both to null makes a
            // second cleanup call do nothing.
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
        }

        public override String ToString()
        {
            if (string.IsNullOrEmpty(Id))
            {
                return base.ToString();
            }

            return $"RabbitMQ queue: {Id}";
        }

        public Boolean IsPersistent()
        {
            return true;
        }

        internal partial class RabbitQueueMessage : IQueueMessage<T>
        {
            /// <summary>
            /// Static, so it is shared by every message of the same T.
            /// </summary>
            private static DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));

            private RabbitQueue<T> source;
            private ulong deliveryTag;

            public RabbitQueueMessage(RabbitQueue<T> source, ulong deliveryTag, byte[] body)
            {
                this.source = source;
                this.deliveryTag = deliveryTag;
                try
                {
                    // A null body gives default(T) instead of an error.
                    this.Body = body != null ? (T)serializer.ReadObject(new MemoryStream(body)) : default(T);
                }
                catch
                {
                    // A body that cannot be read is settled without requeue so the channel is not held.
                    source.channel.BasicNack(deliveryTag, false, false);
                    // Rethrown after the nack, so the caller still sees the read error and gets no
                    // message object.
                    throw;
                }
            }

            public T Body { get; }

            public void Acknowledge()
            {
                // Acknowledges only this delivery (multiple is false). Clearing source makes a
                // later Acknowledge or Reject do nothing.
                if (source != null)
                {
                    source.channel.BasicAck(deliveryTag, false);
                    this.source = null;
                }
            }

            public void Heartbeat()
            {
                // NOP
            }

            public void Reject()
            {
                if (source != null)
                {
                    // requeue true puts the message back on the broker queue so it can be
                    // delivered again.
                    source.channel.BasicNack(deliveryTag, false, true);
                    source = null;
                }
            }
        }
    }
}
