/*
 * Submits media URLs for captioning to a remote provider, polls the order's status and downloads
 * the finished captions as an SRT file. The shared base class appears to drive the sequence:
 * credential check, then `Authenticate`, then either `RequestTranscriptInternal` or the
 * `GetJobInfo`/`UpdateRequestFromJobStatus` polling pair, then `DownloadTranscriptInternal`.
 * `Authenticate` stores the bearer token in `AccessToken`, and every later call reads it, so it
 * must run first on each pass. The provider's order id is kept in `request.ProviderData` and
 * travels as the `order_id` query value on the status and caption calls. Outcomes are recorded
 * through `TranscriptionClient` by setting the request to Requested, Ready or Failed, or by saving
 * an updated timestamp.
 */
using Talmevel.Common;
using Talmevel.Data;
using Talmevel.Log.Application;
using Talmevel.Server.Services;
using Talmevel.Settings;
using Talmevel.Shared.Locations;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;
using Talmevel.Transcription.Common.Models;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Web;

namespace Talmevel.Transcription.Common.Providers
{
    /// <summary>
    /// The Ai-Media provider client which makes requests to the Ai-Media API
    /// </summary>
    internal class AiMediaClient : HttpProviderClientBase<AiMediaOrderInfo>
    {
        #region Instance Members

        /// <summary>
        /// Production client identity and base URL. The base URL is read from settings once, when
        /// the type is first initialized. Production status polling runs every ten minutes.
        /// </summary>
        internal static readonly string ProdClientKey = "<prod-client-key>";
        internal static readonly string ProdClientSecret = "<prod-client-secret>";
        internal static readonly string ProdBaseUrl = SettingsProvider<Settings>.Default.AiMediaProdBaseUrl;
        internal static readonly TimeSpan ProdPollingInterval = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Test counterparts of the production values, polled every 30 seconds so test orders move
        /// along quickly.
        /// </summary>
        internal static readonly string TestClientKey = "<test-client-key>";
        internal static readonly string TestClientSecret = "<test-client-secret>";
        internal static readonly string TestBaseUrl = SettingsProvider<Settings>.Default.AiMediaTestBaseUrl;
        internal static readonly TimeSpan TestPollingInterval = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Relative endpoint paths; each call passes one of them to HttpRequestBuilder together
        /// with BaseUrl.
        /// </summary>
        internal static readonly string TokenEndpoint = "oauth2/token";
        internal static readonly string NewOrderEndpoint = "order/new";
        internal static readonly string OrderInfoEndpoint = "order/status";
        internal static readonly string OrderCaptionEndpoint = "order/caption";

        /// <summary>
        /// Status strings matched exactly, and case-sensitively, by the switch in
        /// UpdateRequestFromJobStatus; any other value falls to its default branch.
        /// </summary>
        internal const string JOB_STATUS_COMPLETE = "COMPLETED";
        internal const string JOB_STATUS_PENDING = "PENDING";
        internal const string JOB_STATUS_INPROGRESS = "IN_PROGRESS";
        internal const string JOB_STATUS_FAILED = "FAILED";
        #endregion

        #region Instance Variables

        /// <summary>
        /// Provider label written into the bad-response log entry in OnFailedWebRequest.
        /// </summary>
        protected override string ProviderName
        {
            get
            {
                return "Ai-Media";
            }
        }

        private string BaseUrl { get; }
        private string ClientKey { get; }
        private string ClientSecret { get; }
        /// <summary>
        /// Bearer token written only by Authenticate and sent by the order, status and caption
        /// requests; it holds the result of the most recent authentication.
        /// </summary>
        private string AccessToken { get; set; }
        #endregion

        #region Instance Methods


