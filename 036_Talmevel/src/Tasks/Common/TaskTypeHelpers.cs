using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Talmevel.Data;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Helpers for working with TaskTypes
    /// </summary>
    public class TaskTypeHelpers
    {
        #region public parameters
        /// <summary>
        /// Task type ids of media and slide packaging tasks
        /// </summary>
        private static Lazy<IEnumerable<Guid>> LazyPackagerTaskTypes { get; } =
            new Lazy<IEnumerable<Guid>>(() =>
            new List<Guid>()
            {
                TaskTypeIds.MediaPackaging,
                TaskTypeIds.MediaPackagingCore,
                TaskTypeIds.SlidePackaging,
                TaskTypeIds.SlidePackagingCore
            });

        /// <summary>
        /// Enumerable of all packaging task types.
        /// </summary>
        public static IEnumerable<Guid> PackagerTaskTypes => LazyPackagerTaskTypes.Value;

        /// <summary>
        /// Task type ids of import and upload tasks
        /// </summary>
        public static Lazy<IEnumerable<Guid>> LazyImportTaskTypes { get; } =
            new Lazy<IEnumerable<Guid>>(() =>
            new List<Guid>()
            {
                TaskTypeIds.UnisonPackaging,
                TaskTypeIds.SlideImportCore,
                TaskTypeIds.UnisonEncode,
                TaskTypeIds.IntegrationMediaImportCore,
                TaskTypeIds.MediaImportCore,
                TaskTypeIds.TransferUpload,
                TaskTypeIds.TransferUploadCore,
                TaskTypeIds.CompleteUpload,
                TaskTypeIds.CompleteUploadCore,
                TaskTypeIds.ZoomSessionUpload,
                TaskTypeIds.WebexSessionUpload,
                TaskTypeIds.TeamsSessionUpload
            });

        /// <summary>
        /// Enumerable of all import task types.
        /// </summary>
        public static IEnumerable<Guid> ImportTaskTypes => LazyImportTaskTypes.Value;

        /// <summary>
        /// Enumerable of all task types associated with Podcast encode
        /// </summary>
        public static IEnumerable<Guid> PodcastEncodeTaskTypeIds = new[]
        {
            TaskTypeIds.PodcastEncode,
            TaskTypeIds.PodcastEncodeCore,
            TaskTypeIds.TranscriptionPodcastEncode,
            TaskTypeIds.TranscriptionPodcastEncodeCore
        };

        /// <summary>
        /// TaskType exclusion list where we do not want to create Podcast encode tasks for runtime settings
        /// </summary>
        public static IEnumerable<Guid> PodcastEncodeTaskTypeExclusion = new[]
        {
            TaskTypeIds.PodcastEncode,
            TaskTypeIds.PodcastEncodeCore
        };

        /// <summary>
        /// TaskType exclusion list where we do not want to create Transcription Podcast encode tasks for feature settings
        /// </summary>
        public static IEnumerable<Guid> TranscriptionPodcastEncodeTaskTypeExclusion = new[]
        {
            TaskTypeIds.TranscriptionPodcastEncode,
            TaskTypeIds.TranscriptionPodcastEncodeCore
        };

        /// <summary>
        /// TaskType exclusion list where we do not want to create Viewer encode tasks
        /// </summary>
        public static IEnumerable<Guid> ViewerEncodeTaskTypeExclusion = new[]
        {
            TaskTypeIds.ViewerEncode,
            TaskTypeIds.FastPathViewerEncode,
            TaskTypeIds.ViewerEncodeCore,
            TaskTypeIds.FastPathViewerEncodeCore
        };

        /// <summary>
        /// TaskType exclusion list where we do not want to create OCR tasks for settings
        /// </summary>
        public static IEnumerable<Guid> OcrTaskTypeExclusion = new[]
        {
            TaskTypeIds.OCR,
            TaskTypeIds.OcrCore
        };

        /// <summary>
        /// All task types used when media packaging task is completed.
        /// </summary>
        public static IEnumerable<Guid> MediaPackagingTaskTypes = new[]
        {
            TaskTypeIds.MediaPackaging,
            TaskTypeIds.MediaPackagingCore
        };

        /// <summary>
        /// All task types used when slide packaging task is completed.
        /// </summary>
        public static IEnumerable<Guid> SlidePackagingTaskTypes = new[]
        {
            TaskTypeIds.SlidePackaging,
            TaskTypeIds.SlidePackagingCore
        };

        /// <summary>
        /// Enumerable of task types that need to be excluded from the embed transcription task for external captions
        /// </summary>
        public static IEnumerable<Guid> EmbedTranscriptTaskTypeExclusion = new[]
        {
            TaskTypeIds.EmbedTranscript,
            TaskTypeIds.EmbedTranscriptCore
        };

        /// <summary>
        /// Enumerable of task types that need to be excluded from the convert to OnDemand task
        /// </summary>
        public static IEnumerable<Guid> ConvertToOnDemandTaskTypeExclusion = new[]
        {
            TaskTypeIds.ConvertToOnDemand,
            TaskTypeIds.ConvertToOnDemandCore
        };

        /// <summary>
        /// Enumerable of task types that need to be excluded from the complete upload task
        /// </summary>
        public static IEnumerable<Guid> CompleteUploadTaskTypeExclusion = new[]
        {
            TaskTypeIds.CompleteUpload,
            TaskTypeIds.CompleteUploadCore
        };

        /// <summary>
        /// Task type id to Task type name bindings
        /// </summary>
        private static Lazy<Dictionary<Guid, string>> lazyTaskTypeNames = new Lazy<Dictionary<Guid, string>>(() => typeof(TaskTypeIds).GetFields()
                .ToDictionary(fieldInfo => (Guid)fieldInfo.GetValue(null), fieldInfo => fieldInfo.Name));

        /// <summary>
        /// Task type id to Task type name bindings
        /// </summary>
        public static Dictionary<Guid, string> TaskTypeNames => lazyTaskTypeNames.Value;

        /// <summary>
        /// Task type id to Task descripions
        /// </summary>
        private static Lazy<Dictionary<Guid, string>> lazyTaskTypeDescriptions = new Lazy<Dictionary<Guid, string>>(() =>
        {
            // This runs during static initialization, because TaskTypeDescriptions below reads
            // .Value eagerly. That field must stay declared after this one. If the order were
            // swapped, the Lazy would still be null when read and type initialization would fail.
            var newDictionary = new Dictionary<Guid, string>();
            // Every public static Guid field of TaskTypeIds gets an entry, so values there must be
            // distinct. Add throws on a duplicate key and breaks initialization of
            // TaskTypeHelpers.
            foreach (var fieldInfo in typeof(TaskTypeIds).GetFields())
            {
                // The description is matched by field name. When no field of that name exists, the
                // entry falls back to the id's field name, e.g. "MergeCore".
                var descriptionField = typeof(TaskTypeDescriptions).GetField(fieldInfo.Name);
                newDictionary.Add(
                    (Guid)fieldInfo.GetValue(null),
                    (string)(descriptionField?.GetValue(null) ?? fieldInfo.Name));
            }
            // Holds one entry per TaskTypeIds field, including ids with no TaskType object, such
            // as BulkProvisioning.
            return newDictionary;
        });

        /// <summary>
        /// Task type id to Task descripions
        /// </summary>
        public static Dictionary<Guid, string> TaskTypeDescriptions = lazyTaskTypeDescriptions.Value;
        #endregion
    }
}
