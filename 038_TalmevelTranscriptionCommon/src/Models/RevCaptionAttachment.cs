using System.Runtime.Serialization;

namespace Talmevel.Transcription.Common.Models
{
    [DataContract]
    public class RevCaptionAttachment
    {
        /// <summary>
        /// Omitted from the JSON when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string kind; // "speech-recognition
        [DataMember(EmitDefaultValue = false)]
        public string name; //Name for speech recognition drafts download
        [DataMember(EmitDefaultValue = false)]
        public string id; // Recognition identity
    }
}
