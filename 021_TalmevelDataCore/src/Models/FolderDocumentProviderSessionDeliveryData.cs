/*
 * Carries an integer folder id together with a session and a delivery, each given as a public Guid
 * and a display string. It is a data contract serialized through its private fields.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class FolderDocumentProviderSessionDeliveryData
    {
        /// <summary>
        /// Only objects made with new get this empty instance. Deserialization leaves the field as
        /// the payload sets it, which may be null.
        /// </summary>
        [DataMember]
        private FolderDocumentProviderSessionDeliveryDataExtendedProperties extendedProperties = new FolderDocumentProviderSessionDeliveryDataExtendedProperties();

        [DataMember]
        private int _FolderID;
        /// <summary>
        /// Session and delivery values come in Guid and string pairs that are stored independently.
        /// The class never checks that a name or identifier belongs to the Guid beside it.
        /// </summary>
        [DataMember]
        private Guid _SessionPublicID;
        /// <summary>
        /// The string fields have no default and stay null until they are assigned or deserialized.
        /// </summary>
        [DataMember]
        private string _SessionLongName;
        [DataMember]
        private Guid _DeliveryPublicID;
        [DataMember]
        private string _DeliveryIdentifier;

        public FolderDocumentProviderSessionDeliveryDataExtendedProperties ExtendedProperties
        {
            get
            {
                return extendedProperties;
            }
            set
            {
                extendedProperties = value;
            }
        }

        public int FolderID
        {
            get
            {
                return _FolderID;
            }
            set
            {
                _FolderID = value;
            }
        }

        public Guid SessionPublicID
        {
            get
            {
                return _SessionPublicID;
            }
            set
            {
                _SessionPublicID = value;
            }
        }

        public string SessionLongName
        {
            get
            {
                return _SessionLongName;
            }
            set
            {
                _SessionLongName = value;
            }
        }

        public Guid DeliveryPublicID
        {
            get
            {
                return _DeliveryPublicID;
            }
            set
            {
                _DeliveryPublicID = value;
            }
        }

        public string DeliveryIdentifier
        {
            get
            {
                return _DeliveryIdentifier;
            }
            set
            {
                _DeliveryIdentifier = value;
            }
        }

        [DataContract]
        public class FolderDocumentProviderSessionDeliveryDataExtendedProperties
        {
        }
    }
}
