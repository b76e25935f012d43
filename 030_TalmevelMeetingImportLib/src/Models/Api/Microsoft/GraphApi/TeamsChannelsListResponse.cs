using Newtonsoft.Json;

namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// One page of channels; nextLink stays set while more pages remain.
    /// </summary>
    public class TeamsChannelsListResponse
    {
        /// <summary>
        /// Provides UrlToken to pass to next request.
        /// </summary>
        [JsonProperty(PropertyName = "@odata.nextLink")]
        public string nextLink { get; set; }

        /// <summary>
        /// Holds the items
        /// </summary>
        public Channel[] value { get; set; }
    }
}
