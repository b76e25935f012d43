namespace Talmevel.Shared.Media
{
    using System;

    /// <summary>
    /// Class containing progress information about an encode process
    /// </summary>
    public class EncodeProgress
    {
        /// <summary>
        /// Total duration of the encode.
        /// </summary>
        public long Duration { get; private set; }

        /// <summary>
        /// Current encode position.
        /// </summary>
        public long Position { get; private set; }

        /// <summary>
        /// Time of last progress update.
        /// </summary>
        public DateTime TimeOfLastProgress { get; private set; }

        /// <summary>
        /// Percentage completed.
        /// </summary>
        public float Progress { get; private set; }

        /// <summary>
        /// Default Constructor - this will set the duration and position to zero, progress to 0.0f, and TimeOfLastProgress to DateTime.Now
        /// </summary>
        public EncodeProgress()
        {
            this.Duration = 0;
            this.Position = 0;
            this.Progress = 0f;
            // This uses local time, while the other constructors take the time from the caller.
            this.TimeOfLastProgress = DateTime.Now;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">Another EncodeProgress object to copy from</param>
        public EncodeProgress(EncodeProgress copyFrom)
        {
            this.Duration = copyFrom.Duration;
            this.Position = copyFrom.Position;
            this.Progress = copyFrom.Progress;
            this.TimeOfLastProgress = copyFrom.TimeOfLastProgress;
        }

        /// <summary>
        /// Constructor matching what we used to get from the ffmpeg wrapper's event
        /// </summary>
        /// <param name="totalDuration">Total duration, in millis</param>
        /// <param name="currentPosition">Current position, in millis</param>
        /// <param name="timeOfLastProgress">Time that this event occurred</param>
        public EncodeProgress(long totalDuration, long currentPosition, DateTime timeOfLastProgress)
        {
            this.Duration = totalDuration;
            this.Position = currentPosition;
            // totalDuration is given in milliseconds. A zero total yields NaN or Infinity, not an
            // exception. For example, 500 of 2000 ms gives 25.
            this.Progress = ((float)currentPosition / (float)totalDuration) * 100.0f;
            this.TimeOfLastProgress = timeOfLastProgress;
        }

        /// <summary>
        /// Constructor to set the progress and update time only.
        /// </summary>
        /// <param name="progress">The current progress percentage.</param>
        /// <param name="timeOfLastProgress">The time of the last progress update.</param>
        public EncodeProgress(float progress, DateTime timeOfLastProgress)
        {
            // Duration and Position are left at zero here.
            Progress = progress;
            TimeOfLastProgress = timeOfLastProgress;
        }
    }
}
