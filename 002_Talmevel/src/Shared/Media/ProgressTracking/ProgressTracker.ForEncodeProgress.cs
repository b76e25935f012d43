using System;
using System.Linq;

namespace Talmevel.Shared.Media.ProgressTracking {
    /// <summary>
    /// Provides real-time feedback on the progress of a task.
    /// </summary>
    /// <remarks>
    /// Does NOT synchronize (lock on) any property accesses and updates, because of the stakes are
    /// low (just feedback on progress), and frequency of calls is high.
    /// Currently, we assume that progress will be updated repeatedly in
    /// a single-threaded manner, so synchronization is not an issue; more generally,
    /// if we are updating from multiple threads and that becomes important, we should consider
    /// moving to synchronized Auto-Property getter/setters in the Lock class, 
    /// where Lock is just lock (this) {}.
    /// </remarks>
    public class ProgressTracker : ITaskProgress {
        /// <summary>
        /// Used to create progress summaries
        /// </summary>
        public double Progress { get; set; }

        /// <summary>
        /// Used to weight sub/parallel summaries of progress. 
        /// 
        /// ProgressWeights are relative, not absolute (a ProgressInfo with twice the ProgressWeight will be considered representative of twice as much work). 
        /// </summary>
        public double ProgressWeight { get; set; }

        /// <summary>
        /// Stays MinValue until the first HandleProgressUpdate; MarkAsComplete leaves it unchanged.
        /// </summary>
        public DateTime LastProgressUpdate = DateTime.MinValue;

        public ProgressTracker() {
            // Weight defaults to 1 and Progress to 0.
            this.ProgressWeight = 1;
        }

        public ProgressTracker(double weight) {
            this.ProgressWeight = weight;
        }

        public ProgressTracker(double weight, double progress) {
            this.Progress = progress;
            this.ProgressWeight = weight;
        }

        /// <summary>
        /// Turns position over duration into a fraction in [0, 1]. For example, position 30 of 120
        /// gives 0.25, and 150 of 120 is capped at 1.
        /// </summary>
        public void HandleProgressUpdate(EncodeProgress encodeProgress) {
            double newProgress ;

            // A zero duration reports 0 rather than dividing.
            if (encodeProgress.Duration == 0) {
                newProgress = 0;
            } else {
                newProgress = (double) encodeProgress.Position /(double) encodeProgress.Duration;

                // NaN and negative ratios fall back to 0; anything past 1 is capped.
                if (Double.IsNaN(newProgress)) {
                    newProgress = 0;
                } else if (newProgress < 0) {
                    newProgress = 0;
                } else if (newProgress > ((double) 1)) {
                    newProgress = 1;
                }
            }

            // The time comes from the update, not the local clock, and is recorded even when
            // progress is forced to 0.
            LastProgressUpdate = encodeProgress.TimeOfLastProgress;
            this.Progress = newProgress;
        }

        public void MarkAsComplete() {
            this.Progress = 1;
        }

        public ProgressSettings ToProgressSettings() {
            // The settings call back into this instance, so each report overwrites its Progress.
            return new ProgressSettings(this.HandleProgressUpdate);
        }
    }
}
