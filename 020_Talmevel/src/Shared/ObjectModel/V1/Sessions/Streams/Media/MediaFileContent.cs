using System;
using System.Runtime.Serialization;
using Talmevel.Common.Media.ObjectModel;
using Talmevel.Shared.ObjectModel.V1.TimedObjects;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
    /// <summary>
    /// Contains audio or video metadata  about the content of a media files.
    /// Note: Warning This class is polymorphic and has a member called "type"
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public abstract class MediaFileContent : RelativelyTimedObject
    {
        /// <summary>
        /// The bitrate of this content.
        /// </summary>
        [DataMember]
        public double? Bitrate { get; set; }

        /// <summary>
        /// The number of discontinuities in this stream.
        /// Note: null means this value has not been set
        /// </summary>
        [DataMember]
        public long? DiscontinuityCount { get; set; }

        /// <summary>
        /// The framerate of this (video) content.
        /// </summary>
        [DataMember]
        public double? Framerate { get; set; }

        /// <summary>
        /// The intended framerate of this (video) content.
        /// </summary>
        /// <remarks> 
        /// Typically, the intended framerate is set when
        /// interpolated frames are generated when a monotonically increasing timestamp is not
        /// detected. These frames are inserted until the next valid frame (ie. the next frame
        /// whose timestamp is greater than the previous one) is found.
        ///
        /// The ffmpeg program is instructed to generate exactly as many intervening frames
        /// as possible to bring the framerate up to the intended framerate (if the gap between
        /// the current and subsequent frames is small, we may not generate a full intended
        /// framerate worth of frames.
        ///
        /// In low bandwidth situations, we go to a 1fps(ish) slide show mode to avoid choppy
        /// video.
        /// </remarks>
        [DataMember]
        public double? IntendedFramerate { get; set; }

        /// <summary>
        /// Contains the total number of invalid frames in the recording.
        /// </summary>
        /// <remarks>
        /// This captures scenarios when a stream of timestamps is detected to be all equal to
        /// each other. When this happens, we set all frames to be invalid until a valid
        /// timestamp is detected so that the frames will not have a duration of zero.
        /// </remarks>
        [DataMember]
        public long? InvalidFrameCount { get; set; }

        /// <summary>
        /// Gets or sets the media file that owns this media file content.
        /// </summary>
        [DataMember]
        public MediaFile MediaFile { get; set; }

        /// <summary>
        /// Contains the total number of overlapping timestamps detected in the recording.
        /// </summary>
        /// <remarks>
        /// This captures scenarios when a backfill occurs after a loss of synchronization with
        /// our recording module and the recorder starts again at an earlier timestamp (a.k.a.
        /// clock jump). When this happens, we bump up all subsequent frames so that they do
        /// not overlap with previous frames and retain the ordering of all frames.
        /// </remarks>
        [DataMember]
        public long? OverlappingFrameCount { get; set; }

        /// <summary>
        /// Total number of frames in this content.
        /// </summary>
        [DataMember]
        public long? TotalFrames { get; set; }

        /// <summary>
        /// The type of the content.  This also indicates to the enclosing object
        /// whether currenty is an audio or video object
        /// </summary>
        [DataMember]
        public MediaType Type { get; set; }

        /// <summary>
        /// The largest timestamp gap between two frames
        /// </summary>
        [DataMember]
        public TimeSpan? LargestFrameGap { get; set; }

        /// <summary>
        /// Gets any non-persisted information that might be stored within the metadata.
        /// </summary>
        public NonPersistedMediaInfo NonPersisted
        {
            // Dispatches to the NonPersisted property of the concrete subtype. Any other subclass
            // gets null.
            get
            {
                var metadataObject = this as AudioFileContent;
                if (metadataObject != null)
                {
                    return metadataObject.NonPersisted;
                }

                var videoMetadataObject = this as VideoFileContent;
                if (videoMetadataObject != null)
                {
                    return videoMetadataObject.NonPersisted;
                }

                return null;
            }
        }
    }
}
