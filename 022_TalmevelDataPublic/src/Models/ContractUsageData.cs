using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Public class containing the information needed to
    /// generate a usage report in HTML format for Talmevel's customers.
    /// </summary>
    [DataContract]
    public class ContractUsageData 
    {
        /// <summary>
        /// The current start of the billing cycle under this contract.
        /// </summary>
        [DataMember(Name="startDate")]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// The current end of the billing cycle under this contract.
        /// </summary>
        [DataMember(Name="endDate")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// The contract's start of trial period, if applicable. Otherwise, the null value.
        /// </summary>
        [DataMember(Name="trialStartDate")]
        public DateTime? TrialStartDate { get; set; }

        /// <summary>
        /// The contract's end of trial period, if applicable. Otherwise, the null value.
        /// </summary>
        [DataMember(Name="trialEndDate")]
        public DateTime? TrialEndDate { get; set; }

        /// <summary>
        /// The start of the next billing cycle under this contract.
        /// </summary>
        [DataMember(Name="nextStartDate")]
        public DateTime? NextStartDate { get; set; }

        /// <summary>
        /// The end of the next billing cycle under this contract.
        /// </summary>
        [DataMember(Name="nextEndDate")]
        public DateTime? NextEndDate { get; set; }

        /// <summary>
        /// The last time that the customer's usage data has been sent to us.
        /// </summary>
        [DataMember(Name="lastDataPush")]
        public DateTime? LastDataPush { get; set; }

        /// <summary>
        /// The usage data for this contract.
        /// </summary>
        [DataMember(Name="usageFields")]
        public UsageField[] UsageFields { get; set; }

        /// <summary>
        /// True if this is a new education customer, false otherwise.
        /// </summary>
        [DataMember(Name="isNewEducation")]
        public bool IsNewEducation { get; set; }
    }
}
