/*
 * Top-level caption order body made of a client reference, caption options and notification
 * settings. Each member is left out of data-contract serialization when it is null.
 */
using System.Runtime.Serialization;

namespace Talmevel.Transcription.Common.Models
{
    [DataContract]
    public class RevCaptionOrder
    {
        [DataMember(EmitDefaultValue = false)]
        public string client_ref; // Can use RequestId; xxPublicId
        [DataMember(EmitDefaultValue = false)]
        public RevCaptionOptions caption_options; // REST: caption_type
        [DataMember(EmitDefaultValue = false)]
        public RevOrderNotifications notification; // REST: required
    }
}
