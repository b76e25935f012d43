using System;
using System.Collections.Generic;

using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;
using Talmevel.Data.Public.Models.RemoteRecorderAPI;
using Talmevel.Data.Public.Models.WebRtc;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Interface for remote recorder-related database operations
    /// </summary>
    public interface IRemoteRecorderRepository
        : IRepository<Guid, RemoteRecorder>, IRepositoryQuery<RemoteRecorder, PagingOptions, RemoteRecorderFilter>
    {
        /// <summary>
        /// Update the last accessed time for a remote recorder
        /// </summary>
        /// <param name="id">The ID of the remote recorder</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing no information if successful</returns>
        RepositoryItemResult<Guid> UpdateLastAccessed(Guid id, RepositoryRequestContext context);

        /// <summary>
        /// Read the remote recorder using the machine SID.
        /// </summary>
        /// <param name="machineSID">The machine to query</param>
        /// <param name="includes">Options for which items should be included in the return value, for performance reasons</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing the remote recorder if successful</returns>
        RepositoryItemResult<RemoteRecorder> RetrieveByMachineSID(string machineSID, IncludeOptions includes, RepositoryRequestContext context);

        /// <summary>
        /// For each provided registrationKeyId, retrieve the most recent connection descriptions for remote recorders that were registered with the key
        /// </summary>
        /// <param name="registrationKeyIds">The key ids to query</param>
        /// <param name="context">Repository request context</param>
        /// <returns>A repository result containing a dictionary mapping from registrationKeyId to an list of connection descriptions</returns>
        RepositoryItemResult<Dictionary<long, IList<string>>> RetrieveRemoteRecorderDescriptionsForRegistrationKeys(IEnumerable<long> registrationKeyIds, RepositoryRequestContext context);

        /// <summary>
        /// Registers a remote recorder
        /// </summary>
        /// <param name="machineUniqueIdentifier">A machine identifier that the remote recorder will use on subsequent connection</param>
        /// <param name="recorderVersion">The version of the remote recorder client application</param>
        /// <param name="recorderBuild">The build of the remote recorder client application</param>
        /// <param name="description">Description of the remote recorder</param>
        /// <param name="recorderCapabilities">A collection of capabilities of the remote recorder</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing all registration information for the remote recorder, which should be persisted by the client, if successful.</returns>
        RepositoryItemResult<RemoteRecorder> RegisterRemoteRecorder(string machineUniqueIdentifier, string recorderVersion, string recorderBuild, string description, RemoteRecorderCapabilities recorderCapabilities, RepositoryRequestContext context);

        /// <summary>
        /// Generates new credentials for a currently created (but not yet paired) remote recorder
        /// </summary>
        /// <param name="remoteRecorder">The unpaired remote recorder</param>
        /// <param name="authorizationTokenHash">A hash of the token used to authenticate the request</param>
        /// <param name="context">Repository request context</param>
        /// <returns>The UUID string and secret associated with the remote recorder.</returns>
        RepositoryItemResult<Tuple<Guid, string>> GenerateRemoteRecorderCredentials(RemoteRecorder remoteRecorder, string authorizationTokenHash, RepositoryRequestContext context);

        /// <summary>
        /// Used when the remote recorder connects to the Talmevel server for the first time in order to register itself.
        /// </summary>
        /// <param name="remoteRecorderPublicId">The public ID of the remote recorder</param>
        /// <param name="recorderVersion">The version of the remote recorder client application</param>
        /// <param name="recorderBuild">The build of the remote recorder client application</param>
        /// <param name="connectionString">A string useful for identifying the remote recorder in the server's logs</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing no information if successful</returns>
        RepositoryResult ConnectRemoteRecorder(Guid remoteRecorderPublicId, string recorderVersion, string recorderBuild, string connectionString, RepositoryRequestContext context);

        /// <summary>
        /// When the recorder connects it communicates the URL that it is available at. This method updates the Talmevel server with these URLs.
        /// </summary>
        /// <param name="remoteRecorderPublicId">The remote recorders public ID</param>
        /// <param name="remoteRecorderURLs">An array of URLs that can be used to connect to the recorder</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing no information if successful</returns>
        RepositoryResult UpdateRemoteRecorderURLs(Guid remoteRecorderPublicId, RemoteRecorderURL[] remoteRecorderURLs, RepositoryRequestContext context);

        /// <summary>
        /// Checks the version number that is passed in against the MinimumSupportedRecorderVersion. This ensures that the recorder interacting with Talmevel is new enough.
        /// </summary>
        /// <param name="applicationVersion">Version of Remote Recorder to check, e.g. "4.5.5.1424"</param>
        /// <returns>Repository result indicating whether the recorder version is supported</returns>
        RepositoryResult IsRecorderVersionSupported(string applicationVersion);

        /// <summary>
        /// Initiate a WebRTC monitoring session
        /// </summary>
        /// <param name="recorderId">Public ID of the Remote Recorder to monitor.</param>
        /// <param name="data">Additional information to be sent to the Remote Recorder.</param>
        /// <param name="context">Repository request context.</param>
        RepositoryItemResult<WebRtcRoomInfo> StartLiveMonitoring(Guid recorderId, LiveMonitoringRequestData data, RepositoryRequestContext context);

        /// <summary>
        /// Stops a WebRTC monitoring session
        /// </summary>
        /// <param name="recorderId">Public ID of the Remote Recorder to stop monitoring.</param>
        /// <param name="context">Repository request context.</param>
        RepositoryItemResult<object> StopLiveMonitoring(Guid recorderId, RepositoryRequestContext context);
    }
}
