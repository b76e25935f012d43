namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// ProBillingAuditSegment
    /// </summary>
    public class ProBillingAuditSegment
    {
        /// <summary>
        /// The start of the segment period (inclusive DateTime string)
        /// </summary>
        public string StartDateTime;

        /// <summary>
        /// The end of the segment period (inclusive DateTime string)
        /// </summary>
        public string EndDateTime;

        /// <summary>
        /// Amount the customer owes for this segment
        /// </summary>
        public double Amount;
    }
}
