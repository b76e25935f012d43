using System;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Tasks.Common;
using Talmevel.Tasks.Queue;
using Xunit;

namespace Talmevel.Tests.Tasks
{
    [Collection("rabbitmq")]
    public class RabbitQueueTests
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(5);
        private readonly RabbitMqServer rabbit;

        public RabbitQueueTests(RabbitMqServer rabbit)
        {
            this.rabbit = rabbit;
        }

        [Fact]
        public void RabbitQueue_DeliversByPriority_WaitsForLateMessages_RepostsRejectedOnes_AndDeadLettersPastTheSendLimit()
        {
            // A fresh queue name per run keeps earlier messages out; with maxSendCount 2 a message
            // rejected twice is dead-lettered.
            using (var queue = QueueFactory.Instance.CreateAndOpenQueue(QueueProvider.RabbitMQ, rabbit.Fqdn, null, "tasks-" + Guid.NewGuid().ToString("N"), "guest", "guest", Timeout, "test", "role", maxSendCount: 2))
            {
                Assert.True(queue.Send("low", Priority.Low));
                Assert.True(queue.Send("urgent", Priority.Urgent));
                var first = queue.Receive(Timeout);
                Assert.Equal("urgent", first.DeserializeBody<string>());
                first.Acknowledge();

                var second = queue.Receive(Timeout);
                Assert.Equal("low", second.DeserializeBody<string>());
                // The first reject is under the send limit of 2, so the message is reposted.
                second.Reject();
                var third = queue.Receive(Timeout);
                Assert.Equal("low", third.DeserializeBody<string>());
                // The second reject reaches the limit, so the message goes to the dead-letter
                // queue instead.
                third.Reject();
                Assert.Null(queue.Receive(TimeSpan.FromMilliseconds(300)));

                var dead = queue.ReceiveDeadLetter(Timeout);
                Assert.Equal("low", dead.DeserializeBody<string>());
                dead.Acknowledge();

                // A message that comes while Receive waits is handed over.
                var late = Task.Delay(300).ContinueWith(_ => queue.Send("late", Priority.Normal));
                Assert.Equal("late", queue.Receive(Timeout).DeserializeBody<string>());
                // Result waits for the delayed send, which must also report success.
                Assert.True(late.Result);
            }
        }

        [Fact]
        public void TypedQueues_SendAndReceiveTypedMessages_AndTheGenericRabbitQueueDeadLetters()
        {
            var name = "typed-" + Guid.NewGuid().ToString("N");
            // In this string form the queue name follows the host after a colon.
            using (var queue = QueueFactory<BackendTaskMessage>.OpenQueue("rabbitmq", rabbit.Fqdn + ":" + name, "guest", "guest", Timeout))
            {
                Assert.True(queue.Send(new BackendTaskMessage(3, 42, TaskType.OcrCore), Priority.High));
                var received = queue.Receive(Timeout);
                Assert.Equal(42, received.Body.TaskId);
                Assert.Same(TaskType.OcrCore, received.Body.TaskType);
                // Dead-lettered directly, without any reject.
                received.SendToDeadLetterQueue();

                Assert.Null(queue.Receive(TimeSpan.FromMilliseconds(300)));
                var dead = queue.ReceiveDeadLetter(Timeout);
                Assert.Equal(42, dead.Body.TaskId);
                dead.Acknowledge();
                // The acknowledge removed it, so the dead-letter queue is empty again.
                Assert.Null(queue.ReceiveDeadLetter(TimeSpan.FromMilliseconds(300)));
            }

            var sender = QueuedTaskSender<BackendTaskMessage>.CreateInstance(QueueProvider.RabbitMQ, rabbit.Fqdn, null, name + "-sent", "guest", "guest", Timeout);
            Assert.True(sender.Send(new BackendTaskMessage(3, 43, TaskType.NullCore)));
            using (var queue = QueueFactory.Instance.OpenQueue(QueueProvider.RabbitMQ, rabbit.Fqdn, null, name + "-sent", "guest", "guest", Timeout))
            {
                // The sender wraps the body in a TaskMessage, so the untyped queue reads it back
                // as that envelope.
                var message = queue.Receive(Timeout).DeserializeBody<TaskMessage<BackendTaskMessage>>();
                Assert.Equal(43, message.Task.TaskId);
                Assert.Same(TaskType.NullCore, message.Task.TaskType);
            }
        }
    }
}
