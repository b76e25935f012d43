/*
 * Implements the provider hooks of HttpProviderClientBase over the provider's HTTP API.
 * Authenticate sends the request's username and password and keeps the returned token in ApiToken.
 * Every later job call (new job, upload URL, add media, perform transcription, info, caption,
 * delete, logout) sends that token as a query parameter, so a successful Authenticate must come
 * first. RequestTranscriptInternal copies the media into input scratch, creates a job, tries up to
 * three upload routes, starts transcription and stores the job id in ProviderData; on any other
 * outcome it clears that id and deletes the job. GetJobInfo and UpdateRequestFromJobStatus map the
 * polled job onto the request, and DownloadTranscriptInternal fetches the caption file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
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

namespace Talmevel.Transcription.Common.Providers
{
    /// <summary>
    /// The generic argument Cielo24JobInfo is the type GetJobInfo returns and
    /// UpdateRequestFromJobStatus consumes.
    /// </summary>
    internal class Cielo24Client : HttpProviderClientBase<Cielo24JobInfo>
    {
        /// <summary>
        /// Job status texts matched against Cielo24JobInfo.JobStatus in UpdateRequestFromJobStatus.
        /// They are switch labels, so matching is exact and case-sensitive, and any status spelled
        /// differently falls to the default branch, where it is only logged.
        /// </summary>
        internal const string JobComplete                       = "Complete"               ;
        internal const string JobAuthorizing                    = "Authorizing"            ;
        internal const string JobPending                        = "Pending"                ;
        internal const string JobInProcess                      = "In Process"             ;
        internal const string JobMediaFailure                   = "Media Failure"          ;
        internal const string JobReviewing                      = "Reviewing"              ;

        /// <summary>
        /// Base URLs come from settings and the polling intervals are fixed here. The client itself
        /// reads BaseUrl and the polling interval from its constructor arguments, not from these
        /// fields.
        /// </summary>
        internal static readonly string ProdBaseUrl                                        = SettingsProvider<Settings>.Default.Cielo24ProdBaseUrl;
        internal static readonly TimeSpan ProdPollingInterval                              = TimeSpan.FromMinutes(10);
        internal static readonly string TestBaseUrl                                        = SettingsProvider<Settings>.Default.Cielo24TestBaseUrl;
        internal static readonly TimeSpan TestPollingInterval                              = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Every API call in this class starts its query with v=1.
        /// </summary>
        internal static readonly string VersionKey                                         = "v";
        internal static readonly string VersionValue                                       = "1";

        internal static readonly string LoginAction                                        = "api/account/login";
        internal static readonly string LogoutAction                                       = "api/account/logout";

        internal static readonly string NewJobAction                                       = "api/job/new";
        internal static readonly string DeleteJobAction                                    = "api/job/del";
        internal static readonly string AddMediaAction                                     = "api/job/add_media";
        internal static readonly string PerformTranscriptionAction                         = "api/job/perform_transcription";
        internal static readonly string GetJobInfoAction                                   = "api/job/info";
        internal static readonly string GetCaptionAction                                   = "api/job/get_caption";
        internal static readonly string GetUploadUrlAction                                 = "api/job/request_upload_url";

        internal static readonly string ApiTokenParameter                                  = "api_token";
        internal static readonly string JobIdParameter                                     = "job_id";
        internal static readonly string MediaUrlParameter                                  = "media_url";
        internal static readonly string CallbackUrlParameter                               = "callback_url";
        internal static readonly string CaptionFormatParameter                             = "caption_format";
        internal static readonly string TranscriptionFidelityParameter                     = "transcription_fidelity";
        internal static readonly string TranscriptionPriorityParameter                     = "priority";
        internal static readonly string TranscriptionTurnaroundHoursParameter              = "turnaround_hours";
        internal static readonly string JobNameParameter                                   = "job_name";
        internal static readonly string ExternalIdParameter                                = "external_id";
        internal static readonly string LanguageParameter                                  = "language";

        /// <summary>
        /// Caption format that DownloadTranscriptInternal sends as caption_format.
        /// </summary>
        internal static readonly string CaptionFormatValue                                 = "DFXP";

        /// <summary>
        /// Turnaround presets in hours; for example BacklogTurnaroundHours is 7 * 24 = 168. This
        /// class does not read them; the value it sends comes from the TurnaroundHours constructor
        /// argument.
        /// </summary>
        internal static readonly int CriticalTurnaroundHours                               = 12;
        internal static readonly int FourDayTurnaroundHours                                = 96;
        internal static readonly int OneDayTurnaroundHours                                 = 24;
        internal static readonly int BacklogTurnaroundHours                                = 7 * 24;

        protected override string ProviderName
        {
            get
            {
                return "Cielo24";
            }
        }

        private String BaseUrl { get; }
        /// <summary>
        /// Null leaves turnaround_hours out of the perform_transcription request.
        /// </summary>
        private int? TurnaroundHours { get; }
        private Cielo24Priority Priority { get; }
        private Cielo24FidelityLevel FidelityLevel { get; }
        /// <summary>
        /// Session token that Authenticate sets and that every other API call reads. It is instance
        /// state, so all requests handled by the same client instance share it.
        /// </summary>
        private string ApiToken { get; set; }
        
        public Cielo24Client(
            IAsyncContentStoreFactory inputContentStoreFactory,
            IAsyncContentStoreFactory outputContentStoreFactory,
            ITranscriptionClient transcriptionClient,
            ScratchSpace inputScratch,
            ScratchSpace outputScratch,
            HttpClient httpClient,
            TranscriptionSleepInterval[] sleepIntervals,
            TimeSpan pollingInterval,
            String baseUrl,
            int? turnaroundHours,
            Cielo24Priority priority,
            Cielo24FidelityLevel fidelity) :
            base(inputContentStoreFactory, outputContentStoreFactory, transcriptionClient, inputScratch, outputScratch, httpClient, sleepIntervals, pollingInterval)
        {
            this.BaseUrl = baseUrl;
            this.TurnaroundHours = turnaroundHours;
            this.Priority = priority;
            this.FidelityLevel = fidelity;
        }

        /// <summary>
        /// Fails the request with a credentials error and returns false when the username or the
        /// password is null or empty. A request in Requested or AwaitingProvider must already hold
        /// the job id in ProviderData, because GetJobInfo and DownloadTranscriptInternal send it as
        /// job_id. ChkExpect enforces this before the method returns true.
        /// </summary>
        protected override bool HasValidCredentials(TranscriptionRequestInfo request)
        {
            if (string.IsNullOrEmpty(request.ProviderUsername)
                || string.IsNullOrEmpty(request.ProviderPassword))
            {
                this.TranscriptionClient.SetRequestAsFailedAndUpdate(request,
                    $"Missing username and/or password for {request.TranscriptionProvider} request {request.PublicId}.",
                    TranscriptionErrorType.CredentialsError);
                return false;
            }

            if (request.Status == TranscriptionStatus.Requested
                || request.Status == TranscriptionStatus.AwaitingProvider)
            {
                // If the request is pending, should have job Id from having requested transcript
                ChkExpect.IsNotNullOrEmpty(request.ProviderData, "Provider data must be populated after transcription is requested.");
            }
            return true;
        }

        /// <summary>
        /// Credentials travel as the x-auth-user and x-auth-key headers, not in the query. Success
        /// needs a response that passes validation and a body with a non-empty token. A response
        /// that passes validation but carries no token still returns false.
        /// </summary>
        protected override bool Authenticate(TranscriptionRequestInfo request, CancellationToken token)
        {
            var loginRequest = HttpRequestBuilder.Get(BaseUrl, LoginAction)
                .WithQuery(VersionKey, VersionValue)
                .WithHeader("x-auth-user", request.ProviderUsername)
                .WithHeader("x-auth-key", request.ProviderPassword)
                .Build();

            HttpResponseMessage response = null;
            // Cleared before sending, so a failed login never leaves the previous session's token
            // in place.
            ApiToken = null;
            if (SendRequestWithValidation(loginRequest, request, token, out response))
            {
                var tokenObj = ParseContent<Cielo24ApiToken>(response);
                ApiToken = tokenObj?.ApiToken;
            }

            // In case of providers which return a different code for bad username / bad password
            return !string.IsNullOrEmpty(ApiToken);
        }

        protected override void Deauthenticate(TranscriptionRequestInfo request, CancellationToken token)
        {
            // Logout is skipped when no token was obtained. ApiToken is not cleared here; the next
            // Authenticate clears it.
            if (!String.IsNullOrEmpty(ApiToken))
            {
                var logoutRequest = HttpRequestBuilder.Get(BaseUrl, LogoutAction)
                    .WithQuery(VersionKey, VersionValue)
                    .WithQuery(ApiTokenParameter, ApiToken)
                    .Build();

                var logoutResponse = SendRequest(logoutRequest, token);
                // A failed logout is only logged and does not affect the request.
                if (!logoutResponse.IsSuccessStatusCode)
                {
                    ApplicationLogger.Log(EventDefinition.TranscriptionService_Cielo24_Logout_Warning);
                }
            }
        }

        /// <summary>
        /// Only 400 Bad Request fails the request, as an invalid-parameter error. For example,
        /// error type X with comment Y gives "Cielo24 returned status BadRequest: Received error
        /// code X with comment "Y".". If the body cannot be parsed, the fallback text is used. Any
        /// other status is only logged, and the request's status is left unchanged here.
        /// </summary>
        protected override void OnFailedWebRequest(HttpResponseMessage webResponse, TranscriptionRequestInfo request)
        {
            string message = String.Format("Cielo24 returned status {0}: ", webResponse.StatusCode);
            // Error description: http://docs.cielo24.com/v1/docs/api-documentation#errors
            if (webResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                var error = ParseContent<Cielo24ErrorInfo>(webResponse);

                string errorComment = error != null
                    ? "Received error code " + error.ErrorType + " with comment \"" + error.ErrorComment + "\"."
                    : "No error info was provided.";
                
                // Stamped before the failure is saved, so the same update stores it.
                request.LastProviderUpdateTime = DateTime.UtcNow;
                TranscriptionClient.SetRequestAsFailedAndUpdate(request,
                    message + errorComment,
                    TranscriptionErrorType.ProviderParameterInvalid);
            }
            else
            {
                ApplicationLogger.Log(EventDefinition.TranscriptionService_BadResponse, webResponse.StatusCode, request.PublicId, ProviderName);
            }
        }

        /// <summary>
        /// The steps must run in this order. The media has to be in local scratch before either
        /// file upload, and the job has to exist before its upload URL or media can be requested.
        /// Any return after the job is created still runs the finally block.
        /// </summary>
        protected override void RequestTranscriptInternal(TranscriptionRequestInfo request, ContentStoreArguments arguments, string mediaUrl, CancellationToken token)
        {
            // Video requests build the store key from the public id and the video file name, and
            // audio requests build it from the stream id. Only the last path segment names the
            // scratch copy.
            string filename = request.UseVideo
                ? FileLocations.GetTranscriptionVideoFilename(request.PublicId, request.TranscriptionVideoFileName)
                : FileLocations.GetTranscriptionAudioFilename(request.StreamId);
            string localMediaPath = InputScratch.GetFullPath(Path.GetFileName(filename));
            using (var inputStore = InputContentStoreFactory.GetWebContentStore(arguments))
            {
                var getObjectTask = inputStore.GetObjectAsync(filename, localMediaPath, token);
                // Blocks until the download finishes. A faulted download surfaces from WaitAll as
                // an AggregateException before any job is created.
                Task.WaitAll(getObjectTask);
            }

            // For example, with white labelling on, affiliation "A" and session "S" give the job
            // name "A-S"; otherwise the name is just "S".
            var jobName = request.ProviderIsWhiteLabel ? request.AffiliationName + "-" + request.SessionName : request.SessionName;
            var newJobRequest = HttpRequestBuilder.Get(BaseUrl, NewJobAction)
                .WithQuery(VersionKey, VersionValue)
                .WithQuery(ApiTokenParameter, ApiToken)
                .WithQuery(JobNameParameter, jobName)
                .WithQuery(ExternalIdParameter, request.PublicId.ToString())
                .Build();

            HttpResponseMessage newJobResponse = null;
            // These early returns sit outside the try: no job id exists yet, so there is nothing
            // for the finally block to delete.
            if (!SendRequestWithValidation(newJobRequest, request, token, out newJobResponse))
            {
                return;
            }

            string jobId = ParseContent<Cielo24CreateJob>(newJobResponse)?.JobId;

            // A validated response that holds no job id also ends the attempt here, and this
            // method does not change the request's status.
            if (string.IsNullOrEmpty(jobId))
            {
                return;
            }

            try
            {
                // First try to upload directly to their storage
                bool uploadComplete = false;

                // First route. The upload URL is requested with the plain SendRequest, which is
                // not given the request, unlike the validated calls. A non-success status just
                // drops through to the fallback routes below.
                HttpRequestMessage uploadUrlRequest = HttpRequestBuilder.Get(BaseUrl, GetUploadUrlAction)
                    .WithQuery(VersionKey, VersionValue)
                    .WithQuery(ApiTokenParameter, ApiToken)
                    .WithQuery(JobIdParameter, jobId)
                    .Build();
                HttpResponseMessage uploadUrlResponse = this.SendRequest(uploadUrlRequest, token);

                if (uploadUrlResponse.IsSuccessStatusCode)
                {
                    string url = ParseContent<Cielo24UploadUrlResponse>(uploadUrlResponse)?.UploadUrl;
                    if (!String.IsNullOrEmpty(url))
                    {
                        // The file is PUT to the returned URL as given, with no version or token
                        // query, under the settings' media upload timeout.
                        HttpRequestMessage uploadContentRequest = HttpRequestBuilder.Put(url)
                            .WithTimeout(SettingsProvider<Settings>.Default.MediaUploadTimeout)
                            .WithFileContent(localMediaPath)
                            .Build();
                        if (this.SendRequest(uploadContentRequest, token).IsSuccessStatusCode)
                        {
                            uploadComplete = true;
                        }
                    }
                    else 
                    {
                        // An empty URL in a successful reply is logged, and the fallback below
                        // still runs.
                        ApplicationLogger.LogSafe(EventDefinition.TranscriptionService_GetPresignedUrlError, request.PublicId, ProviderName, jobId, null);
                    }
                }

                // Second route: POST the local file to add_media through the API.
                if (!uploadComplete)
                {
                    // If direct upload to storage failed, try to upload through the Cielo24 service
                    var addMediaRequest = HttpRequestBuilder.Post(BaseUrl, AddMediaAction)
                        .WithQuery(VersionKey, VersionValue)
                        .WithQuery(ApiTokenParameter, ApiToken)
                        .WithQuery(JobIdParameter, jobId)
                        .WithTimeout(SettingsProvider<Settings>.Default.MediaUploadTimeout)
                        .WithFileContent(localMediaPath)
                        .Build();
                    HttpResponseMessage addMediaResponse = null;

                    // In hosted mode the POST uses the unvalidated overload, and a failure falls
                    // through to the media-URL route below. Outside hosted mode the validated send
                    // is the last upload attempt.
                    if (SettingsProvider<Talmevel.Cloud.Common.Settings>.Default.IsTalmevelHosted)
                    {
                        if (SendRequest(addMediaRequest, token, out addMediaResponse))
                        {
                            uploadComplete = true;
                        }
                    }
                    else if (SendRequestWithValidation(addMediaRequest, request, token, out addMediaResponse))
                    {
                        uploadComplete = true;
                    }
                }

                // Third route, hosted mode only. Instead of receiving the file, the provider is
                // given mediaUrl through a GET to add_media.
                if (SettingsProvider<Talmevel.Cloud.Common.Settings>.Default.IsTalmevelHosted && !uploadComplete)
                {
                    // As a last-ditch effort, fall back to the media URL
                    var addMediaRequest = HttpRequestBuilder.Get(BaseUrl, AddMediaAction)
                        .WithQuery(VersionKey, VersionValue)
                        .WithQuery(ApiTokenParameter, ApiToken)
                        .WithQuery(JobIdParameter, jobId)
                        .WithQuery(MediaUrlParameter, mediaUrl)
                        .WithTimeout(SettingsProvider<Settings>.Default.MediaUploadTimeout)
                        .Build();
                    HttpResponseMessage addMediaResponse = null;
                    uploadComplete = SendRequestWithValidation(addMediaRequest, request, token, out addMediaResponse);
                }

                // Returning here still runs the finally block, which deletes the job unless the
                // request's status is Requested.
                if (!uploadComplete)
                {
                   return;
                }

                try
                {
                    // Fidelity and priority are sent as their enum names. turnaround_hours is
                    // added only when TurnaroundHours has a value, and callback_url only when
                    // callbacks are enabled. The callback value is CallbackBaseUrl followed by the
                    // literal text "?jobId={job_id}"; for example, base B gives
                    // "B?jobId={job_id}".
                    var performTranscriptionRequest = HttpRequestBuilder.Get(BaseUrl, PerformTranscriptionAction)
                            .WithQuery(VersionKey, VersionValue)
                            .WithQuery(ApiTokenParameter, ApiToken)
                            .WithQuery(JobIdParameter, jobId)
                            .WithQuery(TranscriptionFidelityParameter, FidelityLevel.ToString())
                            .WithQuery(TranscriptionPriorityParameter, Priority.ToString())
                            .WithQueryIf(TranscriptionTurnaroundHoursParameter, TurnaroundHours.ToString(), TurnaroundHours != null)
                            .WithQueryIf(CallbackUrlParameter, request.CallbackBaseUrl + "?jobId={job_id}", request.ProviderCallbacksEnabled)
                            .Build();
                    HttpResponseMessage performTranscriptionResponse = null;

                    // Start the transcript job
                    if (SendRequestWithValidation(performTranscriptionRequest, request, token, out performTranscriptionResponse))
                    {
                        // Set these here to avoid getting aborted check
                        request.ProviderData = jobId;
                        // ProviderData is set before this call so the job id is saved in the same
                        // update. Once the status is Requested, the finally block keeps the job.
                        TranscriptionClient.SetRequestAsRequestedAndUpdate(request);
                    }
                }
                catch (Exception ex) when (!IsNetworkError(ex))
                {
                    // The filter lets network errors propagate, after the finally block has
                    // deleted the job. Any other exception fails the request unless an abort has
                    // been requested, and it is not rethrown.
                    if (request.Status != TranscriptionStatus.AbortRequested)
                    {
                        this.TranscriptionClient.SetRequestAsFailedAndUpdate(
                            request,
                            $"Cielo24 client encountered unexpected exception while requesting transcript: {ex}",
                            TranscriptionErrorType.ProviderParameterInvalid);
                    }
                }
            }
            finally
            {
                // If request errored, delete Job
                if (!string.IsNullOrEmpty(jobId) && (request.Status != TranscriptionStatus.Requested))
                {
                    // Clear the job ID first
                    if (request.ProviderData == jobId)
                    {
                        // Cleared only while it still holds this job's id, and saved before the
                        // delete call. Clearing it first means the request no longer points at the
                        // job even if the deletion fails.
                        request.ProviderData = null;
                        TranscriptionClient.UpdateTranscriptionRequest(request);
                    }

                    // Then try to delete the job
                    var deleteJobRequest = HttpRequestBuilder.Get(BaseUrl, DeleteJobAction)
                        .WithQuery(VersionKey, VersionValue)
                        .WithQuery(ApiTokenParameter, ApiToken)
                        .WithQuery(JobIdParameter, jobId)
                        .Build();

                    // Deletion is best effort: a non-success status is only logged, and the
                    // request keeps its status.
                    var deleteJobResponse = SendRequest(deleteJobRequest, token);
                    if (!deleteJobResponse.IsSuccessStatusCode)
                    {
                        ApplicationLogger.Log(EventDefinition.TranscriptionService_Cielo24_DeleteJob_Warning, jobId);
                    }
                }
            }
        }

        protected override Cielo24JobInfo GetJobInfo(TranscriptionRequestInfo request, CancellationToken token)
        {
            // Uses ProviderData as the job id. Returns null when the response fails validation;
            // otherwise returns the parsed body.
            var getJobInfoRequest = HttpRequestBuilder.Get(BaseUrl, GetJobInfoAction)
                .WithQuery(VersionKey, VersionValue)
                .WithQuery(ApiTokenParameter, ApiToken)
                .WithQuery(JobIdParameter, request.ProviderData)
                .Build();
            HttpResponseMessage getJobInfoResponse = null;

            if (!SendRequestWithValidation(getJobInfoRequest, request, token, out getJobInfoResponse))
            {
                return null;
            }

            return ParseContent<Cielo24JobInfo>(getJobInfoResponse);
        }

        /// <summary>
        /// Throws through ChkExpect if jobInfo is null. A JOB_DELETED task takes precedence over
        /// the job status. If that task is COMPLETE the request fails as deleted by the provider;
        /// otherwise the deletion state is only logged. Every path ends by saving the request, so
        /// the new LastProviderUpdateTime is stored even when the status is unchanged.
        /// </summary>
        protected override void UpdateRequestFromJobStatus(TranscriptionRequestInfo request, Cielo24JobInfo jobInfo)
        {
            ChkExpect.IsNotNull(jobInfo, nameof(jobInfo));
            // Each task is appended as ", <...>" to an empty seed, so the list text starts with ",
            // ". For example, one task gives "Tasks=[, <TaskType=...>]". When Tasks is null, the
            // ?. yields null and the text is "Tasks=[]".
            ApplicationLogger.LogSafe(EventDefinition.TranscriptionProviderClient_JobStatus, "JobStatus=" + jobInfo.JobStatus + " Tasks=[" + jobInfo.Tasks?.Aggregate("", (string s, Cielo24TaskInfo t) => s + ", " + FormatTaskInfo(t)) + "]");
            
            request.LastProviderUpdateTime = DateTime.UtcNow;
            //All the task statuses are the latest status and we have to run through every task to check for updates.
            Cielo24TaskInfo removalTask = jobInfo.Tasks?.Where(t => t.Type == Cielo24TaskType.JOB_DELETED).FirstOrDefault();
            if (removalTask != null)
            {
                if (removalTask.Status == Cielo24TaskStatus.COMPLETE)
                {
                    this.TranscriptionClient.SetRequestAsFailedAndUpdate(request, $"Request {request.PublicId} (Job Id {jobInfo.JobId}) was deleted.", TranscriptionErrorType.DeletedByProvider);
                }
                else
                {
                    ApplicationLogger.LogSafe(EventDefinition.Cielo24Provider_JobDeleteStatusNotComplete, jobInfo.JobId, request.PublicId, removalTask.TaskStatus);
                }
            }
            else
            {
                switch (jobInfo.JobStatus)
                {
                    // Jobs still in progress leave the status unchanged; only the update time is
                    // saved.
                    case Cielo24Client.JobAuthorizing:
                    case Cielo24Client.JobPending:
                    case Cielo24Client.JobInProcess:
                    case Cielo24Client.JobReviewing:
                        break;
                    case Cielo24Client.JobComplete:
                        // A Complete job status is not enough on its own. The
                        // perform-transcription task must also be COMPLETE before the request
                        // becomes Ready; otherwise the status stays as it is.
                        Cielo24TaskInfo performTask = jobInfo.Tasks.Where(t => t.Type == Cielo24TaskType.JOB_PERFORM_TRANSCRIPTION).FirstOrDefault();
                        if (performTask?.Status == Cielo24TaskStatus.COMPLETE)
                        {
                            this.TranscriptionClient.SetRequestAsReadyAndUpdate(request);
                        }
                        break;
                    // A media failure is final and fails the request as a provider media error.
                    case Cielo24Client.JobMediaFailure:
                        this.TranscriptionClient.SetRequestAsFailedAndUpdate(request, $"Job status is {jobInfo.JobStatus} for request {request.PublicId}", TranscriptionErrorType.ProviderMediaError);
                        break;
                    // An unrecognised status is logged with the job and request ids, and the
                    // request keeps its status.
                    default:
                        ApplicationLogger.LogSafe(EventDefinition.TranscriptionService_Cielo24_InvalidJobStatus, jobInfo.JobId, request.PublicId, jobInfo.JobStatus);
                        break;
                }
            }
            TranscriptionClient.UpdateTranscriptionRequest(request);
        }

        protected override void DownloadTranscriptInternal(TranscriptionRequestInfo request, String filename, CancellationToken token)
        {
            // Requests the caption for the job id in ProviderData in the DFXP format.
            var downloadRequest = HttpRequestBuilder.Get(BaseUrl, GetCaptionAction)
                .WithQuery(VersionKey, VersionValue)
                .WithQuery(ApiTokenParameter, ApiToken)
                .WithQuery(JobIdParameter, request.ProviderData)
                .WithQuery(CaptionFormatParameter, CaptionFormatValue)
                .Build();
            HttpResponseMessage downloadResponse = null;

            // The file is written only when the response passes validation; otherwise nothing is
            // written to filename.
            if (SendRequestWithValidation(downloadRequest, request, token, out downloadResponse))
            {
                WriteContentToFile(downloadResponse, filename);
            }
        }

        internal static string FormatTaskInfo(Cielo24TaskInfo task)
        {
            return "<TaskType=" + task.TaskType + " TaskStatus=" + task.TaskStatus + " TaskInfo=" + task.TaskInfo + ">";
        }
    }
}
