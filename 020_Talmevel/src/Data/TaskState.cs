using System;

namespace Talmevel.Data
{
    /// <summary>
    /// Defines the possible states for the rows in the Task table
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// Members are listed out of numeric order; the stored numbers, not the declaration order,
        /// are what count. Processing is 2.
        /// </summary>
        Unprocessed         = 0,
        WaitingForData      = 1,
        /// <summary>
        /// Obsolete members stay so that old stored rows still parse.
        /// </summary>
        [Obsolete("Bug 96107:Remove usage and definition of deprecated TaskState")]
        Transferring        = 3,
        [Obsolete("Bug 96107:Remove usage and definition of deprecated TaskState")]
        Failure             = 4,
        Processing          = 2,
        Complete            = 5,
        [Obsolete("Bug 96107:Remove usage and definition of deprecated TaskState")]
        Delete              = 6,
        PermanentFailure    = 7,
        [Obsolete("Bug 96107:Remove usage and definition of deprecated TaskState")]
        PullingDataFromServer = 8,
        Cancelled = 9,
        /// <summary>
        /// States of the service tasks (ServiceTask): a task not yet ready to run, a processing task being retried or
        /// resumed, and a task that went past its limits.
        /// </summary>
        Draft = 10,
        RetryProcessing = 11,
        Resumed = 12,
        Exceeded = 13,
    }
}
