namespace Talmevel.Shared.Media
{
    using System;

    /// <summary>
    /// Class containing detailed settings for progress notifications, etc.
    /// </summary>
    public class ProgressSettings
    {
        /// <summary>
        /// The defaults are read from settings once, when the type initializes, so later changes to
        /// the settings do not affect them.
        /// </summary>
        private static readonly TimeSpan defaultProgressUpdateInterval = Settings.Default.EncodeProgressUpdateInterval;
        private static readonly TimeSpan defaultEncodeTimeoutInterval = Settings.Default.EncodeTimeoutInterval;
        private static readonly TimeSpan defaultCompleteCheckTimeoutInterval = Settings.Default.EncodeCompleteCheckTimeoutInterval;
        private static readonly TimeSpan defaultEOSTimeoutInterval = Settings.Default.EncodeEOSTimeoutInterval;


        /// <summary>
        /// Constructor taking just a callback.  Uses default progress update interval.
        /// </summary>
        /// <param name="callback">The callback to be used for reporting progress</param>
        public ProgressSettings(ProgressCallback callback) : 
            this(callback, defaultProgressUpdateInterval, defaultEncodeTimeoutInterval, defaultCompleteCheckTimeoutInterval, defaultEOSTimeoutInterval)
        {
        }

        /// <summary>
        /// Constructor taking callback and progress interval
        /// </summary>
        /// <param name="progressCallback">The callback to be used for reporting progress.</param>
        /// <param name="progressUpdateInterval">How often to call the progress callback.</param>
        /// <param name="encodeTimeoutInterval">The time limit allowed without encode progress updates.</param>
        /// <param name="completeCheckTimeoutInterval">The time limit allowed for an encode to complete.</param>
        /// <param name="encodeEOSTimeoutInterval">The time limit allowed for ffmpeg to receive an end-of-stream signal while stopping an encode.</param>
        public ProgressSettings(
            ProgressCallback progressCallback,
            TimeSpan progressUpdateInterval,
            TimeSpan encodeTimeoutInterval,
            TimeSpan completeCheckTimeoutInterval,
            TimeSpan encodeEOSTimeoutInterval)
        {
            // Each interval must be strictly positive, so zero or negative values are rejected.
            ChkArg.IsLessThan(0d, progressUpdateInterval.TotalMilliseconds, "progressUpdateInterval");
            ChkArg.IsLessThan(0d, encodeTimeoutInterval.TotalMilliseconds, "encodeTimeoutInterval");
            ChkArg.IsLessThan(0d, completeCheckTimeoutInterval.TotalMilliseconds, "completeCheckTimeoutInterval");
            // The value checked here is completeCheckTimeoutInterval under the name
            // encodeEOSTimeoutInterval.
            ChkArg.IsLessThan(0d, completeCheckTimeoutInterval.TotalMilliseconds, "encodeEOSTimeoutInterval");

            // The callback is not checked, so it may be null.
            this.Callback = progressCallback;
            this.ProgressUpdateInterval = progressUpdateInterval;
            this.EncodeTimeoutInterval = encodeTimeoutInterval;
            this.CompleteCheckTimeoutInterval = completeCheckTimeoutInterval;
            this.EncodeEOSTimeoutInterval = encodeEOSTimeoutInterval;
        }
        

        /// <summary>
        /// The interval between progress updates.
        /// </summary>
        public TimeSpan ProgressUpdateInterval { get; internal set; }

        /// <summary>
        /// The interval without a progress update that indicates an encode failure.
        /// </summary>
        public TimeSpan EncodeTimeoutInterval { get; internal set; }

        /// <summary>
        /// The interval without a completion notification that indicates an encode failure.
        /// </summary>
        public TimeSpan CompleteCheckTimeoutInterval { get; internal set; }

        /// <summary>
        /// The interval without a stopped notification that indicates an encode failure while stopping.
        /// </summary>
        public TimeSpan EncodeEOSTimeoutInterval { get; internal set; }

        /// <summary>
        /// The user-supplied callback for receiving notifications.
        /// </summary>
        public ProgressCallback Callback { get; internal set; }
    }
}
