/*
 * Maps a recording notification's event name and its session payload.
 */
using Newtonsoft.Json;

namespace Talmevel.Data.Public.Models.ZoomApi
{
    public class RecordingNotification
    {
        [JsonProperty(PropertyName = "event")]
        public string Event { get; set; }

        [JsonProperty(PropertyName = "payload")]
        public SessionNotification Payload { get; set; }
    }
}
