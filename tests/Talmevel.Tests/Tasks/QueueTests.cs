using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Tasks.Queue;
using Xunit;

namespace Talmevel.Tests.Tasks
{
    public class DummyQueueTests
    {
        [Fact]
        public async Task DummyQueue_DeliversByPriority_AndDeadLettersARejectedMessageAtTheSendLimit()
        {
            var timeout = TimeSpan.FromSeconds(5);
            // With maxSendCount 1 the first reject already reaches the send limit, so a rejected
            // message goes to the dead-letter queue instead of back.
            using (var queue = QueueFactory.Instance.CreateAndOpenQueue(QueueProvider.Dummy, null, null, "tasks-" + Guid.NewGuid().ToString("N"), null, null, timeout, "test", "role", maxSendCount: 1))
            {
                Assert.True(queue.Send("low", Priority.Low));
                var batch = await queue.SendBatchAsync(new Dictionary<Priority, IList<(int, string)>> { [Priority.Urgent] = new List<(int, string)> { (0, "urgent") } }, CancellationToken.None);
                Assert.True(batch.Succeeded);

                // Urgent is delivered ahead of low even though it was sent second.
                var first = queue.Receive(timeout);
                Assert.Equal("urgent", first.DeserializeBody<string>());
                first.Reject();
                var second = queue.Receive(timeout);
                Assert.Equal("low", second.DeserializeBody<string>());
                second.Acknowledge();

                // Nothing is left: the rejected message was not redelivered.
                Assert.Null(queue.Receive(TimeSpan.FromMilliseconds(300)));
                Assert.Equal("urgent", queue.ReceiveDeadLetter(timeout).DeserializeBody<string>());
            }
        }
    }
}
