/*
 * Holds one delivery's integer ID, public Guid and two flags as a data-contract object serialized
 * through its private fields. The properties are plain pass-throughs with no validation, so the
 * two IDs are not checked to refer to the same delivery, and the flags can take any combination.
 */
using System;
using System.Data.Common;
using System.Runtime.Serialization;

using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class DeliveryListAccessIssue
    {
        [DataContract]
        public class DeliveryListAccessIssueExtendedProperties
        {
        }
        
        /// <summary>
        /// The setter replaces the reference without copying, so callers sharing an instance see
        /// each other's changes.
        /// </summary>
        [DataMember]
        DeliveryListAccessIssueExtendedProperties extendedProperties = new DeliveryListAccessIssueExtendedProperties();
        public DeliveryListAccessIssue.DeliveryListAccessIssueExtendedProperties ExtendedProperties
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
        private int _DeliveryId;
        [DataMember]
        private Guid _DeliveryPublicId;
        /// <summary>
        /// Both bools default to false, which is also what a deserialized object holds when the
        /// data omits these members.
        /// </summary>
        [DataMember]
        private bool _CanFix;
        [DataMember]
        private bool _HasCreatorAccess;
        
        //property getters and setters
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
        
        public bool CanFix
        {
            get
            {
               return _CanFix;
            }
            set
            {
                _CanFix = value;
            }
        }
        
        public bool HasCreatorAccess
        {
            get
            {
               return _HasCreatorAccess;
            }
            set
            {
                _HasCreatorAccess = value;
            }
        }
        
    }
}
