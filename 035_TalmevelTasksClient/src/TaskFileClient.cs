/*
 * Stands in for the task service by reading the task and its metadata from a manifest in a content
 * store and writing results to a local JSON file. Each constructor sets the manifest key and the
 * store; the first also builds a local file-system store rooted at the manifest's folder. Checkout
 * and metadata download each reload the manifest. Heartbeat, release, fail and complete only log
 * their arguments, and every method returns Success when it finishes.
 */
using System.IO;
using Newtonsoft.Json;
using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Tasks.Common;

namespace Talmevel.Tasks.Client
{
    public class TaskFileClient : ITaskClient
    {
        private string ManifestObjectKey { get; }
        private IAsyncContentStore ManifestContentStore { get; }
        private string ResultsFilePath { get; }

        public TaskFileClient(string taskManifestLocalPath, string resultsFilePath)
        {
            ChkArg.IsNotNullOrEmpty(taskManifestLocalPath, nameof(taskManifestLocalPath));

            // For "C:\work\task.json" the store is rooted at "C:\work" and the key is "task.json",
            // so the manifest is later read by file name alone.
            var taskFolder = Path.GetDirectoryName(taskManifestLocalPath);
            ManifestObjectKey = Path.GetFileName(taskManifestLocalPath);
            ResultsFilePath = resultsFilePath;

            // The results folder is created here so the later File.WriteAllText in PublishResults
            // finds it; a bare file name has no directory part and is skipped.
            if (!string.IsNullOrWhiteSpace(resultsFilePath))
            {
                var resultsDirectory = Path.GetDirectoryName(resultsFilePath);
                if (!string.IsNullOrEmpty(resultsDirectory))
                {
                    Directory.CreateDirectory(resultsDirectory);
                }
            }

            // All five folder arguments receive the manifest folder, and LocalFileSystem is
            // requested as the store type.
            ManifestContentStore = AsyncContentStoreFactory.Instance.GetDataContentStore(new ContentStoreArguments(
                0,
                taskFolder,
                taskFolder,
                taskFolder,
                taskFolder,
                taskFolder,
                PreferredContentStoreType.LocalFileSystem,
                null,
                null,
                null,
                null));
        }

        /// <summary>
        /// Uses a store the caller supplies, so the key is looked up in that store exactly as
        /// given, and no results directory is created.
        /// </summary>
        public TaskFileClient(string taskManifestKey, IAsyncContentStore manifestContentStore, string resultsFilePath)
        {
            ChkArg.IsNotNullOrEmpty(taskManifestKey, nameof(taskManifestKey));
            ChkArg.IsNotNull(manifestContentStore, nameof(manifestContentStore));

            ResultsFilePath = resultsFilePath;
            ManifestContentStore = manifestContentStore;
            ManifestObjectKey = taskManifestKey;
        }

        /// <summary>
        /// The affiliation and task ids are not used; the returned task always comes from the
        /// manifest.
        /// </summary>
        public TaskServiceResult CheckoutTask(int affiliationId, int taskId, out BackendTask task)
        {
            var manifest = LoadManifest();
            task = manifest.Task;
            ApplicationLogger.LogSafe(EventDefinition.TaskFileClient_Checkout, task.ToString());
            return TaskServiceResult.Success;
        }

        public TaskServiceResult HeartbeatTask(BackendTask task, float? percentComplete)
        {
            ApplicationLogger.LogSafe(EventDefinition.TaskFileClient_Heartbeat, task.ToString(), percentComplete);
            return TaskServiceResult.Success;
        }

        public TaskServiceResult ReleaseTask(BackendTask task, System.DateTime? desiredScheduledStartTime)
        {
            ApplicationLogger.LogSafe(EventDefinition.TaskFileClient_Release, task.ToString(), desiredScheduledStartTime);
            return TaskServiceResult.Success;
        }

        public TaskServiceResult FailTask(BackendTask task, bool isPermafailure, int? failureSubstate)
        {
            ApplicationLogger.LogSafe(EventDefinition.TaskFileClient_Fail, task.ToString(), isPermafailure, failureSubstate);
            return TaskServiceResult.Success;
        }

        public TaskServiceResult CompleteTask(BackendTask task)
        {
            ApplicationLogger.LogSafe(EventDefinition.TaskFileClient_Complete, task.ToString());
            return TaskServiceResult.Success;
        }

        public TaskServiceResult PublishResults<T>(BackendTask task, T taskResults)
            where T : BackendTaskProcessingResult
        {
            // Results are written only when both a path and non-null results exist, overwriting
            // the file on each call; the log entry is written either way.
            if (!string.IsNullOrWhiteSpace(ResultsFilePath) && taskResults != null)
            {
                File.WriteAllText(ResultsFilePath, JsonConvert.SerializeObject(taskResults));
            }

            ApplicationLogger.LogSafe(EventDefinition.TaskFileClient_PublishResults, task.ToString(), ResultsFilePath);
            return TaskServiceResult.Success;
        }

        public TaskServiceResult DownloadMetadata<T>(BackendTask task, out T metadata)
            where T : BackendTaskMetadata
        {
            // The manifest is read again here rather than reused from checkout, so edits to it
            // between calls are picked up.
            var manifest = LoadManifest();
            metadata = manifest.ParseTaskMetadata<T>();
            ApplicationLogger.LogSafe(EventDefinition.TaskFileClient_DownloadMetadata, task.ToString());
            return TaskServiceResult.Success;
        }

        /// <summary>
        /// Blocks on the asynchronous load through .Result, so the caller waits for the read and a
        /// failed load surfaces as an AggregateException.
        /// </summary>
        private BackendTaskManifest LoadManifest()
        {
            return BackendTaskManifest.LoadAsync(ManifestObjectKey, ManifestContentStore).Result;
        }
    }
}
