/*
 * Holds the callback URL and notification level for an order. A null member is omitted when the
 * object is serialized.
 */
using System.Runtime.Serialization;

namespace Talmevel.Transcription.Common.Models
{
    [DataContract]
    public class RevOrderNotifications
    {
        [DataMember(EmitDefaultValue = false)]
        public string url; // REST: callback_url
        [DataMember(EmitDefaultValue = false)]
        public string level; // "always", "failures", or "none"
    }
}
