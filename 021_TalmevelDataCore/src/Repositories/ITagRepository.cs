using System;

using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Repository for Tags and for the tags attached to taggable objects. Most calls return
    /// FullyQualifiedTag, but Search returns plain Tag values. The two Update overloads do
    /// different work: the TagUpdateData overload edits a single tag, while the Taggable overload
    /// sets the tags on that object. Likewise, Read with PagingOptions pages through tags, while
    /// Read with a Guid fetches one tag by its public id. Delete takes an array of IdTag and
    /// returns an array of Guid. Merge takes one target tag and an array of originals to merge into
    /// it.
    /// </summary>
    public interface ITagRepository
    {
        /// <summary>
        /// Create a new Tag
        /// </summary>
        /// <param name="tag">Tag to create</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the Tag if successful</returns>
        RepositoryItemResult<FullyQualifiedTag> Create(TagCreateData tag, RepositoryRequestContext context);

        /// <summary>
        /// Delete Tags
        /// </summary>
        /// <param name="tags">Tags to delete</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Item result containing an array of tag GUIDs</returns>
        RepositoryItemResult<Guid[]> Delete(IdTag[] tags, RepositoryRequestContext context);

        /// <summary>
        /// Read (with paging) tags
        /// </summary>
        /// <param name="paging">Options for how results should be paged</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Query result containing the tags and paging data</returns>
        RepositoryQueryResult<FullyQualifiedTag> Read(PagingOptions paging, RepositoryRequestContext context);

        /// <summary>
        /// Read a Tag by public id
        /// </summary>
        /// <param name="id">Tag's public Guid</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the Tag if successful</returns>
        RepositoryItemResult<FullyQualifiedTag> Read(Guid id, RepositoryRequestContext context);

        /// <summary>
        /// Update a Tag
        /// </summary>
        /// <param name="tag">Tag to update</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the Tag if successful</returns>
        RepositoryItemResult<FullyQualifiedTag> Update(TagUpdateData tag, RepositoryRequestContext context);

        /// <summary>
        /// Merge Tags
        /// </summary>
        /// <param name="updated">Tag to update</param>
        /// <param name="originals">Tags to merge</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the tag</returns>
        RepositoryItemResult<FullyQualifiedTag> Merge(IdTag updated, IdTag[] originals, RepositoryRequestContext context);

        /// <summary>
        /// Queries the database for Tags likes searchQuery
        /// </summary>
        /// <param name="searchQuery">Characters to search for</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the tags</returns>
        RepositoryItemResult<Tag[]> Search(string searchQuery, RepositoryRequestContext context);

        /// <summary>
        /// Gets the tags associated with the given taggable
        /// </summary>
        /// <param name="taggable">Taggable object on which to get the tags</param>
        /// <param name="sortField">Field to sort on</param>
        /// <param name="sortOrder">Order to sort</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the tags and total count</returns>
        RepositoryItemResult<FullyQualifiedTag[]> Get(Taggable taggable, Talmevel.Data.Public.Models.Sort.SortFields.TagSortFields sortField, Talmevel.Data.Public.Models.Sort.SortBase.SortOrder sortOrder, RepositoryRequestContext context);

        /// <summary>
        /// Updates tags on the given taggable object
        /// </summary>
        /// <remarks>Also updates search index for syncronous syncing</remarks>
        /// <param name="taggable">Taggable object for which to update tags</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the updated taggable object</returns>
        RepositoryItemResult<Taggable> Update(Taggable taggable, RepositoryRequestContext context);
    }
}
