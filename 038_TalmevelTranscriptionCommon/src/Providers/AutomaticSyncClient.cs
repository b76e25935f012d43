/*
 * Sends captioning jobs to a remote sync service through a JSON method-call API, then polls for
 * results and downloads them as SRT or VTT. Submission works in several steps: the media is copied
 * from the content store into input scratch, a submission is created to obtain a job id, and the
 * file is uploaded to that job. If any step after creation does not finish with the request marked
 * Requested, the job is cancelled. `Authenticate` stores a token type and token that
 * `AuthorizationValue` joins for every later call, so it must run first on each pass. The job id
 * is kept in `request.ProviderData` for the status and result calls.
 */
using Talmevel.Common;
using Talmevel.Data;
using Talmevel.Log.Application;
using Talmevel.Server.Services;
using Talmevel.Settings;
using Talmevel.Shared;
using Talmevel.Shared.Locations;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;
using Talmevel.Transcription.Common.Models;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Talmevel.Transcription.Common.Providers
{
    /// <summary>
    /// The AutomaticSync provider client which makes requests to the AutomaticSync API
    /// </summary>
    internal class AutomaticSyncClient : HttpProviderClientBase<AutomaticSyncGetDetailsResponse>
    {
        #region Instance Members

        /// <summary>
        /// Production base URL (read from settings when the type is first initialized), a
        /// ten-minute polling interval and the production partner type sent during authentication.
        /// </summary>
        internal static readonly string ProdBaseUrl = SettingsProvider<Settings>.Default.AutomaticSyncProdBaseUrl;
        internal static readonly TimeSpan ProdPollingInterval = TimeSpan.FromMinutes(10);
        internal static readonly string ProdPartnerType = "<prod-partner-type>";

        /// <summary>
        /// Test counterparts, with polling every 30 seconds.
        /// </summary>
        internal static readonly string TestBaseUrl = SettingsProvider<Settings>.Default.AutomaticSyncTestBaseUrl;
        internal static readonly TimeSpan TestPollingInterval = TimeSpan.FromSeconds(30);
        internal static readonly string TestPartnerType = "<test-partner-type>";

        /// <summary>
        /// Authentication goes to its own path; create, add_media, cancel, get_details and
        /// get_results all go to the same submissions path and are told apart by a method name.
        /// </summary>
        internal static readonly string AuthenticatePath = "v1/authenticate";
        internal static readonly string SubmissionPath = "v1/submissions";

        /// <summary>
        /// Method names placed in the JSON body's Method field. The add_media call instead sends
        /// its method name as an HTTP header.
        /// </summary>
        internal static readonly string AuthenticateMethod = "authenticate";
        internal static readonly string CreateMethod = "create";
        internal static readonly string AddMediaMethod = "add_media";
        internal static readonly string CancelMethod = "cancel";
        internal static readonly string GetDetailsMethod = "get_details";
        internal static readonly string GetResultsMethod = "get_results";

        /// <summary>
        /// Result formats for get_results; the constructor's resultType decides which one
        /// DownloadTranscriptInternal asks for.
        /// </summary>
        internal static readonly string ResultTypeSrt = "srt";
        internal static readonly string ResultTypeVtt = "vtt";

        /// <summary>
        /// Statuses compared exactly in UpdateRequestFromJobStatus. Succeeded marks the request
        /// ready; the other three fail it; any other string counts as still running.
        /// </summary>
        internal const string StatusSucceeded = "Succeeded";
        internal const string StatusRejectedAudio = "Rejected Audio";
        internal const string StatusCancelled = "Customer Cancelled";
        internal const string StatusFailed = "Failed";
        #endregion
        #region Instance Variables

        protected override string ProviderName
        {
            get
            {
                return "AutomaticSync";
            }
        }

        private string BaseUrl { get; }
        private string PartnerType { get; }
        private string ResultType { get; }

        /// <summary>
        /// Both parts come from the last authentication response and are cleared at the start of
        /// each Authenticate call.
        /// </summary>
        private string AccessTokenType { get; set; }
        private string AccessToken { get; set; }
        /// <summary>
        /// Token type and token joined by a space; for example, token_type "Bearer" and token "xyz"
        /// give "Bearer xyz".
        /// </summary>
        private string AuthorizationValue => AccessTokenType + ' ' + AccessToken;
        #endregion

        #region Instance Methods

        /// <summary>
        /// Instance contructor
        /// </summary>
        /// <param name="outputContentStoreFactory"></param>
        /// <param name="inputContentStoreFactory"></param>
        /// <param name="transcriptionClient"></param>
        /// <param name="inputScratch"></param>
        /// <param name="outputScratch"></param>
        /// <param name="httpClient"></param>
        /// <param name="sleepIntervals"></param>
        /// <param name="pollingInterval"></param>
        /// <param name="baseUrl"></param>
        /// <param name="partnerType"></param>
        /// <param name="resultType"></param>
        public AutomaticSyncClient(IAsyncContentStoreFactory outputContentStoreFactory,
            IAsyncContentStoreFactory inputContentStoreFactory,
            ITranscriptionClient transcriptionClient,
            ScratchSpace inputScratch, ScratchSpace outputScratch,
            HttpClient httpClient,
            TranscriptionSleepInterval[] sleepIntervals,
            TimeSpan pollingInterval, string baseUrl,
            string partnerType, string resultType) :
            base(outputContentStoreFactory,  inputContentStoreFactory, transcriptionClient,
                inputScratch, outputScratch, httpClient, sleepIntervals, pollingInterval)
        {
            // Stored exactly as given; the constructor performs no argument checks here.
            BaseUrl = baseUrl;
            PartnerType = partnerType;
            ResultType = resultType;
        }

        /// <summary>
        /// Converts a system language to the strings used by AutomaticSync to describe each
        /// langauge.
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        private static string ToAutomaticSyncLanguage(ContentLanguage? language)
        {
            // A request with no language is treated as English.
            if (!language.HasValue)
            {
                return "English";
            }
            // Regional variants collapse to one name: both English variants send "English" and
            // both Spanish variants send "Spanish". Any language not listed falls back to
            // "English".
            switch (language.Value)
            {
                case ContentLanguage.English_USA:
                    return "English";
                case ContentLanguage.English_GBR:
                    return "English";
                case ContentLanguage.French:
                    return "French";
                case ContentLanguage.Spanish_ESP:
                    return "Spanish";
                case ContentLanguage.Spanish_MEX:
                    return "Spanish";
                case ContentLanguage.German:
                    return "German";
                default:
                    return "English";
            }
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
                // Missing login details are the user's fault. The request is failed with UserError
                // and processing stops for this pass.
                var errorMessage = $"Missing username and/or password for {request.TranscriptionProvider} request {request.PublicId}.";
                TranscriptionClient.SetRequestAsFailedAndUpdate(request, errorMessage, TranscriptionErrorType.UserError);
                return false;
            }

            // ProviderData should be filled in with the ID of the job when we have requested transcription or 
            // satisfied the job from cache, but some older rows in the database might be missing the data.
            if (request.Status == TranscriptionStatus.Requested || request.Status == TranscriptionStatus.Ready)
            {
                // After submission the job id must be present, because the status and result calls
                // send ProviderData as the job id.
                ChkExpect.IsNotNullOrEmpty(
                    request.ProviderData,
                    "Provider data must be populated after transcription is requested.");
            }
            return true;
        }

        /// <summary>
        /// Gets an AutomaticSync access token, used in both the request and read methods
        /// </summary>
        /// <param name="request"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected override bool Authenticate(TranscriptionRequestInfo request, CancellationToken token)
        {
            // JSON authenticate call that pairs this client's partner type with the customer's
            // username and password.
            var authenticateRequest = new AutomaticSyncRequest()
            {
                Method = AuthenticateMethod,
                Params = new AutomaticSyncAuthParams()
                {
                    PartnerType = PartnerType,
                    CustomerID = request.ProviderUsername,
                    CustomerSecret = request.ProviderPassword
                }
            };
            var authRequest = HttpRequestBuilder.Post(BaseUrl, AuthenticatePath)
                .WithJsonContent(authenticateRequest).Build();

            // Both token parts are cleared first, so a failed call cannot reuse a token from an
            // earlier request.
            AccessToken = null;
            AccessTokenType = null;
            HttpResponseMessage webResponse;
            if (SendRequestWithValidation(authRequest, request, token, out webResponse))
            {
                var authResponse = ParseContent<AutomaticSyncAuthResponse>(webResponse);
                AccessToken = authResponse?.access_token;
                AccessTokenType = authResponse?.token_type;
            }
            // Both parts are required, because AuthorizationValue needs the type as well as the
            // token.
            return !string.IsNullOrEmpty(AccessToken) && !string.IsNullOrEmpty(AccessTokenType);
        }

        /// <summary>
        /// Handles the failed web requests for the implemented backends
        /// </summary>
        /// <param name="webResponse"></param>
        /// <param name="request"></param>
        protected override void OnFailedWebRequest(HttpResponseMessage webResponse, TranscriptionRequestInfo request)
        {
            // The error body is parsed once before the switch. It may be null, which the failure
            // message below allows for.
            var errorResponse = ParseContent<AutomaticSyncErrorResponse>(webResponse);

            switch (webResponse.StatusCode)
            {
                // These four statuses are final: the request is timestamped and failed as
                // ProviderError.
                case HttpStatusCode.Unauthorized: //Invalid Credentials
                case HttpStatusCode.NotFound: //Failed Submission Not Found
                case HttpStatusCode.Conflict: //Failed Duplicate Submissions
                case HttpStatusCode.InternalServerError: //Failed to Create Submissions      

                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    // If the structured error does not parse, the message quotes the raw response
                    // body; otherwise it gives the error code and its description.
                    TranscriptionClient.SetRequestAsFailedAndUpdate(
                        request,
                        (errorResponse == null) ? (
                            "AST returned '" + webResponse.Content.ReadAsStringAsync().Result + "'"
                        ) : (
                            "AST returned error '" + errorResponse?.error + "' and reason '" + errorResponse?.error_description + "'"
                        ),
                        TranscriptionErrorType.ProviderError
                    );
                    break;
                default:
                    // Other statuses are logged, and only the update timestamp is saved; the
                    // request keeps its current status.
                    ApplicationLogger.Log(EventDefinition.TranscriptionService_BadResponse,
                        webResponse.StatusCode, request.PublicId, ProviderName);
                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    TranscriptionClient.UpdateTranscriptionRequest(request);
                    break;
            }
        }

        /// <summary>
        /// Actual Logic of Requesting a Transcript.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="arguments">The arguments for getting the object from the backend content store</param>
        /// <param name="token" ></param>
        protected override void RequestTranscriptInternal(TranscriptionRequestInfo request, ContentStoreArguments arguments, string mediaUrl, CancellationToken token)
        {
            // Chooses the media file: the named video for the request when UseVideo is set,
            // otherwise the audio file of its stream.
            var backendFilename = request.UseVideo
                ? FileLocations.GetTranscriptionVideoFilename(request.PublicId, request.TranscriptionVideoFileName)
                : FileLocations.GetTranscriptionAudioFilename(request.StreamId);
            // The scratch copy keeps only the file name part of the store path, placed inside the
            // input scratch directory.
            var scratchFilename = InputScratch.GetFullPath(Path.GetFileName(backendFilename));

            // Blocks until the media is copied into scratch, because the upload below reads that
            // file. A failed download throws out of this method before any job is created. The
            // store is disposed once the copy finishes.
            using (var store = InputContentStoreFactory.GetWebContentStore(arguments))
            {
                var getObjectTask = store.GetObjectAsync(backendFilename, scratchFilename, token);
                Task.WaitAll(getObjectTask);
            }

            // Create call for a new submission, with the session name as description and the
            // mapped language name.
            var createRequest = new AutomaticSyncRequest()
            {
                Method = CreateMethod,
                Params = new AutomaticSyncCreateParams()
                {
                    Description = request.SessionName,
                    App = "Captioning",
                    Language = ToAutomaticSyncLanguage(request.Language),
                    HaveTrans = "N"
                }
            };
            var createHttp = HttpRequestBuilder.Post(BaseUrl, SubmissionPath)
                .WithHeader("Authorization", AuthorizationValue)
                .WithJsonContent(createRequest).Build();

            HttpResponseMessage createResponse;
            if (!SendRequestWithValidation(createHttp, request, token, out createResponse))
            {
                // If creation fails there is no job to clean up, so the method returns before the
                // try block.
                return;
            }

            // The job id from the create response; without it the later steps have nothing to
            // refer to.
            string jobId = ParseContent<AutomaticSyncCreateResponse>(createResponse)?.new_id;
            if (string.IsNullOrEmpty(jobId))
            {
                // A missing id is logged only; the request's status is not changed here.
                ApplicationLogger.Log(EventDefinition.TranscriptionProvider_NoNewJobIdReturned, request.TranscriptionProvider);
                return;
            }
            // The finally block below runs on an early return and on an exception alike, so a job
            // that was created but never fully submitted gets cancelled.
            try
            {
                // The upload names its method, job id and file name in headers and sends the
                // scratch file as multipart content.
                var addMediaRequest = HttpRequestBuilder.Post(BaseUrl, SubmissionPath)
                    .WithHeader("Authorization", AuthorizationValue)
                    .WithHeader("method", AddMediaMethod)
                    .WithHeader("X-ASTid", jobId)
                    .WithHeader("filename", Path.GetFileName(scratchFilename))
                    .WithMpfdFileContent("file", scratchFilename)
                    .Build();

                HttpResponseMessage addMediaResponse;
                if (!SendRequestWithValidation(addMediaRequest, request, token, out addMediaResponse))
                {
                    return;
                }

                // The job id is saved before Requested is set, so the two are persisted together.
                // Requested is also what the finally block checks before it skips cancelling.
                request.ProviderData = jobId;
                TranscriptionClient.SetRequestAsRequestedAndUpdate(request);
            }
            finally
            {
                // If transcription is necessary but some of the process failed, this will cancel the
                // orphaned transcription job so we are not charged.
                if (!string.IsNullOrEmpty(jobId) && request.Status != TranscriptionStatus.Requested)
                {
                    // A valid job id indicates the transcription request is no longer needed here.
                    if (request.ProviderData == jobId)
                    {
                        // If the job id was stored but the request did not reach Requested, it is
                        // removed, so later polling will not ask about a cancelled job.
                        request.ProviderData = null;
                        TranscriptionClient.UpdateTranscriptionRequest(request);
                    }
                    var cancelRequest = new AutomaticSyncRequest()
                    {
                        Method = CancelMethod,
                        Params = new AutomaticSyncJobIdParams() { ASTid = jobId }
                    };
                    var cancelHttp = HttpRequestBuilder.Post(BaseUrl, SubmissionPath)
                        .WithHeader("Authorization", AuthorizationValue)
                        .WithJsonContent(cancelRequest).Build();
                    // Plain SendRequest: a failed cancel is only logged as a warning and does not
                    // change the request's state.
                    var cancelResponse = SendRequest(cancelHttp, token);
                    if (!cancelResponse.IsSuccessStatusCode)
                    {
                        ApplicationLogger.Log(EventDefinition.TranscriptionService_DeleteJob_Warning, jobId, request.TranscriptionProvider);
                    }
                }
            }
        }

        /// <summary>
        /// Handles requesting the status of the current job from the AutomaticSync API
        /// </summary>
        /// <param name="request"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected override AutomaticSyncGetDetailsResponse GetJobInfo(TranscriptionRequestInfo request, CancellationToken token)
        {
            // Status lookup for the stored job id, sent as a get_details method call.
            var detailsRequest = new AutomaticSyncRequest()
            {
                Method = GetDetailsMethod,
                Params = new AutomaticSyncJobIdParams() { ASTid = request.ProviderData }
            };
            var detailsHttp = HttpRequestBuilder.Post(BaseUrl, SubmissionPath)
                .WithHeader("Authorization", AuthorizationValue)
                .WithJsonContent(detailsRequest).Build();

            HttpResponseMessage detailsResponse;
            if (!SendRequestWithValidation(detailsHttp, request, token, out detailsResponse))
            {
                // Null signals a failed lookup; no body was parsed.
                return null;
            }

            return ParseContent<AutomaticSyncGetDetailsResponse>(detailsResponse);
        }

        /// <summary>
        /// Handles parsing job info from AutomaticSync API into a common TranscriptionRequestInformation object
        /// </summary>
        /// <param name="request"></param>
        /// <param name="jobInfo"></param>
        protected override void UpdateRequestFromJobStatus(TranscriptionRequestInfo request, AutomaticSyncGetDetailsResponse jobInfo)
        {
            ChkExpect.IsNotNull(jobInfo, nameof(jobInfo));

            // Only the first submission in the response is used; First throws if the submission
            // list is empty.
            var submission = jobInfo.submission.First();

            ApplicationLogger.LogSafe(
                EventDefinition.TranscriptionProviderClient_JobStatus,
                "status=" + submission.status);

            // Stamped on every outcome before branching, so each polled status records the time of
            // the update.
            request.LastProviderUpdateTime = DateTime.UtcNow;

            switch (submission.status)
            {
                case StatusSucceeded:
                    TranscriptionClient.SetRequestAsReadyAndUpdate(request);
                    break;
                case StatusRejectedAudio:
                // Rejected audio, customer cancellation and failure all end the request as
                // ProviderError, with the provider's status quoted in the message.
                case StatusCancelled:
                case StatusFailed:
                    TranscriptionClient.SetRequestAsFailedAndUpdate(request, "AutomaticSync returned status " + submission.status,
                        TranscriptionErrorType.ProviderError);
                    break;
                default:
                    // Any status not listed, such as work still in progress, only saves the
                    // timestamp, so polling goes on.
                    TranscriptionClient.UpdateTranscriptionRequest(request);
                    break;
            }
        }

        /// <summary>
        /// Handles downloading the transcript from the AutomaticSync API to the input scratch locally 
        /// </summary>
        /// <param name="request"></param>
        /// <param name="filename"></param>
        /// <param name="token"></param>
        protected override void DownloadTranscriptInternal(TranscriptionRequestInfo request, string filename, CancellationToken token)
        {
            // Asks for results in the format configured at construction for the stored job id.
            var transcriptRequest = new AutomaticSyncRequest()
            {
                Method = GetResultsMethod,
                Params = new AutomaticSyncGetResultsParams()
                {
                    ASTid = request.ProviderData,
                    ResultType = ResultType
                }
            };
            var transcriptHttp = HttpRequestBuilder.Post(BaseUrl, SubmissionPath)
                .WithHeader("Authorization", AuthorizationValue)
                .WithJsonContent(transcriptRequest).Build();
            HttpResponseMessage transcriptResponse;
            if (!SendRequestWithValidation(transcriptHttp, request, token, out transcriptResponse))
            {
                // On failure nothing is written to the target file.
                return;
            }

            // The response body is written to the caller-supplied path in input scratch.
            WriteContentToFile(transcriptResponse, filename);
        }
        #endregion
    }
}
