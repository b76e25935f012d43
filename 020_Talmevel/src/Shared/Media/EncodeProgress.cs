namespace Talmevel.Shared.Media
{
    using System;

    /// <summary>
    /// Class to represent encoding progress
    /// </summary>
    /// <remarks>Breaking this type may break media synchronizers, which cannot be easily updated</remarks>
    public class EncodeProgress
    {
        /// <summary>
        /// Total duration of media.
        /// </summary>
        public long Duration { get; private set; }

        /// <summary>
        /// Percent progress between 0.0 and 100.0, inclusive
        /// </summary>
        public float Progress { get; private set; }

        /// <summary>
        /// Time of last progress.
        /// </summary>
        public DateTime TimeOfLastProgress { get; private set; }

        /// <summary>
        /// Current position of progress.
        /// </summary>
        public long Position { get; private set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public EncodeProgress()
        {
            this.Duration = 0;
            this.Position = 0;
            this.Progress = 0.0f;
            // Local time, not UTC.
            this.TimeOfLastProgress = DateTime.Now;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">encode progress object to copy</param>
        public EncodeProgress(EncodeProgress copyFrom)
        {
            // A null argument throws NullReferenceException.
            this.Duration = copyFrom.Duration;
            this.Position = copyFrom.Position;
            this.Progress = copyFrom.Progress;
            this.TimeOfLastProgress = copyFrom.TimeOfLastProgress;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="totalDuration">Total Duration</param>
        /// <param name="currentPosition">Current position</param>
        /// <param name="timeOfLastProgress">Time at which progress occurred</param>
        public EncodeProgress(long totalDuration, long currentPosition, DateTime timeOfLastProgress)
        {
            this.Duration = totalDuration;
            this.Position = currentPosition;
            // Percent on a 0-100 scale: position 30 of duration 120 gives 25.0. A duration of 0
            // gives NaN for position 0 and infinity otherwise, since float division does not
            // throw.
            this.Progress = ((float)currentPosition / (float)totalDuration) * 100.0f;
            this.TimeOfLastProgress = timeOfLastProgress;
        }

        /// <summary>
        /// Constructor
        /// Duration and current position unknown - only providing percent progress done
        /// </summary>
        /// <param name="progress">Progress done</param>
        /// /// <param name="timeOfLastProgress">Time at which progress occurred</param>
        public EncodeProgress(float progress, DateTime timeOfLastProgress)
        {
            // Duration and Position stay 0, so ProgressTracker.HandleProgressUpdate reports 0 for
            // progress built this way. Only Progress carries the value.
            this.Progress = progress;
            this.TimeOfLastProgress = timeOfLastProgress;
        }

        /// <summary>
        /// Constructor
        /// Duration unknown - only progress done
        /// </summary>
        /// <param name="progress">Progress done</param>
        /// <param name="currentPosition">Current position</param>
        /// <param name="timeOfLastProgress">Time at which progress occurred</param>
        public EncodeProgress(float progress, long currentPosition, DateTime timeOfLastProgress)
        {
            // Duration stays 0, so consumers dividing Position by Duration must handle that case.
            this.Progress = progress;
            this.Position = currentPosition;
            this.TimeOfLastProgress = timeOfLastProgress;
        }
    }
}
