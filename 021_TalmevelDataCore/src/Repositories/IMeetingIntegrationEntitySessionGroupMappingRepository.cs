/*
 * Declares listing, creating and deleting mappings between a meeting integration entity and
 * session groups, each scoped by the entity's public id.
 */
namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Public interface for Meeting Integration Entity Session Group Mappings
    /// </summary>
    public interface IMeetingIntegrationEntitySessionGroupMappingRepository
    {
        RepositoryItemResult<List<MeetingIntegrationEntitySessionGroupMapping>> Get(Guid meetingIntegrationEntityPublicId, RepositoryRequestContext context);
        /// <summary>
        /// Returns the new mapping's Guid rather than the mapping itself.
        /// </summary>
        RepositoryItemResult<Guid> Create(Guid entityPublicId, MeetingIntegrationEntitySessionGroupMappingCreate mappingToCreate, RepositoryRequestContext context);
        /// <summary>
        /// Needs both the entity public id and the mapping public id, and reports only a bool.
        /// </summary>
        RepositoryItemResult<bool> Delete(Guid entityPublicId, Guid mappingPublicId, RepositoryRequestContext context);
    }
}
