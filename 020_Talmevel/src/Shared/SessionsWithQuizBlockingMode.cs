using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// Values correspond to the numbers stored in the database. This number cannot be changed
    /// due to backwards compatibility constraints.
    /// </summary>
    public enum SessionsWithQuizBlockingMode
    {
        /// <summary>
        /// None must stay zero to preserve and be compatible with the current values in the database
        /// </summary>
        [EnumDescription("Always allow viewers to view sessions with graded assignments")]
        None = 0,

        /// <summary>
        /// Stored numbers; this must stay 1.
        /// </summary>
        [EnumDescription("Warn users when viewing sessions containing graded assignments outside of an LMS")]
        WarnUserIfNotReportable = 1,

        /// <summary>
        /// This must stay 2; a new mode takes 3.
        /// </summary>
        [EnumDescription("Block users from viewing sessions containing graded assignments outside of an LMS")]
        BlockViewingIfNotReportable = 2
    }
}
