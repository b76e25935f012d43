namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
    using System;
    using System.Runtime.Serialization;
    using Talmevel.Common.Media.ObjectModel;

    /// <summary>
    /// Class wrapper for audio file content.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class AudioFileContent : MediaFileContent
    {
        /// <summary>
        /// Gets or sets the number of channels recorded in the file.
        /// </summary>
        [DataMember]
        public int? ChannelCount { get; set; }

        /// <summary>
        /// Gets or sets the codec ID of the audio recorded in the file.
        /// </summary>
        [DataMember]
        public Guid? AudioCodecID { get; set; }

        /// <summary>
        /// Gets or sets the sampling rate of the audio recorded in the file.
        /// </summary>
        [DataMember]
        public uint? SampleRateHz { get; set; }

        /// <summary>
        /// Gets or sets the info about non persisted audio.
        /// </summary>
        [DataMember]
        public NonPersistedAudioInfo NonPersisted { get; set; }

        /// <summary>
        /// Create a shallow copy of this object.
        /// </summary>
        /// <returns>The shallow copy of this object.</returns>
        public AudioFileContent ShallowClone()
        {
            // MemberwiseClone copies field values only. The clone keeps the same Id and shares the
            // NonPersisted object with the original, so changes to that object show in both.
            return (AudioFileContent)this.MemberwiseClone();
        }
    }
}
