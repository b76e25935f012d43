namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// QuotaValueSummary
    /// </summary>
    public class QuotaValueSummary
    {
        /// <summary>
        /// The sum of the different sessions used in this quota calculation (in minutes or GB, depending on if this value is used in a DeliveredSummary or StoredSummary object)
        /// </summary>
        public double SumTotal;

        /// <summary>
        /// Seconds in the quota summary for each day
        /// </summary>
        public double[] SecondsByDay;

        /// <summary>
        /// Top x sessions by minutes in the quota summary
        /// </summary>
        public QuotaSession[] TopSessions;
    }
}
