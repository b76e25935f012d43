using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Module to represent what type of CreateGradeChangeAndNotifyLMSJob job is running.
    /// </summary>
    public enum GradebookReportingType
    {
        /// <summary>
        /// Runs the first sync only if it has not run by the time the job executes.
        /// </summary>
        [EnumDescription("Do an initial sync of this user + quiz combo to the LMS if not run by the time the job executes.")]
        InitialSync,
        [EnumDescription("This is a resync of the user + quiz combo, retakes, manual sync, etc.. can trigger this.")]
        Resync
    }
}
