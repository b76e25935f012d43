/*
 * Carries a session ID, a recorder description and a recorder public ID as a data-contract object
 * whose private fields, not its properties, are the serialized members. Each property reads and
 * writes its backing field directly with no checks, so any value, including a null string or
 * Guid.Empty, passes through unchanged. The nested extended-properties object has no members and
 * is serialized as one more member.
 */
using System;
using System.Data.Common;
using System.Runtime.Serialization;

using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class DeliveryDocumentProviderRemoteRecorderData
    {
        [DataContract]
        public class DeliveryDocumentProviderRemoteRecorderDataExtendedProperties
        {
        }
        
        /// <summary>
        /// DataContractSerializer builds objects without running field initializers, so after
        /// deserialization this holds whatever the data carried, or null if the member was absent;
        /// the setter also accepts null.
        /// </summary>
        [DataMember]
        DeliveryDocumentProviderRemoteRecorderDataExtendedProperties extendedProperties = new DeliveryDocumentProviderRemoteRecorderDataExtendedProperties();
        public DeliveryDocumentProviderRemoteRecorderData.DeliveryDocumentProviderRemoteRecorderDataExtendedProperties ExtendedProperties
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
        private int _SessionID;
        [DataMember]
        private string _RemoteRecorderDescription;
        [DataMember]
        private Guid _RemoteRecorderPublicID;
        
        //property getters and setters
        public int SessionID
        {
            get
            {
               return _SessionID;
            }
            set
            {
                _SessionID = value;
            }
        }
        
        public string RemoteRecorderDescription
        {
            get
            {
               return _RemoteRecorderDescription;
            }
            set
            {
                _RemoteRecorderDescription = value;
            }
        }
        
        public Guid RemoteRecorderPublicID
        {
            get
            {
               return _RemoteRecorderPublicID;
            }
            set
            {
                _RemoteRecorderPublicID = value;
            }
        }
        
    }
}
