/*
 * Holds one logged retention action taken against a delivery. It records when the action ran, the
 * action type, when the rule was violated, and the rule and rule group names, along with session,
 * owner and approver details. Names such as the rule, group and session are held as strings on the
 * record itself. The two required dates get the UTC labelling used across these models, and every
 * other member is a pass-through property.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;
    using Talmevel.Data;

    [DataContract]
    public class RetentionActionHistory
    {
        /// <summary>
        /// _Id is a long while _AffiliationId is an int. Assigning this id to an int needs an
        /// explicit cast and overflows past int.MaxValue.
        /// </summary>
        [DataMember]
        private long _Id;
        [DataMember]
        private int _AffiliationId;
        [DataMember]
        private DateTime _ActionDate;
        [DataMember]
        private RetentionPolicyRuleActionType _RetentionPolicyRuleActionType;
        /// <summary>
        /// Unlike DeliveryRetentionStatus, the violation date here is non-nullable, so an unset
        /// value reads as DateTime.MinValue labelled Utc rather than as null.
        /// </summary>
        [DataMember]
        private DateTime _RuleViolationDate;
        [DataMember]
        private string _RetentionPolicyRuleGroupName;
        [DataMember]
        private string _RetentionPolicyRuleName;
        [DataMember]
        private Guid _DeliveryPublicId;
        /// <summary>
        /// _ApprovalUserId and _OwnerId are nullable, so a record can be stored with no approver or
        /// owner; null is kept and serialized as nil.
        /// </summary>
        [DataMember]
        private Guid? _ApprovalUserId;
        [DataMember]
        private Guid? _OwnerId;
        [DataMember]
        private string _SessionName;
        /// <summary>
        /// Duration is a nullable double with no unit conversion or range check, so null, zero and
        /// negative values are all kept as given.
        /// </summary>
        [DataMember]
        private double? _DeliveryDuration;
        /// <summary>
        /// Session group id and name are both optional, and the type does not require them to be
        /// set together.
        /// </summary>
        [DataMember]
        private Guid? _SessionGroupPublicId;
        [DataMember]
        private string _SessionGroupName;

        [DataMember]
        RetentionActionHistoryExtendedProperties extendedProperties = new RetentionActionHistoryExtendedProperties();

        public RetentionActionHistoryExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public long Id 
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
            }
        }
        public int AffiliationId 
        {
            get
            {
                return _AffiliationId;
            }
            set
            {
                _AffiliationId = value;
            }
        }
        public DateTime ActionDate 
        {
            get
            {
                // The serializer bypasses the setter and fills _ActionDate directly, so the getter
                // labels an unspecified time as Utc and stores it. SpecifyKind keeps the ticks, so
                // 16:45 Unspecified reads back as 16:45 Utc.
                if (_ActionDate.Kind == DateTimeKind.Unspecified)
                    _ActionDate = DateTime.SpecifyKind(_ActionDate, DateTimeKind.Utc);
                return _ActionDate;
            }
            set
            {
                _ActionDate = value;
                // Labelling on assignment means values set in code are already Utc before any
                // read; Local and Utc inputs are left as they are.
                if (_ActionDate.Kind == DateTimeKind.Unspecified)
                    _ActionDate = DateTime.SpecifyKind(_ActionDate, DateTimeKind.Utc);
            }
        }
        public RetentionPolicyRuleActionType RetentionPolicyRuleActionType 
        {
            get
            {
                return _RetentionPolicyRuleActionType;
            }
            set
            {
                _RetentionPolicyRuleActionType = value;
            }
        }
        public DateTime RuleViolationDate 
        {
            get
            {
                // The same two-step labelling as ActionDate is applied to the violation time, so
                // after any read both dates on a record carry the same kind when they started as
                // Unspecified.
                if (_RuleViolationDate.Kind == DateTimeKind.Unspecified)
                    _RuleViolationDate = DateTime.SpecifyKind(_RuleViolationDate, DateTimeKind.Utc);
                return _RuleViolationDate;
            }
            set
            {
                _RuleViolationDate = value;
                if (_RuleViolationDate.Kind == DateTimeKind.Unspecified)
                    _RuleViolationDate = DateTime.SpecifyKind(_RuleViolationDate, DateTimeKind.Utc);
            }
        }
        public string RetentionPolicyRuleGroupName 
        {
            get
            {
                return _RetentionPolicyRuleGroupName;
            }
            set
            {
                _RetentionPolicyRuleGroupName = value;
            }
        }
        public string RetentionPolicyRuleName 
        {
            get
            {
                return _RetentionPolicyRuleName;
            }
            set
            {
                _RetentionPolicyRuleName = value;
            }
        }
        public Guid DeliveryPublicId 
        {
            get
            {
                return _DeliveryPublicId;
            }
            set
            {
                _DeliveryPublicId = value;
            }
        }
        public Guid? ApprovalUserId 
        {
            get
            {
                return _ApprovalUserId;
            }
            set
            {
                _ApprovalUserId = value;
            }
        }
        public Guid? OwnerId 
        {
            get
            {
                return _OwnerId;
            }
            set
            {
                _OwnerId = value;
            }
        }
        public string SessionName 
        {
            get
            {
                return _SessionName;
            }
            set
            {
                _SessionName = value;
            }
        }
        public double? DeliveryDuration 
        {
            get
            {
                return _DeliveryDuration;
            }
            set
            {
                _DeliveryDuration = value;
            }
        }
        public Guid? SessionGroupPublicId 
        {
            get
            {
                return _SessionGroupPublicId;
            }
            set
            {
                _SessionGroupPublicId = value;
            }
        }
        public string SessionGroupName
        {
            get
            {
                return _SessionGroupName;
            }
            set
            {
                _SessionGroupName = value;
            }
        }


        [DataContract]
        public class RetentionActionHistoryExtendedProperties
        {
        }
    }
}
