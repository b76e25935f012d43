using Talmevel.Common.Media;
using Talmevel.Common.Media.ObjectModel;
using System;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
    /// <summary>
    /// Video track metadata. Width and Height are the coded size, before rotation and per-frame
    /// resolution changes.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class VideoFileContent : MediaFileContent
    {
        /// <summary>
        /// Gets or sets the primary video codec profile.
        /// </summary>
        [DataMember]
        public VideoCodecProfile? CodecProfile { get; set; }

        [DataMember]
        public uint? VideoCodecFourCC { get; set; }

        [DataMember]
        public int? Height { get; set; }

        [DataMember]
        public int? PixelAspectRatioX
        {
            get;
            set;
        }

        [DataMember]
        public int? PixelAspectRatioY
        {
            get;
            set;
        }

        [DataMember]
        public int? Width
        {
            get;
            set;
        }
        [DataMember]

        public int? RotationDegree
        {
            get;
            set;
        }

        [DataMember]
        public double? MetadataFramerate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the largest keyframe interval within the timebase of this mediacontent as a timespan
        /// </summary>
        /// <remark>
        /// We only can find a lower bound on the gap, not an exact value, due to the way the keyframes are
        /// sampled.
        /// </remark>
        [DataMember]
        public TimeSpan? LargestKeyframeGap { get; set; }

        /// <summary>
        /// If true, this content uses bidirectional frames, meaning it has hidden
        /// latency due to frames needing decoded before they can be displayed.
        /// </summary>
        [DataMember]
        public bool? HasBFrames { get; set; }

        /// <summary>
        /// Gets or sets the primary video codec level.
        /// </summary>
        [DataMember]
        public VideoCodecLevel? CodecLevel { get; set; }

        /// <summary>
        /// Gets or sets the list of video resolutions that we found when parsing each frame
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<System.Drawing.Size> FrameLevelResolutions { get; set; }

        /// <summary>
        /// Gets any non-persisted information that might be stored within the metadata.
        /// </summary>
        [DataMember]
        public NonPersistedVideoInfo NonPersisted { get; set; }

        /// <summary>
        /// The resolution after rotation
        /// This is the resolution the video will appear to be when played through a video player
        /// </summary>
        public Size DisplayResolution
        {
            get
            {
                // Width and Height must be set, or .Value throws.
                var width = this.Width.Value;
                var height = this.Height.Value;

                // Width and height each take the largest value seen in any frame, taken
                // separately. For example, frames of 1280x720 and 960x1080 give 1280x1080.
                if (FrameLevelResolutions?.Any() == true)
                {
                    foreach (Size frameLevelResolution in FrameLevelResolutions)
                    {
                        if(frameLevelResolution.Width > width)
                        {
                            width = frameLevelResolution.Width;
                        }

                        if(frameLevelResolution.Height > height)
                        {
                            height = frameLevelResolution.Height;
                        }
                    }
                }

                // A rotation of 90 or 270 degrees swaps the axes. For example, 1920x1080 rotated
                // 90 degrees displays as 1080x1920.
                if (RotationDegree == null || RotationDegree.Value % 180 == 0)
                {
                    return new Size(width, height);
                }
                else
                {
                    return new Size(height, width);
                }
            }
        }

        public VideoFileContent ShallowClone()
        {
            // A shallow copy: FrameLevelResolutions, NonPersisted and MediaFile are shared with
            // the original.
            return (VideoFileContent)this.MemberwiseClone();
        }
    }
}
