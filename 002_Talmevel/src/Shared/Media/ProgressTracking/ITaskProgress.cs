using System;

namespace Talmevel.Shared.Media.ProgressTracking
{
    /// <summary>
    /// Generic interface for tasks that can be progress monitored
    /// </summary>
    public interface ITaskProgress
    {
        /// <summary>
        /// Weight of the progress for this task
        /// </summary>
        double ProgressWeight { get; set; }

        /// <summary>
        /// Progress of the task
        /// </summary>
        double Progress { get; }
    }
}
