/*
 * Submits a session's media to 3Play Media and follows it to a caption file, as overrides of the
 * HTTP provider base. A credentials gate runs first. The submit stores the returned file id in
 * ProviderData and marks the request Requested. A poll fetches the file's info, the state in that
 * info is mapped onto the request's status, and the captions are downloaded as SRT. Every request
 * goes to the base URL fixed at construction, with the API key as a query parameter. The poll and
 * the download put ProviderData into the URL path, so they depend on a submit that has already
 * succeeded.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;

using Talmevel.Common;
using Talmevel.Data;
using Talmevel.Log.Application;
using Talmevel.Server.Services;
using Talmevel.Settings;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;
using Talmevel.Transcription.Common.Models;

namespace Talmevel.Transcription.Common.Providers
{
    /// <summary>
    /// Provider client for 3Play Media. The media URL is added as a media file with the client's turnaround level; the
    /// file id 3Play gives is kept as the request's ProviderData, its state is followed, and once it is complete its
    /// captions are fetched. Every call carries the customer's API key (the request's user key).
    /// </summary>
    internal class ThreePlayMediaClient : HttpProviderClientBase<ThreePlayMediaInfo>
    {
        /// <summary>
        /// Static readonly initializers read settings once, when the type is first used, so a
        /// settings change reaches these URLs only in a new process; the constructor picks one of
        /// the two for each instance.
        /// </summary>
        internal static readonly string ProdBaseUrl = SettingsProvider<Settings>.Default.ThreePlayMediaProdBaseUrl;
        internal static readonly TimeSpan ProdPollingInterval = TimeSpan.FromMinutes(10);
        internal static readonly string TestBaseUrl = SettingsProvider<Settings>.Default.ThreePlayMediaTestBaseUrl;
        internal static readonly TimeSpan TestPollingInterval = TimeSpan.FromSeconds(15);

        /// <summary>
        /// Path segment for all three calls: "files" to submit, "files/{id}" for status and
        /// "files/{id}/captions" for the captions.
        /// </summary>
        internal static readonly string FilesPath = "files";
        internal static readonly string ApiKeyParameter = "apikey";
        /// <summary>
        /// Sent as the "format" query value of the captions request, so the file the download
        /// writes holds SRT text.
        /// </summary>
        internal static readonly string CaptionFormat = "srt";

        protected override string ProviderName => "3Play Media";

        private string BaseUrl { get; }
        private ThreePlayMediaTurnaroundTime TurnaroundTime { get; }

        public ThreePlayMediaClient(
            IAsyncContentStoreFactory inputContentStoreFactory,
            IAsyncContentStoreFactory outputContentStoreFactory,
            ITranscriptionClient transcriptionClient,
            ScratchSpace inputScratch,
            ScratchSpace outputScratch,
            HttpClient httpClient,
            TranscriptionSleepInterval[] sleepIntervals,
            TimeSpan pollingInterval,
            ThreePlayMediaTurnaroundTime turnaroundTime,
            bool useTestEnvironment)
            : base(inputContentStoreFactory, outputContentStoreFactory, transcriptionClient, inputScratch, outputScratch, httpClient, sleepIntervals, pollingInterval)
        {
            // Chosen once for each instance; all three request builders read BaseUrl, so one
            // client never mixes test and production calls.
            BaseUrl = useTestEnvironment ? TestBaseUrl : ProdBaseUrl;
            // Cast to int when submitting and sent as turnaround_level_id, so each member's
            // numeric value is the level id that 3Play receives.
            TurnaroundTime = turnaroundTime;
        }

        protected override bool HasValidCredentials(TranscriptionRequestInfo request)
        {
            // A null or empty key fails the request with CredentialsError and returns false before
            // any call in this class uses it.
            if (string.IsNullOrEmpty(request.ProviderUserKey))
            {
                TranscriptionClient.SetRequestAsFailedAndUpdate(request,
                    $"Missing API key for {request.TranscriptionProvider} request {request.PublicId}.",
                    TranscriptionErrorType.CredentialsError);
                return false;
            }

            // Requested and Ready are set only after a submit has stored the file id, and the
            // status and captions calls put that id in their path; an empty ProviderData here
            // means that step did not happen.
            if (request.Status == TranscriptionStatus.Requested || request.Status == TranscriptionStatus.Ready)
            {
                ChkExpect.IsNotNullOrEmpty(request.ProviderData, "Provider data must be populated after transcription is requested.");
            }
            return true;
        }

        protected override void OnFailedWebRequest(HttpResponseMessage webResponse, TranscriptionRequestInfo request)
        {
            // 400, 401 and 404 end the request as failed: 401 as CredentialsError, the other two
            // as ProviderParameterInvalid. Any other status, such as 500, is only logged here, and
            // the request's status is left as it was.
            switch (webResponse.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                case HttpStatusCode.Unauthorized:
                case HttpStatusCode.NotFound:
                    // Null when the body carries no parsable error details; the message then says
                    // that no error info was provided.
                    var error = ParseContent<ThreePlayMediaErrorInfo>(webResponse);
                    // Stamped before the failure call, so the update that call makes carries the
                    // time of this response.
                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    TranscriptionClient.SetRequestAsFailedAndUpdate(request,
                        $"3Play Media returned status {webResponse.StatusCode}: " + (error != null ? $"error {error.ErrorType} with comment \"{error.ErrorComment}\"." : "no error info was provided."),
                        webResponse.StatusCode == HttpStatusCode.Unauthorized ? TranscriptionErrorType.CredentialsError : TranscriptionErrorType.ProviderParameterInvalid);
                    break;
                default:
                    ApplicationLogger.Log(EventDefinition.TranscriptionService_BadResponse, webResponse.StatusCode, request.PublicId, ProviderName);
                    break;
            }
        }

        protected override void RequestTranscriptInternal(TranscriptionRequestInfo request, ContentStoreArguments contentStoreArguments, string mediaUrl, CancellationToken token)
        {
            // Serialized as the JSON body. For a white-label provider the name gets the
            // affiliation as a prefix: AffiliationName "North" and SessionName "Lecture 3" give
            // "North-Lecture 3", otherwise just "Lecture 3". The callback URL is set only when
            // provider callbacks are enabled.
            var newFile = new
            {
                name = request.ProviderIsWhiteLabel ? request.AffiliationName + "-" + request.SessionName : request.SessionName,
                link = mediaUrl,
                turnaround_level_id = (int)TurnaroundTime,
                callback_url = request.ProviderCallbacksEnabled ? request.CallbackBaseUrl : null,
            };
            var newFileRequest = HttpRequestBuilder.Post(BaseUrl, FilesPath)
                .WithQuery(ApiKeyParameter, request.ProviderUserKey)
                .WithJsonContent(newFile)
                .Build();

            // When the send fails, this returns without setting ProviderData or marking the
            // request Requested.
            if (!SendRequestWithValidation(newFileRequest, request, token, out var newFileResponse))
            {
                return;
            }

            // Null when the body can't be parsed or has no id; a success status without an id
            // fails the request as SubmissionRejected.
            var fileId = ParseContent<ThreePlayMediaInfo>(newFileResponse)?.id;
            if (fileId == null)
            {
                TranscriptionClient.SetRequestAsFailedAndUpdate(request,
                    $"3Play Media gave successful response {newFileResponse.StatusCode} but no media file id.",
                    TranscriptionErrorType.SubmissionRejected);
                return;
            }

            // Marking the request Requested only after the id is stored is what lets
            // HasValidCredentials insist on ProviderData from then on.
            request.ProviderData = fileId.ToString();
            TranscriptionClient.SetRequestAsRequestedAndUpdate(request);
        }

        protected override ThreePlayMediaInfo GetJobInfo(TranscriptionRequestInfo request, CancellationToken token)
        {
            // EscapeDataString stops a '/' or '?' in the stored id from changing the path. Returns
            // null instead of info when the send fails.
            var infoRequest = HttpRequestBuilder.Get(BaseUrl, FilesPath + "/" + Uri.EscapeDataString(request.ProviderData))
                .WithQuery(ApiKeyParameter, request.ProviderUserKey)
                .Build();
            return SendRequestWithValidation(infoRequest, request, token, out var infoResponse)
                ? ParseContent<ThreePlayMediaInfo>(infoResponse)
                : null;
        }

        protected override void UpdateRequestFromJobStatus(TranscriptionRequestInfo request, ThreePlayMediaInfo jobInfo)
        {
            ChkExpect.IsNotNull(jobInfo, nameof(jobInfo));
            // Logged raw before parsing, so a state with no enum member still shows up in the log.
            ApplicationLogger.LogSafe(EventDefinition.TranscriptionProviderClient_JobStatus, "state=" + jobInfo.state);

            request.LastProviderUpdateTime = DateTime.UtcNow;
            // The parse is case-sensitive (ignoreCase is false), so "Complete" does not match the
            // member complete. Order matters below: complete wins over InErrorState, and
            // InErrorState is checked before cancelled, so a cancelled file that InErrorState
            // flags is failed rather than cancelled.
            if (!Enum.TryParse(jobInfo.state, false, out ThreePlayMediaJobState state))
            {
                // An unknown state is logged and the file is asked about again later.
                ApplicationLogger.Log(EventDefinition.TranscriptionService_JobInfo_Status_ParseFailure, jobInfo.state, request.TranscriptionProvider);
                TranscriptionClient.UpdateTranscriptionRequest(request);
            }
            else if (state == ThreePlayMediaJobState.complete)
            {
                TranscriptionClient.SetRequestAsReadyAndUpdate(request);
            }
            else if (jobInfo.InErrorState)
            {
                TranscriptionClient.SetRequestAsFailedAndUpdate(request,
                    $"Media file {jobInfo.id} for request {request.PublicId} is in state {jobInfo.state}.",
                    TranscriptionErrorType.ProviderProcessingFailure);
            }
            else if (state == ThreePlayMediaJobState.cancelled)
            {
                // Set directly rather than through the failure call, so a cancellation on the
                // provider's side is not recorded as an error.
                request.Status = TranscriptionStatus.Cancelled;
                TranscriptionClient.UpdateTranscriptionRequest(request);
            }
            else
            {
                // Any other known state only saves the new update time, and the status stays
                // unchanged.
                TranscriptionClient.UpdateTranscriptionRequest(request);
            }
        }

        protected override void DownloadTranscriptInternal(TranscriptionRequestInfo request, string filename, CancellationToken token)
        {
            // GET files/{id}/captions with apikey and format=srt as query values.
            var downloadRequest = HttpRequestBuilder.Get(BaseUrl, FilesPath + "/" + Uri.EscapeDataString(request.ProviderData) + "/captions")
                .WithQuery(ApiKeyParameter, request.ProviderUserKey)
                .WithQuery("format", CaptionFormat)
                .Build();
            // The file is written only after a successful response; on failure nothing is written
            // here.
            if (SendRequestWithValidation(downloadRequest, request, token, out var downloadResponse))
            {
                WriteContentToFile(downloadResponse, filename);
            }
        }
    }
}
