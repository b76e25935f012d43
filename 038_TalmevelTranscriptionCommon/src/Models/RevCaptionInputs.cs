using System.Runtime.Serialization;

namespace Talmevel.Transcription.Common.Models
{
    [DataContract]
    public class RevCaptionInputs
    {
        [DataMember(EmitDefaultValue = false)]
        public int? video_length_seconds;
        /// <summary>
        /// Because empty values are not emitted, leaving one of the two null omits it from the
        /// JSON.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        // Exactly one of 'uri' and 'external_link' is required, but the other must be omitted
        public string uri;
        [DataMember(EmitDefaultValue = false)]
        public string external_link;
    }
}
