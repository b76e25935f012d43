/*
 * Posts each record as JSON to the operation record service's records endpoint over HTTP or HTTPS.
 * By default the host and protocol come from Settings. Requests retry under a shared Polly policy,
 * and a final unsuccessful response is logged through ApplicationLogger.LogSafe rather than
 * thrown. All of this runs inside SendInternal, so Send blocks through every retry, while
 * SendAsync runs them on a pool thread.
 */
using System.Net;
using System.Collections.Generic;
using Talmevel.Data.Server.Services.OperationRecord.API;
using Talmevel.Log.Application;
using Polly;
using Polly.Contrib.WaitAndRetry;
using RestSharp;
using RestSharp.Serializers;
using OperationRecord = Talmevel.Data.Server.Services.OperationRecord.API.OperationRecord;
using Settings = Talmevel.Log.Operation.Settings;

namespace Talmevel.Log.Operation
{
    // DOES NOT THROW
    public class OperationLogServiceClient : OperationLogClientBase
    {
        public static IOperationLogClient Default { get; } = new OperationLogServiceClient();

        /// <summary>
        /// Statuses treated as transient; the set is static and read by the policy on each
        /// response, so editing it affects every instance.
        /// </summary>
        public static HashSet<HttpStatusCode> RetryErrors { get; } = new HashSet<HttpStatusCode>
        {
            HttpStatusCode.RequestTimeout,
            HttpStatusCode.InternalServerError,
            HttpStatusCode.BadGateway,
            HttpStatusCode.ServiceUnavailable,
            HttpStatusCode.GatewayTimeout
        };

        /// <summary>
        /// Retries on any exception from Execute or any status in RetryErrors, waiting by
        /// decorrelated jitter. With the defaults of NetworkRetryCount 4 and a 1 s median first
        /// delay, a request gets up to 5 attempts. Settings are read once, when this static field
        /// is initialized.
        /// </summary>
        private static ISyncPolicy<IRestResponse> RetryPolicy =
            Policy
            .Handle<System.Exception>()
            .OrResult<IRestResponse>(response => RetryErrors.Contains(response.StatusCode))
            .WaitAndRetry(
                Backoff.DecorrelatedJitterBackoffV2(
                    Talmevel.Settings.SettingsProvider<Settings>.Default.MedianFirstNetworkRetryDelay,
                    Talmevel.Settings.SettingsProvider<Settings>.Default.NetworkRetryCount)
            );


        public OperationLogServiceClient()
            : this(Talmevel.Settings.SettingsProvider<Settings>.Default.OperationRecordService,
            Talmevel.Settings.SettingsProvider<Settings>.Default.UseHttps)
        { }

        public OperationLogServiceClient(string serviceFqdn, bool useHttps)
        {
            this.ServiceFqdn = serviceFqdn;
            this.ServiceProtocol = useHttps ? "https" : "http";
            this.RestClient = new RestClient(ServiceServer).UseSerializer(() => new JsonNetSerializer());
            this.TemplateRecord = OperationRecord.CreateDefaultTemplate();
        }

        private string ServiceFqdn { get; }
        private string ServiceProtocol { get; }
        private string ServiceServer
        {
            get
            {
                return this.ServiceProtocol + "://" + this.ServiceFqdn;
            }
        }
        private string ServiceEndpoint
        {
            get
            {
                // Relative resource path that RestSharp appends to the ServiceServer base URL.
                return "Talmevel/Services/OperationRecord.svc/records";
            }
        }
        private IRestClient RestClient { get; set; }


        protected override void SendInternal(OperationRecord operationRecord)
        {
            // Create restsharp request
            IRestRequest request = new RestRequest(ServiceEndpoint, Method.POST, DataFormat.Json);
            // The body is serialized by the JsonNetSerializer registered in the constructor.
            request = request.AddJsonBody(operationRecord);

            // The same request object is re-executed on every retry attempt.
            IRestResponse response = RetryPolicy.Execute(() =>
                RestClient.Execute(request)
            );

            // If not successful, log error containing information given in the response
            if (!response.IsSuccessful)
            {
                // Logs the operation type, the numeric HTTP status and RestSharp's error message;
                // no exception object is passed.
                ApplicationLogger.LogSafe(EventDefinition.OperationLogServiceClient_SendFailed,
                    operationRecord.OperationType, (int)response.StatusCode, response.ErrorMessage,
                    ex: null);
            }
        }
    }
}
