using System;

using Newtonsoft.Json;

using Talmevel.Common.Media;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    /// <summary>
    /// Represents the stream for an audio. It has additional audio sepcific properties, such as sample rate and channels.
    /// </summary>
    public class AudioStreamDescriptor : BaseStreamDescriptor
    {
        /// <summary>
        /// Construct a new Audio Descriptor
        /// </summary>
        public AudioStreamDescriptor() : base(StreamDescriptorType.Audio) { }
        /// <summary>
        /// Sets what sample rate this audio file is encoded in.
        /// </summary>
        [JsonProperty("sample_rate")]
        public uint SampleRate { get; set; }

        /// <summary>
        /// Sets how many channels this audio file has.
        /// </summary>
        [JsonProperty("channels")]
        public int Channels { get; set; }

        /// <summary>
        /// Gets a GUID representing this audio codec type, if we recognize it.
        /// </summary>
        public Guid? CodecId
        {
            // The lookup is run on every read and gives null for an unrecognised or null codec
            // name.
            get {
                Guid? id;
                CodecParser.TryParseAudioCodecId(CodecName, out id);
                return id;
            }
        }
    }
}
