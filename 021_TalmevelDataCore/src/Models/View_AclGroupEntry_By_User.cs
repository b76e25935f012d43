/*
 * Data-contract row that ties a user GUID to an AclRoleType and to the integer IDs of a group, an
 * ACL group entry, a group membership and an affiliation.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This represents all ACL group entries that apply to each group or user,
    /// thereby the name "By_User".
    /// </summary>
    [DataContract]
    public class View_AclGroupEntry_By_User
    {
        /// <summary>
        /// Each private field marked DataMember is the serialized state; the properties at the end
        /// expose them one to one with no checks.
        /// </summary>
        [DataMember]
        private Guid _UserId;
        
        [DataMember]
        private AclRoleType _RoleType;
        
        /// <summary>
        /// A new instance holds 0 in each integer ID and Guid.Empty in UserId until they are set or
        /// deserialized.
        /// </summary>
        [DataMember]
        private int _GroupId;
        
        [DataMember]
        private int _AclGroupEntryId;
        
        [DataMember]
        private int _GroupMembershipId;
        
        [DataMember]
        private int _AffiliationId;

        /// <summary>
        /// Place for storing properties not exposed in the schema.
        /// </summary>  
        [DataContract]
        public class View_AclGroupEntry_By_UserExtendedProperties
        {
        }

        /// <summary>
        /// Like the other fields, this one is filled by the serializer; the nested type has no
        /// members, so it only round-trips as an empty element.
        /// </summary>
        [DataMember]
        private View_AclGroupEntry_By_UserExtendedProperties extendedProperties = new View_AclGroupEntry_By_UserExtendedProperties();
        
        public View_AclGroupEntry_By_UserExtendedProperties ExtendedProperties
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
        
        public Guid UserId { get { return _UserId; } set { _UserId = value; } }
        public AclRoleType RoleType { get { return _RoleType; } set { _RoleType = value; } }
        public int GroupId { get { return _GroupId; } set { _GroupId = value; } }
        public int AclGroupEntryId { get { return _AclGroupEntryId; } set { _AclGroupEntryId = value; } }
        public int GroupMembershipId { get { return _GroupMembershipId; } set { _GroupMembershipId = value; } }
        public int AffiliationId { get { return _AffiliationId; } set { _AffiliationId = value; } }
    }
}
