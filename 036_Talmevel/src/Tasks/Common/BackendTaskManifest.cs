using Newtonsoft.Json.Linq;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Log.Application;
using Talmevel.Storage.ContentStore.Async;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Represents a backend task in the system, containing the backend
    /// task and the associated metadata.
    /// </summary>
    [SuppressMessage(
        "StyleCop.CSharp.SpacingRules",
        "SA1027:UseTabsCorrectly",
        Justification = "Bug: https://github.com/DotNetAnalyzers/StyleCopAnalyzers/issues/3694")]
    public class BackendTaskManifest
    {
        /// <summary>
        /// Gets the serialized backend task stored at this manifest.
        /// </summary>
        public BackendTask Task { get; set; }

        /// <summary>
        /// Kept as raw JSON so the metadata type is chosen only when ParseTaskMetadata is called.
        /// </summary>
        private JObject TaskMetadataJson { get; set; }

        /// <summary>
        /// Parses the json of the task's metadata json into the format specified.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T ParseTaskMetadata<T>()
        {
            // Converts anew on each call, so the same manifest can be read as different types.
            return TaskMetadataJson.ToObject<T>();
        }

        /// <summary>
        /// Private, so manifests are only built by LoadAsync.
        /// </summary>
        private BackendTaskManifest(BackendTask task, JObject taskMetadata)
        {
            this.Task = task;
            this.TaskMetadataJson = taskMetadata;
        }

        /// <summary>
        /// Generates the object key for a serialized task
        /// </summary>
        /// <param name="task"></param>
        /// <param name="objectKeyPrefix"></param>
        /// <returns></returns>
        private static string GenerateObjectKey(BackendTask task, string objectKeyPrefix)
        {
            ChkArg.IsNotNull(task, "task");

            var taskTypeName = task.TaskType.Name;
            // A constant, so every key written by this code carries the same version text.
            var deploymentVersion = "12.0.4.00087";

            // Generate the object's name with the current timestamp and the task
            // type name.
            string time = DateTime.UtcNow.ToString("yyyyMMddHHmmssffff");
            // With type name "resize" this gives "<18-digit
            // time>_resize_<version>_backendtaskmanifest.json". The time has ten-thousandths of a
            // second and sorts as text, but two writes of one type in the same tick produce the
            // same key.
            string objectName = time + "_" + taskTypeName + "_" + deploymentVersion +
              "_backendtaskmanifest.json";

            // A null, empty or whitespace prefix puts the object at the store root.
            string objectKey = String.IsNullOrWhiteSpace(objectKeyPrefix)
                ? objectName
                : PathHelpers.PathCombine(objectKeyPrefix, objectName);

            // The prefix is lowercased too, so load with the key WriteAsync returns rather than
            // one rebuilt from a mixed-case prefix.
            return objectKey.ToLowerInvariant();
        }

        /// <summary>
        /// Loads the given backup manifest asynchronously.
        /// </summary>
        public static async Task<BackendTaskManifest> LoadAsync(
          string manifestObjectKey,
          IAsyncContentStore contentStore)
        {
            // Load the requested object from the content store.
            // An expection will get thrown for us to catch if the manifest isn't there
            return await BackendTaskManifest.LoadAsync(
              contentStore,
              manifestObjectKey,
              CancellationToken.None)
              .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Loads the given backup manifest asynchronously.
        /// </summary>
        public static async Task<BackendTaskManifest> LoadAsync(
          IAsyncContentStore contentStore,
          string manifestObjectKey,
          CancellationToken cancellationToken)
        {
            // Declared outside the try so the finally block can dispose whatever was created
            // before a failure.
            Stream stream = null;
            JsonTextReader reader = null;
            StreamReader streamReader = null;

            try
            {
                // Load the requested object from the content store.
                // An expection will get thrown for us to catch if the manifest isn't there
                stream = await contentStore.GetObjectAsync(manifestObjectKey, cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);

                streamReader = new StreamReader(stream);
                reader = new JsonTextReader(streamReader);

                // Each object in the manifest is a serialized json object
                // The first object is the task being serialized, the next
                // is the task's respective metadata.

                JArray parsedObject = JArray.Load(reader);
                // Only the two-element [task, metadata] array written by WriteAsync is accepted.
                ChkExpect.AreEqual(2, parsedObject.Children().Count(), 
                                   "Unexpeceted number of objects in manifest");

                BackendTask task = parsedObject.Children().ElementAt(0).ToObject<BackendTask>();

                // This cast throws unless the metadata was written as a JSON object, so null or
                // primitive metadata saves but cannot be loaded back.
                JObject taskMetadata = (JObject)parsedObject.Children().ElementAt(1);

                return new BackendTaskManifest(task, taskMetadata);
            }
            finally
            {
                // Cleanup the stream and readers
                SafeDisposable.Dispose(stream);
                SafeDisposable.Dispose(streamReader);
                SafeDisposable.Dispose(reader);
            }
        }

        /// <summary>
        /// Writes a serialized task asynchronously.
        /// </summary>
        public static async Task<string> WriteAsync<T>(
          BackendTask task,
          T taskMetadata,
          IAsyncContentStore contentStore,
          string manifestKeyPrefix)
        {
            return await WriteAsync(
              task,
              taskMetadata,
              contentStore,
              manifestKeyPrefix,
              CancellationToken.None)
              .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Writes a serialized task asynchronously.
        /// </summary>
        public static async Task<string> WriteAsync<T>(
          BackendTask task,
          T taskMetadata,
          IAsyncContentStore contentStore,
          string manifestKeyPrefix,
          CancellationToken cancellationToken)
        {
            // Starts empty so the failure log still has a value when serialization was never
            // reached.
            string jsonString = string.Empty;
            string targetKey = string.Empty;

            try
            {
                // Checked inside the try, so a null store is logged before the rethrow as well.
                ChkArg.IsNotNull(contentStore, nameof(contentStore));

                // Build the target object key for this manifest.
                targetKey = GenerateObjectKey(task, manifestKeyPrefix);

                // Write the task and the taskMetadata that is attached to it as two 
                // seperate objects labeled under one root
                jsonString = JsonConvert.SerializeObject(new object[] { task, taskMetadata });

                // Write the manifest.
                using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString)))
                {
                    await contentStore.PutObjectAsync(targetKey, stream, cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false);
                }
            }
            catch (Exception ex)
            {
                ApplicationLogger.LogSafe(
                    EventDefinition.BackendTaskManifest_WriteAsync_Failure,
                    task.Id,
                    task.TaskType.Name,
                    jsonString,
                    ex);

                // A bare throw keeps the original stack trace after logging.
                throw;
            }

            return targetKey;
        }
    }
}
