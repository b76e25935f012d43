/*
 * Declares tag operations: create from text, single and batch delete, paged listing, search,
 * update and merge, plus reading and updating the tags on a taggable item. The methods ending in
 * Public work with plain Tag models, where their counterparts return TagSearchItem or Taggable.
 */
namespace Talmevel.Data.Public.Repositories
{
    using Talmevel.Data.Public.Models;
    using static Talmevel.Data.Public.Models.Sort.SortFields;

    public interface ITagRepository
    {
        RepositoryItemResult<Tag> Create(string tagContent, RepositoryRequestContext context);

        RepositoryItemResult<System.Guid> Delete(Tag tag, RepositoryRequestContext context);

        /// <summary>
        /// The batch form wraps its array of Guids in one result rather than giving a result per
        /// tag.
        /// </summary>
        RepositoryItemResult<System.Guid[]> Delete(Tag[] tags, RepositoryRequestContext context);

        RepositoryQueryResult<Tag> Read(PagingParameters paging, RepositoryRequestContext context);

        RepositoryItemResult<TagSearchItem> Read(System.Guid id, RepositoryRequestContext context);

        RepositoryItemResult<Tag> Update(Tag tag, RepositoryRequestContext context);

        /// <summary>
        /// Merge takes the tag that remains and the array of originals it combines.
        /// </summary>
        RepositoryItemResult<Tag> Merge(Tag updated, Tag[] originals, RepositoryRequestContext context);

        RepositoryItemResult<TagSearchItem[]> Search(string searchQuery, RepositoryRequestContext context);

        RepositoryItemResult<TagSearchItem[]> Get(
                    Taggable taggable,
                    TagSortFields sortField,
                    Models.Sort.SortBase.SortOrder sortOrder,
                    RepositoryRequestContext context);

        /// <summary>
        /// This overload takes the same Taggable input as UpdatePublic, but it returns a Taggable
        /// instead of a Tag array.
        /// </summary>
        RepositoryItemResult<Taggable> Update(Taggable taggable, RepositoryRequestContext context);

        RepositoryItemResult<Tag> ReadPublic(System.Guid id, RepositoryRequestContext context);

        RepositoryItemResult<Tag[]> UpdatePublic(Taggable taggable, RepositoryRequestContext context);

        RepositoryItemResult<Tag[]> GetPublic(
                    Taggable taggable,
                    TagSortFields sortField,
                    Models.Sort.SortBase.SortOrder sortOrder,
                    RepositoryRequestContext context);
    }
}
