namespace Talmevel.Data.Public.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Public.Filters;
    using Talmevel.Data.Public.Models;

    /// <summary> The interface for Access filtered queries </summary>
    public interface IAccessRepository : IRepository<Guid, Access>,
        IRepositoryQuery<Access, PagingParameters, AccessFilter>,
        IBatchRepository<Guid, Access>
    {
        /// <summary>
        /// Delete an Access
        /// </summary>
        /// <param name="source">The Source object to delete</param>
        /// <param name="context">The repository request context</param>
        /// <returns>The reference for the object to be deleted (it doesn't need to be deleted fully to return )</returns>
        RepositoryItemResult<Access> Delete(Access source, RepositoryRequestContext context);

        /// <summary>
        /// Batch operation to delete array of Access objects
        /// </summary>
        /// <param name="sources">The array of Access strings</param>
        /// <param name="context">The repository request context</param>
        /// <returns>The array of repository item results.</returns>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<Access>>> BatchDelete(IEnumerable<Access> sources, RepositoryRequestContext context);
    }
}
