namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// QuotaModifierSummary
    /// </summary>
    public class QuotaModifierSummary
    {
        /// <summary>
        /// The total size of all modifiers given to the customer in this calc. Reported in minutes
        /// </summary>
        public double SumTotal;

        /// <summary>
        /// Rollover amount
        /// </summary>
        public double SumRollover;

        /// <summary>
        /// Base amount
        /// </summary>
        public double SumBase;

        /// <summary>
        /// Referral amount
        /// </summary>
        public double SumReferral;

        /// <summary>
        /// Paid amount
        /// </summary>
        public double SumPaid;
    }
}
