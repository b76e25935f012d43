namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;

    /// <summary>
    /// Holds the cut replace that also reports follow-up work, unlike the ICutRepository version.
    /// </summary>
    public interface ICutProcessingRepository
    {
        /// <summary>
        /// Replaces the cuts on a session/delivery with the given new set of cuts.
        /// </summary>
        /// <param name="newCuts">The cuts to create after removing existing cuts.</param>
        /// <param name="parentId">The id of the parent session/delivery.</param>
        /// <param name="context">The repository request context</param>
        /// <param name="processingNeeded">Returns the set of processing needed due to database modification</param>
        /// <returns>An enumerable of repository item results for the newly created cuts, or null if the repository failed to execute.</returns>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<Cut>>> BatchReplaceCutsOnSession(IEnumerable<Cut> newCuts, Guid parentId, RepositoryRequestContext context, out HashSet<RepositoryProcessingState> processingNeeded);
    }
}
