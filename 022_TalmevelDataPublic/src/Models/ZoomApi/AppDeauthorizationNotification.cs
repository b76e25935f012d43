/*
 * Maps a JSON notification holding an event name and a deauthorization payload, using explicit
 * JSON property names.
 */
using Newtonsoft.Json;

namespace Talmevel.Data.Public.Models.ZoomApi
{
    public class AppDeauthorizationNotification
    {
        [JsonProperty(PropertyName = "event")]
        public string Event { get; set; }

        [JsonProperty(PropertyName = "payload")]
        public DeauthorizationInfo Payload { get; set; }
    }
}
