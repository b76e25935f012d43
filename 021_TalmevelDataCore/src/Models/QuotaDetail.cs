namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// QuotaDetail
    /// </summary>
    public class QuotaDetail
    {
        /// <summary>
        /// The current quota status (included for convenience)
        /// </summary>
        public QuotaCurrentStatus CurrentStatus;

        /// <summary>
        /// Quota information for the most recently completed quota period.
        /// If the customer is a continuous term customer, and is therefore past their first quota period,
        /// will be null if they don't have an active paid modifier which would allow them to record,
        /// meaning that they wouldn't have enough recordings to calculate the last period.
        /// Additionally, if this is a term with less than two billing cycles (Continuous, or Annual with less than two years), this value will be null.
        /// Otherwise, this will not be null.
        /// </summary>
        public QuotaDataByPeriod LastPeriod;

        /// <summary>
        /// Quota information for the current quota period that the customer is in
        /// </summary>
        public QuotaDataByPeriod CurrentPeriod;
    }
}
