using System;
using System.Collections.Generic;
using System.Linq;
using Talmevel.Data.Core.Models;
using Talmevel.Tasks.Common;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Defines a type of task, providing information about the task sufficient to allow display in the UI and assignment to
    /// queues, etc., without including any information about semantics of working on the task.
    /// </summary>
    [Talmevel.LoggerLib.LoggingPropertyProvider(typeof(Talmevel.Data.Logging.WCFLogProviders.ServiceTaskTypeProvider))]
    public struct ServiceTaskType
    {
        /// <summary>
        /// Equality operator between a guid and service task type. Services are considered equal if the provided guid is equal to the id of the provided task type
        /// </summary>
        /// <param name="lhs">Guid value to use for comparison against this task type</param> 
        /// <param name="rhs">Service task type value to use for comparison against this guid</param> 
        /// <returns>True if the guid and service are equal. Services are considered equal if the id of the provided </returns>
        public static bool operator ==(Guid lhs, ServiceTaskType rhs)
        {
            // Only the ID takes part in the comparison, so two types with the same ID but
            // different Description, ShortName or flags compare equal. This overload is defined
            // only with the Guid on the left.
            return rhs.TaskTypeID == lhs;
        }
        /// <summary>
        /// Inequality operator between a guid and service task type. Services are considered equal if the provided guid is equal to the id of the provided task type
        /// </summary>
        /// <param name="lhs">Guid value to use for comparison against this task type</param> 
        /// <param name="rhs">Service task type value to use for comparison against this guid</param> 
        /// <returns>True if the guid and service are not equal. Services are considered equal if the id of the provided </returns>
        public static bool operator !=(Guid lhs, ServiceTaskType rhs)
        {
            // This must stay the exact negation of the Guid equality above, so change both
            // together.
            return rhs.TaskTypeID != lhs;
        }

        /// <summary>
        /// Equality operator between two service tasks. Service tasks are considered equal if their Task IDs are equal.
        /// </summary>
        public static bool operator ==(ServiceTaskType lhs, ServiceTaskType rhs)
        {
            // This follows the same ID-only rule as the Guid overloads, so comparing two types and
            // looking a type up by ID always agree.
            return rhs.TaskTypeID == lhs.TaskTypeID;
        }

        /// <summary>
        /// Inequality operator between two service tasks. Service tasks are considered equal if their Task IDs are Equal
        /// </summary>
        public static bool operator !=(ServiceTaskType lhs, ServiceTaskType rhs)
        {
            // This must stay the exact negation of the equality operator above.
            return rhs.TaskTypeID != lhs.TaskTypeID;
        }

        /// <see cref="Equals(object obj)" />
        public override bool Equals(object obj)
        {
            // The exact type check makes null and every other boxed type unequal. That includes a
            // boxed Guid, even when the Guid operator would call it equal to this type.
            return obj != null && obj.GetType() == typeof(ServiceTaskType) && this.TaskTypeID == ((ServiceTaskType)obj).TaskTypeID;
        }

        /// <see cref="Equals(object obj)" />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Construct a new type of task, consisting of a globally unique ID, a human readable name, and various other properties.
        /// </summary>
        /// <param name="description">A human readable short name for this type of task</param>
        /// <param name="id">A globally unique ID for this type of task.</param>
        /// <param name="shortName">Name used in logs</param>
        /// <param name="requiresLicensedTaskProcessor">True if tasks of this type require licensed task processors</param>
        public ServiceTaskType(string description, Guid id, string shortName, bool requiresLicensedTaskProcessor, JobStateSupport taskPreProcessingSupported, JobStateSupport taskPostProcessingSupported)
        {
            // Only shortName goes through the argument check. Description may be null, and id is
            // stored without any uniqueness test; ServiceTaskTypes adds that test when it
            // registers the type.
            Talmevel.Common.ChkArg.IsNotNull(shortName, "shortName");
            this.TaskTypeID = id;
            this.ShortName = shortName;
            this.Description = description;
            this.RequiresLicensedTaskProcessor = requiresLicensedTaskProcessor;
            this.PreProcessingSupported = taskPreProcessingSupported;
            this.PostProcessingSupported = taskPostProcessingSupported;
        }

        /// <summary>
        /// The globally unique ID of this task type.
        /// </summary>
        public readonly Guid TaskTypeID;

        /// <summary>
        /// Human readable description of the task type.
        /// </summary>
        public readonly string Description;

        /// <summary>
        /// Shortname of the task type.  Used in logs.
        /// </summary>
        public readonly string ShortName;

        /// <summary>
        /// Whether or not tasks of this type require a licensed task processor to execute.
        /// </summary>
        public readonly bool RequiresLicensedTaskProcessor;

        /// <summary>
        /// This flag indicates whether or not this task type supports pre-processing.
        /// </summary>
        public readonly JobStateSupport PreProcessingSupported;

        /// <summary>
        /// This flag indicates whether or not this task type supports post-processing.
        /// </summary>
        public readonly JobStateSupport PostProcessingSupported;
    }

    /// <summary>
    /// A collection of static ServiceTaskType objects describing the tasks that are available
    /// on this Talmevel website.
    /// </summary>
    public static class ServiceTaskTypes
    {
        /// <summary>
        /// These collections must stay declared above the task type fields. Static field
        /// initializers run in textual order, and each task type field calls CreateServiceTaskType,
        /// which writes into TypesById and AllTypesSource. Declared below those fields, they would
        /// still be null at that point, and type initialization would fail.
        /// </summary>
        private static readonly IDictionary<Guid, ServiceTaskType> TypesById = new Dictionary<Guid, ServiceTaskType>();
        private static readonly IList<ServiceTaskType> AllTypesSource = new List<ServiceTaskType>();
        private static readonly IList<ServiceTaskType> TypesRequireLicensing = new List<ServiceTaskType>();

        /// <summary>
        /// Task type to delete a session.
        /// </summary>
        public static readonly ServiceTaskType DeleteSessionTaskType =
            CreateServiceTaskType("Delete Session Task", TaskTypeIds.DeleteSession, "DeleteSession");
        /// <summary>
        /// Task type to the merge of two sessions resulting in a wholly new created session.
        /// </summary>
        public static readonly ServiceTaskType MergeTaskType =
            CreateServiceTaskType("Merge Task", TaskTypeIds.Merge, "Merge");
        /// <summary>
        /// Task type to make of copy of a source session
        /// </summary>
        public static readonly ServiceTaskType CopyTaskType =
            CreateServiceTaskType("Copy Task", TaskTypeIds.Copy, "Copy");
        /// <summary>
        /// Task type to start the machine transcription process
        /// </summary>
        /// <remarks>
        /// Should not be used for new code, use <see cref="MachineTranscription4TaskType"/> instead
        /// </remarks>
        public static readonly ServiceTaskType MachineTranscription3TaskType =
            CreateServiceTaskType("Machine Transcription Task", TaskTypeIds.MachineTranscription3, "MachineTranscription3");
        /// <summary>
        /// Task type to start the machine transcription process
        /// </summary>
        public static readonly ServiceTaskType MachineTranscription4TaskType =
            CreateServiceTaskType("Machine Transcription Task", TaskTypeIds.MachineTranscription4, "MachineTranscription4");
        /// <summary>
        /// Task type to start the human transcription process
        /// </summary>
        public static readonly ServiceTaskType HumanTranscriptionTaskType =
            CreateServiceTaskType("Human Transcription Task", TaskTypeIds.HumanTranscription, "HumanTranscription");
        /// <summary>
        /// Task type to tell the licensed Unison task processor to encode a tablet stream stored in the ingest share
        /// up to the file server for delivery streaming served by the website
        /// </summary>
        public static readonly ServiceTaskType TabletEncodingTaskType =
            CreateLicensedServiceTaskType("Tablet Encoding Task", TaskTypeIds.TabletEncode, "TabletEncode");
        /// <summary>
        /// Task type to tell the licensed Unison task processor to encode a non-specialized stream stored in the ingest share
        /// up to the file server for delivery streaming served by the website
        /// </summary>
        public static readonly ServiceTaskType UnisonEncodeTaskType =
            CreateLicensedServiceTaskType("Unison Encode Task", TaskTypeIds.UnisonEncode, "UnisonEncode");
        /// <summary>
        /// Task type to tell the licensed Unison task processor to run the stream packaging logic used
        /// by Unison slide extraction and other features
        /// </summary>
        public static readonly ServiceTaskType UnisonPackagingTaskType =
            CreateLicensedServiceTaskType("Unison Packaging Task", TaskTypeIds.UnisonPackaging, "UnisonPackaging");
        /// <summary>
        /// Task type to delete a folder of encoding files
        /// </summary>
        public static readonly ServiceTaskType DeleteEncodingsTaskType =
            CreateServiceTaskType("Delete Encodings Task", TaskTypeIds.DeleteEncodings, "DeleteEncodings");
        /// <summary>
        /// Task type to remove transcription files
        /// </summary>
        public static readonly ServiceTaskType DeleteTranscriptionFilesTaskType =
            CreateServiceTaskType("Delete Transcription Files", TaskTypeIds.DeleteTranscriptionFiles, "DeleteTranscriptionFiles");
        /// <summary>
        /// Task type to ask the licensed processor auto-builder of slide streams
        /// </summary>
        public static readonly ServiceTaskType SlidePackagingTaskType =
            CreateLicensedServiceTaskType("Slide stream packaging task", TaskTypeIds.SlidePackaging, "SlidePackaging");
        /// <summary>
        /// Task type to ask the licensed processor auto-builder of audio/video/camera/unison streams
        /// </summary>
        public static readonly ServiceTaskType MediaPackagingTaskType =
            CreateLicensedServiceTaskType("Media (audio and video) stream packaging task", TaskTypeIds.MediaPackaging, "MediaPackaging");
        /// <summary>
        /// Task type to ask the licensed unison processor create an alternate output file
        /// </summary>
        public static readonly ServiceTaskType PodcastEncodeTaskType =
            CreateLicensedServiceTaskType("Podcast encode task", TaskTypeIds.PodcastEncode, "PodcastEncode");
        /// <summary>
        /// Task type to ask the licensed unison processor to produce viewer quality encodes on source streams already uploaded
        /// </summary>
        public static readonly ServiceTaskType ViewerEncodeTaskType =
            CreateLicensedServiceTaskType("Viewer encode task", TaskTypeIds.ViewerEncode, "ViewerEncode");
        /// <summary>
        /// Task type to ask the licensed unison processor to produce viewer quality encodes on source streams already uploaded using high speed hardware acceleration
        /// </summary>
        public static readonly ServiceTaskType FastPathEncodeTaskType =
            CreateLicensedServiceTaskType("Fast Path Viewer Encode Task", TaskTypeIds.FastPathViewerEncode, "FastPathViewerEncode");
        /// <summary>
        /// Task type to import a transcription file into the website database, optionally merging it with an existing file.
        /// </summary>
        public static readonly ServiceTaskType TranscriptionImportTaskType =
            CreateServiceTaskType("Transcription Import Task", TaskTypeIds.TranscriptionImport, "TranscriptionImport");
        /// <summary>
        /// Task type to remove an uploaded file
        /// </summary>
        public static readonly ServiceTaskType DeleteUploadTaskType =
            CreateServiceTaskType("Delete Upload Task", TaskTypeIds.DeleteUpload, "DeleteUpload");
        /// <summary>
        /// Task type to take files uploaded by remote clients, transfer them to a processor, and create the correct source files for a session.
        /// </summary>
        public static readonly ServiceTaskType TransferUploadTaskType =
            CreateServiceTaskType("Transfer Upload Task", TaskTypeIds.TransferUpload, "TransferUpload");
        /// <summary>
        /// Task type to take uploaded files and determine how they should be encoded and streamed
        /// </summary>
        public static readonly ServiceTaskType CompleteUploadTaskType =
            CreateServiceTaskType("Complete session Upload Task", TaskTypeIds.CompleteUpload, "CompleteUpload");
        /// <summary>
        /// Task type to take transcription files and overlay their text into captions embedded within a video podcast output
        /// </summary>
        public static readonly ServiceTaskType EmbedTranscriptTaskType =
            CreateServiceTaskType("Embed Transcript Task", TaskTypeIds.EmbedTranscript, "EmbedTranscript");
        /// <summary>
        /// Task type to send an email message
        /// </summary>
        public static readonly ServiceTaskType SendEmailTaskType =
            CreateServiceTaskType("Send Email Task", TaskTypeIds.SendEmail, "SendEmail");
        /// <summary>
        /// Task type to generate a Usage Report for one or more sessions
        /// </summary>
        public static readonly ServiceTaskType StatsReportGeneratorTaskType =
            CreateServiceTaskType("Stats Report Generator Task", TaskTypeIds.StatsReportGenerator, "StatsReportGenerator");
        /// <summary>
        /// Task type to receive files uploaded by Talmevel Recorders
        /// </summary>
        public static readonly ServiceTaskType LegacyRecorderUploadTaskType =
            CreateServiceTaskType("Recorder Upload Task", TaskTypeIds.LegacyRecorderUpload, "LegacyRecorderUpload");
        /// <summary>
        /// Task type to copy of the sessions from the source folder of one site to a target folder in a different site.
        /// </summary>
        public static readonly ServiceTaskType BulkCopyFolderToSiteTaskType =
            CreateServiceTaskType("Bulk Copy Folder to Site Task", TaskTypeIds.BulkCopy, "BulkCopy");
        /// <summary>
        /// Task type to sync a user's permissions from their own information
        /// </summary>
        public static readonly ServiceTaskType ExternalContextsForUserTaskType =
            CreateServiceTaskType("Sync external context permissions for user", TaskTypeIds.ExternalContextsForUser, "ExternalContextsForUser");
        /// <summary>
        /// Task type to perform on-screen text recognition
        /// </summary>
        public static readonly ServiceTaskType OcrTaskType =
            CreateServiceTaskType("Optical Character Recognition", TaskTypeIds.OCR, "OCR");
        /// <summary>
        /// Task type to convert a broadcast session to on demand and trigger the associated post processings
        /// </summary>
        public static readonly ServiceTaskType ConvertToOnDemandTaskType =
            CreateServiceTaskType("Convert to on demand", TaskTypeIds.ConvertToOnDemand, "ConvertToOnDemand");

        /// <summary>
        /// Task type to delete the files associated with a broadcast session
        /// </summary>
        public static readonly ServiceTaskType DeleteBroadcastFilesTaskType =
            CreateServiceTaskType("Delete broadcast files", TaskTypeIds.DeleteBroadcastFiles, "DeleteBroadcastFiles");

        /// <summary>
        /// Task type to ask the licensed unison processor to produce an alternate-language video podcast
        /// </summary>
        public static readonly ServiceTaskType TranscriptionPodcastEncodeTaskType =
            CreateLicensedServiceTaskType("Transcription podcast encode task",
                TaskTypeIds.TranscriptionPodcastEncode,
                "TranscriptionPodcastEncode");

        /// <summary>
        /// Task type to execute/schedule automatically enforced retention actions not including deletes.
        /// </summary>
        public static readonly ServiceTaskType RetentionExecuteTaskType =
            CreateServiceTaskType("Execute Retention Actions", TaskTypeIds.RetentionExecute, "RetentionExecute");

        /// <summary>
        /// Task type to update the state of a retention policy and interpret the policy into session- and folder-level actions to schedule.
        /// </summary>
        public static readonly ServiceTaskType RetentionUpdateTaskType =
            CreateServiceTaskType("Update Retention Policy State", TaskTypeIds.RetentionUpdate, "RetentionUpdate");

        /// <summary>
        /// Task type to schedule a session upload from zoom
        /// </summary>
        public static readonly ServiceTaskType ZoomSessionUploadTaskType =
            CreateServiceTaskType("Zoom Session Upload", TaskTypeIds.ZoomSessionUpload, "ZoomSessionUpload");

        /// <summary>
        /// Task type to schedule a session upload from Webex
        /// </summary>
        public static readonly ServiceTaskType WebexSessionUploadTaskType =
            CreateServiceTaskType("Webex Session Upload", TaskTypeIds.WebexSessionUpload, "WebexSessionUpload");

        /// <summary>
        /// Task type to schedule a session upload from Teams
        /// </summary>
        public static readonly ServiceTaskType TeamsSessionUploadTaskType =
            CreateServiceTaskType("Teams Session Upload", TaskTypeIds.TeamsSessionUpload, "TeamsSessionUpload");

        /// <summary>
        /// Task type to purge lower bitrate media
        /// </summary>
        public static readonly ServiceTaskType LowerBitratePurgeTaskType =
            CreateServiceTaskType("Media Storage Optimization", TaskTypeIds.LowerBitratePurge, "LowerBitratePurge");

        /// <summary>
        /// Task type to copy a file
        /// </summary>
        public static readonly ServiceTaskType CopyFileTaskType =
            CreateServiceTaskType("Copy File Task", TaskTypeIds.CopyFile, "CopyFile");
        /// <summary>
        /// Task type to send comment notification
        /// </summary>
        public static readonly ServiceTaskType SendCommentNotificationTaskType =
            CreateServiceTaskType("Send Comment Notification Task", TaskTypeIds.SendCommentNotification, "SendCommentNotification");

        /// <summary>
        /// Task type to promote captions
        /// </summary>
        public static readonly ServiceTaskType PromoteCaptionsTaskType =
            CreateServiceTaskType("Promote Captions Task", TaskTypeIds.PromoteCaptions, "PromoteCaptions");

        /// <summary>
        /// Enumerate all known types of tasks that require licensed TaskProcessors.
        /// </summary>
        public static IEnumerable<ServiceTaskType> AllTypesRequiringTaskProcessorLicensing
        {
            get
            {
                // The filter runs again on every enumeration and is never cached. AllTypes is
                // declared after the task type fields, but static initialization finishes before
                // any caller can read it, so every registered type is seen.
                return AllTypes.Where(taskType => taskType.RequiresLicensedTaskProcessor);
            }
        }

        /// <summary>
        /// Enumerates all known types of tasks that has post-processing enabled.
        /// </summary>
        public static IEnumerable<ServiceTaskType> AllTypesWithPostProcessingsEnabled
        {
            get
            {
                // Only Enabled counts. Every registration in this class goes through the overload
                // that passes Unsupported for both flags, so this sequence and the pre-processing
                // one are empty unless a registration passes Enabled.
                return AllTypes.Where(taskType => taskType.PostProcessingSupported == JobStateSupport.Enabled);
            }
        }

        /// <summary>
        /// Enumerates all known types of tasks that has pre-processing enabled.
        /// </summary>
        public static IEnumerable<ServiceTaskType> AllTypesWithPreProcessingsEnabled
        {
            get
            {
                // This uses the same rule as the post-processing filter, applied to the
                // pre-processing flag.
                return AllTypes.Where(taskType => taskType.PreProcessingSupported == JobStateSupport.Enabled);
            }
        }

        /// <summary>
        /// All known types of tasks.
        /// </summary>
        public static readonly IEnumerable<ServiceTaskType> AllTypes = AllTypesSource;

        /// <summary>
        /// Utility method to convert from string to a <see cref="ServiceTaskType"/>.
        /// </summary>
        /// <param name="taskTypeString">String of service task type to convert. Can be either a task GUID, or the name of the task short name</param>
        /// <returns>The search service task type that was parsed</returns>
        /// <remarks>
        /// Throws if the input string is a GUID that does not match any known service task type
        /// </remarks>
        public static ServiceTaskType ParseServiceTaskType(string taskTypeString)
        {
            // A string that parses as a GUID is looked up only by ID and throws when the ID is
            // unknown; it never falls back to the short name search. Anything else, including
            // null, goes to the name search, which does not throw.
            Guid taskGuid = Guid.Empty;
            if (Guid.TryParse(taskTypeString, out taskGuid))
            {
                return ServiceTaskTypeFromID(taskGuid);
            }
            return ServiceTaskTypeFromName(taskTypeString);
        }

        /// <summary>
        /// Provides ServiceTaskTypes given the name of the task short name
        /// </summary>
        /// <param name="taskTypeString">Name of the task short name to find</param>
        /// <returns>The task that was found matching the given short name</returns>
        public static ServiceTaskType ServiceTaskTypeFromName(string taskTypeString)
        {
            // Matching ignores case under the current culture, so "ocr" finds the OCR type. Short
            // names are not checked for uniqueness, so the first registered match wins. With no
            // match or a null input the result is default(ServiceTaskType), with every field at
            // its default, so callers must check what comes back.
            return AllTypes.FirstOrDefault(taskType => 0 == String.Compare(taskType.ShortName, taskTypeString, true));
        }

        /// <summary>
        /// Provides ServiceTaskTypes given the guid of the task type
        /// </summary>
        /// <param name="serviceTaskId">GUID of the service type to find</param>
        /// <returns>The task that was found matching the given GUID</returns>
        /// <remarks>Throws an exception if no service task type has been created matching the given GUID</remarks>
        public static ServiceTaskType ServiceTaskTypeFromID(Guid serviceTaskId)
        {
            ServiceTaskType taskType;
            if (!TypesById.TryGetValue(serviceTaskId, out taskType))
            {
                // This throws a plain Exception that names the ID. Where an unknown ID is
                // expected, use TryGetServiceTaskTypeFromID instead.
                throw new Exception(String.Format("Unknown ServiceTaskType {0}.", serviceTaskId));
            }
            return taskType;
        }

        /// <summary>
        /// Provides ServiceTaskTypes given the guid of the task type
        /// </summary>
        /// <param name="taskTypeId">GUID of the service type to find</param>
        /// <param name="foundTaskType">Out parameter returning the task type with the given GUID</param>
        /// <returns>True if the service task type with the given GUID was found</returns>
        public static bool TryGetServiceTaskTypeFromID(Guid taskTypeId, out ServiceTaskType foundTaskType)
        {
            var returned = false;
            // On a miss, TryGetValue sets foundTaskType to default(ServiceTaskType), so callers
            // must go by the return value.
            if(TypesById.TryGetValue(taskTypeId, out foundTaskType))
            {
                returned = true;
            }
            return returned;
        }

        /// <summary>
        /// Register a newly created task type with the system. Ensures uniqueness of the ID.
        /// </summary>
        /// <param name="description">Description of the service task</param>
        /// <param name="id">Unique GUID of the task type. Should be unique among all implementations of a task as well.</param>
        /// <param name="shortName">Shortname to be used when URLs are created with the task name</param>
        /// <returns>The created <see cref="ServiceTaskType"/> representing the incomplete task</returns>
        private static ServiceTaskType CreateLicensedServiceTaskType(string description, Guid id, string shortName)
        {
            // Types created here are the ones reported by AllTypesRequiringTaskProcessorLicensing.
            // Their pre- and post-processing flags stay Unsupported.
            return CreateServiceTaskType(description, id, shortName, true);
        }

        /// <summary>
        /// Register a newly created task type with the system. Ensures uniqueness of the ID.
        /// </summary>
        /// <param name="description">Description of the service task</param>
        /// <param name="id">Unique GUID of the task type. Should be unique among all implementations of a task as well.</param>
        /// <param name="shortName">Shortname to be used when URLs are created with the task name</param>
        /// <returns>The created <see cref="ServiceTaskType"/> representing the incomplete task</returns>
        private static ServiceTaskType CreateServiceTaskType(string description, Guid id, string shortName)
        {
            // The type is unlicensed, and both processing flags end up Unsupported.
            return CreateServiceTaskType(description, id, shortName, false);
        }

        /// <summary>
        /// Register a newly created task type with the system. Ensures uniqueness of the ID.
        /// </summary>
        /// <param name="description">Description of the service task</param>
        /// <param name="id">Unique GUID of the task type. Should be unique among all implementations of a task as well.</param>
        /// <param name="shortName">Shortname to be used when URLs are created with the task name</param>
        /// <param name="requiresLicensedTaskProcessor">Flag describing if the task type requires a licensed processor to process tasks</param>
        /// <returns>The created <see cref="ServiceTaskType"/> representing the incomplete task</returns>
        private static ServiceTaskType CreateServiceTaskType(string description, Guid id, string shortName, bool requiresLicensedTaskProcessor)
        {
            // Both processing flags are fixed to Unsupported here. This is the only caller of the
            // six-argument overload.
            return CreateServiceTaskType(
                description,
                id,
                shortName,
                requiresLicensedTaskProcessor,
                JobStateSupport.Unsupported,
                JobStateSupport.Unsupported);
        }

        /// <summary>
        /// Register a newly created task type with the system. Ensures uniqueness of the ID.
        /// </summary>
        /// <param name="description">Description of the service task</param>
        /// <param name="id">Unique GUID of the task type. Should be unique among all implementations of a task as well.</param>
        /// <param name="shortName">Shortname to be used when URLs are created with the task name</param>
        /// <param name="requiresLicensedTaskProcessor">Flag describing if the task type requires a licensed processor to process tasks</param>
        /// <param name="taskPreProcessingSupported">Flag determining if the task type has pre-processing enabled</param>
        /// <param name="taskPostProcessingSupported">Flag determining if the task type has post-processing enabled</param>
        /// <returns>The created <see cref="ServiceTaskType"/> representing the incomplete task</returns>

        private static ServiceTaskType CreateServiceTaskType(
            string description,
            Guid id,
            string shortName,
            bool requiresLicensedTaskProcessor,
            JobStateSupport taskPreProcessingSupported,
            JobStateSupport taskPostProcessingSupported)
        {
            var type = new ServiceTaskType(
                description,
                id,
                shortName,
                requiresLicensedTaskProcessor,
                taskPreProcessingSupported,
                taskPostProcessingSupported);

            // The duplicate test must come before the writes. Without it, the dictionary indexer
            // would silently replace the earlier type while the list kept both. Because this runs
            // inside static field initializers, an exception raised here surfaces as a
            // TypeInitializationException on every later use of ServiceTaskTypes.
            Talmevel.Common.ChkExpect.IsFalse(
                TypesById.ContainsKey(type.TaskTypeID),
                "TypesById already contains a type with the provided id");
            // The index and the list are written in field declaration order, so AllTypes
            // enumerates in that order. Only the ID is made unique; two types may share a
            // description, as the two machine transcription types do.
            TypesById[type.TaskTypeID] = type;
            AllTypesSource.Add(type);
            return type;
        }
    }
}
