namespace Talmevel.Data.Public.Repositories
{
    using System;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Provides the abstractions to stored procedures for stat history. Collection should only be used once and
    /// only as a complete set of data.
    /// </summary>
    public interface IProStatsRepository
    {
        /// <summary>
        /// Gets list of access controls that are created/modified within the specified time frame.
        /// </summary>
        /// <param name="context">The repository context.</param>
        /// <param name="minCreateDate">The min create date.</param>
        /// <param name="maxCreateDate">The max create date.</param>
        /// <returns>ProStatsAccessControlPolicyData array containing list of access control items.</returns>
        RepositoryItemResult<ProStatsAccessControlPolicyData[]> GetAccessControlPolicyDataStats(RepositoryRequestContext context, DateTime minCreateDate, DateTime maxCreateDate);

        /// <summary>
        /// Gets list of access invites that have been completed after the given stat id.
        /// </summary>
        /// <param name="context">The repository context.</param>
        /// <param name="lastProcessedId">The starting id.</param>
        /// <returns>ProStatsAclInviteData array containing list of access invite items.</returns>
        RepositoryItemResult<ProStatsAclInviteData[]> GetAclInviteStats(RepositoryRequestContext context, int lastProcessedId);

        /// <summary>
        /// Gets the list of service calls that have been completed between the two given dates.
        /// </summary>
        /// <param name="context">The repository context.</param>
        /// <param name="minTime">The minimum time.</param>
        /// <param name="maxTime">The maximum time.</param>
        /// <returns>An array of ProStatsInvocationData objects.</returns>
        RepositoryItemResult<ProStatsInvocationData[]> GetInvocationStats(RepositoryRequestContext context, DateTime minTime, DateTime maxTime);

        /// <summary>
        /// Gets all share connections that have been completed after the given stat id.
        /// </summary>
        /// <param name="context">The repository context.</param>
        /// <param name="lastProcessedId">The starting id.</param>
        /// <returns>ProStatsConnectionData array containing list of connection items.</returns>
        RepositoryItemResult<ProStatsConnectionData[]> GetShareConnectionStats(RepositoryRequestContext context, int lastProcessedId);

        /// <summary>
        /// Gets all streams that have completed delivering content after the given stat id or
        /// 
        /// list of delivery logger items that are completed after the given stat id.
        /// </summary>
        /// <param name="context">The repository context.</param>
        /// <param name="lastProcessedId">The starting id.</param>
        /// <returns>ProStatsStreamData array containing connection stat items.</returns>
        RepositoryItemResult<ProStatsStreamData[]> GetStreamStats(RepositoryRequestContext context, int lastProcessedId);

        /// <summary>
        /// Gets the list of users that have been created, modified or deleted after the last entity id.
        /// </summary>
        /// <param name="context">The repository context.</param>
        /// <param name="lastProcessedPrincipalId">The starting id.</param>
        /// <returns>ProStatsUserData array containing user data items.</returns>
        RepositoryItemResult<ProStatsUserData[]> GetUserStats(RepositoryRequestContext context, long lastProcessedPrincipalId);
    }
}
