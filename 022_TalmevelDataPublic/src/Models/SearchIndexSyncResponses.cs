namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// The ids to update in the search index since a date (ISearchIndexSyncRepository.GetIdsForUpdate).
    /// </summary>
    public class SearchIndexSyncUpdateResponse
    {
    }

    /// <summary>
    /// The content of one delivery for the search index (ISearchIndexSyncRepository.GetUpdateContent).
    /// </summary>
    public class SearchIndexSyncContentResponse
    {
    }
}
