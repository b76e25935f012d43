namespace Talmevel.MeetingImport.Lib.Models.Api
{
    /// <summary>
    /// Paging fields of a Zoom list response. While next_page_token is not blank, more pages remain; it is
    /// passed back to get the next one.
    /// </summary>
    public class PagedResponse
    {
        public int page_size { get; set; }

        public int total_records { get; set; }

        public string next_page_token { get; set; }
    }
}
