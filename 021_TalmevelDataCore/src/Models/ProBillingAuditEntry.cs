namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// ProBillingAuditEntry
    /// </summary>
    public class ProBillingAuditEntry
    {
        /// <summary>
        /// User's unique public ID
        /// </summary>
        public string UserId;

        /// <summary>
        /// The end date of the billing period for the data being audited (inclusive DateTime string)
        /// </summary>
        public string BillingCycleEndDate;

        /// <summary>
        /// The start date of the billing period for the data being audited (inclusive DateTime string)
        /// </summary>
        public string BillingCycleStartDate;

        /// <summary>
        /// Segment detail information showing how the data was calculated
        /// </summary>
        public ProBillingAuditSegment[] AuditData;
    }
}
