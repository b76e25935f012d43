using Newtonsoft.Json;

namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// One page of a Graph drive delta query. While nextLink is set more pages remain; deltaLink
    /// comes instead on the last page and starts the next sync.
    /// </summary>
    public class DriveDeltaResponse
    {
        /// <summary>
        /// Provides UrlToken to pass to next request.
        /// </summary>
        [JsonProperty(PropertyName = "@odata.nextLink")]
        public string nextLink { get; set; }

        /// <summary>
        /// Provides deltaToken to store for future full-sync.
        /// </summary>
        [JsonProperty(PropertyName = "@odata.deltaLink")]
        public string deltaLink { get; set; }

        /// <summary>
        /// Holds the items that have changed since the given deltaToken.
        /// </summary>
        public DriveItem[] value { get; set; }
    }
}
