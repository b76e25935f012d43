/*
 * Defines a closed catalog of background task kinds, each pairing a Guid from TaskTypeIds with a
 * display name and a backend flag, and lets callers resolve a kind from a Guid, a Guid string or a
 * name. The constructor is private and is called only from the public static field initializers,
 * so no other code can add kinds. AllTypes is built lazily by reflection over those fields, and
 * every lookup method runs a linear search over that single shared list. The Try methods return
 * false with a null result on a miss, while Parse, ParseId and ParseName pass misses to ChkExpect
 * with a message naming the input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talmevel.Common;
using Talmevel.Data;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// TaskType models the types (aka kinds) of background tasks.
    /// </summary>
    public class TaskType
    {
        #region public parameters
        /// <summary>
        /// Talmevel Guid for TaskType
        /// </summary>
        public Guid TaskTypeId { get; }

        /// <summary>
        /// User-friendly name for TaskType
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// True if TaskType is managed by Galadriel. False if managed by rSumon.
        /// </summary>
        public bool IsBackendTask { get; }
        #endregion

        #region constructors
        /// <summary>
        /// Constructs a TaskType object based on the supplied TaskType guid, name, and isBackendTask attribute.
        /// </summary>
        /// <param name="taskTypeId"></param>
        /// <param name="name"></param>
        /// <param name="isBackendTask">True if database and .NET code execution is handled by Galadriel.  False if handled by rSumon.</param>
        private TaskType(Guid taskTypeId, string name, bool isBackendTask)
        {
            // Both checks run before any property is set. Every instance is built in a static
            // field initializer, so if either check throws, it does so while the type is being
            // initialized, on first use of any TaskType member.
            ChkExpect.IsNotGuidEmpty(taskTypeId, "taskTypeId must not be Guid.Empty");
            ChkExpect.IsNotNullOrWhiteSpace(name, "Parameter [name] is required");
            // The properties are get-only, so id, name and flag are fixed once constructed, which
            // the Id and Name lookups depend on.
            this.TaskTypeId = taskTypeId;
            this.Name = name;
            this.IsBackendTask = isBackendTask;
        }
        #endregion

        #region all TaskType members
        private static readonly object InitLock = new object();
        //LazyAllTypes is built by reflecting over all static TaskType fields declared below.
        private static Lazy<List<TaskType>> LazyAllTypes { get; } = new Lazy<List<TaskType>>(() =>
            new List<TaskType>(typeof(TaskType).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
            .Where(f => f.FieldType == typeof(TaskType))
            .Select(f => f.GetValue(null))
            .OfType<TaskType>()));

        /// <summary>
        /// LazyAllTypes picks up each public static TaskType field below automatically, so a new
        /// kind needs only a field here with an id and name not used by another field. A
        /// TaskTypeIds constant with no field here is not found by any parse method. Core kinds
        /// carry ids distinct from their plain counterparts, e.g. PodcastEncodeCore and
        /// PodcastEncode resolve to different objects.
        /// </summary>
        public static TaskType DeleteSessionCore = new TaskType(TaskTypeIds.DeleteSessionCore, "DeleteSessionCore", isBackendTask: true);
        public static TaskType PodcastEncodeCore = new TaskType(TaskTypeIds.PodcastEncodeCore, "PodcastEncodeCore", isBackendTask: true);
        public static TaskType NullCore = new TaskType(TaskTypeIds.NullCore, "NullCore", isBackendTask: true);
        public static TaskType OcrCore = new TaskType(TaskTypeIds.OcrCore, "OcrCore", isBackendTask: true);
        public static TaskType MediaImportCore = new TaskType(TaskTypeIds.MediaImportCore, "MediaImportCore", isBackendTask: true);
        public static TaskType IntegrationMediaImportCore = new TaskType(TaskTypeIds.IntegrationMediaImportCore, "IntegrationMediaImportCore", isBackendTask: true);
        public static TaskType SlideImportCore = new TaskType(TaskTypeIds.SlideImportCore, "SlideImportCore", isBackendTask: true);
        public static TaskType SlidePackagingCore = new TaskType(TaskTypeIds.SlidePackagingCore, "SlidePackagingCore", isBackendTask: true);
        public static TaskType ViewerEncodeCore = new TaskType(TaskTypeIds.ViewerEncodeCore, "ViewerEncodeCore", isBackendTask: true);
        public static TaskType FastPathViewerEncodeCore = new TaskType(TaskTypeIds.FastPathViewerEncodeCore, "FastPathViewerEncodeCore", isBackendTask: true);
        public static TaskType MediaPackagingCore = new TaskType(TaskTypeIds.MediaPackagingCore, "MediaPackagingCore", isBackendTask: true);
        public static TaskType DeleteEncodingsCore = new TaskType(TaskTypeIds.DeleteEncodingsCore, "DeleteEncodingsCore", isBackendTask: true);
        public static TaskType DeleteUnisonCacheCore = new TaskType(TaskTypeIds.DeleteUnisonCacheCore, "DeleteUnisonCacheCore", isBackendTask: true);
        public static TaskType DeleteUploadCore = new TaskType(TaskTypeIds.DeleteUploadCore, "DeleteUploadCore", isBackendTask: true);
        public static TaskType DeleteBroadcastFilesCore = new TaskType(TaskTypeIds.DeleteBroadcastFilesCore, "DeleteBroadcastFilesCore", isBackendTask: true);
        public static TaskType DeleteTranscriptionFilesCore = new TaskType(TaskTypeIds.DeleteTranscriptionFilesCore, "DeleteTranscriptionFilesCore", isBackendTask: true);
        public static TaskType TranscriptionPodcastEncodeCore = new TaskType(TaskTypeIds.TranscriptionPodcastEncodeCore, "TranscriptionPodcastEncodeCore", isBackendTask: true);
        public static TaskType EmbedTranscriptCore = new TaskType(TaskTypeIds.EmbedTranscriptCore, "EmbedTranscriptCore", isBackendTask: true);
        public static TaskType ConvertToOnDemandCore = new TaskType(TaskTypeIds.ConvertToOnDemandCore, "ConvertToOnDemandCore", isBackendTask: true);
        public static TaskType HumanTranscriptionCore = new TaskType(TaskTypeIds.HumanTranscriptionCore, "HumanTranscriptionCore", isBackendTask: true);
        public static TaskType ArchiveSessionDataCore = new TaskType(TaskTypeIds.ArchiveSessionDataCore, "ArchiveSessionDataCore", isBackendTask: true);
        public static TaskType RestoreSessionDataCore = new TaskType(TaskTypeIds.RestoreSessionDataCore, "RestoreSessionDataCore", isBackendTask: true);
        public static TaskType CompleteUploadCore = new TaskType(TaskTypeIds.CompleteUploadCore, "CompleteUploadCore", isBackendTask: true);
        public static TaskType TransferUploadCore = new TaskType(TaskTypeIds.TransferUploadCore, "TransferUploadCore", isBackendTask: true);
        public static TaskType MergeCore = new TaskType(TaskTypeIds.MergeCore, "MergeCore", isBackendTask: true);
        public static TaskType MachineTranscription3 = new TaskType(TaskTypeIds.MachineTranscription3, "MachineTranscription3", isBackendTask: true);
        public static TaskType MachineTranscription4 = new TaskType(TaskTypeIds.MachineTranscription4, "MachineTranscription4", isBackendTask: true);
        /// <summary>
        /// IsBackendTask is false here, as for SendEmail, the Retention kinds and the Lms kinds.
        /// Nothing in this class reads the flag; it is only stored and exposed.
        /// </summary>
        public static TaskType BulkCopy = new TaskType(TaskTypeIds.BulkCopy, "BulkCopy", isBackendTask: false);
        public static TaskType CompleteUpload = new TaskType(TaskTypeIds.CompleteUpload, "CompleteUpload", isBackendTask: true);
        public static TaskType Copy = new TaskType(TaskTypeIds.Copy, "Copy", isBackendTask: true);
        public static TaskType CopyFile = new TaskType(TaskTypeIds.CopyFile, "CopyFile", isBackendTask: true);
        public static TaskType ConvertToOnDemand = new TaskType(TaskTypeIds.ConvertToOnDemand, "ConvertToOnDemand", isBackendTask: true);
        public static TaskType DeleteBroadcastFiles = new TaskType(TaskTypeIds.DeleteBroadcastFiles, "DeleteBroadcastFiles", isBackendTask: true);
        public static TaskType DeleteEncodings = new TaskType(TaskTypeIds.DeleteEncodings, "DeleteEncodings", isBackendTask: true);
        public static TaskType DeleteUpload = new TaskType(TaskTypeIds.DeleteUpload, "DeleteUpload", isBackendTask: true);
        public static TaskType EmbedTranscript = new TaskType(TaskTypeIds.EmbedTranscript, "EmbedTranscript", isBackendTask: true);
        public static TaskType DeleteSession = new TaskType(TaskTypeIds.DeleteSession, "DeleteSession", isBackendTask: true);
        public static TaskType ExternalContextsForUser = new TaskType(TaskTypeIds.ExternalContextsForUser, "ExternalContextsForUser", isBackendTask: false);
        public static TaskType FastPathViewerEncode = new TaskType(TaskTypeIds.FastPathViewerEncode, "FastPathViewerEncode", isBackendTask: true);
        public static TaskType HumanTranscription = new TaskType(TaskTypeIds.HumanTranscription, "HumanTranscription", isBackendTask: true);
        public static TaskType LegacyRecorderUpload = new TaskType(TaskTypeIds.LegacyRecorderUpload, "LegacyRecorderUpload", isBackendTask: false);
        public static TaskType Merge = new TaskType(TaskTypeIds.Merge, "Merge", isBackendTask: true);
        public static TaskType OCR = new TaskType(TaskTypeIds.OCR, "OCR", isBackendTask: true);
        public static TaskType MediaPackaging = new TaskType(TaskTypeIds.MediaPackaging, "MediaPackaging", isBackendTask: true);
        public static TaskType PodcastEncode = new TaskType(TaskTypeIds.PodcastEncode, "PodcastEncode", isBackendTask: true);
        public static TaskType RetentionExecute = new TaskType(TaskTypeIds.RetentionExecute, "RetentionExecute", isBackendTask: false);
        public static TaskType RetentionUpdate = new TaskType(TaskTypeIds.RetentionUpdate, "RetentionUpdate", isBackendTask: false);
        public static TaskType SendEmail = new TaskType(TaskTypeIds.SendEmail, "SendEmail", isBackendTask: false);
        public static TaskType SlidePackaging = new TaskType(TaskTypeIds.SlidePackaging, "SlidePackaging", isBackendTask: true);
        public static TaskType StatsReportGenerator = new TaskType(TaskTypeIds.StatsReportGenerator, "StatsReportGenerator", isBackendTask: false);
        public static TaskType TabletEncode = new TaskType(TaskTypeIds.TabletEncode, "TabletEncode", isBackendTask: true);
        public static TaskType TransferUpload = new TaskType(TaskTypeIds.TransferUpload, "TransferUpload", isBackendTask: true);
        public static TaskType UnisonEncode = new TaskType(TaskTypeIds.UnisonEncode, "UnisonEncode", isBackendTask: true);
        public static TaskType UnisonPackaging = new TaskType(TaskTypeIds.UnisonPackaging, "UnisonPackaging", isBackendTask: true);
        public static TaskType ViewerEncode = new TaskType(TaskTypeIds.ViewerEncode, "ViewerEncode", isBackendTask: true);
        public static TaskType DeleteTranscriptionFiles = new TaskType(TaskTypeIds.DeleteTranscriptionFiles, "DeleteTranscriptionFiles", isBackendTask: true);
        public static TaskType ZoomSessionUpload = new TaskType(TaskTypeIds.ZoomSessionUpload, "ZoomSessionUpload", isBackendTask: true);
        public static TaskType TeamsSessionUpload = new TaskType(TaskTypeIds.TeamsSessionUpload, "TeamsSessionUpload", isBackendTask: true);
        public static TaskType SendCommentNotification = new TaskType(TaskTypeIds.SendCommentNotification, "SendCommentNotification", isBackendTask: false);
        public static TaskType LowerBitratePurge = new TaskType(TaskTypeIds.LowerBitratePurge, "LowerBitratePurge", isBackendTask: false);
        public static TaskType TranscriptionImport = new TaskType(TaskTypeIds.TranscriptionImport, "TranscriptionImport", isBackendTask: true);
        public static TaskType CourseCopyV2 = new TaskType(TaskTypeIds.CourseCopyV2, "CourseCopyV2", isBackendTask: false);
        public static TaskType WebexSessionUpload = new TaskType(TaskTypeIds.WebexSessionUpload, "WebexSessionUpload", isBackendTask: true);
        public static TaskType GradebookReporting = new TaskType(TaskTypeIds.GradebookReporting, "GradebookReporting", isBackendTask: false);
        public static TaskType TranscriptionPodcastEncode = new TaskType(TaskTypeIds.TranscriptionPodcastEncode, "TranscriptionPodcastEncode", isBackendTask: true);
        /// <summary>
        /// The id here is TaskTypeIds.BulkProvisioning while the name is LmsFolderProvisioning.
        /// ParseId with that Guid returns this object, but ParseName succeeds only for the string
        /// LmsFolderProvisioning and fails for BulkProvisioning.
        /// </summary>
        public static TaskType LmsFolderProvisioning = new TaskType(TaskTypeIds.BulkProvisioning, "LmsFolderProvisioning", isBackendTask: false);
        public static TaskType LmsToolProvisioning = new TaskType(TaskTypeIds.LmsToolProvisioning, "LmsToolProvisioning", isBackendTask: false);
        public static TaskType LmsBulkUserSync = new TaskType(TaskTypeIds.LmsBulkUserSync, "LmsBulkUserSync", isBackendTask: false);
        public static TaskType PromoteCaptions = new TaskType(TaskTypeIds.PromoteCaptions, "PromoteCaptions", isBackendTask: false);
        #endregion

        #region public static methods
        /// <summary>
        /// Convert a task type String to a TaskType object.  If not found throws an ApplicationException.
        /// </summary>
        /// <param name="taskTypeString"></param>
        /// <returns></returns>
        public static TaskType Parse(string taskTypeString)
        {
            // Parse accepts either form. For "OCR" the Guid parse fails and the name lookup
            // matches the OCR field. For a well-formed Guid string that matches no id, the name
            // lookup also misses, because no name is a Guid string, and the ChkExpect message
            // reports the input. Null misses both lookups the same way, because every field has a
            // literal, non-null name.
            TaskType taskType;
            //Try parsing it as a GUID first since that's the most likely scenario
            if (!TryParseId(taskTypeString, out taskType))
            {
                //Otherwise, check the name?
                ChkExpect.IsTrue(TryParseName(taskTypeString, out taskType),
                    "Parameter taskTypeString ({0}) does not correspond to any known TaskType.Id or TaskType.Name", taskTypeString
                    );
            }
            return taskType;
        }

        /// <summary>
        /// Indicates whether a task type can be converted to a TaskType object
        /// </summary>
        /// <param name="taskTypeIdString">Guid string of the TaskType object</param>
        /// <param name="foundType"></param>
        /// <returns></returns>
        public static bool TryParseId(string taskTypeIdString, out TaskType foundType)
        {
            var isValid = false;
            var id = Guid.Empty;
            foundType = null;
            // Guid.TryParse accepts the standard formats, with or without hyphens or braces, and
            // ignores letter case, so upper- and lower-case forms of one id resolve to the same
            // TaskType. It returns false for null, empty or malformed text, which leaves foundType
            // null.
            if (Guid.TryParse(taskTypeIdString, out id))
            {
                // Delegates to the Guid overload, so the string and Guid paths share one search.
                isValid = TryParseId(id, out foundType);
            }
            return isValid;
        }

        /// <summary>
        /// Indicates whether a task type can be converted to a TaskType object
        /// </summary>
        /// <param name="taskTypeId">TaskType.Id Guid</param>
        /// <param name="foundType"></param>
        /// <returns></returns>
        public static bool TryParseId(Guid taskTypeId, out TaskType foundType)
        {
            // isValid and foundType start as false and null so that a miss returns both without
            // another branch.
            var isValid = false;
            foundType = null;
            // A linear scan over AllTypes that compares Guids by value. If two fields ever shared
            // an id, which one FirstOrDefault returns would depend on reflection field order,
            // which .NET does not guarantee, so ids must stay unique.
            var taskType = AllTypes.Where(tt => tt.TaskTypeId == taskTypeId).FirstOrDefault();
            if (taskType != null)
            {
                isValid = true;
                foundType = taskType;
            }
            return isValid;
        }

        /// <summary>
        /// Converts a TaskType guid into a TaskType object.  If string cannot be converted will throw an ApplicationException.
        /// </summary>
        /// <param name="taskTypeIdString"></param>
        /// <returns>TaskType object</returns>
        public static TaskType ParseId(string taskTypeIdString)
        {
            TaskType foundType;
            if (!TryParseId(taskTypeIdString, out foundType))
            {
                ChkExpect.Fail("Supplied taskTypeIdString ({0}) parameter does not map to any known static TaskType objects", taskTypeIdString);
            }
            return foundType;
        }

        /// <summary>
        /// Converts a TaskType guid into a TaskType object.  If guid cannot be converted will throw an ApplicationException.
        /// </summary>
        /// <param name="taskTypeId"></param>
        /// <returns>TaskType object</returns>
        public static TaskType ParseId(Guid taskTypeId)
        {
            // Same flow as the string overload without the text parsing, for callers that already
            // hold a Guid, such as a TaskTypeIds constant.
            TaskType foundType;
            if (!TryParseId(taskTypeId, out foundType))
            {
                ChkExpect.Fail("Supplied taskTypeId ({0}) parameter does not map to any known static TaskType objects", taskTypeId);
            }
            return foundType;
        }

        /// <summary>
        /// Indicates whether a task type name can be converted to a TaskType object
        /// </summary>
        /// <param name="taskTypeNameString">Name of the TaskType object</param>
        /// <param name="foundType"></param>
        /// <returns></returns>
        public static bool TryParseName(string taskTypeNameString, out TaskType foundType)
        {
            var isValid = false;
            // Names are compared with ordinal, case-sensitive string equality. "OCR" finds the OCR
            // field, but "ocr" or " OCR" find nothing. No two fields share a name, so at most one
            // entry can match.
            var taskType = AllTypes.Where(tt => tt.Name == taskTypeNameString).FirstOrDefault();
            if (taskType != null)
            {
                isValid = true;
                foundType = taskType;
            }
            else
            {
                isValid = false;
                foundType = null;
            }
            return isValid;
        }

        /// <summary>
        /// Converts a TaskType name into a TaskType object.  If name cannot be converted will throw an ApplicationException.
        /// </summary>
        /// <param name="taskTypeNameString"></param>
        /// <returns>TaskType object</returns>
        public static TaskType ParseName(string taskTypeNameString)
        {
            // Looks up by name only, so a Guid string passed here fails, unlike Parse, which tries
            // the Guid form first.
            TaskType foundType;
            if (!TryParseName(taskTypeNameString, out foundType))
            {
                ChkExpect.Fail("Supplied taskTypeNameString ({0}) parameter does not map to any known static TaskType objects", taskTypeNameString);
            }
            return foundType;
        }

        /// <summary>
        /// Returns the name of the TaskType
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For OCR this yields "[TaskTypeName: OCR, TaskTypeId: " followed by the Guid in its
            // default lower-case hyphenated form and a closing bracket.
            return string.Format("[TaskTypeName: {0}, TaskTypeId: {1}]", Name, TaskTypeId);
        }

        /// <summary>
        /// Returns a list of all known TaskType objects
        /// </summary>
        public static List<TaskType> AllTypes
        {
            get
            {
                // The first access runs the reflection in LazyAllTypes. Deferring it matters
                // because that property's initializer sits above the fields and static
                // initializers run in text order. Reading the fields eagerly would find them still
                // null, and OfType would drop them. The same List instance is returned on every
                // call, so a caller that adds or removes entries changes what every later lookup
                // sees.
                return LazyAllTypes.Value;
            }
        }
        #endregion

        #region legacy public static methods

        public static bool TryGetTaskTypeFromId(Guid taskTypeId, out TaskType taskType)
        {
            // Gives the same result as TryParseId(Guid, out ...) through a single FirstOrDefault,
            // with taskType left null on a miss.
            taskType = AllTypes.FirstOrDefault(type => type.TaskTypeId == taskTypeId);
            return taskType != null;
        }

        #endregion
    }
}
