using System;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Repository for Pro Stats data that otherwise cannot be queried
    /// </summary>
    public interface IProStatsRepository
    {
        /// <summary>
        /// Returns data needed to enumerate ACP Whitelist Entries.
        /// </summary>
        RepositoryItemResult<ProStatsAccessControlPolicyData[]> GetAccessControlPolicyDataStats(RepositoryRequestContext context, DateTime minCreateDate, DateTime maxCreateDate);

        /// <summary>
        /// Returns data needed to enumerate ProStats ACL Invites.
        /// </summary>
        RepositoryItemResult<ProStatsAclInviteData[]> GetAclInviteStats(RepositoryRequestContext context, int lastProcessedId);

        /// <summary>
        /// Returns data needed to enumerate ProStats Invocations.
        /// </summary>
        RepositoryItemResult<ProStatsInvocationData[]> GetInvocationStats(RepositoryRequestContext context, DateTime minTime, DateTime maxTime);

        /// <summary>
        /// Returns data needed to enumerate ProStats Connections.
        /// </summary>
        RepositoryItemResult<ProStatsConnectionData[]> GetShareConnectionStats(RepositoryRequestContext context, int lastProcessedId);

        /// <summary>
        /// Returns data needed to enumerate ProStats Streams.
        /// </summary>
        RepositoryItemResult<ProStatsStreamData[]> GetStreamStats(RepositoryRequestContext context, int lastProcessedId);

        /// <summary>
        /// Returns data needed to enumerate ProStats Users.
        /// </summary>
        RepositoryItemResult<ProStatsUserData[]> GetUserStats(RepositoryRequestContext context, long lastProcessedPrincipalId);
    }
}
