/*
 * Declares the WCF service contract for working with queued server tasks, plus helper operations
 * around uploads, meeting imports, sessions, media and deliveries. Most operations take an
 * affiliationId first; GetUserIdsByEmail, GetMappedUserIdsByEmail and
 * GetZoomRealTimeEventsForMeeting take it later, and GetInProcessingTasks,
 * GetInProcessingTasksByServiceIds and GetQueue2ParameterSet take none. GetTask, FailTask,
 * UpdateTaskProgress, CompleteTask and ReleaseTask pair the integer task id with a tracking Guid,
 * while CheckOutTask and CancelTask take only the id. Out parameters come back in the reply
 * message together with the return value. The interface is partial, so operations declared in its
 * other part join this same contract.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Talmevel.Data;
using Talmevel.Data.Core.Models;
using Talmevel.Data.Public.Models;
using Talmevel.Data.Public.Models.ZoomApi;
using Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.Server.Services.UCS;
using Talmevel.Shared;
using Talmevel.Shared.ObjectModel;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using MediaFile = Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile;
using ServerPresetDeviceType = Talmevel.Server.Services.ServerPresetDeviceType;
using ServiceTaskPriority = Talmevel.Server.Services.ServiceTaskPriority;
using TaskServiceResult = Talmevel.Tasks.Common.TaskServiceResult;
using CreateMeetingImportStreamResult = Talmevel.Tasks.Common.CreateMeetingImportStreamResult;

namespace Talmevel.Server.Services
{
    [ServiceContract]
    public partial interface IServiceTasksService
    {
        /// <summary>
        /// Unlike GetTaskById and GetTaskByPublicId, this lookup needs the tracking Guid that the
        /// state-changing task calls also pass.
        /// </summary>
        [OperationContract]
        ServiceTask GetTask(int affiliationId, int taskId, Guid trackingId);

        [OperationContract]
        ServiceTask GetTaskById(int affiliationId, int taskId, bool onlyAvailableTasks);

        /// <summary>
        /// readOptions is a flags value: IncludeAll (0) omits nothing, OmitData (1) or OmitStatus
        /// (2) drop one part, and OmitAll is 1 | 2 = 3, dropping both.
        /// </summary>
        [OperationContract]
        ServiceTask GetTaskByPublicId(int affiliationId, Guid taskPublicId, ServiceTaskReadOptions readOptions);

        /// <summary>
        /// Takes a single service Guid and no affiliationId; the next operation does the same for
        /// several services in one call.
        /// </summary>
        [OperationContract]
        ServiceTaskDescription[] GetInProcessingTasks(Guid serviceGuid);

        [OperationContract]
        ServiceTaskDescription[] GetInProcessingTasksByServiceIds(IEnumerable<Guid> serviceIds);

        /// <summary>
        /// One reply carries two results: the TaskServiceResult as return value and the checked-out
        /// ServiceTask through the out parameter.
        /// </summary>
        [OperationContract]
        TaskServiceResult CheckOutTask(int affiliationId, int taskID, Shared.MachineInfo machineInfo, out ServiceTask task);

        /// <summary>
        /// newSubState is nullable, so a failure can be reported without passing any sub-state.
        /// </summary>
        [OperationContract]
        TaskServiceResult FailTask(int affiliationId, int taskID, Guid trackingId, bool isPermanentFailure, int? newSubState);

        /// <summary>
        /// Both percentComplete and subState are nullable, so a call may send either one, both or
        /// neither.
        /// </summary>
        [OperationContract]
        TaskServiceResult UpdateTaskProgress(int affiliationId, int taskID, Guid trackingId, float? percentComplete, int? subState);

        /// <summary>
        /// Completion details travel in the ServiceTaskCompletionData object rather than as
        /// separate parameters.
        /// </summary>
        [OperationContract]
        TaskServiceResult CompleteTask(int affiliationId, int taskID, Guid trackingID, ServiceTaskCompletionData completionData);

        /// <summary>
        /// Takes no tracking Guid, unlike FailTask, CompleteTask and ReleaseTask.
        /// </summary>
        [OperationContract]
        TaskServiceResult CancelTask(int affiliationId, int taskId);

        /// <summary>
        /// priority is a plain int; the ServiceTaskPriority constants span from LowNoEmail (-101)
        /// up to High (100), with Normal at 0. A null scheduledStartTime sends no start time.
        /// </summary>
        [OperationContract]
        ServiceTask CreateServiceTask(int affiliationId, Guid serviceID, int priority, DateTime? scheduledStartTime, ServiceTaskCreationData creationData);

        /// <summary>
        /// updateScheduledStartTime is nullable, so a release can be sent without a new start time.
        /// </summary>
        [OperationContract]
        TaskServiceResult ReleaseTask(int affiliationId, int taskID, Guid trackingID, DateTime? updateScheduledStartTime);

        /// <summary>
        /// Takes no parameters at all, not even an affiliationId.
        /// </summary>
        [OperationContract]
        Tasks.Queue.Queue2ParameterSet GetQueue2ParameterSet();

        /// <summary>
        /// The optional arguments default to null at call sites compiled against this interface, so
        /// implementations receive null for argument, machine and userId when a caller leaves them
        /// out. The Guid result is nullable as well.
        /// </summary>
        [OperationContract]
        Guid? CreateLogEntry(
            int affiliationId,
            Guid objectId,
            LoggableObjectType objectType,
            ActivityAction action,
            string argument = null,
            string machine = null,
            Guid? userId = null
        );

        /// <summary>
        /// Receives the whole ServiceTask, serialized into the request, rather than a task id.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 19920 Remove GetStreams from IServiceTasksService interface and migrate callees to use standard IServiceTaskService methods")]
        StreamInfo[] GetStreams(int affiliationId, ServiceTask task);

        // INTERACTIVE AVPROC APIS

        // This method is not implemented using organic APIs since the route it takes is slightly different
        // than the organic /Play/... URL endpoint and we do not want to require the caller to distinguish
        // between SU and AF user contexts and perform retries, etc. Since AvProc inherently runs within
        // a SU/AF context, it is more appropriate to use the legacy API in this one-off case.
        [OperationContract]
        [Obsolete("BUGBUG: 18421: Remove GetMediaFiles and GetMediaStreams methods from IServiceTasksService interface")]
        MediaFile[] GetMediaFiles(int affiliationId, Guid deliveryPublicId);

        /// <summary>
        /// Keyed by a session public id, whereas GetMediaFiles above is keyed by a delivery public
        /// id.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 18421: Remove GetMediaFiles and GetMediaStreams methods from IServiceTasksService interface")]
        MediaStream[] GetMediaStreams(int affiliationId, Guid sessionPublicId);

        /// <summary>
        /// Returns nothing directly; all six values come back as out parameters, and sessionId,
        /// streamStartTime and streamType are nullable, so they may come back without a value.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        void GetUploadData(
            int affiliationId,
            Guid uploadId,
            out string uploadTarget,
            out UploadType uploadType,
            out Guid? sessionId,
            out double? streamStartTime,
            out StreamType? streamType,
            out Guid userId
        );

        /// <summary>
        /// Sends the new status together with a free-text message and returns a bool result.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        bool UpdateUploadStatus(
            int affiliationId,
            Guid uploadId,
            UploadStatus newStatus,
            string newMessage
        );

        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        void UpdateUploadImportJobId(
            int affiliationId,
            Guid uploadId,
            int importJobId
        );

        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        bool BatchAddCommentsToSession(int affiliationId, Guid sessionId, IEnumerable<TopLevelCommentCreateData> comments);

        /// <summary>
        /// Here sessionId comes last, after the participant list, not straight after affiliationId.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        bool AddMeetingParticipantsForSession(
            int affiliationId,
            IEnumerable<SessionMeetingParticipant> participantList,
            Guid sessionId
        );

        /// <summary>
        /// affiliationId is the last parameter here; the result is keyed by email string.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        Dictionary<string, Guid> GetUserIdsByEmail(IEnumerable<string> userEmails, int affiliationId);

        /// <summary>
        /// Same shape as GetUserIdsByEmail, plus the ExternalProviderUserMappingOptions argument.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        Dictionary<string, Guid> GetMappedUserIdsByEmail(IEnumerable<string> userEmails, int affiliationId, ExternalProviderUserMappingOptions userMappingOptions);

        /// <summary>
        /// Returns a bool and also sends back three out values: the owner user id, whether an owner
        /// was found, and a destination folder id.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        bool FindImportEligibilityAndProvisionMeetingFolderForUser(
            int affiliationId,
            string userEmail,
            string externalProivderUserId,
            string meetingId,
            ExternalProviderType providerType,
            Guid externalProviderPublicId,
            int externalProviderId,
            Guid meetingIntegrationEntityPublicId,
            string ltiProFolderContext,
            bool ensureImport,
            out Guid ownerUserId,
            out bool IsOwnerFound,
            out Guid destinationFolderId
        );

        /// <summary>
        /// The Zoom meeting id is a string and comes before affiliationId.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        List<RealTimeEventNotification> GetZoomRealTimeEventsForMeeting(string zoomMeetingId, int affiliationId);

        /// <summary>
        /// importedStreams maps a Guid to each RecordingFile.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        void CreateZoomImportEditsByProvider(int affiliationId, string zoomMeetingId, Dictionary<Guid, RecordingFile> importedStreams, Guid sessionId, Guid externalProviderPublicId);

        /// <summary>
        /// userId is nullable, so a stream can be requested without a user.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        CreateMeetingImportStreamResult CreateMeetingImportStream(int affiliationId, Guid sessionId, string streamName, StreamType streamType, Guid? userId);

        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        bool ProvisionExternalContextForSessionByExternalProviderWithPublicId(int affiliationId, Guid sessionId, string externalContext, int externalProviderId, Guid externalProviderPublicId);

        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        bool SetMeetingIntegrationStatus(int affiliationId, Guid externalProviderPublicId, ExternalProviderMeetingIntegrationStatus integrationStatus);

        /// <summary>
        /// Its name differs from the next operation by one word; that one also takes
        /// dontSendInitialEncodingEmail.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        Guid CreateSessionFromSessionGroupIdAndUserId(int affiliationId, UCSSession ucsSession, Guid sessionGroupId, Guid userId);

        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        Guid CreateSessionForSessionGroupIdAndUserId(int affiliationId, UCSSession ucsSession, Guid sessionGroupId, Guid userId, bool dontSendInitialEncodingEmail);

        /// <summary>
        /// Tuple element names exist only at compile time, so a serialized reply carries the two
        /// values as Item1 and Item2.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        (int sessionGroupId, Guid sessionPublicId) CreateSessionFromUcsUpload(int affiliationId, Services.UCS.UCSSession ucsSession, Guid uploadId);

        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        void CompleteSessionFromUpload(int affiliationId, Services.UCS.UCSSession ucsSession, Guid sessionId, Guid uploadId);

        /// <summary>
        /// The transcript payload travels as a string, as do the PDF and thumbnail payloads in the
        /// next two operations.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        void CreateTranscriptFromUpload(int affiliationId, Guid sessionId, string transcriptFileData);

        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        void CreatePDFEventTargetFromUpload(int affiliationId, Guid sessionId, Guid eventTargetId, string pdfFile);

        [OperationContract]
        [Obsolete("BUGBUG: 31915: Remove upload job specific Iservicetasksservice APIs and migrate callees to use standard task APIs")]
        void CreateCustomThumbnailFromUpload(int affiliationId, Guid sessionId, string thumbnailData);

        /// <summary>
        /// Returns a yes-or-no answer for one file id within one delivery.
        /// </summary>
        [OperationContract]
        [Obsolete("BUGBUG: 36296: Remove delivery specific IServiceTasksService APIs and migrate callees to use standard task APIs")]
        bool ShouldDeleteFileForDelivery(int affiliationId, Guid deliveryPublicId, Guid fileIdToCheck);
    }
}
