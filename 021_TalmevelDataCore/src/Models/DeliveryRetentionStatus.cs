/*
 * Records whether a delivery has broken a retention rule: the delivery id, when the rule was
 * violated and which rule it was. Both of the last two are nullable, so a delivery with no
 * violation can carry neither. RuleViolationDate is the only member with logic; it labels any
 * unspecified time as UTC on both read and write.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;


    [DataContract]
    public class DeliveryRetentionStatus
    {
        [DataMember]
        private int _DeliveryId;
        [DataMember]
        private DateTime? _RuleViolationDate;
        [DataMember]
        private long? _ViolatedRuleId;

        [DataMember]
        DeliveryRetentionStatusExtendedProperties extendedProperties = new DeliveryRetentionStatusExtendedProperties();

        public DeliveryRetentionStatusExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public int DeliveryId 
        {
            get
            {
                return _DeliveryId;
            }
            set
            {
                _DeliveryId = value;
            }
        }
        public DateTime? RuleViolationDate 
        {
            get
            {
                // The serializer fills _RuleViolationDate directly and skips the setter, so the
                // getter repeats the labelling and stores the result back. SpecifyKind only
                // relabels, so 10:00 Unspecified becomes 10:00 Utc with no shift. Local values,
                // Utc values and null pass through unchanged.
                if (_RuleViolationDate.HasValue && _RuleViolationDate.Value.Kind == DateTimeKind.Unspecified)
                    _RuleViolationDate = DateTime.SpecifyKind(_RuleViolationDate.Value, DateTimeKind.Utc);
                return _RuleViolationDate;
            }
            set
            {
                _RuleViolationDate = value;
                if (_RuleViolationDate.HasValue && _RuleViolationDate.Value.Kind == DateTimeKind.Unspecified)
                    _RuleViolationDate = DateTime.SpecifyKind(_RuleViolationDate.Value, DateTimeKind.Utc);
            }
        }
        public long? ViolatedRuleId 
        {
            get
            {
                return _ViolatedRuleId;
            }
            set
            {
                _ViolatedRuleId = value;
            }
        }


        [DataContract]
        public class DeliveryRetentionStatusExtendedProperties
        {
        }
    }
}