        /// <summary>
        /// Initializes an isntance of the AiMediaProviderClient
        /// </summary>
        /// <param name="inputContentStoreFactory"></param>
        /// <param name="outputContentStoreFactory"></param>
        /// <param name="transcriptionClient"></param>
        /// <param name="inputScratch"></param>
        /// <param name="outputScratch"></param>
        /// <param name="httpClient"></param>
        /// <param name="sleepIntervals"></param>
        /// <param name="pollingInterval"></param>
        /// /// <param name="baseUrl"></param>
        /// /// <param name="clientKey"></param>
        /// /// <param name="clientSecret"></param>
        public AiMediaClient(IAsyncContentStoreFactory inputContentStoreFactory,
            IAsyncContentStoreFactory outputContentStoreFactory,
            ITranscriptionClient transcriptionClient,
            ScratchSpace inputScratch, ScratchSpace outputScratch,
            HttpClient httpClient,
            TranscriptionSleepInterval[] sleepIntervals,
            TimeSpan pollingInterval, string baseUrl,
            string clientKey, string clientSecret) :
            base(inputContentStoreFactory, outputContentStoreFactory, transcriptionClient,
                inputScratch, outputScratch, httpClient, sleepIntervals, pollingInterval)
        {
            // Rejects null or empty connection settings at construction, so later URL building and
            // the token request never see a missing value.
            ChkArg.IsNotNullOrEmpty(baseUrl, "baseUrl");
            ChkArg.IsNotNullOrEmpty(clientKey, "clientKey");
            ChkArg.IsNotNullOrEmpty(clientSecret, "clientSecret");

            BaseUrl = baseUrl;
            ClientKey = clientKey;
            ClientSecret = clientSecret;
        }

        /// <summary>
        /// Checks if request contains valid login credentials
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        protected override bool HasValidCredentials(TranscriptionRequestInfo request)
        {
            // Check if all necessary info is there
            if (string.IsNullOrEmpty(request.ProviderUsername) || string.IsNullOrEmpty(request.ProviderPassword))
            {
                // Missing credentials are the user's error, so the request is failed with
                // UserError and false stops further processing for this pass.
                var errorMessage = $"Missing username and/or password for {request.TranscriptionProvider} request {request.PublicId}.";
                TranscriptionClient.SetRequestAsFailedAndUpdate(request, errorMessage, TranscriptionErrorType.UserError);
                return false;
            }

            // ProviderData should be filled in with the ID of the order when we have requested transcription or 
            // satisfied the order from cache, but some older rows in the database might be missing the data.
            if (request.Status == TranscriptionStatus.Requested || request.Status == TranscriptionStatus.Ready)
            {

                // Only requests already submitted or ready must carry an order id, because the
                // status and caption calls send ProviderData as order_id; a new request is still
                // allowed to have it empty.
                ChkExpect.IsNotNullOrEmpty(
                    request.ProviderData,
                    "Provider data must be populated after transcription is requested.");
            }
            return true;
        }




        /// <summary>
        /// Gets an Ai-Media access token, used in both the request and read methods
        /// </summary>
        /// <param name="request"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected override bool Authenticate(TranscriptionRequestInfo request, CancellationToken token)
        {
            // Form-encoded OAuth2 password grant that combines the client's own key and secret
            // with the user's provider login. Each value is URL-encoded, so a password containing
            // `&` or `=` cannot split into extra fields.
            string content = $"client_id={HttpUtility.UrlEncode(ClientKey)}&client_secret={HttpUtility.UrlEncode(ClientSecret)}&grant_type=password&username={HttpUtility.UrlEncode(request.ProviderUsername)}&password={HttpUtility.UrlEncode(request.ProviderPassword)}";
            var authRequest = HttpRequestBuilder.Post(BaseUrl, TokenEndpoint)
                .WithContent(new StringContent(content, Encoding.UTF8, "application/x-www-form-urlencoded"))
                .Build();
            HttpResponseMessage webResponse;
            // Cleared before sending, so a failed or empty token response cannot leave a token
            // from an earlier request in place.
            AccessToken = null;
            if (SendRequestWithValidation(authRequest, request, token, out webResponse))
            {
                // The null-conditional turns an unparseable body into a null token, so the method
                // returns false instead of throwing.
                AccessToken = ParseContent<AiMediaOauthResponse>(webResponse)?.access_token;
            }
            return !string.IsNullOrEmpty(AccessToken);
        }


