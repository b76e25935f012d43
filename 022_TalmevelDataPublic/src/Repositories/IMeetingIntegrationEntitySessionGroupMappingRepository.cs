namespace Talmevel.Data.Public.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Defines operations for Entity-Group mappings.
    /// </summary>
    public interface IMeetingIntegrationEntitySessionGroupMappingRepository
    {
        /// <summary>
        /// Get Entity-Group mappings.
        /// </summary>
        /// <param name="meetingIntegrationEntityPublicId">The public ID of the entity to filter the results by.</param>
        /// <param name="context">The repository request context for determining user privileges</param>
        /// <returns>The list of mappings corresponding to the request.</returns>
        RepositoryItemResult<List<MeetingIntegrationEntitySessionGroupMapping>> Get(Guid meetingIntegrationEntityPublicId, RepositoryRequestContext context);

        /// <summary>
        /// Create a new mapping.
        /// </summary>
        /// <param name="entityPublicId">The public ID of the entity being added to this mapping.</param>
        /// <param name="mappingToCreate">The mapping to create. ExportedEntity will be ignored, and AssignedGroups will be interpreted as the Groups to create this mapping for.</param>
        /// <param name="context">The repository request context</param>
        /// <returns>The new public ID of the created Mapping.</returns>
        RepositoryItemResult<Guid> Create(Guid entityPublicId, MeetingIntegrationEntitySessionGroupMappingCreate mappingToCreate, RepositoryRequestContext context);

        /// <summary>
        /// Delete an Entity-Group mapping. This cannot modify the list of Groups being sent to. For that, just create a new mapping.
        /// </summary>
        /// <param name="entityPublicId">The public ID of the meeting integration entity.</param>
        /// <param name="mappingPublicId">The public ID of the entity to delete.</param>
        /// <param name="context">The repository request context</param>
        /// <returns>Whether the mapping was deleted</returns>
        RepositoryItemResult<bool> Delete(Guid entityPublicId, Guid mappingPublicId, RepositoryRequestContext context);
    }
}
