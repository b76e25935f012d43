/*
 * Maps RecordingQuality values to primary RecordingQualityLevel constants and back, and reads or
 * writes the primary quality stored in Properties.Common.Default.PrimaryQualitySettings.
 * GetRecordingQualityLevel is the table the other methods rely on, either directly or through the
 * reverse lookup. The reverse lookup compares a resolution and video bitrate against the Ultra,
 * High and Standard levels in that order. The setter clamps a level to the stored maximums before
 * saving, and the custom check compares the stored values with each level field by field.
 */
using System;
using System.Linq;
using Talmevel.Data;
using Talmevel.Recorder.Properties;
using Talmevel.Server.Services;
using Talmevel.Shared;

namespace Talmevel.Recorder
{
    public static class PrimaryRecordingConstants
    {
        /// <summary>
        /// Basic and any value without its own case fall to the 240p level, so an out-of-range enum
        /// value does not throw.
        /// </summary>
        public static RecordingQualityLevel GetRecordingQualityLevel(RecordingQuality quality)
        {
            switch (quality)
            {
                case RecordingQuality.Ultra:
                    return RecordingQualityConstants.Primary1080p30;
                case RecordingQuality.High:
                    return RecordingQualityConstants.Primary720p30;
                case RecordingQuality.Standard:
                    return RecordingQualityConstants.Primary576p30;
                case RecordingQuality.Basic:
                default:
                    return RecordingQualityConstants.Primary240p30;
            }
        }
        
        /// <summary>
        /// Tests levels from highest to lowest and returns the first whose resolution and video
        /// bitrate are both reached; the audio bitrate takes no part. For example, a resolution
        /// that meets Ultra's but a video bitrate that only meets High's yields High, and input
        /// that meets no tested level yields Basic. Resolution values compare as numbers, which
        /// callers supply as pixel counts cast to Resolution.
        /// </summary>
        public static RecordingQuality GetQualityForResolutionAndBitrate(Resolution res, int bitrateVideo, int bitrateAudio)
        {
            var quality = RecordingQuality.Basic;

            RecordingQualityLevel primaryUltraQuality = GetRecordingQualityLevel(RecordingQuality.Ultra);
            RecordingQualityLevel primaryHighQuality = GetRecordingQualityLevel(RecordingQuality.High);
            RecordingQualityLevel primaryStandardQuality = GetRecordingQualityLevel(RecordingQuality.Standard);
            
            if ((res >= primaryUltraQuality.Resolution) && (bitrateVideo >= primaryUltraQuality.BitrateVideo))
            {
                quality = RecordingQuality.Ultra;
            }
            else if ((res >= primaryHighQuality.Resolution) && (bitrateVideo >= primaryHighQuality.BitrateVideo))
            {
                quality = RecordingQuality.High;
            }
            else if ((res >= primaryStandardQuality.Resolution) && (bitrateVideo >= primaryStandardQuality.BitrateVideo))
            {
                quality = RecordingQuality.Standard;
            }

            return quality;
        }

        /// <summary>
        /// Reflects the saved settings, so after a clamped SetPrimaryQualitySettings this can
        /// report a lower level than the one requested.
        /// </summary>
        public static RecordingQuality GetQualityForPrimaryRecordingSettings()
        {
            return GetQualityForResolutionAndBitrate(
                (Resolution)Properties.Common.Default.PrimaryQualitySettings.PixelCount,
                Properties.Common.Default.PrimaryQualitySettings.VideoBitrate,
                Properties.Common.Default.PrimaryQualitySettings.AudioBitrate);
        }
        
        public static void SetPrimaryQualitySettings(RecordingQuality quality)
        {
            RecordingQualityLevel targetQuality = GetRecordingQualityLevel(quality);
                
            var qualitySettings = Properties.Common.Default.PrimaryQualitySettings;
            // Each value is capped at the stored maximum. For example, if MaxPixelCount is smaller
            // than the level's resolution, the smaller maximum is saved, and the stored settings
            // then no longer match that level exactly.
            qualitySettings.VideoBitrate = Math.Min(Properties.Common.Default.PrimaryQualitySettings.MaxVideoBitrate, targetQuality.BitrateVideo);
            qualitySettings.AudioBitrate = Math.Min(Properties.Common.Default.PrimaryQualitySettings.MaxAudioBitrate, targetQuality.BitrateAudio);
            qualitySettings.PixelCount = Math.Min(Properties.Common.Default.PrimaryQualitySettings.MaxPixelCount, (int)targetQuality.Resolution);
            // MBRCount is copied uncapped, and Framerate is left as it was.
            qualitySettings.MBRCount = targetQuality.MBRCount;

            // The edited settings object is assigned back through the property setter so the
            // stored setting receives the new values.
            Properties.Common.Default.PrimaryQualitySettings = qualitySettings;
        }

        /// <summary>
        /// Treats the stored maximums as if they were the settings in use, giving the highest level
        /// the reverse lookup can reach.
        /// </summary>
        public static RecordingQuality GetMaxPrimaryQuality()
        {
            return GetQualityForResolutionAndBitrate(
                (Resolution)Properties.Common.Default.PrimaryQualitySettings.MaxPixelCount,
                Properties.Common.Default.PrimaryQualitySettings.MaxVideoBitrate,
                Properties.Common.Default.PrimaryQualitySettings.MaxAudioBitrate);
        }

        /// <summary>
        /// Returns true when the stored settings match no level on all five of pixel count, audio
        /// bitrate, video bitrate, MBR count and frame rate; one mismatched field is enough to
        /// count as custom.
        /// </summary>
        public static bool IsCustomPrimaryQualitySet()
        {
            var hasQualityBeenSet = false;

            // Every enum value is checked, and a value without its own case maps to the 240p level
            // just as Basic does.
            foreach (RecordingQuality qualityToCheck in Enum.GetValues(typeof(RecordingQuality)).Cast<RecordingQuality>())
            {
                RecordingQualityLevel primaryQuality = GetRecordingQualityLevel(qualityToCheck);
                if ((int)primaryQuality.Resolution == Properties.Common.Default.PrimaryQualitySettings.PixelCount &&
                    primaryQuality.BitrateAudio == Properties.Common.Default.PrimaryQualitySettings.AudioBitrate &&
                    primaryQuality.BitrateVideo == Properties.Common.Default.PrimaryQualitySettings.VideoBitrate &&
                    primaryQuality.MBRCount == Properties.Common.Default.PrimaryQualitySettings.MBRCount &&
                    primaryQuality.FrameRate == Properties.Common.Default.PrimaryQualitySettings.Framerate)
                {
                    hasQualityBeenSet = true;
                    break;
                }
            }

            return !(hasQualityBeenSet);
        }
    }
}
