namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;


    /// <summary>
    /// A class that represents an archive entry for a MediaFileContent.
    /// </summary>
    [DataContract]
    public class ArchivalMediaFileContent
    {
        /// <summary>
        /// The local Id for this media file content.
        /// </summary>
        [DataMember]
        public int ID;

        /// <summary>
        /// The public Id for this media file content.
        /// </summary>
        [DataMember]
        public Guid PublicID;

        /// <summary>
        /// The local Id of the media file this media file content is on.
        /// </summary>
        [DataMember]
        public int MediaFileID;

        /// <summary>
        /// The MediaType of this media file content.
        /// </summary>
        [DataMember]
        public MediaType MediaType;

        /// <summary>
        /// Gets or sets the average framerate if this is VideoMediaFileContent, null otherwise.
        /// </summary>
        [DataMember]
        public double? Framerate;

        /// <summary>
        /// The overall framerate distribution.
        /// </summary>
        [DataMember]
        [Obsolete("This field has been purged from our codebase but kept here to support deserialization of old archive data.", true)]
        public double? FramerateDistribution;

        /// <summary>
        /// The intended video content framerate.
        /// </summary>
        [DataMember]
        public double? IntendedFramerate;

        /// <summary>
        /// The average video bitrate.
        /// </summary>
        [DataMember]
        public double? Bitrate;

        /// <summary>
        /// The video Codec Identifier.
        /// </summary>
        [DataMember]
        public uint? VideoCodecFourCC;

        /// <summary>
        /// Gets or sets the number of video frames in the file.
        /// </summary>
        [DataMember]
        public long? TotalFrames;

        /// <summary>
        /// Gets or sets the number of invalid frames in the file, including valid blank/still frames.
        /// </summary>
        [DataMember]
        public long? InvalidFrameCount;

        /// <summary>
        /// Gets or sets the number of invalid video frames in the file that are not blank/still frames.
        /// </summary>
        [DataMember]
        public long? DiscontinuityCount;

        /// <summary>
        /// Gets or sets the number of frames that have a duplicate timestamp with another frame.
        /// </summary>
        [DataMember]
        public long? OverlappingFrameCount;

        /// <summary>
        /// Gets or sets the tick value for the beginning of the file.
        /// It should be the first (zeroeth) frame of the file.
        /// </summary>
        [DataMember]
        public long? StartTick;

        /// <summary>
        /// Gets or sets the tick value for the end of the file.
        /// It should be the (TotalFrames - 1)'th frame of the file.
        /// </summary>
        [DataMember]
        public long? EndTick;

        /// <summary>
        /// Gets or sets the width of the frame.
        /// </summary>
        [DataMember]
        public int? Width;

        /// <summary>
        /// Gets or sets the height of the frame.
        /// </summary>
        [DataMember]
        public int? Height;

        /// <summary>
        /// Gets or sets the numerator of the pixel aspect ratio.
        /// </summary>
        [DataMember]
        public int? PixelAspectRatioX;

        /// <summary>
        /// Gets or sets the denominator of the pixel aspect ratio.
        /// </summary>
        [DataMember]
        public int? PixelAspectRatioY;

        /// <summary>
        /// Gets or sets the number of audio channels.
        /// </summary>
        [DataMember]
        public int? ChannelCount;

        /// <summary>
        /// Gets or sets the id of the audio codec.
        /// </summary>
        [DataMember]
        public Guid? AudioCodecID;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalMediaFileContent"/> class.
        /// </summary>
        /// <param name="id">The local Id of this media file content.</param>
        /// <param name="publicId">The public Id of this media file content.</param>
        /// <param name="mediaFileId">The local Id of the media file this media file content is on.</param>
        /// <param name="mediaType">The MediaType of this media file content.</param>
        /// <param name="framerate">The video frame rate information, if any.</param>
        /// <param name="intendedFramerate">The video content frame rate information, if any.</param>
        /// <param name="bitrate">The video average bitrate information, if any.</param>
        /// <param name="videoCodecFourCC">The video Codec Identifier, if any.</param>
        /// <param name="totalFrames">The number of video frames in the file, if any.</param>
        /// <param name="invalidFrameCount">The number of invalid frames in the file, including valid blank/still frames, if any.</param>
        /// <param name="discontinuityCount">The number of invalid video frames in the file that are not blank/still frames, if any.</param>
        /// <param name="overlappingFrameCount">The number of frames that have a duplicate timestamp with another frame, if any.</param>
        /// <param name="startTick">The tick value for the beginning of the file, if any.</param>
        /// <param name="endTick">The tick value for the end of the file, if any.</param>
        /// <param name="width">The width of the frame, if any.</param>
        /// <param name="height">The height of the frame, if any.</param>
        /// <param name="pixelAspectRatioX">The numerator of the pixel aspect ratio, if any.</param>
        /// <param name="pixelAspectRatioY">The denominator of the pixel aspect ratio, if any.</param>
        /// <param name="channelCount">The number of audio channels, if any.</param>
        /// <param name="audioCodecId">The id of the audio codec, if any.</param>
        public ArchivalMediaFileContent(
            int id,
            Guid publicId,
            int mediaFileId,
            MediaType mediaType,
            double? framerate,
            double? intendedFramerate,
            double? bitrate,
            uint? videoCodecFourCC,
            long? totalFrames,
            long? invalidFrameCount,
            long? discontinuityCount,
            long? overlappingFrameCount,
            long? startTick,
            long? endTick,
            int? width,
            int? height,
            int? pixelAspectRatioX,
            int? pixelAspectRatioY,
            int? channelCount,
            Guid? audioCodecId)
        {
            // Loading an archive bypasses this constructor. FramerateDistribution is never set
            // here, because it is obsolete as an error and kept only so that older archives still
            // load.
            this.ID = id;
            this.PublicID = publicId;
            this.MediaFileID = mediaFileId;
            this.MediaType = mediaType;
            // Framerate is null for non-video content.
            this.Framerate = framerate;
            this.IntendedFramerate = intendedFramerate;
            this.Bitrate = bitrate;
            // VideoCodecFourCC is stored as a raw uint, not as text.
            this.VideoCodecFourCC = videoCodecFourCC;
            // The frame counts are stored independently, and no relation between them, such as
            // InvalidFrameCount ≤ TotalFrames, is enforced here.
            this.TotalFrames = totalFrames;
            this.InvalidFrameCount = invalidFrameCount;
            this.DiscontinuityCount = discontinuityCount;
            this.OverlappingFrameCount = overlappingFrameCount;
            // StartTick and EndTick are taken as given and are not checked against each other.
            this.StartTick = startTick;
            this.EndTick = endTick;
            this.Width = width;
            this.Height = height;
            // PixelAspectRatioX and PixelAspectRatioY form a ratio, for example 4 and 3. A zero or
            // null denominator is accepted here, so anyone dividing by it must guard.
            this.PixelAspectRatioX = pixelAspectRatioX;
            this.PixelAspectRatioY = pixelAspectRatioY;
            // ChannelCount and AudioCodecID apply to audio content and may be null for video-only
            // content.
            this.ChannelCount = channelCount;
            this.AudioCodecID = audioCodecId;
        }
    }
}
