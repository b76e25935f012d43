namespace Talmevel.Data.Core.Repositories
{
    using System;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Filters;

    /// <summary>
    /// Interface for groups repository
    /// </summary>
    public interface IGroupRepository : IRepository<Guid, Group>, IRepositoryQuery<Group, PagingOptions, GroupFilter>,
        IValidateCreateRepository<Group>
    {
        /// <summary>
        /// Adds a member to a group
        /// </summary>
        /// <param name="groupId">group to modify</param>
        /// <param name="memberId">new member</param>
        /// <param name="context">The context.</param>
        /// <returns>the member that is added if successful, otherwise a result with an exception</returns>
        RepositoryItemResult<ASPnet_User> AddMember(Guid groupId, Guid memberId, RepositoryRequestContext context);

        /// <summary>
        /// Deletes a member to a group
        /// </summary>
        /// <param name="groupId">group to modify</param>
        /// <param name="userId">member to delete</param>
        /// <param name="context">The context.</param>
        /// <returns>the user id of the deleted user if successful, otherwise a result with an exception</returns>
        RepositoryItemResult<Guid> DeleteMember(Guid groupId, Guid userId, RepositoryRequestContext context);

        /// <summary>
        /// Reads the suggestions for a filter.
        /// </summary>
        /// <param name="filter"> The filter </param>
        /// <param name="pageSize">The page size</param>
        /// <param name="context">The context</param>
        /// <returns> The page of suggestions</returns>
        RepositoryQueryResult<Group> ReadSuggestions(SuggestGroupFilter filter, int pageSize, RepositoryRequestContext context);
    }
}
