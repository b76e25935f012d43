using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;
using System;
using System.Linq;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Principally used by API controllers to lock down their access and mutation of the AccessControlPolicy table.
    /// </summary>
    public interface IAccessControlPolicyRepository
    {
        /// <summary>
        /// Persist new AccessControlPolicies to the data store.  Fails if the security principal does not have EditPermissions, or if adding these items will violate uniqueness.
        /// </summary>
        /// <param name="policies">An array of AccessControlPolicies to be added, in order.  Caller is allowed to expect a one-to-one mapping in return values.</param>
        /// <returns>An array of RepositoryItemResults of the successfully persisted AccessControlPolicies.  Note that a single route object did not necessarily generate any local changes.</returns>
        RepositoryItemResult<AccessControlPolicy[]> Create(AccessControlPolicy[] policies, RepositoryRequestContext context);

        /// <summary>
        /// Delete the AccessControlPolicies from the data store. Succeeds as-is if already gone from the data store, but fails if the security principal does not have EditPermissions.
        /// </summary>
        /// <param name="policies">An array of AccessControlPolicies to be deleted.  Caller should expect each route object must be completely valid and present.  (But perhaps not correct... see notes.)</param>
        /// <returns>An array of RepositoryItemResults of the requested AccessControlPolicies.  Note that a single route object did not necessarily generate any local changes.</returns>
        RepositoryItemResult<AccessControlPolicy[]> Delete(AccessControlPolicy[] policies, RepositoryRequestContext context);

        /// <summary>
        /// Retrieve any AccessControlPolicies that target the qiven securable.
        /// </summary>
        /// <param name="securable">IDataItem that is being looked up</param>
        /// <param name="paging">optional parameter that contains filtering inforomation to be applied when retrieving a subset of policies that apply to the securable</param>
        /// <returns>A RepositoryQueryResults containing those AccessControlPolicies that look down upon the securable for the subset of AccessControlPolicies granted in paging.</returns>
        RepositoryQueryResult<AccessControlPolicy> Get(ISecurable securable, PagingOptions paging, RepositoryRequestContext context);

        /// <summary>
        /// Retrieve any AccessControlPolicies that grant the qiven principal access to securables of the given type.
        /// </summary>
        /// <param name="principal">Principal that is being looked up</param>
        /// <param name="securableType">Type of securable the policies apply to</param>
        /// <param name="includeInheritingSubfolders">Whether to include policies inherited by subfolders</param>
        /// <param name="paging">optional parameter that contains filtering inforomation to be applied when retrieving a subset of policies</param>
        /// <returns>A RepositoryQueryResults containing those AccessControlPolicies for the principal for the subset of AccessControlPolicies granted in paging.</returns>
        RepositoryQueryResult<AccessControlPolicy> Get(IPrincipal principal, SecurableType securableType, Boolean includeInheritingSubfolders, PagingOptions paging, RepositoryRequestContext context);

    }
}
