/*
 * Declares listing, updating and removing Microsoft Teams tenant configurations. Each is scoped by
 * a RepositoryRequestContext and returns a wrapped result.
 */
namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Public interface for Microsoft Teams tenant configurations.
    /// </summary>
    public interface IExternalProviderTeamsTenantRepository
    {
        RepositoryItemResult<List<TeamsTenantMetadataWithoutTokens>> Get(RepositoryRequestContext context);

        /// <summary>
        /// The update returns the same TeamsTenantMetadataWithoutTokens type that Get lists.
        /// </summary>
        RepositoryItemResult<TeamsTenantMetadataWithoutTokens> Update(TeamsTenantMetadataUpdateRequest teamsTenantUpdateRequest, RepositoryRequestContext context);

        /// <summary>
        /// Removal is keyed by the external provider's public id and reports only a bool.
        /// </summary>
        RepositoryItemResult<bool> Remove(Guid externalProviderPublicID, RepositoryRequestContext context);
    }
}
