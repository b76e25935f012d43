using Talmevel.Data.Public.Models;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// Represents an entry returned by the recognizer
    /// </summary>
    [DataContract]
    public class MachineTranscription2ResultEntry
    {
        /// <summary>
        /// Offset in seconds relative to the beginning of the video
        /// </summary>
        [DataMember]
        public double RelativeSeconds { get; set; }

        /// <summary>
        /// String representation of entry data. Can include tabs and new lines
        /// </summary>
        [DataMember]
        public string Data { get; set; }

        /// <summary>
        /// Confidence of the recognizer for the given data entry
        /// </summary>
        [DataMember]
        public CaptionConfidence Confidence { get; set; }
    }
}
