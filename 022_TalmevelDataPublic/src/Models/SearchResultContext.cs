namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Where a search matched inside a session (Session.Context).
    /// </summary>
    public class SearchResultContext
    {
    }
}
