/*
 * Reads the JSON "object" field into EventDetails.
 */
using Newtonsoft.Json;

namespace Talmevel.Data.Public.Models.ZoomApi
{
    public class RealTimeEventPayload
    {
        [JsonProperty(PropertyName = "object")]
        public RealTimeEvent EventDetails { get; set; }
    }
}
