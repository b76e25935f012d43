using System;
using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Interface for oauth client database interactions
    /// </summary>
    public interface IOauthClientRepository : IRepository<Guid, Client>, IRepositoryQuery<Client, PagingOptions, OauthClientFilter>
    {
        /// <summary>
        /// Get affiliation client for user
        /// </summary>
        /// <param name="context">Repository request context</param>
        /// <returns>Affiliation client</returns>
        RepositoryItemResult<Client> GetOrCreateAffiliationClient(RepositoryRequestContext context);

        /// <summary>
        /// Read (with paging) an IEnumerable of Clients. Allows us to return the effective secret
        /// </summary>
        /// <param name="paging">Options for how results should be paged</param>
        /// <param name="filter">filter to apply</param>
        /// <param name="includes">Options for which items should be included in the return value, for performance reasons</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing an IEnumerable of Client and paging data, filtered by an Access Token</returns>
        RepositoryQueryResult<Client> ReadForOauth2Endpoint(PagingOptions paging, OauthClientFilter filter, IncludeOptions includes, RepositoryRequestContext context);
    }
}
