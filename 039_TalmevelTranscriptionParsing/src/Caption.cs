namespace Talmevel.Transcription.Parsing
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class for storing captions.
    /// </summary>
    [Serializable]
    public class Caption
    {
        /// <summary>
        /// Gets or sets caption time
        /// </summary>
        [DataMember]
        public double Time { get; set; }

        /// <summary>
        /// Gets or sets caption text
        /// </summary>
        [DataMember]
        public string Data { get; set; }

        /// <summary>
        /// Gets or sets caption sequence in its batch
        /// </summary>
        [DataMember]
        public int SequenceNumber { get; set; }

        /// <summary>
        /// Gets or sets Id of caption object
        /// </summary>
        [DataMember]
        public Guid ObjectId { get; set; }
    }
}
