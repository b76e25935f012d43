using System;
using Talmevel.Common.Media;

namespace Talmevel.Media.Ffmpeg
{
    /// <summary>
    /// The ffmpeg or ffprobe binary of an ffmpeg version is not where FfmpegUtil.GetFfmpegInstallFolder looks for it.
    /// </summary>
    public class FfmpegNotInstalledException : Exception
    {
        public FfmpegNotInstalledException(FfmpegVersion ffmpegVersion, string expectedPath)
            : base($"ffmpeg {ffmpegVersion} is not installed: {expectedPath} does not exist.")
        {
        }
    }
}
