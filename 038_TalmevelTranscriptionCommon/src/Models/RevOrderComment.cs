using System.Runtime.Serialization;

namespace Talmevel.Transcription.Common.Models
{
    [DataContract]
    public class RevOrderComment
    {
        [DataMember(EmitDefaultValue = false)]
        public string by; // "Reviewer", etc
        /// <summary>
        /// Kept as a string; parse it as UTC when needed.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string timestamp; // In UTC in Iso8601, example: "timestamp":"2018-11-12T00:37:11Z",
        [DataMember(EmitDefaultValue = false)]
        public string text; // "The caption file was accepted"
    }
}
