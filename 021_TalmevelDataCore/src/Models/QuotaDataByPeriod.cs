using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// QuotaDataByPeriod
    /// </summary>
    public class QuotaDataByPeriod
    {
        /// <summary>
        /// The start date (inclusive) of the quota period (UTC DateTime)
        /// </summary>
        public DateTime PeriodStartDate;

        /// <summary>
        /// The end date (inclusive) of the quota period (UTC DateTime)
        /// </summary>
        public DateTime PeriodEndDate;

        /// <summary>
        /// The customer's delivered minutes summary (generated minute numbers for the specified quota period)
        /// </summary>
        public QuotaSummary DeliveredSummary;

        /// <summary>
        /// The customer's stored minutes summary (generated minute numbers for the specified quota period)
        /// </summary>
        public QuotaSummary StoredSummary;
    }
}
