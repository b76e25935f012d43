using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Numerics.Int2;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media.Common.Encoding
{
    public interface IMediaOutputConfig
    {
        string OutputFilePath { get; }
    }

    /// <summary>
    /// Uninitialized (0) is the default, so a mode must be set explicitly.
    /// </summary>
    public enum ResizeMode
    {
        Uninitialized = 0,
        /// Resize the cropped input video to the final dimensions.
        /// This may distort the appearance of the video.
        Stretch,
        /// Crop the input video to the aspect ratio of the final dimensions and then resize.
        Crop,
        PreserveAspectRatio,
        PreserveAspectRatioNoLetterbox,
        PreserveAspectRatioFixedHeight,
        PreserveAspectRatioFixedWidth,
        /// Scale down (never up) to fit inside the final dimensions, keeping the aspect ratio, and pad to them.
        DownScaleWithPadding,

        // The names of the ffmpeg resize clause (FfmpegUtil.ResizeClause) for the modes above.
        Distort = Stretch,
        Letterbox = PreserveAspectRatio,
        ZoomCrop = PreserveAspectRatioNoLetterbox,
        ScaleUniformToWidth = PreserveAspectRatioFixedWidth,
        ScaleUniformToHeight = PreserveAspectRatioFixedHeight,

        // The names the composition engine (027) uses for the modes above.
        AddLetterboxes = PreserveAspectRatio,
        Fit = PreserveAspectRatio,
        Matte = PreserveAspectRatio,
        ShrinkToFit = DownScaleWithPadding,
    }

    /// <summary>
    /// The numeric values may be stored, so keep them stable.
    /// </summary>
    public enum StreamQualityLevelType
    {
        Primary = 0,
        Secondary = 1,
        Podcast = 2,

        // The names the composition engine (027) uses: the viewer's front-end streams, the ABR ladder of a secondary
        // stream, and a podcast.
        FrontEndStreams = Primary,
        AbrMid = Secondary,
        PodcastOnly = Podcast,
    }
}
