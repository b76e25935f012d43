namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    /// <summary>
    /// Response type from XML API.
    /// </summary>
    public class WebexXmlPaginableResponse : HttpApiResponse
    {
        /// <summary>
        /// The result size of the overall dataset.
        /// </summary>
        public int TotalCount { get; set; }

        /// <summary>
        /// The result size in the response.
        /// </summary>
        public int ReturnedCount { get; set; }
    }
}
