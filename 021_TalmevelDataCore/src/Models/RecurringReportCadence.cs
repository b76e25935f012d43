namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Defines the cadence on which a recurring report is run
    /// Note: Cadence can also be expressed in days
    /// </summary>
    public enum RecurringReportCadence
    {
        /// <summary>
        /// Values equal days, so (int)Weekly is 7 and Monthly is a fixed 30.
        /// </summary>
        Daily = 1,
        Weekly = 7,
        Monthly = 30,
    }
}
