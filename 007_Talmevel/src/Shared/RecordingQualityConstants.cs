/*
 * Defines each recorder quality level as one shared RecordingQualityLevel instance. The
 * constructor takes its arguments in the order name, Resolution, frame rate, video bits per
 * second, audio bits per second and MBR count. Primary levels carry an audio bitrate, and
 * secondary levels pass 0. Several secondary levels share a name and Resolution and differ only in
 * frame rate and bitrates, so ResolutionName alone does not pick out a level.
 */
using Talmevel.Data;

namespace Talmevel.Shared
{
    /// <summary>
    /// The recording quality levels a recorder offers: the primary (camera) stream's, with audio, and the secondary
    /// (screen) stream's, without. Names give the picture height and the frame rate.
    /// </summary>
    public static class RecordingQualityConstants
    {
        /// <summary>
        /// The lowest primary level, 320x240 at 30 fps with 300000 video and 64000 audio bits per
        /// second. It is the only primary level with an MBR count of 1.
        /// </summary>
        public static readonly RecordingQualityLevel Primary240p30 = new RecordingQualityLevel("240p", Resolution.Mode320x240, 30, 300000, 64000, 1);
        public static readonly RecordingQualityLevel Primary576p30 = new RecordingQualityLevel("576p", Resolution.Mode720x576, 30, 1000000, 96000, 3);
        public static readonly RecordingQualityLevel Primary600p30 = new RecordingQualityLevel("600p", Resolution.Mode800x600, 30, 1200000, 96000, 3);
        public static readonly RecordingQualityLevel Primary720p30 = new RecordingQualityLevel("720p", Resolution.Mode1280x720, 30, 2000000, 128000, 3);
        public static readonly RecordingQualityLevel Primary1080p30 = new RecordingQualityLevel("1080p", Resolution.Mode1920x1080, 30, 4000000, 128000, 3);
        /// <summary>
        /// Shares the Mode1920x1080 Resolution with Primary1080p30. Only the frame rate of 60 and
        /// the video bitrate of 6000000 tell them apart.
        /// </summary>
        public static readonly RecordingQualityLevel Primary1080p60 = new RecordingQualityLevel("1080p60", Resolution.Mode1920x1080, 60, 6000000, 128000, 3);

        /// <summary>
        /// Secondary levels pass 0 as the audio bitrate, which RecordingQualityLevel documents as a
        /// stream without audio.
        /// </summary>
        public static readonly RecordingQualityLevel Secondary480p15 = new RecordingQualityLevel("480p", Resolution.Mode640x480, 15, 500000, 0, 1);
        public static readonly RecordingQualityLevel Secondary640p15 = new RecordingQualityLevel("640p", Resolution.Mode960x640, 15, 750000, 0, 3);
        public static readonly RecordingQualityLevel Secondary720p30 = new RecordingQualityLevel("720p", Resolution.Mode1280x720, 30, 1500000, 0, 3);
        /// <summary>
        /// From here through Secondary1024p30, every level reports "1024p" and Mode1280x1024. The
        /// video bitrate rises with the frame rate, from 340000 at 4 fps to 2000000 at 30 fps. The
        /// MBR count is 1 at 4 and 8 fps and 3 above.
        /// </summary>
        public static readonly RecordingQualityLevel Secondary1024p4 = new RecordingQualityLevel("1024p", Resolution.Mode1280x1024, 4, 340000, 0, 1);
        public static readonly RecordingQualityLevel Secondary1024p8 = new RecordingQualityLevel("1024p", Resolution.Mode1280x1024, 8, 500000, 0, 1);
        public static readonly RecordingQualityLevel Secondary1024p12 = new RecordingQualityLevel("1024p", Resolution.Mode1280x1024, 12, 750000, 0, 3);
        public static readonly RecordingQualityLevel Secondary1024p30 = new RecordingQualityLevel("1024p", Resolution.Mode1280x1024, 30, 2000000, 0, 3);
        public static readonly RecordingQualityLevel Secondary1080p15 = new RecordingQualityLevel("1080p", Resolution.Mode1920x1080, 15, 1500000, 0, 3);
        public static readonly RecordingQualityLevel Secondary1080p30 = new RecordingQualityLevel("1080p", Resolution.Mode1920x1080, 30, 3000000, 0, 3);
    }
}
