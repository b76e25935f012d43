/*
 * Places a Rev caption order for a request's media URL, follows the order's status and fetches its
 * caption file, each step run by the base class's SignedIn after HasValidCredentials passes. The
 * request's ProviderData links the steps: RequestTranscriptInternal stores the order number there,
 * and GetJobInfo and DownloadTranscriptInternal read it, so a transcript must be requested before
 * its status or download is asked for. Failure answers from Rev reach OnFailedWebRequest, which
 * either marks the request failed or only logs, and UpdateRequestFromJobStatus turns Rev's order
 * status into the request's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;

using Talmevel.Common;
using Talmevel.Data;
using Talmevel.Log.Application;
using Talmevel.Server.Services;
using Talmevel.Settings;
using Talmevel.Shared;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;
using Talmevel.Transcription.Common.Models;

namespace Talmevel.Transcription.Common.Providers
{
    /// <summary>
    /// Provider client for Rev caption orders. One order is placed for the media URL; the order number is kept as the
    /// request's ProviderData and used to follow the order and, once it is complete, to fetch its caption attachment.
    /// Every call is signed with the client's API key and the customer's user key.
    /// </summary>
    internal class RevClient : HttpProviderClientBase<RevCaptionOrderInfo>
    {
        /// <summary>
        /// Each group gives a base URL, API version, client key and polling interval for the
        /// constructor; this class does not read these fields itself, and the URLs are read from
        /// settings once, when the type is first used.
        /// </summary>
        internal static readonly string ProdBaseUrl = SettingsProvider<Settings>.Default.RevProdBaseUrl;
        internal static readonly string ProdApiVersion = "v1";
        internal static readonly string ProdApiKey = "<rev-prod-client-api-key>";
        /// <summary>
        /// GetSleepInterval in the base class returns the larger of the sleep table's entry and
        /// this value, so a 2-minute entry still waits 10 minutes in production.
        /// </summary>
        internal static readonly TimeSpan ProdPollingInterval = TimeSpan.FromMinutes(10);

        internal static readonly string TestBaseUrl = SettingsProvider<Settings>.Default.RevTestBaseUrl;
        internal static readonly string TestApiVersion = "v1";
        internal static readonly string TestApiKey = "<rev-test-client-api-key>";
        internal static readonly TimeSpan TestPollingInterval = TimeSpan.FromSeconds(15);

        /// <summary>
        /// UpdateRequestFromJobStatus compares Rev's status with these strings exactly, so a status
        /// written any other way falls to its default case.
        /// </summary>
        internal const string OrderPending = "pending";
        internal const string OrderScoped = "scoped";
        internal const string OrderComplete = "complete";
        internal const string OrderCancelled = "cancelled";
        internal const string OrderFailed = "failed";

        /// <summary>
        /// The order asks only for srt output, and the download takes the first attachment whose
        /// kind is exactly "caption".
        /// </summary>
        internal const string CaptionAttachmentKind = "caption";
        internal const string CaptionFormat = "srt";

        protected override string ProviderName => "Rev";

        private string BaseUrl { get; }
        private string ApiVersion { get; }
        private string ClientApiKey { get; }

        public RevClient(
            IAsyncContentStoreFactory inputContentStoreFactory,
            IAsyncContentStoreFactory outputContentStoreFactory,
            ITranscriptionClient transcriptionClient,
            ScratchSpace inputScratch,
            ScratchSpace outputScratch,
            HttpClient httpClient,
            TranscriptionSleepInterval[] sleepIntervals,
            TimeSpan pollingInterval,
            string baseUrl,
            string apiVersion,
            string clientApiKey)
            : base(inputContentStoreFactory, outputContentStoreFactory, transcriptionClient, inputScratch, outputScratch, httpClient, sleepIntervals, pollingInterval)
        {
            // All three values go into the URL or the Authorization header of each request this
            // class sends, so an empty one is refused here.
            ChkArg.IsNotNullOrEmpty(baseUrl, nameof(baseUrl));
            ChkArg.IsNotNullOrEmpty(apiVersion, nameof(apiVersion));
            ChkArg.IsNotNullOrEmpty(clientApiKey, nameof(clientApiKey));

            BaseUrl = baseUrl;
            ApiVersion = apiVersion;
            ClientApiKey = clientApiKey;
        }

        /// <summary>
        /// Returning false makes SignedIn skip the step without signing in; a missing user key also
        /// marks the request failed, so it is not tried again as it is.
        /// </summary>
        protected override bool HasValidCredentials(TranscriptionRequestInfo request)
        {
            if (string.IsNullOrEmpty(request.ProviderUserKey))
            {
                TranscriptionClient.SetRequestAsFailedAndUpdate(request,
                    $"Missing user key for {request.TranscriptionProvider} request {request.PublicId}.",
                    TranscriptionErrorType.CredentialsError);
                return false;
            }

            // Status and download use ProviderData as the order number, so a request that is
            // Requested or Ready without it breaks the rule RequestTranscriptInternal keeps.
            if (request.Status == TranscriptionStatus.Requested || request.Status == TranscriptionStatus.Ready)
            {
                ChkExpect.IsNotNullOrEmpty(request.ProviderData, "Provider data must be populated after transcription is requested.");
            }
            return true;
        }

        /// <summary>
        /// 400 gives ProviderParameterInvalid and 401 or 403 gives CredentialsError; other answers,
        /// such as 404 or 500, are only logged and leave the request as it is, so a later round
        /// asks again.
        /// </summary>
        protected override void OnFailedWebRequest(HttpResponseMessage webResponse, TranscriptionRequestInfo request)
        {
            switch (webResponse.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                case HttpStatusCode.Unauthorized:
                case HttpStatusCode.Forbidden:
                    var error = ParseContent<RevErrorInfo>(webResponse);
                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    TranscriptionClient.SetRequestAsFailedAndUpdate(request,
                        $"Rev returned status {webResponse.StatusCode}: " + (error != null ? $"error code {error.code} with message \"{error.message}\"." : "no error info was provided."),
                        webResponse.StatusCode == HttpStatusCode.BadRequest ? TranscriptionErrorType.ProviderParameterInvalid : TranscriptionErrorType.CredentialsError);
                    break;
                default:
                    ApplicationLogger.Log(EventDefinition.TranscriptionService_BadResponse, webResponse.StatusCode, request.PublicId, ProviderName);
                    break;
            }
        }

        /// <summary>
        /// With client key K and user key U the header reads "Rev K:U".
        /// </summary>
        private HttpRequestBuilder Signed(HttpRequestBuilder builder, TranscriptionRequestInfo request) =>
            builder.WithHeader("Authorization", $"Rev {ClientApiKey}:{request.ProviderUserKey}");

        /// <summary>
        /// With version "v1", ApiPath("orders") gives "api/v1/orders", which HttpRequestBuilder
        /// joins to the base URL with a single slash.
        /// </summary>
        private string ApiPath(string path) => $"api/{ApiVersion}/{path}";

        protected override void RequestTranscriptInternal(TranscriptionRequestInfo request, ContentStoreArguments contentStoreArguments, string mediaUrl, CancellationToken token)
        {
            // The length is cut to whole seconds, so 0.6 s gives 0, which is sent as null rather
            // than as a zero length.
            var lengthSeconds = (int)request.Length.TotalSeconds;
            // client_ref holds the request's public id; languages are sent only when the request
            // has one, and a notification only when provider callbacks are enabled.
            var order = new RevCaptionOrder
            {
                client_ref = request.PublicId.ToString(),
                caption_options = new RevCaptionOptions
                {
                    inputs = new List<RevCaptionInputs> { new RevCaptionInputs { external_link = mediaUrl, video_length_seconds = lengthSeconds > 0 ? lengthSeconds : (int?)null } },
                    subtitle_languages = request.Language.HasValue ? new List<string> { ContentLanguageHelpers.GetLanguageTag(request.Language.Value) } : null,
                    output_file_formats = new List<string> { CaptionFormat },
                },
                notification = request.ProviderCallbacksEnabled ? new RevOrderNotifications { url = request.CallbackBaseUrl, level = "always" } : null,
            };
            var orderRequest = Signed(HttpRequestBuilder.Post(BaseUrl, ApiPath("orders")), request).WithJsonContent(order).Build();

            // OnFailedWebRequest has already dealt with the failure answer, so nothing more is
            // done here.
            if (!SendRequestWithValidation(orderRequest, request, token, out var orderResponse))
            {
                return;
            }

            // A success answer with no readable order number fails the request, because status and
            // download could not find the order without it.
            var orderNumber = ParseContent<RevCaptionOrderInfo>(orderResponse)?.order_number;
            if (string.IsNullOrEmpty(orderNumber))
            {
                TranscriptionClient.SetRequestAsFailedAndUpdate(request,
                    $"Rev gave successful response {orderResponse.StatusCode} but no order number.",
                    TranscriptionErrorType.SubmissionRejected);
                return;
            }

            // ProviderData is set before the update so the stored request carries the order number
            // when it becomes Requested.
            request.ProviderData = orderNumber;
            TranscriptionClient.SetRequestAsRequestedAndUpdate(request);
        }

        protected override RevCaptionOrderInfo GetJobInfo(TranscriptionRequestInfo request, CancellationToken token)
        {
            // The order number is escaped, as it becomes part of the URL path.
            var infoRequest = Signed(HttpRequestBuilder.Get(BaseUrl, ApiPath("orders/" + Uri.EscapeDataString(request.ProviderData))), request).Build();
            // Null on a failure answer or an unreadable body; the base class then leaves the
            // request unchanged.
            return SendRequestWithValidation(infoRequest, request, token, out var infoResponse)
                ? ParseContent<RevCaptionOrderInfo>(infoResponse)
                : null;
        }

        protected override void UpdateRequestFromJobStatus(TranscriptionRequestInfo request, RevCaptionOrderInfo jobInfo)
        {
            ChkExpect.IsNotNull(jobInfo, nameof(jobInfo));
            ApplicationLogger.LogSafe(EventDefinition.TranscriptionProviderClient_JobStatus, "status=" + jobInfo.status);

            // Unknown statuses are logged and then treated as pending; for a failed order with
            // comments "a" and "b" the message ends "is failed: a b", and with no comments it ends
            // after the colon.
            switch (jobInfo.status)
            {
                case OrderComplete:
                    TranscriptionClient.SetRequestAsReadyAndUpdate(request);
                    break;
                case OrderCancelled:
                case OrderFailed:
                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    TranscriptionClient.SetRequestAsFailedAndUpdate(request,
                        $"Order {jobInfo.order_number} for request {request.PublicId} is {jobInfo.status}: " + string.Join(" ", jobInfo.comments?.Select(c => c.text) ?? Enumerable.Empty<string>()),
                        TranscriptionErrorType.ProviderProcessingFailure);
                    break;
                case OrderPending:
                case OrderScoped:
                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    TranscriptionClient.UpdateTranscriptionRequest(request);
                    break;
                default:
                    ApplicationLogger.Log(EventDefinition.TranscriptionService_JobInfo_Status_ParseFailure, jobInfo.status, request.TranscriptionProvider);
                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    TranscriptionClient.UpdateTranscriptionRequest(request);
                    break;
            }
        }

        /// <summary>
        /// The caption is the order's caption attachment (its speech-recognition drafts are other attachments).
        /// </summary>
        protected override void DownloadTranscriptInternal(TranscriptionRequestInfo request, string filename, CancellationToken token)
        {
            // The order is fetched again for its attachments; when that fails or there is no
            // caption attachment, nothing is written and the file is not created.
            var attachment = GetJobInfo(request, token)?.attachments?.FirstOrDefault(a => a.kind == CaptionAttachmentKind);
            if (attachment == null)
            {
                return;
            }

            var downloadRequest = Signed(HttpRequestBuilder.Get(BaseUrl, ApiPath($"attachments/{Uri.EscapeDataString(attachment.id)}/content")), request).Build();
            // The file is created only for a success answer; a failure answer goes to
            // OnFailedWebRequest instead.
            if (SendRequestWithValidation(downloadRequest, request, token, out var downloadResponse))
            {
                WriteContentToFile(downloadResponse, filename);
            }
        }
    }
}
