/*
 * Holds one record of session and invocation identifiers, a timestamp and a listened-seconds value
 * as a contract for DataContractSerializer. The serializer reads and writes the private
 * [DataMember] fields directly and bypasses the properties. Each property passes its field through
 * unchanged except InvocationTimeStamp. That property relabels an Unspecified-kind value as UTC
 * both on set and on get, so a value that arrived through deserialization, which skips the setter,
 * is still normalized when first read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// With [DataContract], only members marked [DataMember] are serialized, and with no Name given
    /// each member is named after its field, underscore included, so renaming a private field
    /// changes the wire format.
    /// </summary>
    [DataContract]
    public class DeliveredQuotaData
    {
        [DataMember]
        private Guid _SessionOwnerId;
        [DataMember]
        private Guid _SessionPublicId;
        [DataMember]
        private Guid _InvocationPublicId;
        [DataMember]
        private Guid _InvocationWatcherId;
        [DataMember]
        private DateTime _InvocationTimeStamp;
        [DataMember]
        private double _InvocationSecondsListened;
        // extended properties
        [DataMember]
        private DeliveredQuotaDataExtendedProperties extendedProperties = new DeliveredQuotaDataExtendedProperties();

        /// <summary>
        /// The field initializer runs only when the object is built with new;
        /// DataContractSerializer runs no initializers or constructors, so after deserialization
        /// the field holds whatever the payload carried.
        /// </summary>
        public DeliveredQuotaDataExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public Guid SessionOwnerId
        {
            get { return _SessionOwnerId; }
            set { _SessionOwnerId = value; }
        }

        public Guid SessionPublicId
        {
            get { return _SessionPublicId; }
            set { _SessionPublicId = value; }
        }

        public Guid InvocationPublicId
        {
            get { return _InvocationPublicId; }
            set { _InvocationPublicId = value; }
        }

        public Guid InvocationWatcherId
        {
            get { return _InvocationWatcherId; }
            set { _InvocationWatcherId = value; }
        }

        public DateTime InvocationTimeStamp
        {
            get
            {
                // The getter writes back to the field, so a deserialized Unspecified value is
                // relabelled once and later reads skip this branch.
                if (_InvocationTimeStamp.Kind == DateTimeKind.Unspecified)
                {
                    // SpecifyKind changes only the Kind flag, not the ticks: an unspecified 10:00
                    // stays 10:00 and is marked UTC, while a Local value is returned unchanged.
                    _InvocationTimeStamp = DateTime.SpecifyKind(_InvocationTimeStamp, DateTimeKind.Utc);
                }
                return _InvocationTimeStamp;
            }
            set
            {
                _InvocationTimeStamp = value;
                if (_InvocationTimeStamp.Kind == DateTimeKind.Unspecified)
                {
                    _InvocationTimeStamp = DateTime.SpecifyKind(_InvocationTimeStamp, DateTimeKind.Utc);
                }
            }
        }

        public double InvocationSecondsListened
        {
            get { return _InvocationSecondsListened; }
            set { _InvocationSecondsListened = value; }
        }

        /// <summary>
        /// A contract with no data members, so it carries nothing through the serializer.
        /// </summary>
        [DataContract]
        public class DeliveredQuotaDataExtendedProperties
        {
        }
    }
}
