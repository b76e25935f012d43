/*
 * Calls the task service over HTTP. Each lifecycle method checks its argument, builds query
 * parameters and hands them to the matching TaskServiceRequest. That request runs the call through
 * the retry policy and maps the HTTP status to a TaskServiceResult. One RestClient, built in the
 * constructor from the protocol and host, is shared by every call on an instance. Every call after
 * checkout sends the task's lock as trackingId, so the BackendTask returned by CheckoutTask must
 * be passed back in.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Talmevel.Cloud.Common;
using ComputeEnvironment = Talmevel.Cloud.Common.ComputeEnvironment;
using Talmevel.Common;
using Talmevel.Serialization;
using Talmevel.Tasks.Common;
using RestSharp;

namespace Talmevel.Tasks.Client
{
    public class TaskServiceClient : ITaskClient
    {
        /// <summary>
        /// Built from Settings.Default when the type is first initialized, so settings changed
        /// after that do not reach this instance.
        /// </summary>
        public static ITaskClient Default { get; } = new TaskServiceClient(Settings.Default.TaskServiceFqdn, Settings.Default.UseHttps);
        private string TaskServiceFqdn { get; }
        private string TaskServiceProtocol { get; }
        private string TaskServiceEndpoint
        {
            get { return TaskServiceProtocol + "://" + TaskServiceFqdn; }
        }

        private RestClient RestClient { get; set; }

        public TaskServiceClient(string taskServiceFqdn, bool useHttps)
        {
            TaskServiceFqdn = taskServiceFqdn;
            TaskServiceProtocol = useHttps ? "https" : "http";
            RestClient = new RestClient(TaskServiceEndpoint);
        }

        public TaskServiceResult CheckoutTask(int affiliationId, int taskId, out BackendTask backendTask)
        {
            backendTask = null;
            ChkExpect.IsNotNull(RestClient, "RestClient should not be null");

            var machineInfo = new CommonMachineInfo
            {
                // Some sitemanagement services given the ComputeInstanceID as what they believe is the environment's MachineName.
                Id = ComputeEnvironment.InstanceMetadata.InstanceID,
                Name = ComputeEnvironment.InstanceMetadata.InstanceID,
                IP = "",
                Architecture = "",
                LoginDate = DateTime.UtcNow,
                User = ""
            };

            // Checkout sends the machine info as the JSON body and no query parameters;
            // backendTask is filled only from a 200 response and stays null otherwise.
            return TaskServiceRequest.Checkout.BuildAndPerformRequest(RestClient, affiliationId, taskId, machineInfo, null, out backendTask);
        }

        public TaskServiceResult HeartbeatTask(BackendTask task, float? percentComplete)
        {
            ChkArg.IsNotNull(task, nameof(task));
            ChkExpect.IsNotNull(RestClient, "RestClient should not be null");

            var parameters = new List<(string, string)> { ("trackingId", task.TaskLock.ToString()) };
            if (percentComplete.HasValue)
            {
                // InvariantCulture keeps a decimal point, so 0.5 is sent as "0.5" even under a
                // comma-decimal culture; without a value only trackingId is sent.
                parameters.Add(("percentComplete", percentComplete.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            }

            return TaskServiceRequest.Heartbeat.BuildAndPerformRequest(RestClient, task.AffiliationId, task.Id, null, parameters);
        }

        public TaskServiceResult ReleaseTask(BackendTask task, System.DateTime? scheduledStartTime)
        {
            ChkArg.IsNotNull(task, nameof(task));
            ChkExpect.IsNotNull(RestClient, "RestClient should not be null");

            var parameters = new List<(string, string)> { ("trackingId", task.TaskLock.ToString()) };
            if (scheduledStartTime.HasValue)
            {
                // The "o" format is round-trip ISO 8601, keeping fractional seconds and the
                // DateTime kind so the service reads the intended instant.
                parameters.Add(("scheduledStartTime", scheduledStartTime.Value.ToString("o")));
            }

            return TaskServiceRequest.Release.BuildAndPerformRequest(RestClient, task.AffiliationId, task.Id, null, parameters);
        }

        public TaskServiceResult FailTask(BackendTask task, bool isPermafailure, int? failureSubstate)
        {
            ChkArg.IsNotNull(task, nameof(task));
            ChkExpect.IsNotNull(RestClient, "RestClient should not be null");

            // bool.ToString sends "True" or "False" here, while newSubState is added below only
            // when a substate is supplied.
            var parameters = new List<(string, string)>
            {
                ("isPermanentFailure", isPermafailure.ToString()),
                ("trackingId", task.TaskLock.ToString())
            };
            if(failureSubstate.HasValue)
            {
                parameters.Add(("newSubState", failureSubstate.Value.ToString()));
            }
            return TaskServiceRequest.Fail.BuildAndPerformRequest(RestClient, task.AffiliationId, task.Id, null, parameters);
        }

        public TaskServiceResult CompleteTask(BackendTask task)
        {
            ChkArg.IsNotNull(task, nameof(task));
            ChkExpect.IsNotNull(RestClient, "RestClient should not be null");

            var parameters = new List<(string, string)> { ("trackingId", task.TaskLock.ToString()) };
            return TaskServiceRequest.Complete.BuildAndPerformRequest(RestClient, task.AffiliationId, task.Id, null, parameters);
        }

        public TaskServiceResult DownloadMetadata<T>(BackendTask task, out T taskMetadata) where T : BackendTaskMetadata
        {
            ChkArg.IsNotNull(task, nameof(task));
            ChkExpect.IsNotNull(RestClient, "RestClient should not be null");

            // taskMetadata stays null unless the service answers 200 and the body deserializes to
            // T.
            taskMetadata = null;
            var parameters = new List<(string, string)> { ("trackingId", task.TaskLock.ToString()) };
            return TaskServiceRequest.DownloadMetadata.BuildAndPerformRequest(RestClient, task.AffiliationId, task.Id, null, parameters, out taskMetadata);
        }

        /// <summary>
        /// This is the only virtual member, so a subclass can change how results are published;
        /// results go as the JSON body with trackingId in the query.
        /// </summary>
        public virtual TaskServiceResult PublishResults<T>(BackendTask task, T taskResults)
            where T : BackendTaskProcessingResult
        {
            ChkArg.IsNotNull(task, nameof(task));
            ChkExpect.IsNotNull(RestClient, "RestClient should not be null");

            var parameters = new List<(string, string)> { ("trackingId", task.TaskLock.ToString()) };
            return TaskServiceRequest.PublishResults.BuildAndPerformRequest(RestClient, task.AffiliationId, task.Id, taskResults, parameters);
        }
    }
}
