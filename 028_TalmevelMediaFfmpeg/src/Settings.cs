using Talmevel.Settings;
using System;

namespace Talmevel.Media.Ffmpeg
{
    /// <summary>
    /// Defaults below apply when the settings provider supplies no value.
    /// </summary>
    public class Settings : SettingsProvider<Settings>
    {
        /// <summary>
        /// How often to provide a progress update when the total progress is indeterminate (such as with audio encoding from RTF).
        /// </summary>
        public TimeSpan ProgressUpdateInterval { get; set; } = TimeSpan.FromSeconds(5);

        /// <summary>
        /// The folder that holds ffmpeg and ffprobe for every version, where the machine has one build of them (as a Linux
        /// distribution installs them, in /usr/bin). Empty: each version's own folder (FfmpegUtil.GetFfmpegInstallFolder).
        /// </summary>
        public string FfmpegInstallFolder { get; set; } = "";

        /// <summary>
        /// The longer the video to analyze, the longer the histogram generating test takes.
        /// Since the histogram utility needs time to "warm up", we are unable to utilize normal progress updates.
        /// Thus we expect a duration for which we may not report progress.
        /// 
        /// After setting a maximum duration, we will start a clock as normal. However, the clock's progress will
        /// be scaled off of this number until we reach it's end. At that point the progress clock will stop and
        /// progress reports will no longer be made.
        /// 
        /// This number should be the largest single piece of media that we should expect. ie. it should include any
        /// indexing/muxing/post-processing times.
        /// </summary>
        public TimeSpan MaximumHistogramExtractionDuration { get; set; } = TimeSpan.FromMinutes(30);

        /// <summary>
        /// histogram extraction can report progress up 50% by estimated runtime. 
        /// This prevents a full run of new format extraction taking 2x the expected amount as we would previously hit
        /// the maximum progress before crediting the rest.
        /// 
        /// If set to <= 0, this will disable the limits of histogram extraction and let it proceed uncapped.
        /// Setting to values above 50 will enable very discontinuous progress values if seconds are needed.
        /// </summary>
        public double HistogramRtfProgressEstimate { get; set; } = 50;

        /// <summary>
        /// How many times do we want to reduce frames considered in our histogram generation.
        /// Talmevel's goal is a per minute update stream. However, we don't want the decoder and pipeline
        /// to take more time than total duration.
        /// 
        /// We DO want each sample to be processed extremely quickly as we can resume histogram generation
        /// in place, so updates may be per video.
        /// </summary>
        public int HistogramInputHz { get; set; } = 4000;

        /// <summary>
        /// The duration processing is considered twice as long (or more) as the source video.
        /// We will default to showing more progress from encoding. Ie. by giving ourselves more progress weight
        /// during the transmission back.
        /// </summary>
        public int HistogramConvertProgressWeight { get; set; } = 2;

        /// <summary>
        /// Using timestamps for frames of a media file, we utilized an inverse cumulative to get the frame run time of
        /// a CDF for every frames run time.
        /// 
        /// We then use this result to estimate the intended framerate.
        /// 
        /// Due to the fact that some files contain large static periods in which the framerate drops to near 0,
        /// we may want to lower this number to accomodate framerate estimates.
        /// 
        /// We cannot base all future analysis on this as we will still want to be able to determine the maximum rate.
        /// </summary>
        public double EstimationQuantileForIntendedFramerate { get; set; } = 0.04; // 4% removes a margin of smaller values to handle statics / low framerate files.

        /// <summary>
        /// This is passed to the media meta data which otherwise does not decide this.
        /// 
        /// We only use this as a warning to know if we are wrong, we do not pay attention to framerates above this.
        /// That said, within meta data, this indicates the maximum value we can use.
        /// </summary>
        public double MaxTrustedFramerate { get; set; } = 200;
    }
}
