/*
 * Wraps a single delivery public Guid, plus an empty extended-properties object, in a
 * data-contract type that serializes through its private field. The property passes values through
 * unchecked, so Guid.Empty is stored like any other value.
 */
using System;
using System.Data.Common;
using System.Runtime.Serialization;

using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class FixedDeliveryListAccessIssue
    {
        [DataContract]
        public class FixedDeliveryListAccessIssueExtendedProperties
        {
        }
        
        [DataMember]
        FixedDeliveryListAccessIssueExtendedProperties extendedProperties = new FixedDeliveryListAccessIssueExtendedProperties();
        public FixedDeliveryListAccessIssue.FixedDeliveryListAccessIssueExtendedProperties ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }
            set
            {
                this.extendedProperties = value;
            }
        }
        //field declarations
        [DataMember]
        private Guid _DeliveryPublicId;
        
        //property getters and setters
        public Guid DeliveryPublicId
        {
            get
            {
               // A new or deserialized instance that never received this member returns
               // Guid.Empty.
               return _DeliveryPublicId;
            }
            set
            {
                _DeliveryPublicId = value;
            }
        }
        
    }
}
