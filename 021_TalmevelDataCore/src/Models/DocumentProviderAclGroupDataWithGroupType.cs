/*
 * Holds the same ACL record shape as DocumentProviderAclData with a GroupType added. It is
 * serialized through its private [DataMember] fields, which the public properties simply expose.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This is a separate contract, not a subclass, so the shared fields are declared twice. A
    /// change to one class's fields is not carried over to the other.
    /// </summary>
    [DataContract]
    public class DocumentProviderAclGroupDataWithGroupType
    {
        /// <summary>
        /// DataContractSerializer does not run field initializers when it deserializes, so this
        /// instance exists only for objects made with new.
        /// </summary>
        [DataMember]
        private DocumentProviderAclGroupDataWithGroupTypeExtendedProperties extendedProperties = new DocumentProviderAclGroupDataWithGroupTypeExtendedProperties();

        [DataMember]
        private int _BaseObjectID;
        [DataMember]
        private AclRoleType _AclRoleType;
        [DataMember]
        private Guid _AclPublicId;
        [DataMember]
        private Guid _AclTargetPublicID;
        /// <summary>
        /// Declared after the four shared fields, yet it is written in alphabetical position among
        /// them, since no Order is set.
        /// </summary>
        [DataMember]
        private GroupType _GroupType;

        public DocumentProviderAclGroupDataWithGroupTypeExtendedProperties ExtendedProperties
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

        public GroupType GroupType
        {
            get
            {
                return _GroupType;
            }
            set
            {
                _GroupType = value;
            }
        }

        [DataContract]
        public class DocumentProviderAclGroupDataWithGroupTypeExtendedProperties
        {
        }
    }

}
