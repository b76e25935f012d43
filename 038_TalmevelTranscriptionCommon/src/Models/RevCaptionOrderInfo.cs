using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Transcription.Common.Models
{
    [DataContract]
    public class RevCaptionOrderInfo
    {
        [DataMember(EmitDefaultValue = false)]
        public string order_number; // rev.com-assigned order number, xxPublicId
        [DataMember(EmitDefaultValue = false)]
        public string client_ref; // Can use RequestId; xxPublicId
        /// <summary>
        /// With EmitDefaultValue false, a price of 0 is not written when serialized.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double price; // in US Dollars
        /// <summary>
        /// Lowercase status strings, unlike the capitalised Verbit statuses.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string status; // "pending", "scoped", "complete", "cancelled", "failed"
        [DataMember(EmitDefaultValue = false)]
        public RevCaptionLength caption; // can tell how long the original media is
        /// <summary>
        /// Can be null when the order has no attachments yet.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<RevCaptionAttachment> attachments; // downloadable file formats -- ASR Draft involves an attachment being added.
        [DataMember(EmitDefaultValue = false)]
        public List<RevOrderComment> comments; // human agent comments
    }
}
