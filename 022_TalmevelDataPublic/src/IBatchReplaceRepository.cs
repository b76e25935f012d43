using System;
using System.Collections.Generic;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public
{
    /// <summary>
    /// Replaces all children of one parent in a single call: items missing from newItems are
    /// deleted, so an empty list deletes every existing child.
    /// </summary>
    public interface IBatchReplaceRepository<TItem>
    {
        /// <summary>
        /// Creates, updates, and deletes items based upon a set of new items. Hierarchical children can be optionally replaced.
        /// </summary>
        /// <param name="newItems">The new list of items used to create/update/delete the items in Talmevel.</param>
        /// <param name="parentId">Id to used to assosiate the replaced data with a parent.</param>
        /// <param name="context">Defines access context.</param>
        /// <returns>A result code indicating success or failure.</returns>
        RepositoryResult BatchReplace(
            IEnumerable<TItem> newItems,
            Guid parentId,
            RepositoryRequestContext context);
    }
}
