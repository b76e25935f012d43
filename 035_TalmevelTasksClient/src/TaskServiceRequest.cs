/*
 * Describes each task-service operation as a relative resource name plus an HTTP method. It turns
 * a call into a RestSharp request made of a path built from affiliation and task ids, an optional
 * JSON body and query parameters. Requests run through the shared retry policy, and the generic
 * path deserializes the body only on HTTP 200. The constructor is private, so the seven static
 * instances below are the only values.
 */
using System.Collections.Generic;

using Talmevel.Tasks.Common;

using Newtonsoft.Json;
using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.Serialization;
using RestSharp;

namespace Talmevel.Tasks.Client
{
    class TaskServiceRequest
    {
        public string ApiResource { get; }
        public Method RestMethod { get; }

        private TaskServiceRequest(string apiResource, Method restMethod)
        {
            ApiResource = apiResource;
            RestMethod = restMethod;
        }

        /// <summary>
        /// For affiliation 3, task 42 and Release this returns
        /// "Talmevel/Services/ServiceTasks2.svc/tasks/3/42/release", resolved against the
        /// RestClient's base address.
        /// </summary>
        public string ApiEndpoint(int affiliationId, int taskId)
        {
            // Task ids of zero or less are rejected here, before any request is built.
            ChkArg.IsGreaterThan(taskId, 0, $"Invalid task id ({taskId}), must be greater than zero");

            return $"Talmevel/Services/ServiceTasks2.svc/tasks/{affiliationId}/{taskId}/{ApiResource}";
        }

        public static readonly TaskServiceRequest Checkout = new TaskServiceRequest("checkout2", Method.POST);
        public static readonly TaskServiceRequest Complete = new TaskServiceRequest("complete", Method.POST);
        public static readonly TaskServiceRequest PublishResults = new TaskServiceRequest("publish-results", Method.POST);
        public static readonly TaskServiceRequest Release = new TaskServiceRequest("release", Method.POST);
        public static readonly TaskServiceRequest DownloadMetadata = new TaskServiceRequest("metadata", Method.GET);
        public static readonly TaskServiceRequest Fail = new TaskServiceRequest("fail", Method.POST);
        public static readonly TaskServiceRequest Heartbeat = new TaskServiceRequest("progress", Method.PUT);

        public TaskServiceResult BuildAndPerformRequest(RestClient restClient, int affiliationId, int taskId, object body, IEnumerable<(string, string)> urlParams)
        {
            var request = BuildRequest(affiliationId, taskId, body, urlParams);
            return PerformRequest(restClient, request).StatusCode.ToTaskServiceResult();
        }

        /// <summary>
        /// Same as the plain overload but also returns the response body deserialized as T.
        /// </summary>
        public TaskServiceResult BuildAndPerformRequest<T>(RestClient restClient, int affiliationId, int taskId, object body, IEnumerable<(string, string)> urlParams, out T responseObject)
        {
            var request = BuildRequest(affiliationId, taskId, body, urlParams);
            return PerformRequest(restClient, request, out responseObject).StatusCode.ToTaskServiceResult();
        }

        public RestRequest BuildRequest(int affiliationId, int taskId, object body, IEnumerable<(string, string)> urlParams)
        {
            ChkArg.IsGreaterThanOrEqualTo(taskId, 0, "taskId must be positive");

            var request = new RestRequest(ApiEndpoint(affiliationId, taskId), RestMethod);
            // Bodies go through TimeSpanSerializer so TimeSpan values use its converter.
            request.JsonSerializer = TimeSpanSerializer.Instance;
            if (body != null)
            {
                request.AddJsonBody(body);
            }

            // A null list adds no query parameters; otherwise the pairs are appended in list
            // order.
            if (urlParams != null)
            {
                foreach (var parameter in urlParams)
                {
                    request.AddQueryParameter(parameter.Item1, parameter.Item2);
                }
            }

            return request;
        }

        public IRestResponse PerformRequest<T>(RestClient restClient, RestRequest request, out T responseObject)
        {
            IRestResponse response = PerformRequest(restClient, request);
            
            responseObject = default(T);
            // Only 200 OK is deserialized; any other status, including other 2xx codes, leaves
            // responseObject at default(T).
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                responseObject = JsonConvert.DeserializeObject<T>(response.Content, TimeSpanJsonConverter.Instance);
            }

            return response;
        }

        public IRestResponse PerformRequest(RestClient restClient, RestRequest request)
        {
            // The policy repeats the call on thrown exceptions, retryable statuses, or transport
            // errors and timeouts. Once retries run out, the last response is returned and checked
            // for an ErrorException, while an exception thrown on the final try propagates.
            IRestResponse response = TimeoutAndRetryPolicy.RetryPolicy.Execute(() => restClient.Execute(request));
            ChkExpect.IsNull(response.ErrorException, "Exception from client network stack.\n{0}", response.ErrorException);
            return response;
        }

    }
}
