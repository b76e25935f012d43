using System;
using System.Collections.Generic;
using System.IO;
using RabbitMQ.Client;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// The dead-letter half of RabbitQueue&lt;T&gt;: as RabbitQueue does, it keeps the dead letters in a sibling "dlq-"
    /// queue on the same broker, declared with the same arguments as the queue itself.
    /// </summary>
    public partial class RabbitQueue<T>
    {
        private string DlqQueueName => "dlq-" + QueueName;

        /// <summary>
        /// Retrieves a single message from the dead letter queue, waiting up to the timeout; null when there is none.
        /// </summary>
        public IQueueMessage<T> ReceiveDeadLetter(TimeSpan timeout)
        {
            DeclareDeadLetterQueue();
            return Receive(DlqQueueName, timeout);
        }

        private void SendDeadLetter(T body)
        {
            DeclareDeadLetterQueue();
            MemoryStream dataStream = new MemoryStream();
            this.serializer.WriteObject(dataStream, body);
            IBasicProperties messageProperties = this.channel.CreateBasicProperties();
            messageProperties.Persistent = true;
            this.channel.BasicPublish("", DlqQueueName, messageProperties, dataStream.ToArray());
        }

        private void DeclareDeadLetterQueue()
        {
            this.channel.QueueDeclare(queue: DlqQueueName, durable: true, exclusive: false, autoDelete: false, arguments: new Dictionary<string, object> { { "x-max-priority", 5 } });
        }

        internal partial class RabbitQueueMessage
        {
            /// <summary>
            /// Publishes the body to the dead letter queue, then settles this delivery; a later Acknowledge or Reject does
            /// nothing.
            /// </summary>
            public void SendToDeadLetterQueue()
            {
                if (source != null)
                {
                    source.SendDeadLetter(this.Body);
                    source.channel.BasicAck(deliveryTag, false);
                    source = null;
                }
            }
        }
    }
}
