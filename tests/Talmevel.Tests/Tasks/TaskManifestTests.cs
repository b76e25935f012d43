using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.S3;
using Talmevel.Tasks.Client;
using Talmevel.Tasks.Common;
using Xunit;

namespace Talmevel.Tests.Tasks
{
    [Collection("moto")]
    public class TaskManifestTests
    {
        private static BackendTask Task(int id) =>
            new BackendTask { AffiliationId = 3, Id = id, TaskLock = Guid.NewGuid(), TaskTypeId = TaskTypeIds.NullCore };

        [Fact]
        public async Task BackendTaskManifest_WritesATaskWithItsMetadata_AndLoadsItBack_FromAnS3Store()
        {
            // A fresh bucket per run; every store role points into it.
            var bucket = "b" + Guid.NewGuid().ToString("N");
            var arguments = new ContentStoreArguments(9, bucket + "/archive", bucket + "/data", bucket + "/downloads", bucket + "/logs", bucket + "/web",
                PreferredContentStoreType.S3, region: "us-east-1");
            using (var client = S3ClientHelpers.Instance.CreateS3Client(arguments))
            {
                // The bucket has to exist before the store writes into it.
                await client.PutBucketAsync(bucket);
            }

            using (var store = AsyncContentStoreFactory.Instance.GetDataContentStore(arguments))
            {
                var task = Task(42);
                // The folder is given in mixed case; the returned key is lower-cased.
                var key = await BackendTaskManifest.WriteAsync(task, new NullCoreTaskMetadata { TaskId = 42, Priority = 7 }, store, "Tasks/Manifests");
                Assert.StartsWith("tasks/manifests/", key);
                // The key ends with the task type, a version and the manifest suffix.
                Assert.EndsWith("_nullcore_12.0.4.00087_backendtaskmanifest.json", key);

                var manifest = await BackendTaskManifest.LoadAsync(key, store);
                Assert.Equal(task.TaskLock, manifest.Task.TaskLock);
                Assert.Same(TaskType.NullCore, manifest.Task.TaskType);
                Assert.Equal(7, manifest.ParseTaskMetadata<NullCoreTaskMetadata>().Priority);
                // The same metadata also parses untyped as a JObject.
                Assert.Equal(42, (int)manifest.ParseTaskMetadata<JObject>()["TaskId"]);
            }
        }

        [Fact]
        public async Task TaskFileClient_ChecksOutTheTaskOfAManifestOnDisk_ReadsItsMetadata_AndWritesTheResults()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "manifests-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                string key;
                using (var store = AsyncContentStoreFactory.Instance.GetDataContentStore(new ContentStoreArguments(0, root, root, root, root, root, PreferredContentStoreType.LocalFileSystem)))
                {
                    // With no folder the key is relative to the store root, so Path.Combine(root,
                    // key) finds the file on disk.
                    key = await BackendTaskManifest.WriteAsync(Task(43), new NullCoreTaskMetadata { TaskId = 43, Priority = 2 }, store, null);
                }
                var results = Path.Combine(root, "out", "results.json");
                ITaskClient client = new TaskFileClient(Path.Combine(root, key), results);

                // Ids of 0 still yield the manifest's task: the file client hands out what the
                // manifest holds.
                Assert.Equal(TaskServiceResult.Success, client.CheckoutTask(0, 0, out var task));
                Assert.Equal(43, task.Id);
                Assert.Equal(TaskServiceResult.Success, client.DownloadMetadata<NullCoreTaskMetadata>(task, out var metadata));
                Assert.Equal(2, metadata.Priority);
                Assert.Equal(TaskServiceResult.Success, client.PublishResults(task, new NullCoreProcessingResult { Priority = 5 }));
                // Results are written as JSON to the given file, whose folder did not exist
                // beforehand.
                Assert.Equal(5, (int)JObject.Parse(File.ReadAllText(results))["Priority"]);
                Assert.Equal(TaskServiceResult.Success, client.CompleteTask(task));
            }
            finally
            {
                // Recursive, and runs even when the test fails.
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void TaskFileClient_TakesAResultsFileNamedWithoutAFolder()
        {
            // A bare file name with no folder must not make the constructor throw.
            ITaskClient client = new TaskFileClient(Path.Combine(Path.GetTempPath(), "manifest.json"), "results.json");
            Assert.NotNull(client);
        }
    }
}
