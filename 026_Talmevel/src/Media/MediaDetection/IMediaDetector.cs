using System.Threading;
using Talmevel.Common;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Numerics.Int2;
using Talmevel.Settings;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media.MediaDetection
{
    /// <summary>
    /// options control how deeply the file is inspected, e.g. through MediaDetectionMode.
    /// </summary>
    public interface IMediaDetector
    {
        MediaFile DetectMediaFile(
            string mediaFilePath,
            ProgressTracker progressTracker,
            MediaDetectionOptions options,
            CancellationToken token);
    }

    /// <summary>
    /// Members are listed in order of increasing inspection depth.
    /// </summary>
    public enum MediaDetectionMode
    {
        HeaderOnly,
        Standard,
        FrameInspection,
        /// <summary>
        /// ffprobe's stream list and first frames, with the packets digested as they are read (FfprobeMediaDetector).
        /// </summary>
        FastShowStreamsAndFrames,

        // The names the ffmpeg media detector uses: the stream headers only, the packets, or every frame.
        Init = HeaderOnly,
        Packet = Standard,
        Frame = FrameInspection,
    }
}
