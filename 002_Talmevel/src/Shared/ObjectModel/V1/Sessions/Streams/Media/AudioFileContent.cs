namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Base class for all audio-containing streams.
    /// </summary>
    [DataContract(IsReference = true)]
    public class AudioFileContent : MediaFileContent
    {
        /// <summary>
        /// Gets or sets the channel count for encoded audio.
        /// </summary>
        [DataMember]
        public int? ChannelCount { get; set; }

        /// <summary>
        /// Gets or sets the audio codec id indicating the codec used to encode audio in this stream.
        /// </summary>
        [DataMember]
        public Guid? AudioCodecID { get; set; }

        /// <summary>
        /// Clone the current audio file content section
        /// </summary>
        /// <returns>Cloned AudioFileContent</returns>
        public AudioFileContent ShallowClone()
        {
            // MemberwiseClone copies the Id and every other field of the full runtime type, so the
            // clone shares the same Id as the original.
            return (AudioFileContent)this.MemberwiseClone();
        }
    }
}
