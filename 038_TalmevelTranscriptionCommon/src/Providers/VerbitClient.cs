/*
 * Drives one provider's HTTP API through its transcription job life cycle. Creating a request is a
 * chain of POSTs: create a job, attach the media URL, then start transcription. Only after all
 * three succeed does the job id go into the request's ProviderData and the request become
 * Requested. If the chain stops after the job exists without reaching Requested, a finally block
 * clears the job id and cancels the job. Later status checks and caption downloads are GET calls
 * that send the version, the API key and the stored job id as query parameters. Job status strings
 * are mapped onto the request's Ready, Failed or still-waiting states.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using Polly.Timeout;

using Talmevel.Common;
using Talmevel.Data;
using Talmevel.Log.Application;
using Talmevel.Server.Services;
using Talmevel.Settings;
using Talmevel.Shared;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.Scratch;
using Talmevel.Transcription.Common.Models;

namespace Talmevel.Transcription.Common.Providers
{
    internal class VerbitClient : HttpProviderClientBase<VerbitJobInfo>
    {
        /// <summary>
        /// Read from settings when the class's static fields are initialized.
        /// </summary>
        internal static readonly string ProdBaseUrl = SettingsProvider<Settings>.Default.VerbitProdBaseUrl;
        /// <summary>
        /// Production polling period, handed to the base class through the pollingInterval
        /// constructor argument.
        /// </summary>
        internal static readonly TimeSpan ProdPollingInterval = TimeSpan.FromMinutes(10);

        internal static readonly string TestBaseUrl = SettingsProvider<Settings>.Default.VerbitTestBaseUrl;
        internal static readonly string TestUserKey = @"<verbit-sandbox-api-key>";
        /// <summary>
        /// Test polling period, far shorter than the 10-minute production value.
        /// </summary>
        internal static readonly TimeSpan TestPollingInterval = TimeSpan.FromSeconds(15);
        /// <summary>
        /// A finish_in value in seconds, for use as the finishIn constructor argument.
        /// </summary>
        internal static readonly int TestFinishIn = 15;

        /// <summary>
        /// The version goes out as the query key "v" on GET calls and as the field `v` in POST
        /// bodies.
        /// </summary>
        internal static readonly string VerbitVersionKey = "v";
        /// <summary>
        /// API version sent with every call this class makes.
        /// </summary>
        internal static readonly string VerbitVersionValue = "3";

        /// <summary>
        /// Action paths are appended to BaseUrl by HttpRequestBuilder.
        /// </summary>
        internal static readonly string NewJobAction = "api/job/new";
        internal static readonly string AddMediaAction = "api/job/add_media";
        internal static readonly string PerformTranscriptionAction = "api/job/perform_transcription";
        /// <summary>
        /// Queried by GetJobInfo for status polling.
        /// </summary>
        internal static readonly string JobInfoAction = "api/job/info";
        /// <summary>
        /// Used by DownloadTranscriptInternal together with the caption_format parameter.
        /// </summary>
        internal static readonly string JobGetCaptionAction = "api/job/get_caption";
        /// <summary>
        /// Called only from the cleanup in RequestTranscriptInternal, as a GET request.
        /// </summary>
        internal static readonly string JobCancelAction = "api/job/cancel";

        /// <summary>
        /// Query parameter names for the GET calls; the POST bodies carry the same values as JSON
        /// fields.
        /// </summary>
        internal static readonly string ApiTokenParameter = "api_token";
        internal static readonly string JobIdParameter = "job_id";
        internal static readonly string CaptionFormatParameter = "caption_format";
        /// <summary>
        /// Declared, but none of the requests built in this class add it as a query parameter; the
        /// language goes in the new-job body instead.
        /// </summary>
        internal static readonly string LanguageParameter = "language";

        /// <summary>
        /// Profile names that can be passed as jobProfile; the chosen one is sent as `profile` when
        /// a job is created.
        /// </summary>
        internal static readonly string StandardProfile = @"Standard";
        internal static readonly string UrgentProfile = @"Urgent";
        internal static readonly string RelaxedProfile = @"Relaxed";
        internal static readonly string CanWaitProfile = @"Can Wait";
        
        /// <summary>
        /// Fixed-turnaround English profiles, used the same way as the named profiles.
        /// </summary>
        internal static readonly string Critical24HourProfile = @"ENGLISH|24H";
        internal static readonly string Standard48HourProfile = @"ENGLISH|48H";
        internal static readonly string Extended96HourProfile = @"ENGLISH|96H";
        /// <summary>
        /// Profile value for machine-only transcription.
        /// </summary>
        internal static readonly string ASRProfile = @"ASR only";

        /// <summary>
        /// Caption format requested from get_caption, so downloaded files hold SRT text.
        /// </summary>
        internal static readonly String CaptionFormat = @"srt";

        // Verbit Native API
        internal const string JobStatusPending = "Pending";
        /// <summary>
        /// Matched by exact, case-sensitive string comparison in UpdateRequestFromJobStatus. A
        /// status in any other spelling falls into the default branch.
        /// </summary>
        internal const string JobStatusInProgress = "In Progress";
        internal const string JobStatusComplete = "Completed";
        internal const string JobStatusFailure = "Failure";
        internal const string JobStatusCancelled = "Canceled";

        /// <summary>
        /// Used in the failure messages built by OnFailedWebRequest.
        /// </summary>
        protected override string ProviderName => "Verbit";

        private string BaseUrl { get; }
        /// <summary>
        /// May be empty here. An empty key is caught per request by HasValidCredentials, which
        /// fails the request instead of throwing.
        /// </summary>
        private string UserKey { get; }
        /// <summary>
        /// Profile sent with every new job; required to be non-empty.
        /// </summary>
        private string JobProfile { get; }
        /// <summary>
        /// When null, finish_in is sent as 0.
        /// </summary>
        private int? FinishIn { get; }

		/// <summary>
		/// Full constructor. The base URL and job profile must be non-empty; the user key is
		/// checked only later, when each request is validated.
		/// </summary>
		public VerbitClient(
			IAsyncContentStoreFactory inputContentStoreFactory,
			IAsyncContentStoreFactory outputContentStoreFactory,
			ITranscriptionClient transcriptionClient,
			ScratchSpace inputScratch,
			ScratchSpace outputScratch,
			HttpClient httpClient,
			TranscriptionSleepInterval[] sleepIntervals,
            TimeSpan pollingInterval,
			string baseUrl,
			string userKey,
			string jobProfile,
            int? finishIn
			)
			: base(
				inputContentStoreFactory,
				outputContentStoreFactory,
				transcriptionClient,
				inputScratch,
				outputScratch,
				httpClient,
				sleepIntervals,
                pollingInterval
				)
		{
            ChkArg.IsNotNullOrEmpty(baseUrl, nameof(baseUrl));
            ChkArg.IsNotNullOrEmpty(jobProfile, nameof(jobProfile));

            BaseUrl = baseUrl;
            UserKey = userKey;
            JobProfile = jobProfile;
            FinishIn = finishIn;
        }

		/// <summary>
		/// Same as the full constructor with finishIn set to null, so transcription requests send
		/// finish_in 0.
		/// </summary>
		public VerbitClient(
			IAsyncContentStoreFactory inputContentStoreFactory,
			IAsyncContentStoreFactory outputContentStoreFactory,
			ITranscriptionClient transcriptionClient,
			ScratchSpace inputScratch,
			ScratchSpace outputScratch,
			HttpClient httpClient,
			TranscriptionSleepInterval[] sleepIntervals,
            TimeSpan pollingInterval,
			string baseUrl,
			string userKey,
			string jobProfile
			)
            : this(
				inputContentStoreFactory,
				outputContentStoreFactory,
				transcriptionClient,
				inputScratch,
				outputScratch,
				httpClient,
				sleepIntervals,
                pollingInterval,
				baseUrl,
				userKey,
				jobProfile,
                null
				)
		{
		}

        // Checks that Provider Data exists when it is supposed to exist.
		// Also, since in Verbit, the API key is not specific to the provider request type,
		// check that the API key has been populated here.
        protected override bool HasValidCredentials(TranscriptionRequestInfo request)
        {
            // The key is shared by every request. When it is missing, the request is marked failed
            // with VerbitApiKeyMissing and false is returned.
            if (string.IsNullOrEmpty(UserKey))
            {
                TranscriptionClient.SetRequestAsFailedAndUpdate(
                    request,
                    $"Missing user API Key for {request.TranscriptionProvider} request {request.PublicId}.",
                    TranscriptionErrorType.VerbitApiKeyMissing);
                return false;
            }

            // Status, info and caption calls send ProviderData as job_id, so a request that is
            // Requested or Ready is expected to already hold the job id.
            if (request.Status == TranscriptionStatus.Requested
                || request.Status == TranscriptionStatus.Ready)
            {
                ChkExpect.IsNotNullOrEmpty(
                    request.ProviderData,
                    @"Provider data must be populated after transcription is requested.");
            }

            // Any other status, such as one from before the job was requested, needs no job id.
            return true;
        }

		protected override void OnFailedWebRequest(HttpResponseMessage webResponse, TranscriptionRequestInfo request)
        {
            // Prefix naming the provider and the HTTP status, for example "Verbit returned status
            // BadRequest: ".
            var message = $"{ProviderName} returned status {webResponse.StatusCode}: ";
            switch (webResponse.StatusCode)
            {
                // Error parsing has only been implemented for responses with status codes 400 and 401.
                case HttpStatusCode.BadRequest:
                // Only 400 and 401 bodies are parsed for error details, and both end the request
                // as failed.
                case HttpStatusCode.Unauthorized:

                    var info = this.ParseContent<VerbitErrorInfo>(webResponse);
                    // A body that yields no VerbitErrorInfo still fails the request, with a
                    // generic explanation.
                    var errorMessage = info != null
                        ? "Error code " + info.ErrorType + " with comment '" + info.ErrorComment + "'."
                        : "No error information was returned.";

                    // Stamped before the save, so the failure time is recorded with the update.
                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    TranscriptionClient.SetRequestAsFailedAndUpdate(
                        request,
                        message + errorMessage,
                        TranscriptionErrorType.ProviderNoLongerSupportsVersion);

                    break;
                // Any other status is only logged and leaves the request's state unchanged.
                default:
                    ApplicationLogger.Log(
                        EventDefinition.TranscriptionService_BadResponse,
                        webResponse.StatusCode,
                        request.PublicId,
                        ProviderName);
                    break;
            }
        }

        /// <summary>
        /// Creates and starts a job for the media URL. On success the job id is stored and the
        /// request is marked Requested; an early return leaves the request's status for the other
        /// handlers to set.
        /// </summary>
        protected override void RequestTranscriptInternal(TranscriptionRequestInfo request, ContentStoreArguments contentStoreArguments, string mediaUrl, CancellationToken token)
        {
            // Variables used in other steps
            string jobId = null;

            // For a white-label provider the job name joins affiliation and stream with a dash,
            // for example "A" and "S" give "A-S". Permissions are sent only when a remote folder
            // name is set, and a language tag only when the request has a language.
            var newJob = new VerbitNewJob
            {
                v = VerbitVersionValue,
                api_token = UserKey,
                job_name = request.ProviderIsWhiteLabel
                            ? $"{request.AffiliationName}-{request.StreamName}"
                            : request.StreamName,
                external_id = request.PublicId.ToString(),
                profile = JobProfile,
                permissions = (!string.IsNullOrEmpty(request.RemoteFolderName))
                                ? new string[] { request.RemoteFolderName }
                                : null,
                language = request.Language.HasValue
                            ? ContentLanguageHelpers.GetLanguageTag(request.Language.Value)
                            : null
            };
            var newJobRequest = HttpRequestBuilder.Post(BaseUrl, NewJobAction)
                                                  .WithJsonContent(newJob)
                                                  .Build();

            // A failed create returns before the try block, so no job exists and nothing is
            // cancelled.
            if (!SendRequestWithValidation(newJobRequest, request, token, out var newJobResponse))
			{
                return;
            }

            var newJobReply = this.ParseContent<VerbitBasicResponse>(newJobResponse);
            jobId = newJobReply?.job_id;
            // A success response without a job id is only logged; the request's status is not
            // changed and there is no job to cancel.
            if (string.IsNullOrEmpty(jobId))
            {
                ApplicationLogger.Log(
                    EventDefinition.TranscriptionProvider_NoNewJobIdReturned,
                    request.TranscriptionProvider);
                return;
            }

            // From here on a job exists on the provider side, and the finally block cancels it
            // whenever the request does not end up Requested.
            try
            {
                //Add Media
                var addMedia = new VerbitAddMedia
                {
                    v = VerbitVersionValue,
                    api_token = UserKey,
                    job_id = jobId,
                    media_url = mediaUrl
                };
                var addMediaRequest = HttpRequestBuilder.Post(BaseUrl, AddMediaAction)
                                                        .WithJsonContent(addMedia)
                                                        .Build();

                // If attaching the media fails, the method returns and the finally block cancels
                // the job.
                if (!SendRequestWithValidation(addMediaRequest, request, token, out _))
				{
                    return;
                }

                // This catch covers only the start-transcription step and the save after it.
                // Network errors are not caught and propagate, though the finally block still
                // runs.
                try
                {
                    //Post Transcription
                    var performTranscription = new VerbitPerformTranscription
                    {
                        v = VerbitVersionValue,
                        api_token = UserKey,
                        job_id = jobId,
                        finish_in = FinishIn ?? default
                    };
                    // The body carries finish_in, taken from FinishIn or 0 when that is null.
                    var performTranscriptionRequest = HttpRequestBuilder.Post(BaseUrl, PerformTranscriptionAction)
                                                                        .WithJsonContent(performTranscription)
                                                                        .Build();
                    // A failed start leaves the request short of Requested, so the job is
                    // cancelled in the finally block.
                    if (!SendRequestWithValidation(performTranscriptionRequest, request, token, out _))
					{
                        return;
                    }

                    // Save ExternalProviderId
                    request.ProviderData = jobId;
                    // ProviderData is set just before this save so the job id is persisted with
                    // the Requested status. If the save throws, the catch fails the request and
                    // the finally block clears the id and cancels the job.
                    TranscriptionClient.SetRequestAsRequestedAndUpdate(request);
                }
                catch (Exception ex) when (!IsNetworkError(ex))
                {
                    // If an error occurs during the PerformTranscription step of the Verbit API, 
                    // the job is cancelled in the finally block below.
                    if (request.Status != TranscriptionStatus.Cancelled)
                    {
                        // A request already marked Cancelled keeps that status instead of being
                        // overwritten with a failure.
                        TranscriptionClient.SetRequestAsFailedAndUpdate(
                            request,
                            $"Verbit client encountered unexpected exception while requesting transcript: {ex}",
                            TranscriptionErrorType.ProviderNoLongerSupportsVersion);
                    }

                    return;
                }
            }
            finally
            {
                // Runs on every exit after a job id was obtained, including exceptions, unless the
                // request reached Requested.
                if (!string.IsNullOrEmpty(jobId) && request.Status != TranscriptionStatus.Requested)
                {
                    // ProviderData is cleared only if it still holds this job's id, so no other
                    // value is erased.
                    if(request.ProviderData == jobId)
                    {
                        request.ProviderData = null;
                        TranscriptionClient.UpdateTranscriptionRequest(request);
                    }

                    // Cancel is a GET carrying the version, the key and the job id as query
                    // parameters.
                    var cancelRequest = HttpRequestBuilder.Get(BaseUrl, JobCancelAction)
                                                          .WithQuery(VerbitVersionKey, VerbitVersionValue)
                                                          .WithQuery(ApiTokenParameter, UserKey)
                                                          .WithQuery(JobIdParameter, jobId)
                                                          .Build();

                    // Sent with SendRequest rather than the validating call, so a failed cancel
                    // only logs a warning and leaves the request's state alone.
                    if (!SendRequest(cancelRequest, token).IsSuccessStatusCode)
                    {
                        ApplicationLogger.Log(
                            EventDefinition.TranscriptionService_DeleteJob_Warning,
                            jobId,
                            request.TranscriptionProvider);
                    }
                }
            }
        }


        /// <summary>
        /// Fetches the job's status using the job id stored in ProviderData.
        /// </summary>
        protected override VerbitJobInfo GetJobInfo(TranscriptionRequestInfo request, CancellationToken token)
        {
            var infoRequest = HttpRequestBuilder.Get(BaseUrl, JobInfoAction)
                                                .WithQuery(VerbitVersionKey, VerbitVersionValue)
                                                .WithQuery(ApiTokenParameter, UserKey)
                                                .WithQuery(JobIdParameter, request.ProviderData)
                                                .Build();

            if (!SendRequestWithValidation(infoRequest, request, token, out var infoResponse))
            {
                // On a failed call, null is returned after the validating send has handled the
                // response.
                return null;
            }

            return this.ParseContent<VerbitJobInfo>(infoResponse);
        }

        protected override void UpdateRequestFromJobStatus(TranscriptionRequestInfo request, VerbitJobInfo jobInfo)
        {
            // A job info object is required here; the caller is expected not to pass null.
            ChkExpect.IsNotNull(jobInfo, nameof(jobInfo));

            ApplicationLogger.LogSafe(
                EventDefinition.TranscriptionProviderClient_JobStatus,
                "job_status=" + jobInfo.job_status);

            // Completed becomes Ready. Pending and In Progress keep waiting with a fresh update
            // time. Failure and Canceled fail the request. Any other string is logged and treated
            // like a job still in progress.
            switch (jobInfo.job_status)
            {
                case JobStatusComplete:
                    // This branch does not stamp LastProviderUpdateTime before the save.
                    TranscriptionClient.SetRequestAsReadyAndUpdate(request);
                    break;
                case JobStatusInProgress:
                case JobStatusPending:
                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    TranscriptionClient.UpdateTranscriptionRequest(request);
                    break;
                case JobStatusFailure:
                case JobStatusCancelled:
                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    // The failure message names the provider's job id and the request's public id.
                    TranscriptionClient.SetRequestAsFailedAndUpdate(
                        request,
                        $"Job {jobInfo.job_id} for request {request.PublicId} failed. Job status is {jobInfo.job_status}",
                        TranscriptionErrorType.ProviderProcessingFailure);
                    break;
                // An unknown status does not fail the request, so polling continues until a known
                // status arrives.
                default:
                    ApplicationLogger.Log(
                        EventDefinition.TranscriptionService_JobInfo_Status_ParseFailure,
                        jobInfo.job_status,
                        request.TranscriptionProvider);
                    request.LastProviderUpdateTime = DateTime.UtcNow;
                    TranscriptionClient.UpdateTranscriptionRequest(request);
                    break;
            }
        }

        /// <summary>
        /// Requests the job's captions in SRT format using the stored job id.
        /// </summary>
        protected override void DownloadTranscriptInternal(TranscriptionRequestInfo request, string filename, CancellationToken token)
        {
            var downloadRequest = HttpRequestBuilder.Get(BaseUrl, JobGetCaptionAction)
                                                    .WithQuery(VerbitVersionKey, VerbitVersionValue)
                                                    .WithQuery(ApiTokenParameter, UserKey)
                                                    .WithQuery(JobIdParameter, request.ProviderData)
                                                    .WithQuery(CaptionFormatParameter, CaptionFormat)
                                                    .Build();

            // The file is written only when the call succeeds; on failure nothing is written here.
            if (SendRequestWithValidation(downloadRequest, request, token, out var downloadResponse))
            {
                WriteContentToFile(downloadResponse, filename);
            }
		}
	}
}
