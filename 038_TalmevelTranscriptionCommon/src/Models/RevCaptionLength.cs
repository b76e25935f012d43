/*
 * Holds the total media length in seconds. Because EmitDefaultValue is off, a value of zero is
 * left out of data-contract serialization.
 */
using System.Runtime.Serialization;

namespace Talmevel.Transcription.Common.Models
{
    [DataContract]
    public class RevCaptionLength
    {
        [DataMember(EmitDefaultValue = false)]
        public int total_length_seconds;
    }
}
