using System;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Media {
    /// <summary>
    /// The resolution videopresets and description for them to be used to encode videopodcasts
    /// </summary>
    public enum VideoPodcastPreset
    {
        /// <summary>
        /// Order sets the listed position, not the value: HD576p is 8 but has Order 4, and
        /// HD1080_60FPS is 7 with Order 7.
        /// </summary>
        [EnumDescription(Description = "480p (Low Quality)",        Order = 1, Custom = "HideEnumValue")]
        SD480pLow = 0,
        [EnumDescription(Description = "480p (Medium Quality)",     Order = 2, Custom = "HideEnumValue")]
        SD480pMedium = 1,
        [EnumDescription(Description = "480p (High Quality)",       Order = 3, Custom = "HideEnumValue")]
        SD480pHigh = 2,
        [EnumDescription(Description = "576p (30 fps)",             Order = 4, Custom = "HideEnumValue")]
        HD576p = 8,
        /// <summary>
        /// Only the 720p, 1080p and 1080p60 presets lack HideEnumValue.
        /// </summary>
        [EnumDescription(Description = "720p (30 fps)",             Order = 5)]
        HD720p = 3,
        [EnumDescription(Description = "1080p (30 fps)",            Order = 6)]
        HD1080 = 4,
        /// <summary>
        /// Values 0 to 8 are all taken; a new preset takes 9.
        /// </summary>
        [EnumDescription(Description = "1080p (60 fps)", Order = 7)]
        HD1080_60FPS = 7,
        [EnumDescription(Description = "XGA Tablet type (Internal Only)",  Order = 8, Custom = "HideEnumValue")]
        XGATablet = 5,
        [EnumDescription(Description = "Viewer Encoding (Internal Only)",  Order = 9, Custom = "HideEnumValue")]
        ViewerEncode = 6
    }

    /// <summary>
    /// The content of the video podcast file. Over time videopodcast formats have changed to accommodate different kinds of content. For instance we can only have 2 streams in a normal videopodcast (H264 + AAC) so if you have a pip we can't record the secondary video as part of the download
    /// </summary>
    public enum VideoPodcastType
    {
        /// <summary>
        /// MixedVideo is 0, so an unset field or a default VideoPodcastSettings holds MixedVideo,
        /// not Uninitialized.
        /// </summary>
        [EnumDescription("Mixed Video", Custom = "HideEnumValue")]
        MixedVideo = 0,
        [EnumDescription("Primary Video Only")]
        PrimaryOnly = 1,
        [EnumDescription("Secondary Video Only")]
        SecondaryVideoOnly = 2,
        [EnumDescription("Picture-in-Picture")]
        PIP = 3,
        /// <summary>
        /// 4 is skipped.
        /// </summary>
        [EnumDescription("Side-by-Side")]
        SideBySide = 5,
        [EnumDescription("Tile All Streams")]
        Tile = 6,
        [EnumDescription("Tablet", Custom = "HideEnumValue")]
        Tablet = 7,
        [EnumDescription("PrimaryEncoding", Custom = "HideEnumValue")]
        PrimaryEncoding = 8,
        /// <summary>
        /// Uninitialized sits at int.MaxValue; new layouts take 9.
        /// </summary>
        [EnumDescription("Uninitialized", Custom = "HideEnumValue")]
        Uninitialized = int.MaxValue
    };

    /// <summary>
    /// This is to indicate why a podcast has no video {HLS never contains audio only files - this is an indication that the request was wrong}
    /// </summary>
    public enum PodcastDetails : byte
    {
        /// <summary>
        /// AudioAndVideo (3) equals AudioOnly | VideoOnly, though the type has no Flags; the byte
        /// backing caps values at 255.
        /// </summary>
        Uninitialized = 0,
        AudioOnly = 1,
        VideoOnly = 2,
        AudioAndVideo = 3,
    };

    /// <summary>
    /// This is to indicate the different kinds of stream types in the streaming package
    /// </summary>
    public enum HlsDetails : byte 
    {
        InterleavedAudioAndVideo = 0,
        SharedAudio = 1,
    };

    /// <summary>
    /// The algorithm/strategy to use when packaging audio and/or video with different lengths
    /// when OutputType is set to VideoPodcast.
    /// </summary>
    public enum StretchMode
    {
        None = 0, /// Use the FullDuration property instead.
        StretchAudioToFitVideo = 1,
        StretchVideoToFitAudio = 2,
        StretchAudioByValue = 3, /// Pass a stretch factor through the StretchAmount property.
    }

    /// <summary>
    /// Represents the settings for the Video Podcast
    /// </summary>
    public struct VideoPodcastSettings
    {
        /// <summary>
        /// In a default struct every number is 0 and type is MixedVideo.
        /// </summary>
        public Int32 canvasWidth, canvasHeight;       //Specifies the width, height and aspect ratio of the output VPCast
        public uint pipScaleFactorX, pipScaleFactorY; //When PiP is selected, these are the scaling factors for the secondary video resoltuion
        public VideoPodcastType type;                  //Represents the layout of the final VP
        public uint bitrateVideo;
        public uint bitrateAudio;
        public double fps;
    }
}
