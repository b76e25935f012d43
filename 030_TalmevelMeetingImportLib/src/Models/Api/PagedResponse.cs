namespace Talmevel.MeetingImport.Lib.Models.Api
{
    /// <summary>
    /// The paging field of a Zoom list response. While next_page_token is not blank, more pages remain; it is
    /// passed back to get the next one.
    /// </summary>
    public class PagedResponse
    {
        public string next_page_token { get; set; }
    }
}
