using System;
using Talmevel.Settings.LegacyXml;

namespace Talmevel.Media.Properties
{
    /// <summary>
    /// Settings for Talmevel.Media assembly.
    /// </summary>
    [FromAppConfig("Talmevel.Media.Properties.Settings")]
    public class Settings : Talmevel.Settings.SettingsProvider<Settings>
    {
        /// <summary>
        /// Setting which allows media fimes to be identified by an automatically changeable extension (e.g. .mov->.mp4) to address known FFMpeg bugs
        /// </summary>
        [FromAppConfig("Talmevel.Shared.Settings")]
        public bool FilenameNormalizationEnabled { get; private set; } = false;

        /// <summary>
        /// At 3 s per GOP, a 9 s HLS segment holds three GOPs.
        /// </summary>
        public TimeSpan H264GopDuration { get; private set; } = TimeSpan.FromSeconds(3.00);

        /// <summary>
        /// Multiple of the target bitrate; 2.00 allows peaks up to twice the target.
        /// </summary>
        public double H264MaxBitrateMultiple { get; private set; } = 2.00;

        /// <summary>
        /// The upper limit on how low quality our h264 encodes will be (for each I-, P-, and B-Frame).
        /// </summary>
        public int H264MaxQuantizer { get; private set; } = 42;

        /// <summary>
        /// Kept a whole multiple of H264GopDuration, so each segment holds whole GOPs.
        /// </summary>
        public TimeSpan HlsSegmentDuration { get; private set; } = TimeSpan.FromSeconds(9);

        public TimeSpan JanusKeepAlivePeriod { get; private set; } = new TimeSpan(0, 0, 15);

        /// <summary>
        /// 500 ms, i.e. two polls per second.
        /// </summary>
        public TimeSpan JanusVideoRoomPollingInterval { get; private set; } = new TimeSpan(0, 0, 0, 0, 500);

        /// <summary>
        /// 512 * 1000 = 512,000.
        /// </summary>
        public int LegacyReencodeBitrateTargetMinimum { get; private set; } = 512 * 1000; //v/top has historically been around 512kb videos so rounding up from there.

        public string StunUrl { get; private set; } = "stun.l.google.com:19302";
    }
}
