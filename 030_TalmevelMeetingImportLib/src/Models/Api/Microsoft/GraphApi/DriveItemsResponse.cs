using Newtonsoft.Json;

namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// One page of drive items; nextLink stays set while more pages remain.
    /// </summary>
    public class DriveItemsResponse
    {
        [JsonProperty(PropertyName = "@odata.nextLink")]
        public string nextLink { get; set; }

        public DriveItem[] value { get; set; }
    }
}
