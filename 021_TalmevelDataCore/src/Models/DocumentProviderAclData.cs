/*
 * Holds one ACL record, made of an integer object id, a role type and two Guids, plus an empty
 * extended-properties bag. It is a data contract whose private fields carry the data, while the
 * properties only read and write those fields.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// With no Name, Namespace or Order given, the contract is named after the class, and its
    /// members are written alphabetically by field name.
    /// </summary>
    [DataContract]
    public class DocumentProviderAclData
    {
        /// <summary>
        /// The wire name is the field name, so renaming the field breaks the contract.
        /// Deserialization skips this initializer and leaves the field as the payload set it.
        /// </summary>
        [DataMember]
        private DocumentProviderAclDataExtendedProperties extendedProperties = new DocumentProviderAclDataExtendedProperties();

        [DataMember]
        private int _BaseObjectID;
        [DataMember]
        private AclRoleType _AclRoleType;
        [DataMember]
        private Guid _AclPublicId;
        [DataMember]
        private Guid _AclTargetPublicID;

        public DocumentProviderAclDataExtendedProperties ExtendedProperties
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

        public int BaseObjectID
        {
            get
            {
                return _BaseObjectID;
            }
            set
            {
                _BaseObjectID = value;
            }
        }

        public AclRoleType AclRoleType
        {
            get
            {
                return _AclRoleType;
            }
            set
            {
                _AclRoleType = value;
            }
        }

        public Guid AclPublicId
        {
            get
            {
                return _AclPublicId;
            }
            set
            {
                _AclPublicId = value;
            }
        }

        public Guid AclTargetPublicID
        {
            get
            {
                return _AclTargetPublicID;
            }
            set
            {
                _AclTargetPublicID = value;
            }
        }

        [DataContract]
        public class DocumentProviderAclDataExtendedProperties
        {
        }
    }
}
