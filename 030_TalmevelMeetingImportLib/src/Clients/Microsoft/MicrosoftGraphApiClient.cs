/*
 * Sends Microsoft Graph requests about the signed-in user, teams, channels and drives. Each method
 * builds a request path and hands it, with one shared event definition, to the base class's
 * GetContentWithLoggingAsync or PostContentWithLoggingAsync, and returns that method's status
 * paired with the typed body. Several methods also accept a paging or delta link from an earlier
 * response. When that link is present, its path and query replace the built path, so callers can
 * walk pages or resume change tracking. The class overrides base hooks: it logs bad-request and
 * forbidden responses and maps them to statuses, and it sends response times as metrics through a
 * telemetry client that all instances share.
 */
using Talmevel.Log.Application;
using Logger = Talmevel.Log.Application.ApplicationLogger;
using Talmevel.MeetingImport.Lib.Clients;
using Talmevel.MeetingImport.Lib.Configuration;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi;
using Talmevel.MeetingImport.Lib.Utils;
using Talmevel.Telemetry;
using System.Net.Http;
using System.Threading.Tasks;
using System;

namespace Talmevel.MeetingImport.Lib.Clients.Microsoft
{
    public class MicrosoftGraphApiClient : HttpRestApiClient
    {
        private static readonly string ClientName = "MicrosoftGraphApiClient";
        /// <summary>
        /// A static readonly field, so the settings value is read once when the type is first used
        /// and later settings changes do not reach it.
        /// </summary>
        private static readonly string ApiDomain = MeetingImportSettings.Default.MicrosoftGraphApiUrl;

        /// <summary>
        /// Shared by every instance. It stays null if creation failed, and response-time metrics
        /// are then skipped.
        /// </summary>
        private static ITelemetryClient telemetryClient;

        /// <summary>
        /// One event definition serves every request, including the POST, so failures logged from
        /// any method share a single event.
        /// </summary>
        private static EventDefinition<string> getEventDefinition = EventDefinition.MeetingImportLib_MicrosoftGraphApiClient_Get_Exception;

        public MicrosoftGraphApiClient(
            IHttpClientFactory httpClientFactory,
            IOAuthClient oAuthClient)
            : base(httpClientFactory, oAuthClient, ClientName, ApiDomain)
        {
            // Runs on each construction but only creates the client while the shared field is
            // null, so a failed attempt is tried again by the next instance.
            InitializeTelemetry();
        }

        private static void InitializeTelemetry()
        {
            try
            {
                if (telemetryClient == null)
                {
                    telemetryClient = BaseTelemetryClient.GetDefaultTelemetryClient();
                }
            }
            catch (Exception ex)
            {
                // The failure is logged, not thrown, so a telemetry problem never stops
                // construction.
                Logger.LogSafe(EventDefinition.MeetingImportLib_MicrosoftGraphApiClient_InitializeTelemetry_Exception, ex);
            }
        }

