/*
 * Defines the operations a worker performs on a backend task, each returning a TaskServiceResult.
 * Checkout obtains the task. Heartbeat, release, fail and complete report its state. The remaining
 * two publish results or download typed metadata.
 */
using Talmevel.Tasks.Common;

namespace Talmevel.Tasks.Client
{
    public interface ITaskClient
    {
        TaskServiceResult CheckoutTask(int affiliationId, int taskId, out BackendTask task);
        TaskServiceResult HeartbeatTask(BackendTask task, float? percentComplete);
        TaskServiceResult ReleaseTask(BackendTask task, System.DateTime? desiredScheduledStartTime);
        TaskServiceResult FailTask(BackendTask task, bool isPermafailure, int? failureSubstate);
        TaskServiceResult CompleteTask(BackendTask task);
        TaskServiceResult PublishResults<T>(BackendTask task, T taskResults) where T : BackendTaskProcessingResult;
        TaskServiceResult DownloadMetadata<T>(BackendTask task, out T metadata) where T : BackendTaskMetadata;
    }
}
