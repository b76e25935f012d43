namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// ProBillingAuditSegment model
    /// </summary>
    public class ProBillingAuditSegment : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(ProBillingAuditSegment).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProBillingAuditSegment" /> class.
        /// </summary>
        public ProBillingAuditSegment() : base(ClassName) { }
        /// <summary>
        /// The dates are kept as strings, so their format and ordering are not enforced by this
        /// type. Amount is a double with no unit or range checks.
        /// </summary>
        public string StartDateTime { get; set; }
        public string EndDateTime { get; set; }
        public double Amount { get; set; }
    }
}
