/*
 * Describes one retention rule: a long Id, the Id of its rule group, a Guid PublicId, a name and
 * an action type, each held in a private [DataMember] field behind a pass-through property. The
 * nested extended-properties object holds a Metrics list of RetentionPolicyRuleMetric. That list
 * is a public field without [DataMember], so DataContractSerializer does not carry it. An instance
 * the serializer rebuilds has Metrics null, because initializers do not run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Contract class for transfering RetentionPolicyRule from front end to back end
    /// </summary>
    [DataContract]
    public class RetentionPolicyRule
    {
        [DataMember]
        private long _Id;

        /// <summary>
        /// Links the rule to RetentionPolicyRuleGroup.Id by value only; nothing here checks that
        /// the group exists or matches the Rules list holding this rule.
        /// </summary>
        [DataMember]
        private long _RetentionPolicyRuleGroupId;
        
        // extended properties
        [DataMember]
        private RetentionPolicyRuleExtendedProperties extendedProperties = new RetentionPolicyRuleExtendedProperties();

        /// <summary>
        /// Set by the initializer only on construction with new; after deserialization this holds
        /// what the payload carried.
        /// </summary>
        public RetentionPolicyRuleExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public long RetentionPolicyRuleGroupId
        {
            get { return _RetentionPolicyRuleGroupId; }
            set { _RetentionPolicyRuleGroupId = value; }
        }

        [DataMember]
        private Guid _PublicId;

        public Guid PublicId
        {
            get { return _PublicId; }
            set { _PublicId = value; }
        }

        [DataMember]
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [DataMember]
        private RetentionPolicyRuleActionType _RetentionPolicyRuleActionType;

        public RetentionPolicyRuleActionType RetentionPolicyRuleActionType
        {
            get { return _RetentionPolicyRuleActionType; }
            set { _RetentionPolicyRuleActionType = value; }
        }

        /// <summary>
        /// Container for class to hold extended properties not part of the contract. Do not use unless you are extending this class.
        /// </summary>
        [DataContract]
        public class RetentionPolicyRuleExtendedProperties
        {
            /// <summary>
            /// Starts as an empty list on construction; each metric's RetentionPolicyRuleId should
            /// match this rule's Id, but nothing keeps the two in step.
            /// </summary>
            public IList<RetentionPolicyRuleMetric> Metrics = new List<RetentionPolicyRuleMetric>();
        }
    }
}
