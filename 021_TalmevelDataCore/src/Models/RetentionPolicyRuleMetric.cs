/*
 * Describes one metric of a retention rule: its own Id, the owning rule's Id, a metric type, and
 * an optional length, period and content source. All values are private [DataMember] fields behind
 * pass-through properties, and the nested extended properties are empty. The metric reaches its
 * rule in memory through RetentionPolicyRule's Metrics list and on the wire through
 * RetentionPolicyRuleId.
 */
using Talmevel.Shared;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Contract class for transfering RetentionPolicyRuleMetric from front end to back end
    /// </summary>
    [DataContract]
    public class RetentionPolicyRuleMetric
    {
        [DataMember]
        private long _Id;

        /// <summary>
        /// Holds RetentionPolicyRule.Id of the owning rule; nothing here keeps it consistent with
        /// the Metrics list that holds this metric.
        /// </summary>
        [DataMember]
        private long _RetentionPolicyRuleId;

        [DataMember]
        private RetentionPolicyRuleMetricType _RetentionPolicyRuleMetricType;

        /// <summary>
        /// RetentionLength and RetentionPeriod are separate nullable members, so one can be set
        /// without the other; for example, a length of 3 with a null period passes through
        /// unchanged, since this class does not validate the pair.
        /// </summary>
        [DataMember]
        private int? _RetentionLength;

        [DataMember]
        private Period? _RetentionPeriod;

        /// <summary>
        /// Nullable, so null stays distinct from any value of the type, including its default.
        /// </summary>
        [DataMember]
        private RetentionContentSource? _RetentionContentSource;

        // extended properties
        [DataMember]
        private RetentionPolicyRuleMetricExtendedProperties extendedProperties = new RetentionPolicyRuleMetricExtendedProperties();

        /// <summary>
        /// Set by the initializer only on construction with new; after deserialization this holds
        /// what the payload carried.
        /// </summary>
        public RetentionPolicyRuleMetricExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public long RetentionPolicyRuleId
        {
            get { return _RetentionPolicyRuleId; }
            set { _RetentionPolicyRuleId = value; }
        }

        public RetentionPolicyRuleMetricType RetentionPolicyRuleMetricType
        {
            get { return _RetentionPolicyRuleMetricType; }
            set { _RetentionPolicyRuleMetricType = value; }
        }

        public int? RetentionLength
        {
            get { return _RetentionLength; }
            set { _RetentionLength = value; }
        }

        public Period? RetentionPeriod
        {
            get { return _RetentionPeriod; }
            set { _RetentionPeriod = value; }
        }

        public RetentionContentSource? RetentionContentSource
        {
            get { return _RetentionContentSource; }
            set { _RetentionContentSource = value; }
        }

        /// <summary>
        /// Container for class to hold extended properties not part of the contract. Do not use unless you are extending this class.
        /// </summary>
        [DataContract]
        public class RetentionPolicyRuleMetricExtendedProperties
        {
        }
    }
}
