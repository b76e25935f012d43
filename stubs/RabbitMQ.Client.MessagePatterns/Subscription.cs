// Stand-in for RabbitMQ.Client.MessagePatterns.Subscription (RabbitMQ.Client 5.x), which 6.x no longer has; 037's RabbitQueue
// and RabbitQueue<T> call it. Written over 6.x's own consumer calls: the constructor starts a consumer on the queue, Next
// waits for one delivery, Dispose cancels the consumer and hands back (requeues) deliveries that were never taken.
using System;
using System.Collections.Concurrent;
using RabbitMQ.Client.Events;

namespace RabbitMQ.Client.MessagePatterns
{
    public class Subscription : IDisposable
    {
        private readonly IModel model;
        private readonly bool autoAck;
        private readonly BlockingCollection<BasicDeliverEventArgs> deliveries = new BlockingCollection<BasicDeliverEventArgs>();
        private readonly string consumerTag;
        private bool closed;

        public Subscription(IModel model, string queueName, bool autoAck)
        {
            this.model = model;
            this.autoAck = autoAck;
            var consumer = new EventingBasicConsumer(model);
            consumer.Received += (sender, e) =>
            {
                lock (deliveries)
                {
                    if (!closed)
                    {
                        // 6.x lends the body only for the length of the handler, so each delivery keeps its own copy.
                        deliveries.Add(new BasicDeliverEventArgs(
                            e.ConsumerTag, e.DeliveryTag, e.Redelivered, e.Exchange, e.RoutingKey, e.BasicProperties, e.Body.ToArray()));
                        return;
                    }
                }
                // A delivery that comes after Dispose goes back to the queue.
                if (!autoAck)
                {
                    model.BasicNack(e.DeliveryTag, multiple: false, requeue: true);
                }
            };
            this.consumerTag = model.BasicConsume(queueName, autoAck, consumer);
        }

        /// <summary>
        /// Waits up to millisecondsTimeout for the next delivery; false with a null result when none came.
        /// </summary>
        public bool Next(int millisecondsTimeout, out BasicDeliverEventArgs result)
        {
            return deliveries.TryTake(out result, Math.Max(0, millisecondsTimeout));
        }

        public void Dispose()
        {
            lock (deliveries)
            {
                closed = true;
            }
            if (model.IsOpen)
            {
                model.BasicCancel(consumerTag);
                while (!autoAck && deliveries.TryTake(out var untaken))
                {
                    model.BasicNack(untaken.DeliveryTag, multiple: false, requeue: true);
                }
            }
        }
    }
}
