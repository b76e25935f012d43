using System.Globalization;
using System.Linq;
using StandInServers;
using Talmevel.Tasks.Client;
using Talmevel.Tasks.Common;
using Xunit;

namespace Talmevel.Tests.Tasks
{
    public class TaskServiceClientTests
    {
        [Fact]
        public void TaskServiceClient_ChecksOutHeartbeatsPublishesCompletesAndFailsTasks_RetryingATransientFailure()
        {
            using (var server = new ProductServer().Start<ProductServer>())
            {
                var ocr = server.QueueTask(3, 42, TaskTypeIds.OcrCore);
                var nullTask = server.QueueTask(3, 43, TaskTypeIds.NullCore);
                ITaskClient client = new TaskServiceClient("127.0.0.1:" + server.Port, useHttps: false);

                // The first answer is 503; the client's retry policy asks again.
                server.TransientTaskFailures = 1;
                Assert.Equal(TaskServiceResult.Success, client.CheckoutTask(3, 42, out var task));
                // Two requests: the one answered 503 and the retry.
                Assert.Equal(2, server.Received.Count);
                Assert.Equal(42, task.Id);
                Assert.Same(TaskType.OcrCore, task.TaskType);
                Assert.Equal(ocr.TaskLock, task.TaskLock);
                Assert.NotNull(ocr.Servant["Id"]);

                // The progress goes out with a dot under a comma culture too.
                var culture = CultureInfo.CurrentCulture;
                // Under de-DE 12.5 formats as "12,5"; the server must still receive 12.5.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    Assert.Equal(TaskServiceResult.Success, client.HeartbeatTask(task, 12.5f));
                }
                finally
                {
                    // Restored in finally so later tests do not run under de-DE.
                    CultureInfo.CurrentCulture = culture;
                }
                Assert.Equal(TaskServiceResult.Success, client.PublishResults(task, new NullCoreProcessingResult()));
                Assert.Equal(TaskServiceResult.Success, client.CompleteTask(task));
                Assert.Equal(new[] { 12.5f }, ocr.Progress);
                Assert.NotNull(ocr.Results);
                Assert.Equal("Completed", ocr.State);
                // The lock no longer holds the task.
                Assert.Equal(TaskServiceResult.InvalidParameter, client.HeartbeatTask(task, null));

                // An unknown task gives NotFound and a null task.
                Assert.Equal(TaskServiceResult.NotFound, client.CheckoutTask(3, 44, out var missing));
                Assert.Null(missing);
                Assert.Equal(TaskServiceResult.Success, client.CheckoutTask(3, 43, out var other));
                // The permanent flag and substate must reach the server as given.
                Assert.Equal(TaskServiceResult.Success, client.FailTask(other, isPermafailure: true, failureSubstate: 2));
                Assert.Equal("Failed", nullTask.State);
                Assert.True(nullTask.PermanentFailure);
                Assert.Equal(2, nullTask.SubState);
            }
        }
    }
}
