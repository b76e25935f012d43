/*
 * Bundles a progress callback with four encode timing intervals: progress reporting, overall
 * encode timeout, completion-check timeout and EOS timeout. Callers either pass only a callback,
 * taking the intervals from shared settings defaults, or pass all five values;
 * ProgressTracker.ToProgressSettings uses the first form to route EncodeProgress updates to its
 * HandleProgressUpdate.
 */
using System;
using Talmevel.Settings;
using Talmevel.Common;

namespace Talmevel.Shared.Media
{
    public class ProgressSettings
    {
        /// <summary>
        /// Read once, when the type is first initialized, so later changes to the settings source
        /// do not reach instances built with the one-argument constructor.
        /// </summary>
        private static readonly TimeSpan defaultProgressUpdateInterval = SettingsProvider<Common.Settings>.Default.EncodeProgressUpdateInterval;
        private static readonly TimeSpan defaultEncodeTimeoutInterval = SettingsProvider<Common.Settings>.Default.EncodeTimeoutInterval;
        private static readonly TimeSpan defaultCompleteCheckTimeoutInterval = SettingsProvider<Common.Settings>.Default.EncodeCompleteCheckTimeoutInterval;
        private static readonly TimeSpan defaultEOSTimeoutInterval = SettingsProvider<Common.Settings>.Default.EncodeEOSTimeoutInterval;

        /// <summary>
        /// Chains to the full constructor, so the defaults go through the same argument checks.
        /// </summary>
        public ProgressSettings(ProgressCallback callback) 
            : this(callback, defaultProgressUpdateInterval, defaultEncodeTimeoutInterval, defaultCompleteCheckTimeoutInterval, defaultEOSTimeoutInterval)
        {
        }

        public ProgressSettings(ProgressCallback progressCallback,
                                TimeSpan progressUpdateInterval,
                                TimeSpan encodeTimeoutInterval,
                                TimeSpan completeCheckTimeoutInterval,
                                TimeSpan encodeEOSTimeoutInterval)
        {
            // All four checks run before any property is assigned, so a rejected interval leaves
            // no partly built object; the callback itself is not checked.
            ChkArg.IsLessThan(0, progressUpdateInterval.TotalMilliseconds, "progressUpdateInterval");
            ChkArg.IsLessThan(0, encodeTimeoutInterval.TotalMilliseconds, "encodeTimeoutInterval");
            ChkArg.IsLessThan(0, completeCheckTimeoutInterval.TotalMilliseconds, "completeCheckTimeoutInterval");
            ChkArg.IsLessThan(0, encodeEOSTimeoutInterval.TotalMilliseconds, "encodeEOSTimeoutInterval");

            this.Callback = progressCallback;
            this.ProgressUpdateInterval = progressUpdateInterval;
            this.EncodeTimeoutInterval = encodeTimeoutInterval;
            this.CompleteCheckTimeoutInterval = completeCheckTimeoutInterval;
            this.EncodeEOSTimeoutInterval = encodeEOSTimeoutInterval;
        }

        /// <summary>
        /// Setters are internal, so code in this assembly can change an interval later without the
        /// constructor's checks.
        /// </summary>
        public TimeSpan ProgressUpdateInterval { get; internal set; }

        public TimeSpan EncodeTimeoutInterval { get; internal set; }

        public TimeSpan CompleteCheckTimeoutInterval { get; internal set; }

        public TimeSpan EncodeEOSTimeoutInterval { get; internal set; }

        public ProgressCallback Callback { get; internal set; }
    }    
}
