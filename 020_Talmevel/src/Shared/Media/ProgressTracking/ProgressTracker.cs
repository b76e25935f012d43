using System;

namespace Talmevel.Shared.Media.ProgressTracking
{
    public class ProgressTracker : ITaskProgress
    {
        /// <summary>
        /// Expected in the range 0.0 to 1.0. This setter does not clamp; ClampAndSetProgress does.
        /// </summary>
        public double Progress { get; set; }
        public double ProgressWeight { get; set; }

        /// <summary>
        /// Used to record the last update to the tracked object, particularly so as to detect when there has been a stagnation
        /// in the tracked object's progress.
        /// </summary>
        public DateTime LastProgressUpdate = DateTime.MinValue;

        /// <summary>
        /// Creates a new progress tracker with uniform weight and progress 0.
        /// </summary>
        public ProgressTracker()
            : this(1.0, 0.0)
        {
            
        }

        /// <summary>
        /// Creates a new progress tracker with the specified weight and progress 0.
        /// </summary>
        /// <param name="weight">Weight assigned to this node</param>
        public ProgressTracker(double weight)
            : this(weight, 0.0)
        {
            
        }

        /// <summary>
        /// Initializes both the weight and the progress to the given values.  
        /// </summary>
        /// <param name="weight">Weight assigned to this node</param>
        /// <param name="progress">Progress to be set on the progress tracker as already finished</param>
        public ProgressTracker(double weight, double progress)
        {
            this.Progress = progress;
            this.ProgressWeight = weight;
        }

        /// <summary>
        /// Values below 0 become 0 and values above 1 become 1: -0.2 gives 0, and 1.3 gives 1.
        /// </summary>
        public void ClampAndSetProgress(double progress)
        {
            if (progress < 0.0)
            {
                this.Progress = 0.0;
            }
            else if (progress > 1)
            {
                this.Progress = 1.0;
            }
            else
            {
                this.Progress = progress;
            }
        }

        /// <summary>
        /// Entrypoint for marking the progress as complete.
        /// </summary>
        public void MarkAsComplete()
        {
            this.Progress = 1.0;
        }

        /// <summary>
        /// Handler for progress update based on encode progress
        /// </summary>
        /// <param name="encodeProgress">Encode progress object passed in</param>
        public void HandleProgressUpdate(EncodeProgress encodeProgress)
        {
            // Uses Position / Duration and ignores EncodeProgress.Progress: position 30 of
            // duration 120 gives 0.25.
            double progress;
            // Updates that only carry a percentage have Duration 0 and report 0 here.
            if (encodeProgress.Duration == 0)
            {
                progress = 0;
            }
            else
            {
                progress =
                    ((double)encodeProgress.Position) / ((double)encodeProgress.Duration);

                // Protect against possible NaN and overflow
                if (Double.IsNaN(progress))
                {
                    progress = 0;
                }
                else if(progress < 0)
                {
                    // A negative position or duration gives a negative ratio, which is stored as
                    // 0.
                    progress = 0;
                }
                else if (progress > 1)
                {
                    progress = 1;
                }
            }

            // Stores the encoder's timestamp, not the current time, so stagnation checks measure
            // from when progress actually happened.
            this.LastProgressUpdate = encodeProgress.TimeOfLastProgress;
            this.Progress = progress;
        }

        /// <summary>
        /// Creates a ProgressSettings object based on this tracker according to the default settings.
        /// </summary>
        /// <returns>A ProgressSettings object configured for this ProgressTracker.</returns>
        public ProgressSettings ToProgressSettings()
        {
            // Uses the interval defaults from settings. The tracker receives every encode progress
            // update through HandleProgressUpdate.
            return new ProgressSettings(new ProgressCallback(this.HandleProgressUpdate));
        }
    }
}
