namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Linq;

    using Newtonsoft.Json;

    using Talmevel.Common;
    using Talmevel.Numerics.Long1;
    using Talmevel.Media.Ffmpeg.Compact;
    using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

    /// <summary>
    /// The FFprobe object model for the frame entry
    /// </summary>
    public class FrameDescriptor : BaseSampleDescriptor
    {
        /// <summary>
        /// Gets or sets the media type of the frame data
        /// </summary>
        [JsonProperty("media_type")]
        public string MediaType { get; set; }

        /// <inheritdoc />
        [JsonIgnore]
        public override bool IsVideo => this.MediaType?.ToLowerInvariant()?.Trim()?.Equals("video", StringComparison.OrdinalIgnoreCase) ?? false;

        /// <inheritdoc />
        [JsonIgnore]
        public override bool IsAudio => this.MediaType?.ToLowerInvariant()?.Trim()?.Equals("audio", StringComparison.OrdinalIgnoreCase) ?? false;

        /// <inheritdoc />
        public override bool IsKeyFrame => this.KeyFrame != 0;

        /// <summary>
        /// Gets or sets a value indicating whether the frame is a keyframe (non-zero if so)
        /// </summary>
        [JsonProperty("key_frame")]
        public int KeyFrame { get; set; }

        /// <inheritdoc />
        [JsonProperty("stream_index")]
        public override int StreamIndex { get; set; }

        /// <inheritdoc />
        [JsonProperty("pkt_pts")]
        public override long PacketPts { get; set; }

        /// <inheritdoc />
        [JsonProperty("pkt_pts_time")]
        public override float PacketPtsSeconds { get; set; }

        /// <inheritdoc />
        [JsonProperty("pkt_dts")]
        public override long PacketDts { get; set; }

        /// <inheritdoc />
        [JsonProperty("pkt_dts_time")]
        public override float PacketDtsSeconds { get; set; }

        /// <summary>
        /// Gets or sets the pkt best effort timestamp value
        /// </summary>
        [JsonProperty("best_effort_timestamp")]
        public long BestEffortTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the best effort timestamp (sec)
        /// </summary>
        [JsonProperty("best_effort_timestamp_time")]
        public float BestEffortTimestampTime { get; set; }

        /// <inheritdoc />
        [JsonProperty("pkt_duration")]
        public override long PacketDuration { get; set; }

        /// <inheritdoc />
        [JsonProperty("pkt_duration_time")]
        public override float PacketDurationSeconds { get; set; }

        /// <summary>
        /// Gets or sets the frame byte position offset in the file
        /// </summary>
        [JsonProperty("pkt_pos")]
        public long FrameFileOffset { get; set; }

        /// <inheritdoc />
        [JsonProperty("pkt_size")]
        public override long PacketSizeInBytes { get; set; }

        #region Audio
        /// <summary>
        /// Gets or sets the sample format (equivalent to bit format for audio)
        /// </summary>
        [JsonProperty("sample_fmt")]
        public string AudioSampleFormat { get; set; }

        /// <summary>
        /// Gets or sets the number of samples in the frame (possibly not set for audio)
        /// </summary>
        [JsonProperty("nb_samples")]
        public int? AudioNumberOfSamples { get; set; }

        /// <summary>
        /// Gets or sets the audio channels of the frame
        /// </summary>
        [JsonProperty("channels")]
        public int? Channels { get; set; }

        /// <summary>
        /// Gets or sets the audio channel layout
        /// </summary>
        [JsonProperty("channel_layout")]
        public string ChannelLayout { get; set; }
        #endregion

        #region Video
        /// <summary>
        /// Gets or sets the image width
        /// </summary>
        [JsonProperty("width")]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets image height
        /// </summary>
        [JsonProperty("height")]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets image pixel format (alpha/rgb stuff)
        /// </summary>
        [JsonProperty("pix_fmt")]
        public string PixelFormat { get; set; }

        /// <summary>
        /// Gets or sets image Sample aspect ratio (how the pixel itself is shaped, x by y)
        /// </summary>
        [JsonProperty("sample_aspect_ratio")]
        [JsonConverter(typeof(ColonDelimitedFractionJsonConverter))]
        [CompactConverter(typeof(ColonDelimitedFractionCompactConverter))]
        public Fraction SampleAspectRatio { get; set; }

        /// <summary>
        /// Gets or sets picture type of the frame (useful for codecs with b-frames)
        /// </summary>
        [JsonProperty("pict_type")]
        public string PictureType { get; set; }

        /// <summary>
        /// Gets a value indicating what type of video frame this frame is
        /// </summary>
        public VideoFrameType? VideoFrameType
        {
            // The picture type is matched case-sensitively to a VideoFrameType member (ffprobe's
            // "b" is BI, not B). Blank, null or unrecognised values give null instead.
            get
            {
                VideoFrameType? result = null;
                if (!string.IsNullOrWhiteSpace(this.PictureType))
                {
                    Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.VideoFrameType parsed;
                    if (Enum.TryParse(this.PictureType, out parsed))
                    {
                        result = parsed;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the frame is an interlaced frame or progressive frame
        /// </summary>
        [JsonProperty("interlaced_frame")]
        public int InterlacedFrame { get; set; }

        /// <summary>
        /// Get a list of all unique resolutions observed in a collection of frame descriptors.
        /// </summary>
        /// <param name="frameDescriptors">
        /// Frame descriptors to observe for resolutions.
        /// </param>
        /// <returns>
        /// A collection of unique resolutions observed in the provided list of frame descriptors.
        /// </returns>
        public static List<Size> GetAllResolutions(IEnumerable<FrameDescriptor> frameDescriptors)
        {
            // An empty input returns an empty list. The list is never null.
            List<Size> result = new List<Size>();

            ChkArg.IsNotNull(frameDescriptors, nameof(frameDescriptors));
            if (frameDescriptors.Any())
            {
                // Duplicates are removed by Size's value equality, in first-seen order. Frames
                // without dimensions show up as 0x0.
                result = frameDescriptors.Select(fd => new Size(fd.Width, fd.Height)).Distinct().ToList();
            }

            return result;
        }

        /// <summary>
        /// Gets true if any observed frame is a B-Frame.
        /// </summary>
        /// <param name="frameDescriptors">
        /// Frame descriptors to observe for B-Frames.
        /// </param>
        /// <returns>
        /// True, if we observed at least one B-Frame in the list of frame descriptors.
        /// </returns>
        public static bool HasBFrames(IEnumerable<FrameDescriptor> frameDescriptors)
        {
            bool result = false;

            ChkArg.IsNotNull(frameDescriptors, nameof(frameDescriptors));
            if (frameDescriptors.Any())
            {
                // Each frame's picture type is parsed here; an unknown pict_type counts as not a B-Frame.
                result = frameDescriptors.Any(fd => fd.VideoFrameType.HasValue && fd.VideoFrameType.Value == Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.VideoFrameType.B);
            }

            return result;
        }

        /// <summary>
        /// Gets a value indicating whether a list of sample descriptors is actually a list of frame descriptors.
        /// </summary>
        /// <param name="sampleDescriptors">
        /// The sample descriptors.
        /// </param>
        /// <returns>
        /// True if the provided sample descriptors are frame descriptors, false otherwise.
        /// </returns>
        public static bool AreFrameDescriptors(IEnumerable<ISampleDescriptor> sampleDescriptors)
        {
            ChkArg.IsNotNull(sampleDescriptors, nameof(sampleDescriptors));
            // Only the first element is checked. A mixed sequence counts as frame descriptors if
            // it begins with one, and an empty sequence gives false.
            return sampleDescriptors.Any() && sampleDescriptors.First() is FrameDescriptor;
        }

        #endregion Video
    }
}
