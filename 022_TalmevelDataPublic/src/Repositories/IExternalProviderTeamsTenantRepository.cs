namespace Talmevel.Data.Public.Repositories
{
    using System.Collections.Generic;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Defines operations for retrieving Teams tenants.
    /// </summary>
    public interface IExternalProviderTeamsTenantRepository
    {
        /// <summary>
        /// Return all external providers for Teams in the current Talmevel instance. This might be
        /// multiple if there were multiple Teams integrations made in the past.
        /// </summary>
        /// <param name="context">The context of this request</param>
        /// <returns>A collection of external providers with Teams metadata</returns>
        RepositoryItemResult<List<TeamsTenantMetadataWithoutTokens>> Get(RepositoryRequestContext context);
    }
}