        /// <summary>
        /// Override of the base timing hook. It turns the request path, method and elapsed time
        /// into one metric.
        /// </summary>
        protected override void FireResponseTimeTelemetry(
            string requestPath,
            HttpMethod httpMethod,
            long responseTime)
        {
            try
            {
                // Record the response time in the telemetryClient instance.
                if (telemetryClient != null)
                {
                    // The name is derived from the path and method under a MicrosoftGraphApi
                    // prefix. The metric is a rolling counter with Teams dimensions and no moving
                    // average or pod name.
                    var telemetryMetric = new Talmevel.Telemetry.Metric(
                        name: ZoomTelemetryHelper.GetMetricNameFromApiRequestPath(requestPath, httpMethod, "MicrosoftGraphApi"),
                        value: responseTime,
                        useRollingCounter: true,
                        useMovingAverage: false,
                        includePodName: false,
                        dimensions: TeamsTelemetryHelper.GetTelemetryDimensions());

                    telemetryClient.LogMetric(telemetryMetric);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so this hook never throws to its caller.
                Logger.LogSafe(EventDefinition.MeetingImportLib_MicrosoftGraphApiClient_FireResponseTimeTelemetry_Exception, ex);
            }
        }

        protected override HttpApiResponseStatus HandleBadRequestResponse(
            string requestPath,
            string content)
        {
            // The response body is logged with the path so the reason for the rejection is kept.
            Logger.LogSafe(EventDefinition.MeetingImportLib_MicrosoftGraphApiClient_BadRequest, requestPath, content);

            return HttpApiResponseStatus.BadRequest;
        }

        protected override HttpApiResponseStatus HandleForbiddenResponse(
            string requestPath,
            string content)
        {
            // Same pattern as the bad-request handler, keeping the body that explains the denied
            // permission.
            Logger.LogSafe(EventDefinition.MeetingImportLib_MicrosoftGraphApiClient_Forbidden, requestPath, content);

            return HttpApiResponseStatus.Forbidden;
        }

        public async Task<(HttpApiResponseStatus, MyProfileResponse)> GetMyProfileAsync()
        {
            // Profile of the user the access token belongs to.
            return await GetContentWithLoggingAsync<MyProfileResponse>("/v1.0/me", getEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, JoinedTeamsResponse)> GetMyJoinedTeamsAsync()
        {
            // Teams that the same user is a member of.
            return await GetContentWithLoggingAsync<JoinedTeamsResponse>("/v1.0/me/joinedTeams", getEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, DriveDeltaResponse)> GetDriveDeltaAsync(string entityIdentifier, string deltaUrlString, bool getLatest)
        {
            // The default path starts change tracking from scratch at the entity's drive root.
            string requestPath = $"/v1.0/{entityIdentifier}/drive/root/delta";

            // A saved link takes priority over getLatest. new Uri needs an absolute link and
            // throws UriFormatException otherwise. Only the path and query are kept, so a link
            // ending /v1.0/drives/d1/root/delta?token=t1 becomes exactly that string.
            if (!String.IsNullOrEmpty(deltaUrlString))
            {
                var deltaUrl = new Uri(deltaUrlString);
                requestPath = deltaUrl.PathAndQuery;
            }
            else if (getLatest)
            {
                // With no saved link, token=latest asks Graph only for a current delta token
                // without listing existing items, so tracking begins from now.
                requestPath = $"/v1.0/{entityIdentifier}/drive/root/delta?token=latest";
            }

            return await GetContentWithLoggingAsync<DriveDeltaResponse>(requestPath, getEventDefinition).ConfigureAwait(false);
        }

        /// <summary>
        /// Same link-or-latest choice as GetDriveDeltaAsync, but the drive is addressed directly by
        /// its ID rather than through an entity path.
        /// </summary>
        public async Task<(HttpApiResponseStatus, DriveDeltaResponse)> GetPrivateChannelDriveDeltaAsync(
            string driveId,
            string deltaUrlString,
            bool getLatest)
        {
            string requestPath = $"/v1.0/drives/{driveId}/root/delta";

            if (!String.IsNullOrEmpty(deltaUrlString))
            {
                var deltaUrl = new Uri(deltaUrlString);
                requestPath = deltaUrl.PathAndQuery;
            }
            else if (getLatest)
            {
                requestPath = $"/v1.0/drives/{driveId}/root/delta?token=latest";
            }

            return await GetContentWithLoggingAsync<DriveDeltaResponse>(requestPath, getEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, DriveItemsResponse)> GetEntityRecordingFilesAsync(string entityIdentifier)
        {
            // Lists the children of the drive's special recordings folder, first page only, since
            // no next link is accepted.
            string requestPath = $"/v1.0/{entityIdentifier}/drive/special/recordings/children";
            return await GetContentWithLoggingAsync<DriveItemsResponse>(requestPath, getEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, DriveItemsResponse)> GetDriveRecordingFilesAsync(string driveId)
        {
            string requestPath = $"/v1.0/drives/{driveId}/special/recordings/children";
            return await GetContentWithLoggingAsync<DriveItemsResponse>(requestPath, getEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, DriveItemsResponse)> GetEntityDriveRootChildrenAsync(string entityIdentifier, string nextLinkUrlString)
        {
            // A null or empty next link fetches the first page. A non-empty one replaces the whole
            // path with that link's path and query.
            string requestPath = $"/v1.0/{entityIdentifier}/drive/root/children";

            if (!String.IsNullOrEmpty(nextLinkUrlString))
            {
                var nextLinkUrl = new Uri(nextLinkUrlString);
                requestPath = nextLinkUrl.PathAndQuery;
            }

            return await GetContentWithLoggingAsync<DriveItemsResponse>(requestPath, getEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, DriveItemsResponse)> GetDriveItemChildrenAsync(
            string driveId,
            string itemId,
            string nextLinkUrlString)
        {
            // Same paging rule as GetEntityDriveRootChildrenAsync, for one item's children within
            // a drive.
            string requestPath = $"/v1.0/drives/{driveId}/items/{itemId}/children";

            if (!String.IsNullOrEmpty(nextLinkUrlString))
            {
                var nextLinkUrl = new Uri(nextLinkUrlString);
                requestPath = nextLinkUrl.PathAndQuery;
            }

            return await GetContentWithLoggingAsync<DriveItemsResponse>(requestPath, getEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, TeamsChannelsListResponse)> GetPrivateChannelsForGroupAsync(Guid groupId, string nextLinkUrlString)
        {
            // The OData filter keeps only private channels. The Guid is inserted in its default
            // hyphenated form.
            string requestPath = $"/v1.0/teams/{groupId}/channels?$filter=membershipType eq \'private\'";

            if (!String.IsNullOrEmpty(nextLinkUrlString))
            {
                var nextLinkUrl = new Uri(nextLinkUrlString);
                // On later pages the link's own query replaces the built one, filter included.
                requestPath = nextLinkUrl.PathAndQuery;
            }

            return await GetContentWithLoggingAsync<TeamsChannelsListResponse>(requestPath, getEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, DriveItem)> GetDriveItemAsync(string driveId, string itemId)
        {
            string requestPath = $"/v1.0/drives/{driveId}/items/{itemId}";
            return await GetContentWithLoggingAsync<DriveItem>(requestPath, getEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, string)> SendSessionReadyToViewNotificationAsync(
            Guid teamsUserId,
            SendActivityNotificationRequest requestBody)
        {
            // Posts the body to the user's activity-notification endpoint. The response content
            // comes back typed as a string.
            return await PostContentWithLoggingAsync<string, SendActivityNotificationRequest>(
                requestBody,
                $"/v1.0/users/{teamsUserId}/teamWork/SendActivityNotification",
                getEventDefinition)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Get the drive item of the channel's filesFolder associated to the channel.
        /// </summary>
        /// <param name="groupId">The Microsoft ID of the team where the channel is located.</param>
        /// <param name="channelId">The Microsoft ID of the channel to get the files folder for.</param>
        public async Task<(HttpApiResponseStatus, DriveItem)> GetChannelFilesFolderAsync(
            string groupId,
            string channelId)
        {
            // Unlike GetPrivateChannelsForGroupAsync, the group ID is a string here and is
            // inserted exactly as given.
            string requestPath = $"/v1.0/teams/{groupId}/channels/{channelId}/filesFolder";
            return await GetContentWithLoggingAsync<DriveItem>(requestPath, getEventDefinition).ConfigureAwait(false);
        }
    }
}
