namespace Talmevel.Data.Public.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Interface for CRUD operations for <see cref="Talmevel.Data.Public.Models.Cut" />
    /// </summary>
    public interface ICutRepository : IRepository<Guid, Cut>, IRepositoryQuery<Cut, PagingParameters, Filters.CutFilter>, IBatchRepository<Guid, Cut>
    {
        /// <summary>
        /// Batch replace the Cuts on a session
        /// </summary>
        /// <param name="newCuts">Array of the new cuts</param>
        /// <param name="parentId">ID of the Session that the Cuts get added to</param>
        /// <param name="context">Repository context</param>
        /// <returns>The new Cuts</returns>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<Cut>>> BatchReplaceCutsOnSession(IEnumerable<Cut> newCuts, Guid parentId, RepositoryRequestContext context);
    }
}
