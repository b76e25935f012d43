using System;
using System.Net;
using System.Collections.Generic;

using Talmevel.Common;
using Talmevel.Server.Services;
using Talmevel.Settings;
using RestSharp;
using RestSharp.Extensions;
using RestSharp.Serializers;

using Polly;
using WaitAndRetry = Polly.Contrib.WaitAndRetry.Backoff;
using Talmevel.Tasks.Client;
using TaskServiceSettings = Talmevel.Settings.SettingsProvider<Talmevel.Tasks.Client.Settings>;

namespace Talmevel.Transcription.Common
{
    /// <summary>
    /// Client API for accessing transcription service supported tasks.
    /// </summary>
    public class TranscriptionServiceClient : ITranscriptionClient
    {
        /// <summary>
        /// Gets the singleton instance of the client.
        /// </summary>
        public static TranscriptionServiceClient Default => LazyDefault.Value;

        /// <summary>
        /// Built on first use from the task service settings, so a settings change after that
        /// doesn't reach the client.
        /// </summary>
        private static Lazy<TranscriptionServiceClient> LazyDefault { get; } = new Lazy<TranscriptionServiceClient>(
            () => new TranscriptionServiceClient(
                TaskServiceSettings.Default.TaskServiceFqdn,
                TaskServiceSettings.Default.UseHttps));

        /// <summary>
        /// Only these gateway, timeout and server errors are retried; other non-OK codes fail at
        /// once at the status check.
        /// </summary>
        private static HashSet<HttpStatusCode> RetryErrors { get; } = new HashSet<HttpStatusCode>
        {
            HttpStatusCode.BadGateway,
            HttpStatusCode.GatewayTimeout,
            HttpStatusCode.InternalServerError,
            HttpStatusCode.RequestTimeout,
            HttpStatusCode.ServiceUnavailable,
        };

        /// <summary>
        /// Retries thrown exceptions and the listed statuses with decorrelated jitter around the
        /// configured median delay, up to the configured retry count.
        /// </summary>
        private static ISyncPolicy<IRestResponse> RetryPolicy = Policy
            .Handle<Exception>()
            .OrResult<IRestResponse>(response => RetryErrors.Contains(response.StatusCode))
            .WaitAndRetry(
                WaitAndRetry.DecorrelatedJitterBackoffV2(
                    TaskServiceSettings.Default.MedianFirstNetworkRetryDelay,
                    TaskServiceSettings.Default.NetworkRetryCount));

        private string ServiceFqdn { get; }

        private string ServiceProtocol { get; }

        private string ServiceEndpoint => $"{ServiceProtocol}://{ServiceFqdn}";

        private RestClient RestClient { get; }

        /// <remarks>
        /// The TranscriptionServiceClient just uses a static singleton created on first use;
        /// if we needed to construct something with different routing policy or something, we could
        /// always make this method public (or create a new method Make(...) than Default, if we needed
        /// to use that configuration versus the TaskServiceSettings.Default configuration.
        /// </remarks>
        internal TranscriptionServiceClient(string serviceFqdn, bool useHttps)
        {
            ServiceFqdn = serviceFqdn;
            ServiceProtocol = useHttps ? "https" : "http";
            // The endpoint is fixed here, so the protocol and host can't change for the life of
            // the client.
            RestClient = new RestClient(ServiceEndpoint);
        }

        public void UpdateTranscriptionRequest(TranscriptionRequestInfo requestInfo)
        {
            ChkArg.IsNotNull(requestInfo, nameof(requestInfo));

            var request = new RestRequest("Talmevel/Services/ServiceTasks2.svc/transcription/info", Method.POST, DataFormat.Json);
            // A custom serializer is set so that TimeSpan fields such as Length serialize in the
            // form the service expects.
            request.JsonSerializer = TimeSpanSerializer.Instance;
            request.AddJsonBody(requestInfo);
            // If the retries run out, the last response goes on to the status check and the last
            // exception propagates.
            var raw = RetryPolicy
                .Execute(() => this.RestClient.Execute(request));

            // Any non-OK final response, including one after retries run out, throws here.
            ChkExpect.AreEqual(raw.StatusCode, HttpStatusCode.OK, "Unexpected response status code");
        }
    }
}
