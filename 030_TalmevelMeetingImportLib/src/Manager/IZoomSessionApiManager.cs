/*
 * Contract for the Zoom calls the import uses: finding recordings and session details, reading
 * host settings, account and user data, deleting recordings or their files, and fetching download
 * streams. Most calls return an HttpApiResponseStatus alongside the result, so callers check the
 * status before using the value.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Talmevel.Data.Public.Models.ZoomApi;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.MeetingImport.Lib.Models.Api.Zoom;
using Talmevel.Server.Services;

namespace Talmevel.MeetingImport.Lib.Manager
{
    public interface IZoomSessionApiManager
    {
        Task<(HttpApiResponseStatus, ZoomSessionInfo)> GetZoomSessionInfoByRecordingIdAsync(
            string recordingId,
            string downloadToken,
            string hostEmailOverride,
            ZoomImportStreamExperienceLevel zoomImportStreamExperienceLevel,
            bool returnParticipants,
            bool preferClosedCaptionTranscripts);

        Task<UserSettings> GetHostUserSettingsAsync(string recordingId);

        Task<string> GetAccountIdAsync();

        Task<(HttpApiResponseStatus, UserInfo)> GetUserInfoAsync(string userId);

        Task<(HttpApiResponseStatus, List<MetricsMeetingInfo>)> GetAllRecordingsForDatesAsync(
            DateTime from,
            DateTime to,
            bool mergeMultipleRecordings);

        /// <summary>
        /// deleteImmediately defaults to false here but must be passed explicitly to
        /// DeleteRecordingFilesAsync.
        /// </summary>
        Task<HttpApiResponseStatus> DeleteRecordingAsync(string recordingId, bool deleteImmediately = false);

        Task<HttpApiResponseStatus> DeleteRecordingFilesAsync(string recordingUuid, bool deleteImmediately);

        Task<(HttpApiResponseStatus, SessionRecording)> GetRecordingInformationAsync(
            string recordingUuid,
            string downloadToken);

        /// <summary>
        /// Returns the raw response message for the URL and token along with its status.
        /// </summary>
        Task<(HttpApiResponseStatus, HttpResponseMessage)> GetFileDownloadStreamAsync(string url, string accessToken);

        string CreateDescription(ZoomSessionInfo zoomSessionInfo);

        Task AddAccessTokenToDownloadUrls(List<SessionRecordingFile> recordingFiles, string downloadToken);

        /// <summary>
        /// Same inputs and result shape as GetAllRecordingsForDatesAsync.
        /// </summary>
        Task<(HttpApiResponseStatus, List<MetricsMeetingInfo>)> TryGetAllRecordingsByAccountApiAsync(
            DateTime from,
            DateTime to,
            bool mergeMultipleRecordings);

        Task<(HttpApiResponseStatus, UserPermissions)> GetUserPermissionsAsync(string userUUID);
    }
}
