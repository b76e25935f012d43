namespace Talmevel.Data.Public.Repositories
{
    using System;
    using Talmevel.Data.Public.Filters;
    using Talmevel.Data.Public.Models;
    using Talmevel.Data.Public.Models.RemoteRecorderAPI;
    using Talmevel.Data.Public.Models.Sort;
    using Talmevel.Data.Public.Models.WebRtc;

    /// <summary> Represents remote recoder entity CRUD operations </summary>
    public interface IRemoteRecorderRepository : IRepository<Guid, RemoteRecorder>, IRepositoryQuery<RemoteRecorder, PagingParameters, RemoteRecorderFilter>
    {
        /// <summary> Heartbeat </summary>
        /// <param name="id"> id of the remote recorder to heartbeat </param>
        /// <param name="context"> request context </param>
        /// <returns> updated id of the remote recorder</returns>
        RepositoryItemResult<Guid> UpdateLastAccessed(Guid id, RepositoryRequestContext context);

        /// <summary> Register a remote recorder </summary>
        /// <param name="registrationRequest"> registration request object </param>
        /// <param name="authorizationTokenHash"> security token hash to identify this remote recorder </param>
        /// <param name="context"> request context </param>
        /// <returns> registration response object </returns>
        RepositoryItemResult<RemoteRecorderRegistrationResponse> RegisterRemoteRecorder(RemoteRecorderRegistrationRequest registrationRequest, string authorizationTokenHash, RepositoryRequestContext context);

        /// <summary> Add active connection to a site. (if the recorder does not exist, register will be called instead before making the connection)</summary>
        /// <param name="remoteRecorderPublicId"> id of the remote recorder that we are adding a connection to </param>
        /// <param name="recorderVersion"> version of the remote recorder </param>
        /// <param name="recorderBuild"> build number of the remote recorder </param>
        /// <param name="connectionString"> iis address of the recorder (needed for single sign on) </param>
        /// <param name="context"> request context </param>
        /// <returns> writes out the information in the RepositoryItemResult.Message field if anything fails </returns>
        RepositoryResult ConnectRemoteRecorder(Guid remoteRecorderPublicId, string recorderVersion, string recorderBuild, string connectionString, RepositoryRequestContext context);

        /// <summary>
        /// Perform a query to search for logs, tasks and importantly recorders.
        /// </summary>
        /// <param name="pageNumber"> page number to go off of. </param>
        /// <param name="sortField"> field to sort the search by. </param>
        /// <param name="sortOrder"> sort order to use for the search. </param>
        /// <param name="searchQuery"> anded search query seperated by spaces. quotes exluded. </param>
        /// <param name="context"> request context </param>
        /// <returns> standard remote recorder query result. The security token data will be excluded in these results. </returns>
        RepositoryQueryResult<RemoteRecorder> SearchRemoteRecorders(
            int pageNumber,
            SortFields.RemoteRecorderSortFields sortField,
            SortBase.SortOrder sortOrder,
            string searchQuery,
            RepositoryRequestContext context);

        /// <summary>
        /// Updates the remote recorder URLs.
        /// </summary>
        /// <param name="remoteRecorderPublicId">The remote recorder public identifier.</param>
        /// <param name="remoteRecorderURLs">The remote recorder URLs.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>the remote recorder id if successful. Otherwise will have the message as envelop details.</returns>
        RepositoryResult UpdateRemoteRecorderURLs(
            Guid remoteRecorderPublicId,
            RemoteRecorderURL[] remoteRecorderURLs,
            RepositoryRequestContext context);

        /// <summary> Starts a web rtc asynchronously </summary>
        /// <param name="recorderId">the recorder</param>
        /// <param name="data">The desired operation </param>
        /// <param name="context">the repository request context </param>
        /// <returns>The available ice servers etc.</returns>
        RepositoryItemResult<WebRtcRoomInfo> StartLiveMonitoring(
            Guid recorderId,
            LiveMonitoringRequestData data,
            RepositoryRequestContext context);

        /// <summary> Stops a web rtc session </summary>
        /// <param name="recorderId">Remote recorder </param>
        /// <param name="context">The repository request context </param>
        /// <returns>Null object</returns>
        RepositoryItemResult<object> StopLiveMonitoring(
            Guid recorderId,
            RepositoryRequestContext context);
    }
}
