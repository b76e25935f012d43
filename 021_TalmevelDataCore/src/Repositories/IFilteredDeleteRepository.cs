namespace Talmevel.Data.Core.Repositories
{
    using System.Collections.Generic;
    using Talmevel.Data.Public;

    /// <summary>
    /// Repository interface for doing batch deletion on a repository with a filter.
    /// </summary>
    /// <typeparam name="TKey">The type of key used to lookup entries in the repository</typeparam>
    /// <typeparam name="TFilter">The filter to select the entities to delete</typeparam>
    public interface IFilteredDeleteRepository<TKey, TFilter>
    {
        /// <summary>
        /// Deletes all the entities that fit the filter provided
        /// </summary>
        /// <param name="filter">The dataset filter to select data to delete.</param>
        /// <param name="context">The request context</param>
        /// <returns>
        /// A list of result objects containing the specific results for each deleted item.
        /// Returns an empty enumerable if the delete fails.
        /// </returns>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<TKey>>> FilteredDelete(TFilter filter, RepositoryRequestContext context);
    }
}