        /// <summary>
        /// Handles the failed web requests for the implemented backends
        /// </summary>
        /// <param name="webResponse"></param>
        /// <param name="request"></param>
        protected override void OnFailedWebRequest(HttpResponseMessage webResponse, TranscriptionRequestInfo request)
        {
            // Prefix shared by both failure messages below, for example "Ai-Media returned status
            // BadRequest. ".
            var message = $"Ai-Media returned status {webResponse.StatusCode}. ";
            switch (webResponse.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                    // The provider's structured error is preferred. If the body does not parse,
                    // the raw response text goes into the failure message instead.
                    var error = ParseContent<AiMediaErrorMessage>(webResponse);
                    string errorDescription = error != null ?
                        "Error code: " + error.error_code + " Error Message: \"" + error.ErrorMessage + "\"" :
                        "The response was \"" + webResponse.Content.ReadAsStringAsync().GetAwaiter().GetResult() + "\"";
                    request.LastProviderUpdateTime = DateTime.Now;
                    TranscriptionClient.SetRequestAsFailedAndUpdate(request, message + errorDescription, TranscriptionErrorType.SubmissionRejected);
                    break;

                case HttpStatusCode.Unauthorized:
                    // Rejected credentials end the request as SubmissionRejected with an update
                    // timestamp, just as a bad request does.
                    request.LastProviderUpdateTime = DateTime.Now;
                    TranscriptionClient.SetRequestAsFailedAndUpdate(request, message + "Authorization credentials were rejected.", TranscriptionErrorType.SubmissionRejected);
                    break;
                default:
                    // Any other status is only logged; the request's state is not changed here, so
                    // it stays as it was for the next pass.
                    ApplicationLogger.Log(EventDefinition.TranscriptionService_BadResponse, webResponse.StatusCode, request.PublicId, ProviderName);
                    break;
            }
        }
        /// <summary>
        /// Actual Logic of Requesting a Transcript.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="contentStoreArguments">The arguments for getting the object from the backend content store</param>
        /// <param name="mediaUrl"></param>
        /// <param name="token" ></param>
        protected override void RequestTranscriptInternal(TranscriptionRequestInfo request, ContentStoreArguments contentStoreArguments, string mediaUrl, CancellationToken token)
        {
            // The filter lets network errors propagate to the caller untouched. Any other
            // exception marks the request failed, unless it has already been failed.
            try
            {
                // Titles longer than 50 characters are cut to their first 50; for example, a
                // 72-character session name sends characters 0 to 49. A null or empty name leaves
                // the title field out of the form entirely.
                string title = request.SessionName?.Length > 50 ? request.SessionName.Substring(0, 50) : request.SessionName;
                // Multipart order form: the caption format is always SRT, and the media is given
                // as a URL for the provider to fetch. The callback URL is included only when
                // provider callbacks are enabled for the request.
                var orderRequest = HttpRequestBuilder.Post(BaseUrl, NewOrderEndpoint)
                    .WithHeader("Authorization", "Bearer " + AccessToken)
                    .WithMpfdStringContentIf("title", title, !string.IsNullOrEmpty(title))
                    .WithMpfdStringContent("customer_order_id", CreateUniqueOrderId(request))
                    .WithMpfdStringContent("caption_file_format", "SRT")
                    .WithMpfdStringContentIf("callback_url", request.CallbackBaseUrl, request.ProviderCallbacksEnabled)
                    .WithMpfdStringContent("media_source_type", "URL")
                    .WithMpfdStringContent("media_url", mediaUrl)
                    .Build();

                HttpResponseMessage webResponse;
                if (SendRequestWithValidation(orderRequest, request, token, out webResponse))
                {
                    // A success status alone is not enough; the body must also yield an order id,
                    // otherwise the request is failed below.
                    var orderInfo = ParseContent<AiMediaNewOrder>(webResponse);
                    if (!string.IsNullOrEmpty(orderInfo?.order_id))
                    {
                        // The order id is saved before the status update so that it is persisted
                        // with Requested, which HasValidCredentials then demands on later passes.
                        request.ProviderData = orderInfo.order_id;
                        TranscriptionClient.SetRequestAsRequestedAndUpdate(request);
                    }
                    else
                    {
                        TranscriptionClient.SetRequestAsFailedAndUpdate(request,
                        $"Ai-Media gave successful response {webResponse.StatusCode} but no order information was found.",
                        TranscriptionErrorType.SubmissionRejected);
                    }
                }
            }
            catch (Exception ex) when (!IsNetworkError(ex))
            {
                // If the error was not a network error and we have not officially failed the
                // transcript request during the requesting process, set the transcript request to failed
                if (request.Status != TranscriptionStatus.Failed)
                {
                    TranscriptionClient.SetRequestAsFailedAndUpdate(request,
                        $"Ai-Media client encountered unexpected exception while requesting transcript: {ex}",
                        TranscriptionErrorType.SubmissionRejected);
                }
            }
        }

