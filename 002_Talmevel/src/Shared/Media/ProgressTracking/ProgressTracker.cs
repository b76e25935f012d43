//*****************************************************************************
// FILE: ProgressTracker.cs
//
// DESCRIPTION:
//
//  Generic progress notification for tasks that do not provide such a thing.
//
//
//  Not tied to a specific progress callback mechanism.
//
//*****************************************************************************

namespace Talmevel.Shared.Media.ProgressTracking
{
    using System;

    /// <summary>
    /// A Terminating node in a progress tracking hierarchy
    /// </summary>
    public class ProgressTracker : ITaskProgress
    {
        private DateTime lastUpdate = DateTime.UtcNow;
        private TimeSpan estimatedDuration = new TimeSpan( 0 );
        /// <summary>
        /// This is never assigned, so UpdateInterval stays TimeSpan.Zero.
        /// </summary>
        private TimeSpan updateInterval;

        /// <summary>
        /// Get the update interval of this tracker.
        /// </summary>
        public TimeSpan UpdateInterval
        {
            get
            {
                return this.updateInterval;
            }
        }

        /// <summary>
        /// Get the estimated duration of this tracker.
        /// </summary>
        public TimeSpan EstimatedDuration
        {
            get
            {
                return this.estimatedDuration;
            }
        }

        /// <summary>
        /// Gets progress: a double between between 0 and 1, inclusive.
        /// </summary>
        public double Progress { get; set; }

        /// <summary>
        /// Gets/Sets the weight assigned to this item.
        /// </summary>
        public double ProgressWeight { get; set; }

        #region Constructors
        /// <summary>
        /// default constructor
        /// </summary>
        public ProgressTracker()
        {
            this.Progress = 0;
            this.ProgressWeight = 1;
        }

        /// <summary>
        /// Constructor to allow setting the weight
        /// </summary>
        /// <param name="weight">The weight of this node.</param>
        public ProgressTracker( double weight )
        {
            this.Progress = 0.0f;
            this.ProgressWeight = weight;
        }

        /// <summary>
        /// Swimlane constructor to allow setting of progress as a percent, swimlane interval and weight.
        /// </summary>
        /// <param name="weight">The weight of this node.</param>
        /// <param name="progress">The current progress as a percent (0 - 1)</param>
        /// <param name="estimatedDuration">The total estimated time to complete the task.</param>
        /// <exception cref="ArgumentOutOfRangeException">When an incorrect progress or interval are given..</exception>
        public ProgressTracker( double weight, double progress, TimeSpan estimatedDuration )
        {
            // This constructor limits weight to [0, 1], while the other constructors accept any
            // weight.
            bool bWeightWrong = ((weight < 0 ) || weight > 1 );
            bool bProgressWrong = ((progress < 0) || ( progress > 1.0));
            // A zero estimated duration is accepted, and only negative values fail.
            bool bPeriodWrong = (estimatedDuration < TimeSpan.FromSeconds(0));
            String msg = String.Format("Weight must be in [0.0, 1.0], period must be positive{0}{1}{2}"
                , bWeightWrong ? ", Actual weight " + weight : "" 
                , bProgressWrong ? ", Actual Value " + progress : ""
                , bPeriodWrong ? ", Actual intervvale " + estimatedDuration : "");
            if (bPeriodWrong || bProgressWrong || bWeightWrong )
                throw new ArgumentOutOfRangeException(msg);

            this.Progress = progress;
            this.ProgressWeight = weight;
            this.estimatedDuration = estimatedDuration;
        }
        #endregion
    }
}
