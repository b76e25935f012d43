using Newtonsoft.Json;

using Talmevel.Numerics.Long1;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    public abstract class BaseStreamDescriptor : IStreamDescriptor
    {
        /// <summary>
        /// StreamType of this StreamDescriptor.
        /// </summary>
        public StreamDescriptorType StreamType { get; }

        /// <summary>
        /// True if this stream is video type.
        /// </summary>
        public bool IsVideo => this.StreamType == StreamDescriptorType.Video;

        /// <summary>
        /// True if this stream is audio type.
        /// </summary>
        public bool IsAudio => this.StreamType == StreamDescriptorType.Audio;

        /// <summary>
        /// True if this stream is an image type.
        /// </summary>
        public bool IsImage => this.StreamType == StreamDescriptorType.Image;

        /// <summary>
        /// Construct a StreamDescriptor. You shouldn't use this base class directly.
        /// </summary>
        public BaseStreamDescriptor(StreamDescriptorType streamDescriptorType)
        {
            // The type is fixed here and cannot change later, so IsVideo, IsAudio and IsImage stay
            // consistent.
            StreamType = streamDescriptorType;
        }

        /// <summary>
        /// The codec identifier for an encoded media stream.
        /// </summary>
        [JsonProperty("codec_name")]
        public string CodecName { get; set; }

        /// <summary>
        /// Long-form codec name for an encoded media stream.
        /// </summary>
        [JsonProperty("codec_long_name")]
        public string CodecLongName { get; set; }

        /// <summary>
        /// The profile name in string form an encoded media stream.
        /// </summary>
        [JsonProperty("profile")]
        public string ProfileStr { get; set; }

        /// <summary>
        /// The codec type if it's video, audio, etc.
        /// </summary>
        [JsonProperty("codec_type")]
        public string CodecType { get; set; }

        /// <summary>
        /// Duration in seconds.
        /// </summary>
        [JsonProperty("duration")]
        public double? Duration { get; set; }

        /// <summary>
        /// Start time in seconds.
        /// </summary>
        [JsonProperty("start_time")]
        public double? StartTime { get; set; }

        /// <summary>
        /// Duration as a non-normalized multiple of Time Base Units.
        /// </summary>
        [JsonProperty("duration_ts")]
        public long? DurationTimeBase { get; set; }

        /// <summary>
        /// Duration as a non-normalized multiple of Time Base Units.
        /// </summary>
        public Fraction DurationFraction
            // If most of the elements are null, keep returning null.
            => TimeBaseFraction == null || !DurationTimeBase.HasValue
                ? null
                : TimeBaseFraction * DurationTimeBase.Value;

        /// <summary>
        /// Time base without any division applied as a string e.g. "1/1000".
        /// </summary>
        [JsonProperty("time_base")]
        public string TimeBase { get; set; }

        /// <summary>
        /// Time base without any division applied expressed as a fraction.
        /// </summary>
        public Fraction TimeBaseFraction
            => string.IsNullOrWhiteSpace(TimeBase) ? null : Fraction.FromString(TimeBase);

        /// <summary>
        /// Bitrate in bits per second.
        /// </summary>
        [JsonProperty("bit_rate")]
        public long Bitrate { get; set; }

        /// <summary>
        /// The stream index of this stream.
        /// </summary>
        [JsonProperty("index")]
        public int Index { get; set; }

        public FrameDescriptor FirstFrame { get; set; }

        /// <summary>
        /// Null when the container does not report a frame count.
        /// </summary>
        [JsonProperty("nb_frames")]
        public int? NumFrames { get; set; }
    }
}
