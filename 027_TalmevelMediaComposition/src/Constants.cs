/*
 * Holds shared read-only settings for the composition code: default values with matching
 * tolerances, source identifiers, audio and sanitizer limits, and progress-watcher time windows.
 * CompositionUtil reads AudioOnlyImageFile from here, and TimeTolerance groups timeline tolerances
 * under a nested class.
 */
using System;

namespace Talmevel.Media.Composition
{
    public static class Constants
    {
        public static readonly double AlphaDefault = 1d;
        public static readonly double AlphaTolerance = 0.01;
        public static readonly double AudioGainDefault = 0d;
        public static readonly double AudioGainTolerance = 0.01;
        /// <summary>
        /// A bare file name; CompositionUtil.AudioOnlyImageFile joins it to the assembly folder and
        /// caches that full path on first read.
        /// </summary>
        public static readonly string AudioOnlyImageFile = "audio_only.png";
        public static readonly string AudioOnlySourceId = "audio-only";
        public static readonly int AudioSamplesPerSecond = 44100;
        public static readonly long CrossfadeDuration = 500000000;
        public static readonly int DefaultAudioBitrateForSanitizers = 128000; // 128kbps
        /// <summary>
        /// Half a second; every other component passed to the constructor is zero.
        /// </summary>
        public static readonly TimeSpan FirstThumbnailPaddingTime = new TimeSpan(days: 0, hours: 0, minutes: 0, seconds: 0, milliseconds: 500);
        public static readonly double MaxFramerateForSanitizers = 60; // fps
        public static readonly double PodcastProgressWatcherWorstRatio = 50; // l(t)/t ratio where insufficient_data -> start generation
        public static readonly TimeSpan ProgressWatcherInitialBlindTime = new TimeSpan(hours: 0, minutes: 2, seconds: 0);
        public static readonly TimeSpan ProgressWatcherTimeWindow = new TimeSpan(hours: 0, minutes: 10, seconds: 0);
        public static readonly string ThumbSourceIdFirstFramePrefix = "first_frame";
        public static readonly double ViewerProgressWatcherWorstRatio = 25; // l(t)/t ratio where insufficient_data -> start generation

        /// <summary>
        /// Nested so callers write Constants.TimeTolerance.TimelineSimplify, keeping timeline
        /// tolerances apart from the other settings.
        /// </summary>
        public class TimeTolerance
        {
            public static readonly ulong TimelineSimplify = 1000;
            public static readonly ulong TimelineTighten = 100;
        }
    }
}
