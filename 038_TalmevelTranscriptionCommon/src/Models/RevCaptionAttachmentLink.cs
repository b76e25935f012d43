/*
 * Holds one link's relation and target URL. Because EmitDefaultValue is off, a null member is left
 * out when the object is serialized through the data-contract attributes.
 */
using System.Runtime.Serialization;

namespace Talmevel.Transcription.Common.Models
{
    [DataContract]
    public class RevCaptionAttachmentLink
    {
        [DataMember(EmitDefaultValue = false)]
        public string rel; // "related"
        [DataMember(EmitDefaultValue = false)]
        public string href; // "https://captions.rev.com/v1/downloads/attachments?auth_token=xxxx&attachment_id=yyyy&order_number=zzzz",
    }
}
