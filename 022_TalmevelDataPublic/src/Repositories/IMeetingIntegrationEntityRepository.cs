namespace Talmevel.Data.Public.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Public.Models;
    using Talmevel.Data.Public.Models.MeetingIntegration;

    /// <summary>
    /// Defines operations for Meeting Integration Entities.
    /// </summary>
    public interface IMeetingIntegrationEntityRepository
    {
        /// <summary>
        /// Get a collection of external provider entities including their Talmevel owners and calendar IDs and 
        /// there are existing meeting integration entities with their configuration values stored.
        /// </summary>
        /// <param name="externalProviderPublicId">
        /// Public ID of the external provider that we want to get meeting integration entities
        /// for, or null to get them for all external providers.</param>
        /// <param name="talmevelUserId">
        /// Public ID of the Talmevel user we want to get meeting integration entities for
        /// (for user privileges determination)
        /// </param>
        /// <param name="entityTitleSearch">
        /// String with the partial calendar ID or name of the entity to search for.
        /// </param>
        /// <param name="context">Request context</param>
        /// <returns>A list of entities</returns>
        RepositoryItemResult<List<MeetingIntegrationEntityWithoutTokens>> Get(
            Guid externalProviderPublicId,
            Guid talmevelUserId,
            string entityTitleSearch,
            RepositoryRequestContext context);

        /// <summary>
        /// Given the provider's unique identifiers for its teams tenant and user, return that user's Talmevel owner key,
        /// which can be used to both identify the user and look up further information about the user.
        /// </summary>
        /// <param name="teamsTenantId">The teams tenant ID</param>
        /// <param name="teamsUserId">The teams user ID</param>
        /// <param name="context">Request context </param>
        /// <returns>The owner key of this user from Talmevel's database.</returns>
        RepositoryItemResult<string> GetOwnerKeyByTeamsTenantAndUserID(Guid teamsTenantId, Guid teamsUserId, RepositoryRequestContext context);

        /// <summary>
        /// Given an external provider unique identifier, entity type, and value, get the owning user.
        /// </summary>
        /// <param name="externalProviderPublicId">The external provider whose entities should be searched</param>
        /// <param name="entityType">Type of entity that we are trying to look up</param>
        /// <param name="entityValue">The value of the entity</param>
        /// <param name="context">Request context </param>
        /// <returns>The owner key of this user from Talmevel's database.</returns>
        RepositoryItemResult<string> GetEntityOwner(Guid externalProviderPublicId, MeetingIntegrationEntityType entityType, string entityValue, RepositoryRequestContext context);

        /// <summary>First needed GET method for the external provider controller to get a single entity with tokens by its public ID</summary>
        /// <param name="entityPublicId">Entity public ID</param>
        /// <param name="context">Request context</param>
        /// <returns>The entity that was requested</returns>
        RepositoryItemResult<MeetingIntegrationEntity> GetEntityWithOAuthTokensByPublicId(Guid entityPublicId, RepositoryRequestContext context);

        /// <summary>
        /// Update a meeting integration entity in the database.
        /// </summary>
        /// <param name="updateRequest">The details of the update request, including public id and the list of fields to update</param>
        /// <param name="context">Request context</param>
        /// <returns>Whether the repository request was successful</returns>
        RepositoryItemResult<bool> Update(MeetingIntegrationEntityUpdateRequest updateRequest, RepositoryRequestContext context);

        /// <summary>
        /// Disable a meeting integration entity.
        /// </summary>
        /// <param name="entityPublicId">The public ID of the entity to disable.</param>
        /// <param name="context">Request context</param>
        /// <returns>Whether the repository request was successful</returns>
        RepositoryItemResult<bool> Disable(Guid entityPublicId, RepositoryRequestContext context);

        /// <summary>
        /// Enable a meeting integration entity.
        /// </summary>
        /// <param name="entityPublicId">The public ID of the entity to enable.</param>
        /// <param name="context">Request context</param>
        /// <returns>Whether the repository request was successful</returns>
        RepositoryItemResult<bool> Enable(Guid entityPublicId, RepositoryRequestContext context);

        /// <summary>
        /// Delete a meeting integration entity. Note that this only deletes the integration permanently, it doesn't remove the calendar from the external provider or Talmevel.
        /// </summary>
        /// <param name="entityPublicId">The public ID of the entity to delete.</param>
        /// <param name="context">Request context</param>
        /// <returns>Whether the repository request was successful</returns>
        RepositoryItemResult<bool> Delete(Guid entityPublicId, RepositoryRequestContext context);
    }
}
