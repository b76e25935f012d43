// Task service area of the product-server stand-in: the REST endpoints of ServiceTasks2.svc that 035's TaskServiceClient
// calls (checkout2, progress, complete, fail, publish-results). It keeps the tasks a test queues on it and what each call
// does to them; a checkout takes a new lock, every later call must bring that lock as its trackingId. A test may ask for
// transient failures (503) to be answered before the next requests are served.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public partial class ProductServer
    {
        public class ServiceTask
        {
            public int AffiliationId { get; set; }
            public int Id { get; set; }
            public Guid TaskTypeId { get; set; }
            public Guid? TaskLock { get; set; }
            public string State { get; set; } = "Queued";
            public JObject Servant { get; set; }
            public List<float> Progress { get; } = new List<float>();
            public bool? PermanentFailure { get; set; }
            public int? SubState { get; set; }
            public JToken Results { get; set; }
        }

        /// <summary>The service's tasks by (affiliation, task id).</summary>
        public Dictionary<(int, int), ServiceTask> Tasks { get; } = new Dictionary<(int, int), ServiceTask>();

        /// <summary>How many of the next task service requests get 503 Service Unavailable.</summary>
        public int TransientTaskFailures { get; set; }

        public ServiceTask QueueTask(int affiliationId, int taskId, Guid taskTypeId)
        {
            var task = new ServiceTask { AffiliationId = affiliationId, Id = taskId, TaskTypeId = taskTypeId };
            lock (Tasks)
            {
                Tasks[(affiliationId, taskId)] = task;
            }
            return task;
        }

        [Route("*", @"/Talmevel/Services/ServiceTasks2\.svc/tasks/(?<affiliation>\d+)/(?<task>\d+)/(?<action>[\w-]+)")]
        private StandInResponse TaskRequest(StandInRequest request)
        {
            lock (Tasks)
            {
                if (TransientTaskFailures > 0)
                {
                    TransientTaskFailures--;
                    return StandInResponse.WithStatus(503, "Try again.");
                }

                if (!Tasks.TryGetValue((int.Parse(request.RouteValues["affiliation"]), int.Parse(request.RouteValues["task"])), out var task))
                {
                    return StandInResponse.WithStatus(404, "No such task.");
                }

                var action = request.Method + " " + request.RouteValues["action"].ToLowerInvariant();
                if (action == "POST checkout2")
                {
                    if (task.State != "Queued")
                    {
                        return StandInResponse.WithStatus(409, "The task is held by another worker.");
                    }
                    task.TaskLock = Guid.NewGuid();
                    task.State = "Running";
                    task.Servant = JObject.Parse(request.BodyText);
                    return StandInResponse.Json(new { task.AffiliationId, task.Id, TaskLock = task.TaskLock.Value, task.TaskTypeId });
                }

                if (!Guid.TryParse(request.QueryValue("trackingId"), out var trackingId) || trackingId != task.TaskLock || task.State != "Running")
                {
                    return StandInResponse.WithStatus(400, "The tracking id does not hold the task.");
                }

                switch (action)
                {
                    case "PUT progress":
                        task.Progress.Add(float.Parse(request.QueryValue("percentComplete") ?? "0", System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    case "POST complete":
                        task.State = "Completed";
                        break;
                    case "POST fail":
                        task.State = "Failed";
                        task.PermanentFailure = bool.Parse(request.QueryValue("isPermanentFailure"));
                        task.SubState = request.QueryValue("newSubState") == null ? (int?)null : int.Parse(request.QueryValue("newSubState"));
                        break;
                    case "POST publish-results":
                        task.Results = JToken.Parse(request.BodyText);
                        break;
                    default:
                        return StandInResponse.WithStatus(404, $"No task action {action}.");
                }
                return StandInResponse.WithStatus(200);
            }
        }
    }
}
