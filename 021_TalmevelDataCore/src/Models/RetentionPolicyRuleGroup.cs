/*
 * Describes a group of retention rules: a long Id, a Guid PublicId, an int AffiliationId, a
 * friendly name, a description and a RetentionPolicyRuleGroupType, stored in private [DataMember]
 * fields. Its extended properties add two nullable default flags and a Rules list of
 * RetentionPolicyRule, none of them data members, so they exist only in memory. Groups, rules and
 * metrics are linked in memory by these lists and on the wire only by their Id fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Contract class for transfering RetentionPolicyRuleGroup from front end to back end
    /// </summary>
    [DataContract]
    public class RetentionPolicyRuleGroup
    {
        [DataMember]
        private long _Id;
        
        // extended properties
        [DataMember]
        private RetentionPolicyRuleGroupExtendedProperties extendedProperties = new RetentionPolicyRuleGroupExtendedProperties();

        /// <summary>
        /// Set by the initializer only on construction with new; deserialization skips initializers
        /// and constructors.
        /// </summary>
        public RetentionPolicyRuleGroupExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        [DataMember]
        private Guid _PublicId;

        public Guid PublicId
        {
            get { return _PublicId; }
            set { _PublicId = value; }
        }

        [DataMember]
        private int _AffiliationId;

        public int AffiliationId
        {
            get { return _AffiliationId; }
            set { _AffiliationId = value; }
        }

        [DataMember]
        private string _FriendlyName;

        public string FriendlyName
        {
            get { return _FriendlyName; }
            set { _FriendlyName = value; }
        }

        [DataMember]
        private string _Description;

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        [DataMember]
        private RetentionPolicyRuleGroupType _RuleGroupType;

        public RetentionPolicyRuleGroupType RuleGroupType
        {
            get { return _RuleGroupType; }
            set { _RuleGroupType = value; }
        }

        /// <summary>
        /// Container for class to hold extended properties not part of the contract. Do not use unless you are extending this class.
        /// </summary>
        [DataContract]
        public class RetentionPolicyRuleGroupExtendedProperties
        {
            /// <summary>
            /// Three-state flag with no [DataMember]: null is distinct from false, and a new
            /// instance starts at null.
            /// </summary>
            public Nullable<bool> IsSitewideDefault;

            public Nullable<bool> IsUsersFolderDefault;

            /// <summary>
            /// Starts empty on construction; not serialized, so rules must be attached again after
            /// a group is deserialized.
            /// </summary>
            public IList<RetentionPolicyRule> Rules = new List<RetentionPolicyRule>();
        }

        /// <summary>
        /// Runs only for new; deserialization skips it, so a rebuilt instance takes RuleGroupType
        /// from the payload, or the type's default if the member is absent.
        /// </summary>
        public RetentionPolicyRuleGroup()
        {
            // Assigns through the property, which writes _RuleGroupType directly; callers creating
            // any other group type must overwrite it after construction.
            RuleGroupType = RetentionPolicyRuleGroupType.NonAdminCreated;
        }
    }
}
