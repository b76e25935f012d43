/*
 * Declares a web contract whose operations map to HTTP routes with JSON responses: checking out a
 * task, reporting its progress, publishing its results, completing, failing or releasing it,
 * reading its metadata, reading the queue parameter set, writing log entries and updating a
 * transcription request. Route and query values all bind to string parameters, so numbers, flags
 * and times arrive as text and must be parsed by the implementation. Any remaining complex
 * parameter is read from the request body.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

using Talmevel.Common;
using Talmevel.Server.Services.JsonNET;
using Talmevel.Tasks.Common;
using Talmevel.Tasks.Queue;

namespace Talmevel.Server.Services
{
    [ServiceContract]
    public interface IServiceTasks2Service
    {
        /// <summary>
        /// Both checkout routes take the machine info from the body; they differ in returning a
        /// ServiceTask here and a BackendTask from checkout2.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
                   UriTemplate = "tasks/{affiliationId}/{taskId}/checkout",
                   ResponseFormat = WebMessageFormat.Json)]
        ServiceTask CheckOutTask(string affiliationId, string taskId, CommonMachineInfo machineInfo);

        [OperationContract]
        [WebInvoke(Method = "POST",
                   UriTemplate = "tasks/{affiliationId}/{taskId}/checkout2",
                   ResponseFormat = WebMessageFormat.Json)]
        BackendTask CheckOutTask2(string affiliationId, string taskId, CommonMachineInfo machineInfo);

        /// <summary>
        /// Every task route after the two checkouts carries a trackingId in the query string, which
        /// checkout itself does not take.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
                   UriTemplate = "tasks/{affiliationId}/{taskId}/complete?trackingId={trackingId}",
                   ResponseFormat = WebMessageFormat.Json)]
        void CompleteTask(string affiliationId, string taskId, string trackingId, ServiceTaskCompletionData2 completionData2);

        /// <summary>
        /// Bare body style means the JSON body is the JsonRequestBody itself, not wrapped in an
        /// element named after the parameter.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
                   UriTemplate = "tasks/{affiliationId}/{taskId}/publish-results?trackingId={trackingId}",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare)]
        void PublishTaskResults(string affiliationId, string taskId, string trackingId, JsonRequestBody jsonRequestBody);

        /// <summary>
        /// isPermanentFailure and newSubState come from the query as strings, not as bool or enum
        /// values.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
                   UriTemplate = "tasks/{affiliationId}/{taskId}/fail?trackingId={trackingId}&isPermanentFailure={isPermanentFailure}&newSubState={newSubState}",
                   ResponseFormat = WebMessageFormat.Json)]
        void FailTask(string affiliationId, string taskId, string trackingId, string isPermanentFailure, string newSubState);

        /// <summary>
        /// The only PUT route; percentComplete and subState are both strings in the query.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT",
                   UriTemplate = "tasks/{affiliationId}/{taskId}/progress?trackingId={trackingId}&percentComplete={percentComplete}&subState={subState}",
                   ResponseFormat = WebMessageFormat.Json)]
        void UpdateTaskProgress(string affiliationId, string taskID, string trackingId, string percentComplete, string subState);

        /// <summary>
        /// scheduledStartTime is a query string value, so its date format is set by whatever parses
        /// it.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
                   UriTemplate = "tasks/{affiliationId}/{taskId}/release?trackingId={trackingId}&scheduledStartTime={scheduledStartTime}",
                   ResponseFormat = WebMessageFormat.Json)]
        void ReleaseTask(string affiliationId, string taskId, string trackingId, string scheduledStartTime);

        [OperationContract]
        [WebInvoke(Method = "GET",
                   UriTemplate = "tasks/{affiliationId}/{taskId}/metadata?trackingId={trackingId}",
                   ResponseFormat = WebMessageFormat.Json)]
        BackendTaskMetadata CollectTaskMetadata(string affiliationId, string taskId, string trackingId);

        [OperationContract]
        [WebInvoke(Method = "GET",
                   UriTemplate = "queue/parameterset",
                   ResponseFormat = WebMessageFormat.Json)]
        Queue2ParameterSet GetQueue2ParameterSet();

        [OperationContract]
        [WebInvoke(Method = "POST",
                   UriTemplate = "logs/{affiliationId}/{objectType}/{objectId}",
                   ResponseFormat = WebMessageFormat.Json)]
        void CreateLogEntry(string affiliationId, string objectType, string objectId, LogEntryParameters parameters);

        [OperationContract]
        [WebInvoke(Method = "POST",
                   UriTemplate = "transcription/info",
                   ResponseFormat = WebMessageFormat.Json)]
        void UpdateTranscriptionRequest(TranscriptionRequestInfo request);
    }

}
