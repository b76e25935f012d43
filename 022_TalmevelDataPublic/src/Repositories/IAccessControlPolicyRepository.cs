namespace Talmevel.Data.Public.Repositories
{
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Defines the data operations supported on the access control policy data.
    /// </summary>
    public interface IAccessControlPolicyRepository
    {
        /// <summary>
        /// Creates AccessControlPolicy objects
        /// </summary>
        /// <param name="policies"> The AccessControlPolicy objects to create.</param>
        /// <param name="context"> The repository request context. </param>
        /// <returns> Access object created in data access layer </returns>
        RepositoryItemResult<AccessControlPolicy[]> Create(AccessControlPolicy[] policies, RepositoryRequestContext context);

        /// <summary> 
        /// Deletes AccessControlPolicy objects 
        /// </summary>
        /// <param name="policies"> The AccessControlPolicy objects to delete.</param>
        /// <param name="context"> The repository request context. </param>
        /// <returns> Object that's been deleted  </returns>
        RepositoryItemResult<AccessControlPolicy[]> Delete(AccessControlPolicy[] policies, RepositoryRequestContext context);

        /// <summary>
        /// Get Access.
        /// </summary>
        /// <param name="securable"> The securable to query AccessControlPolicy objects on. </param>
        /// <param name="paging"> The paging parameters. </param>
        /// <param name="context"> The repository request context. </param>
        /// <returns> The AccessControlPolicy objects which pass the filter</returns>
        RepositoryQueryResult<AccessControlPolicy> Get(Securable securable, PagingParameters paging, RepositoryRequestContext context);

        /// <summary>
        /// Get AccessControlPolicy objects
        /// </summary>
        /// <param name="principal">The principal to query AccessControlPolicy objects on.</param>
        /// <param name="securableType">The type of securables.</param>
        /// <param name="includeInheritingSubfolders">Whether to include inheriting subfolders.</param> 
        /// <param name="paging">Which page of data to return.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns> The AccessControlPolicy objects.</returns>
        RepositoryQueryResult<AccessControlPolicy> Get(Principal principal, SecurableType securableType, bool includeInheritingSubfolders, PagingParameters paging, RepositoryRequestContext context);
    }
}
