/*
 * Declares the log events of the meeting import library: OAuth token requests and refreshes, the
 * HTTP clients of the meeting services, recording lookups, diagnostic log folders and telemetry.
 * Each field pairs an id with a message template and a severity; the ids run from 30001 to 30061
 * in declaration order without gaps. The type arguments fill the template's numbered placeholders
 * in order. Several clients share one layout of events: a telemetry setup failure, a response time
 * failure, Bad Request, Forbidden and a general exception. The System import supplies Guid and
 * DateTime.
 */
using System;

namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the meeting import library (030) and its telemetry.
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// {0} takes the error the token endpoint returned and {1} the response text. 30002, with
        /// no arguments, covers a request that threw instead of answering.
        /// </summary>
        public static readonly EventDefinition<string, string> MeetingIntegrationOAuthClient_RequestInitialAccessTokenAsync_ErrorResponseReceived =
            new EventDefinition<string, string>(30001, "The OAuth token endpoint refused the initial token request: {0}. Response: {1}", Severity.Error);

        public static readonly EventDefinition MeetingIntegrationOAuthClient_RequestInitialAccessTokenAsync_Exception =
            new EventDefinition(30002, "Requesting the initial OAuth token failed.", Severity.Error);

        /// <summary>
        /// The int in {1} is the attempt number, so each miss for {0} logs as its own warning, with
        /// its count.
        /// </summary>
        public static readonly EventDefinition<string, int> MeetingIntegrationOAuthClient_GetAccessToken_FailedAttempt =
            new EventDefinition<string, int>(30003, "No OAuth access token for {0} on attempt {1}.", Severity.Warning);

        /// <summary>
        /// Events 30004 to 30010 trace the refresh lock, each with one string in {0}: lock taken
        /// (Debug), already refreshed (Info), refreshing (Info), empty token (Error), lock held
        /// elsewhere (Info), lock request failed (Error) and refresh failed (Error).
        /// </summary>
        public static readonly EventDefinition<string> MeetingIntegrationOAuthClient_OAuthTokenLock_Acquired =
            new EventDefinition<string>(30004, "Took the OAuth token refresh lock for {0}.", Severity.Debug);

        public static readonly EventDefinition<string> MeetingIntegrationOAuthClient_OAuthTokenLock_AlreadyUpdated =
            new EventDefinition<string>(30005, "The OAuth token for {0} was already refreshed by another holder of the lock.", Severity.Info);

        public static readonly EventDefinition<string> MeetingIntegrationOAuthClient_OAuthTokenLock_Refreshing =
            new EventDefinition<string>(30006, "Refreshing the OAuth token for {0}.", Severity.Info);

        public static readonly EventDefinition<string> MeetingIntegrationOAuthClient_ReceivedEmptyOAuthToken =
            new EventDefinition<string>(30007, "The OAuth token refresh for {0} gave no valid token.", Severity.Error);

        /// <summary>
        /// This is an Info event, the same level as 30005 and 30006. Failing to request the lock at
        /// all is 30009, at Error.
        /// </summary>
        public static readonly EventDefinition<string> MeetingIntegrationOAuthClient_OAuthTokenLock_InUse =
            new EventDefinition<string>(30008, "The OAuth token refresh lock for {0} is held by another process.", Severity.Info);

        public static readonly EventDefinition<string> MeetingIntegrationOAuthClient_OAuthTokenTryGetLock_Error =
            new EventDefinition<string>(30009, "Could not request the OAuth token refresh lock for {0}.", Severity.Error);

        public static readonly EventDefinition<string> MeetingIntegrationOAuthClient_OAuthTokenRefreshFailed =
            new EventDefinition<string>(30010, "The OAuth token for {0} could not be refreshed.", Severity.Error);

        /// <summary>
        /// {1} is the elapsed time as a long in milliseconds and {2} the status as text, after the
        /// subject in {0}.
        /// </summary>
        public static readonly EventDefinition<string, long, string> MeetingIntegrationOAuthClient_RefreshingOAuthToken_Timing =
            new EventDefinition<string, long, string>(30011, "OAuth token refresh for {0} took {1} ms (status {2}).", Severity.Debug);

        /// <summary>
        /// Three strings: the subject in {0}, the HTTP status in {1} and the endpoint's error text
        /// in {2}.
        /// </summary>
        public static readonly EventDefinition<string, string, string> MeetingIntegrationOAuthClient_RefreshingOAuthToken_Error =
            new EventDefinition<string, string, string>(30012, "The OAuth token endpoint refused the refresh for {0} (status {1}): {2}", Severity.Error);

        public static readonly EventDefinition<string> MeetingIntegrationOAuthClient_RefreshingOAuthToken_Exception =
            new EventDefinition<string>(30013, "Refreshing the OAuth token for {0} failed.", Severity.Error);

        /// <summary>
        /// The message records that a refresh token which fails encryption is not kept.
        /// </summary>
        public static readonly EventDefinition<string> MeetingIntegrationOAuthClient_EncryptRefreshToken_Failed =
            new EventDefinition<string>(30014, "Could not encrypt the refresh token for {0}; the token is not kept.", Severity.Error);

        public static readonly EventDefinition<string> MeetingImportLib_ExternalOAuthClient_GetAccessToken_Failed =
            new EventDefinition<string>(30015, "The connection token request {0} did not succeed.", Severity.Warning);

        public static readonly EventDefinition<string> MeetingImportLib_ExternalOAuthClient_GetAccessToken_Exception =
            new EventDefinition<string>(30016, "The connection token request {0} failed.", Severity.Error);

        /// <summary>
        /// {0} names the call and {1} the detail. The double in {2} is the wait in seconds, so a
        /// fractional wait keeps its decimals.
        /// </summary>
        public static readonly EventDefinition<string, string, double> ZoomLib_HttpOAuthApiClient_HttpApiHitRateLimit =
            new EventDefinition<string, string, double>(30017, "Rate limit hit on {0}: {1}. Retry after {2} s.", Severity.Warning);

        /// <summary>
        /// The answered status fills {0}, the request {1} and the response text {2}.
        /// </summary>
        public static readonly EventDefinition<string, string, string> ZoomLib_HttpOAuthApiClient_HttpApiReturnedError =
            new EventDefinition<string, string, string>(30018, "The API answered {0} to {1}: {2}", Severity.Warning);

        public static readonly EventDefinition<string> ZoomLib_HttpOAuthApiClient_OAuthTokenMissing =
            new EventDefinition<string>(30019, "No OAuth token to call {0}.", Severity.Error);

        /// <summary>
        /// Telemetry failures for each client take no arguments and are warnings: 30020/30021,
        /// 30025/30026, 30035/30036, 30050/30051 and 30056/30057. The same clients log their
        /// request exceptions (30024, 30029, 30038, 30053, 30058) as errors.
        /// </summary>
        public static readonly EventDefinition MeetingImportLib_MicrosoftGraphApiClient_InitializeTelemetry_Exception =
            new EventDefinition(30020, "Could not set up telemetry for the Microsoft Graph client.", Severity.Warning);

        public static readonly EventDefinition MeetingImportLib_MicrosoftGraphApiClient_FireResponseTimeTelemetry_Exception =
            new EventDefinition(30021, "Could not record a Microsoft Graph response time.", Severity.Warning);

        /// <summary>
        /// Bad Request and Forbidden are warnings with the request in {0} and the response text in
        /// {1}. The same pair recurs for the Webex REST, Webex XML and Zoom API clients.
        /// </summary>
        public static readonly EventDefinition<string, string> MeetingImportLib_MicrosoftGraphApiClient_BadRequest =
            new EventDefinition<string, string>(30022, "Microsoft Graph answered Bad Request to {0}: {1}", Severity.Warning);

        public static readonly EventDefinition<string, string> MeetingImportLib_MicrosoftGraphApiClient_Forbidden =
            new EventDefinition<string, string>(30023, "Microsoft Graph answered Forbidden to {0}: {1}", Severity.Warning);

        public static readonly EventDefinition<string> MeetingImportLib_MicrosoftGraphApiClient_Get_Exception =
            new EventDefinition<string>(30024, "Microsoft Graph request {0} failed.", Severity.Error);

        public static readonly EventDefinition MeetingImportLib_WebexRestApiClient_InitializeTelemetry_Exception =
            new EventDefinition(30025, "Could not set up telemetry for the Webex REST client.", Severity.Warning);

        public static readonly EventDefinition MeetingImportLib_WebexRestApiClient_FireResponseTimeTelemetry_Exception =
            new EventDefinition(30026, "Could not record a Webex REST response time.", Severity.Warning);

        public static readonly EventDefinition<string, string> MeetingImportLib_WebexRestApiClient_BadRequest =
            new EventDefinition<string, string>(30027, "The Webex REST API answered Bad Request to {0}: {1}", Severity.Warning);

        public static readonly EventDefinition<string, string> MeetingImportLib_WebexRestApiClient_Forbidden =
            new EventDefinition<string, string>(30028, "The Webex REST API answered Forbidden to {0}: {1}", Severity.Warning);

        public static readonly EventDefinition<string> MeetingImportLib_WebexRestApiClient_Get_Exception =
            new EventDefinition<string>(30029, "Webex REST request {0} failed.", Severity.Error);

        /// <summary>
        /// The raw time text is quoted in {0}, so empty or padded values stay visible, and {1} is
        /// the time zone it was read in.
        /// </summary>
        public static readonly EventDefinition<string, string> MeetingImportLib_WebexRecording_ParseTime_Failure =
            new EventDefinition<string, string>(30030, "Could not read the Webex time '{0}' in time zone {1}.", Severity.Warning);

        public static readonly EventDefinition<string> WebexRecordingManager_GetWebexRecordingInfoAsync_Failure_LstRecording =
            new EventDefinition<string>(30031, "Could not list the Webex recording {0}.", Severity.Warning);

        /// <summary>
        /// The int in {0} is the number of recordings found for {1}, reported against an
        /// expectation of exactly one.
        /// </summary>
        public static readonly EventDefinition<int, string> WebexRecordingManager_GetWebexRecordingInfoAsync_Unexpected_Count =
            new EventDefinition<int, string>(30032, "Found {0} Webex recordings for {1}; expected one.", Severity.Warning);

        public static readonly EventDefinition<string> WebexRecordingManager_GetWebexRecordingInfoAsync_NoDownloadUrl =
            new EventDefinition<string>(30033, "The Webex recording {0} has no download URL.", Severity.Warning);

        /// <summary>
        /// The id is quoted in {0} so surrounding spaces show in the log.
        /// </summary>
        public static readonly EventDefinition<string> MeetingImportLib_ZoomRecordingIdentifier_TryParse_Exception =
            new EventDefinition<string>(30034, "Could not parse the Zoom recording id '{0}'.", Severity.Warning);

        public static readonly EventDefinition ZoomLib_ZoomApiClient_InitializeTelemetry_Exception =
            new EventDefinition(30035, "Could not set up telemetry for the Zoom download client.", Severity.Warning);

        public static readonly EventDefinition ZoomLib_ZoomApiClient_FireResponseTimeTelemetry_Exception =
            new EventDefinition(30036, "Could not record a Zoom API response time.", Severity.Warning);

        public static readonly EventDefinition<string, string> ZoomLib_ZoomApiClient_GetFileDownloadStreamAsync_Error =
            new EventDefinition<string, string>(30037, "Downloading {0} from Zoom failed with {1}.", Severity.Warning);

        public static readonly EventDefinition<string> ZoomLib_ZoomApiClient_GetFileDownloadStreamAsync_Exception =
            new EventDefinition<string>(30038, "Downloading {0} from Zoom failed.", Severity.Error);

        public static readonly EventDefinition<string, string> ZoomLib_ZoomApiClient_GetFirstBytesAsync_Error =
            new EventDefinition<string, string>(30039, "Reading the start of a Zoom file failed with {0}: {1}", Severity.Warning);

        /// <summary>
        /// Events 30040 to 30043 share one shape: status {0}, request {1} and response text {2}.
        /// They differ only in the reason the text names. 30044 drops the status because Forbidden
        /// is written into the text.
        /// </summary>
        public static readonly EventDefinition<string, string, string> ZoomLib_ZoomApiClient_ZoomApi_NoPermission =
            new EventDefinition<string, string, string>(30040, "Zoom answered {0} (no permission) to {1}: {2}", Severity.Warning);

        public static readonly EventDefinition<string, string, string> ZoomLib_ZoomApiClient_ZoomApi_LackingCorrectScope =
            new EventDefinition<string, string, string>(30041, "Zoom answered {0} (token lacks a scope) to {1}: {2}", Severity.Warning);

        public static readonly EventDefinition<string, string, string> ZoomLib_ZoomApiClient_ZoomApi_PaidAccountsOnly =
            new EventDefinition<string, string, string>(30042, "Zoom answered {0} (paid accounts only) to {1}: {2}", Severity.Warning);

        public static readonly EventDefinition<string, string, string> ZoomLib_ZoomApiClient_ZoomApi_BadRequest =
            new EventDefinition<string, string, string>(30043, "Zoom answered {0} to {1}: {2}", Severity.Warning);

        public static readonly EventDefinition<string, string> ZoomLib_ZoomApiClient_ZoomApi_Forbidden =
            new EventDefinition<string, string>(30044, "Zoom answered Forbidden to {0}: {1}", Severity.Warning);

        /// <summary>
        /// The Guid in {0} is the id of a stream that a cut referred to but that was not found.
        /// </summary>
        public static readonly EventDefinition<Guid> ZoomLib_ZoomRecordingStream_CompleteCutsOnStreams_FailedToFindStreamError =
            new EventDefinition<Guid>(30045, "No recording stream {0} for a cut.", Severity.Warning);

        /// <summary>
        /// The DateTime in {0} is the time of a pause that no recording file covers.
        /// </summary>
        public static readonly EventDefinition<DateTime> ZoomSessionUploadWorker_GetPausesForMeeting_UnableToFindRecording =
            new EventDefinition<DateTime>(30046, "No recording file holds the pause at {0}.", Severity.Warning);

        /// <summary>
        /// {0} is the folder name and {1} where it was found; the text records the folder as
        /// skipped because its name is not a Zoom recording id.
        /// </summary>
        public static readonly EventDefinition<string, string> ZoomDiagnosticLogClient_GetRecordingsWithLogsForMeetingId_Error =
            new EventDefinition<string, string>(30047, "Skipped the diagnostic log folder {0} in {1}: not a Zoom recording id.", Severity.Warning);

        public static readonly EventDefinition<string> ZoomDiagnosticLogClient_TryDecodeZoomLogFolderName_Exception =
            new EventDefinition<string>(30048, "Could not decode the diagnostic log folder name {0}.", Severity.Warning);

        /// <summary>
        /// A general metric record at Debug: name {0}, value {1} as a double, and a third string
        /// shown in brackets.
        /// </summary>
        public static readonly EventDefinition<string, double, string> Telemetry_Metric =
            new EventDefinition<string, double, string>(30049, "Metric {0} = {1} [{2}]", Severity.Debug);

        public static readonly EventDefinition MeetingImportLib_WebexXmlApiClient_InitializeTelemetry_Exception =
            new EventDefinition(30050, "Could not set up telemetry for the Webex XML client.", Severity.Warning);

        public static readonly EventDefinition MeetingImportLib_WebexXmlApiClient_FireResponseTimeTelemetry_Exception =
            new EventDefinition(30051, "Could not record a Webex XML response time.", Severity.Warning);

        /// <summary>
        /// The exception travels as a string in {2}, apart from the failure text in {1}. The
        /// Error-level 30053 takes only the call name.
        /// </summary>
        public static readonly EventDefinition<string, string, string> MeetingImportLib_WebexXmlApiClient_Failure =
            new EventDefinition<string, string, string>(30052, "The Webex XML call {0} failed: {1} (exception {2}).", Severity.Warning);

        public static readonly EventDefinition<string> MeetingImportLib_WebexXmlApiClient_Exception =
            new EventDefinition<string>(30053, "The Webex XML call {0} failed.", Severity.Error);

        public static readonly EventDefinition<string, string> MeetingImportLib_WebexXmlApiClient_BadRequest =
            new EventDefinition<string, string>(30054, "The Webex XML service answered Bad Request to {0}: {1}", Severity.Warning);

        public static readonly EventDefinition<string, string> MeetingImportLib_WebexXmlApiClient_Forbidden =
            new EventDefinition<string, string>(30055, "The Webex XML service answered Forbidden to {0}: {1}", Severity.Warning);

        public static readonly EventDefinition MeetingImportLib_ZoomSessionApiManager_InitializeTelemetry_Exception =
            new EventDefinition(30056, "Could not set up telemetry for the Zoom API client.", Severity.Warning);

        public static readonly EventDefinition MeetingImportLib_ZoomSessionApiManager_FireResponseTimeTelemetry_Exception =
            new EventDefinition(30057, "Could not record a Zoom API response time.", Severity.Warning);

        public static readonly EventDefinition<string> MeetingImportLib_ZoomSessionApiManager_Get_Exception =
            new EventDefinition<string>(30058, "Zoom API request {0} failed.", Severity.Error);

        public static readonly EventDefinition<string, string> MeetingImportLib_ZoomSessionApiManager_BadRequest =
            new EventDefinition<string, string>(30059, "The Zoom API answered Bad Request to {0}: {1}", Severity.Warning);

        public static readonly EventDefinition<string, string> MeetingImportLib_ZoomSessionApiManager_Forbidden =
            new EventDefinition<string, string>(30060, "The Zoom API answered Forbidden to {0}: {1}", Severity.Warning);

        /// <summary>
        /// This is a Warning: the recording named in {0} is refused because it is held on premises.
        /// </summary>
        public static readonly EventDefinition<string> MeetingImportLib_ZoomSessionApiManager_OnPremRecordingRejected =
            new EventDefinition<string>(30061, "The Zoom recording {0} is held on premises, which this integration does not allow.", Severity.Warning);
    }
}
