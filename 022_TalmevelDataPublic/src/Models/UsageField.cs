using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Public class that contains the usage information for a
    /// single field in the contract usage data.
    /// </summary>
    [DataContract]
    public class UsageField
    {
        /// <summary>
        /// This field's name.
        /// </summary>
        [DataMember(Name="name")]
        public string Name { get; set; }

        /// <summary>
        /// Amount of hours purchased.
        /// </summary>
        [DataMember(Name="purchased")]
        public int? Purchased { get; set; }

        /// <summary>
        /// Amount of hours used.
        /// </summary>
        [DataMember(Name="used")]
        public int? Used { get; set; }

        /// <summary>
        /// Amount of hours over the account maximum.
        /// </summary>
        [DataMember(Name="overage")]
        public int? Overage { get; set; }

        /// <summary>
        /// Amount of seconds the customer has set as public.
        /// </summary>
        [DataMember(Name="publicHours")]
        public int? PublicHours { get; set; }

        /// <summary>
        /// Amount of seconds the customer has recoverable.
        /// </summary>
        [DataMember(Name="softDeleteHours")]
        public int? SoftDeleteHours { get; set; }

        /// <summary>
        /// True if the usage represents hours, false otherwise.
        /// </summary>
        [DataMember(Name="isContentHours")]
        public bool IsContentHours { get; set; }

        /// <summary>
        /// The type of usage.
        /// </summary>
        [DataMember(Name="usageType")]
        public ContractUsageType? UsageType { get; set; }

        /// <summary>
        /// True if a message should be shown in HTML report, false otherwise.
        /// </summary>
        [DataMember(Name="showSettleUpAmount")]
        public bool ShowSettleUpAmount { get; set; }
    }
}