        /// <summary>
        /// Handles requesting the status of the current job from the Ai-Media API 
        /// </summary>
        /// <param name="request"></param>
        /// <param name="token"></param>
        /// <returns></returns>

        protected override AiMediaOrderInfo GetJobInfo(TranscriptionRequestInfo request, CancellationToken token)
        {
            // Status lookup by order id; the bearer token must come from an Authenticate call made
            // earlier in the same pass.
            var jobInfoRequest = HttpRequestBuilder.Get(BaseUrl, OrderInfoEndpoint)
                .WithHeader("Authorization", "Bearer " + AccessToken)
                .WithQuery("order_id", request.ProviderData).Build();

            HttpResponseMessage webResponse;
            if (!SendRequestWithValidation(jobInfoRequest, request, token, out webResponse))
            {
                // Null signals a failed lookup; the response was not parsed.
                return null;
            }

            return ParseContent<AiMediaOrderInfo>(webResponse);
        }

        /// <summary>
        /// Handles parsing job info from Ai-Media API into a common TranscriptionRequestInformation object
        /// </summary>
        /// <param name="request"></param>
        /// <param name="jobInfo"></param>
        protected override void UpdateRequestFromJobStatus(TranscriptionRequestInfo request, AiMediaOrderInfo jobInfo)
        {
            // A null job info is treated as a broken expectation rather than an unknown status.
            ChkExpect.IsNotNull(jobInfo, nameof(jobInfo));

            // Each polled status and its description are logged, including values that are not
            // recognized below.
            ApplicationLogger.LogSafe(
                EventDefinition.TranscriptionProviderClient_JobStatus,
                "status=" + jobInfo.status + " status_description=" + jobInfo.status_description);

            switch (jobInfo.status)
            {
                case JOB_STATUS_COMPLETE:
                    TranscriptionClient.SetRequestAsReadyAndUpdate(request);
                    break;
                case JOB_STATUS_FAILED:
                    // A failure reported by the provider is recorded as TranscriptRejected, unlike
                    // the submission errors, which use SubmissionRejected.
                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    TranscriptionClient.SetRequestAsFailedAndUpdate(request, "Job failed from Ai-Media",
                        TranscriptionErrorType.TranscriptRejected);
                    break;
                case JOB_STATUS_INPROGRESS:
                case JOB_STATUS_PENDING:
                    // While the order is pending or in progress, only the last-update timestamp
                    // changes, and it is saved.
                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    TranscriptionClient.UpdateTranscriptionRequest(request);
                    break;
                default:
                    // An unknown status is logged, then handled like an order still in progress,
                    // so polling continues.
                    ApplicationLogger.Log(EventDefinition.TranscriptionService_JobInfo_Status_ParseFailure,
                        jobInfo.status, request.TranscriptionProvider);
                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    TranscriptionClient.UpdateTranscriptionRequest(request);
                    break;
            }
        }

        /// <summary>
        /// Handles downloading the transcript from the Ai-Media API to the input scratch locally 
        /// </summary>
        /// <param name="request"></param>
        /// <param name="filename"></param>
        /// <param name="token"></param>
        protected override void DownloadTranscriptInternal(TranscriptionRequestInfo request, string filename, CancellationToken token)
        {
            // Fetches the SRT captions for the stored order id with the current bearer token.
            var transcriptRequest = HttpRequestBuilder.Get(BaseUrl, OrderCaptionEndpoint)
                .WithHeader("Authorization", "Bearer " + AccessToken)
                .WithQuery("order_id", request.ProviderData).Build();
            HttpResponseMessage webResponse;
            if (!SendRequestWithValidation(transcriptRequest, request, token, out webResponse))
            {
                // On failure nothing is written to the target file.
                return;
            }
            // The response body is written to the caller-supplied path in input scratch.
            WriteContentToFile(webResponse, filename);
        }

        /// <summary>
        /// Creates a unique order id for each Ai-Media request, uses timestamp to ensure unique
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private string CreateUniqueOrderId(TranscriptionRequestInfo request)
        {
            // Appending the current UTC tick count gives each submission of the same request a
            // different customer order id; for example, PublicId `abc` yields
            // `abc_638400000000000000`.
            return $"{request.PublicId}_{DateTime.UtcNow.Ticks}";
        }
        #endregion
    }
}
