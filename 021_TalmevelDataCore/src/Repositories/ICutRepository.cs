namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Filters;

    /// <summary>
    /// Interface for Cut repository.
    /// </summary>
    public interface ICutRepository : IRepository<Guid, Cut>, IRepositoryQuery<Cut, PagingOptions, CutFilter>
    {
        /// <summary>
        /// Replaces the cuts on a session/delivery with the given new set of cuts.
        /// </summary>
        /// <param name="newCuts">The cuts to create after removing existing cuts.</param>
        /// <param name="parentId">The id of the parent session/delivery.</param>
        /// <param name="context">The repository request context</param>
        /// <returns>An enumerable of repository item results for the newly created cuts, or null if the repository failed to execute.</returns>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<Cut>>> BatchReplaceCutsOnSession(IEnumerable<Cut> newCuts, Guid parentId, RepositoryRequestContext context);
    }
}
