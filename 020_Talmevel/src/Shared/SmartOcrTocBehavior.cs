using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// Values correspond to the numbers stored in the database. This number cannot be changed
    /// due to analytics constraints.
    /// </summary>
    public enum SmartOcrTocBehavior
    {
        /// <summary>
        /// Disabled must stay zero to preserve and be compatible with the current values in the database
        /// </summary>
        [EnumDescription("Don't generate table of contents")]
        Disabled = 0,

        /// <summary>
        /// Database and analytics values; OnDemand must stay 1.
        /// </summary>
        [EnumDescription("Available on-demand")]
        OnDemand = 1,

        /// <summary>
        /// Automatic must stay 2 for the same reason.
        /// </summary>
        [EnumDescription("Automatically add to my videos")]
        Automatic = 2
    }
}
