namespace Talmevel.Data.Public.Repositories
{
    using System;
    using System.Linq;
    using Talmevel.Data.Public.Filters;
    using Talmevel.Data.Public.Models;

    /// <summary> The interface for Group queries </summary>
    public interface IGroupRepository : IRepository<Guid, Group>, IRepositoryQuery<Group, PagingParameters, GroupFilter>, IValidateCreateRepository<Group>, IBatchRepository<Guid, Group>
    {
        /// <summary>
        /// Adds a member to a group. Context must have root privileges.
        /// </summary>
        /// <param name="groupId">ID of the group to add a member to.</param>
        /// <param name="memberId">ID of the user to add as a member.</param>
        /// <param name="context">Will be used to determine if the requesting user can access a request.</param>
        /// <returns>The user added as a group member.</returns>
        RepositoryItemResult<User> AddMember(Guid groupId, Guid memberId, RepositoryRequestContext context);

        /// <summary>
        /// Deletes a member of a group. Context must have root privileges.
        /// </summary>
        /// <param name="groupId">The ID of the group the member will be removed from.</param>
        /// <param name="userId">The ID of the member to delete.</param>
        /// <param name="context">Will be used to determine if the requesting user can access this information.</param>
        /// <returns>
        /// The ID of the deleted user.
        /// </returns>
        RepositoryItemResult<Guid> DeleteMember(Guid groupId, Guid userId, RepositoryRequestContext context);

        /// <summary>
        /// Reads the group suggestions.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="context">The context.</param>
        /// <returns>The groups that matched the filter.</returns>
        RepositoryQueryResult<Group> ReadSuggestions(SuggestGroupFilter filter, int pageSize, RepositoryRequestContext context);
    }
}
