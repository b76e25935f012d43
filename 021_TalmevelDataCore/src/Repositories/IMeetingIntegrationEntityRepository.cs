/*
 * Declares lookup and lifecycle operations for meeting integration entities: searching them,
 * resolving owners, fetching one by public id, and updating, enabling, disabling or deleting one.
 * Every method that changes state reports only a bool, so a caller that needs the resulting entity
 * must read it again, for example with GetByEntityPublicId.
 */
namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Models;
    using Talmevel.Data.Public.Models.MeetingIntegration;

    /// <summary>
    /// Public interface for Meeting Integration Entities
    /// </summary>
    public interface IMeetingIntegrationEntityRepository
    {
        /// <summary>
        /// Lists the entities for one external provider and one platform user, narrowed by a title
        /// search string.
        /// </summary>
        RepositoryItemResult<List<MeetingIntegrationEntity>> Get(Guid externalProviderPublicId, Guid talmevelUserId, string entityTitleSearch, RepositoryRequestContext context);
        /// <summary>
        /// Returns the owner key as a string, looked up from a Teams tenant id and user id pair.
        /// </summary>
        RepositoryItemResult<string> GetOwnerKeyByTeamsTenantAndUserID(Guid teamsTenantId, Guid teamsUserId, RepositoryRequestContext context);
        /// <summary>
        /// Also returns a string owner, here resolved from a provider, an entity type and an entity
        /// value.
        /// </summary>
        RepositoryItemResult<string> GetEntityOwner(Guid externalProviderPublicId, MeetingIntegrationEntityType entityType, string entityValue, RepositoryRequestContext context);
        RepositoryItemResult<MeetingIntegrationEntity> GetByEntityPublicId(Guid entityPublicId, RepositoryRequestContext context);
        RepositoryItemResult<bool> Update(MeetingIntegrationEntityUpdateRequest updateRequest, RepositoryRequestContext context);
        RepositoryItemResult<bool> Disable(Guid entityPublicId, RepositoryRequestContext context);
        RepositoryItemResult<bool> Enable(Guid entityPublicId, RepositoryRequestContext context);
        RepositoryItemResult<bool> Delete(Guid entityPublicId, RepositoryRequestContext context);
    }
}
