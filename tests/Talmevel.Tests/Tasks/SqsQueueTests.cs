using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Amazon.SQS;
using Talmevel.Tasks.Common;
using Talmevel.Tasks.Queue;
using Talmevel.Tests.Cloud;
using Xunit;
using QueueSettings = Talmevel.Tasks.Queue.Settings;

namespace Talmevel.Tests.Tasks
{
    [Collection("moto")]
    public class SqsQueueTests
    {
        public SqsQueueTests(MotoServer moto)
        {
            // The queue URLs the code builds are moto's.
            QueueSettings.Default.SqsServiceUrl = moto.Url;
        }

        [Fact]
        public async Task SqsQueue_CreatesPriorityAndDeadLetterQueues_SendsBatchesByPriority_ReceivesAcknowledgesAndDeadLetters()
        {
            var token = CancellationToken.None;
            var timeout = TimeSpan.FromSeconds(10);
            var queue = QueueFactory.Instance.CreateAndOpenQueue(QueueProvider.Sqs, "us-east-1", "123456789012", "tasks-" + Guid.NewGuid().ToString("N").Substring(0, 8),
                "test", "test", timeout, "test", BackendRole.Ocr.RoleName);
            try
            {
                Assert.True(await queue.ExistsAsync(Priority.Idle, token));
                Assert.True(await queue.ExistsAsync(Priority.DeadLetter, token));

                Assert.True(queue.Send("low", Priority.Low));
                var batch = await queue.SendBatchAsync(new Dictionary<Priority, IList<(int, string)>>
                {
                    [Priority.Normal] = new List<(int, string)> { (0, "normal") },
                    [Priority.Urgent] = new List<(int, string)> { (1, "urgent-1"), (2, "urgent-2") },
                }, token);
                Assert.True(batch.Succeeded, batch.FailureString);

                var bodies = new List<string>();
                for (var i = 0; i < 3; i++)
                {
                    var message = queue.Receive(timeout);
                    bodies.Add(message.DeserializeBody<string>());
                    message.Acknowledge();
                }
                Assert.Equal(new[] { "urgent-1", "urgent-2" }, bodies.Take(2).OrderBy(b => b));
                Assert.Equal("normal", bodies[2]);

                var last = queue.Receive(timeout);
                Assert.Equal("low", last.DeserializeBody<string>());
                last.SendToDeadLetterQueue();
                Assert.Equal("low", queue.ReceiveDeadLetter(timeout).DeserializeBody<string>());
            }
            finally
            {
                Assert.True(await queue.DestroyQueueAsync(token));
                Assert.False(await queue.ExistsAsync(Priority.Normal, token));
                queue.Dispose();
            }
        }

        [Fact]
        public async Task SqsQueueOfT_SendToDeadLetterQueueWithoutADeadLetterQueue_LeavesTheMessageOnItsQueue()
        {
            var name = "jobs-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var sqs = new AmazonSQSClient())
            {
                await sqs.CreateQueueAsync(name + "-normal");
            }
            var timeout = TimeSpan.FromSeconds(5);
            var queue = QueueFactory<string>.OpenQueue(QueueProvider.SqsSingle, "us-east-1:" + name, "test", "test", timeout);
            using ((IDisposable)queue)
            {
                Assert.True(queue.Send("stuck", Priority.Normal));
                var message = queue.Receive(timeout);
                Assert.ThrowsAny<Exception>(() => message.SendToDeadLetterQueue());
                message.Reject();
                Assert.Equal("stuck", queue.Receive(timeout)?.Body);
            }
        }
    }
}
