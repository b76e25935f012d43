/*
 * Declares listing, updating and removing Webex integration configurations. Each is scoped by a
 * RepositoryRequestContext and returns a wrapped result.
 */
namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Public content for Webex integration configuration
    /// </summary>
    public interface IExternalProviderWebexRepository
    {
        RepositoryItemResult<List<WebexIntegrationMetadataPublic>> Get(RepositoryRequestContext context);

        /// <summary>
        /// The update returns the same WebexIntegrationMetadataPublic type that Get lists.
        /// </summary>
        RepositoryItemResult<WebexIntegrationMetadataPublic> Update(WebexIntegrationMetadataUpdateRequest webexIntegrationUpdateRequest, RepositoryRequestContext context);

        /// <summary>
        /// Removal is keyed by the external provider's public id and reports only a bool.
        /// </summary>
        RepositoryItemResult<bool> Remove(Guid externalProviderPublicID, RepositoryRequestContext context);
    }
}
