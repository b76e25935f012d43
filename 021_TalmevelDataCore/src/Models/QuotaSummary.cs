namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// QuotaSummary
    /// </summary>
    public class QuotaSummary
    {
        /// <summary>
        /// Summary of customer's modifiers
        /// </summary>
        public QuotaModifierSummary ModifierSummary;

        /// <summary>
        /// Summary of customer's minutes
        /// </summary>
        public QuotaValueSummary ValueSummary;

        /// <summary>
        /// Whether or not the customer is at or over their quota
        /// </summary>
        public bool IsUserAtOrOverQuota;
    }
}
