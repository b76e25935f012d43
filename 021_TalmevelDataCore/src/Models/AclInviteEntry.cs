using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Talmevel.Data;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Describes a Talmevel Access Control List entry
    /// </summary>
    [DataContract]
    public class AclInviteEntry
    {
        /// <summary>
        /// Data contract serialization reads and writes the private fields, so renaming them
        /// changes the serialized member names.
        /// </summary>
        [DataMember]
        private string _email;
        [DataMember]
        private Guid _PublicId;
        [DataMember]
        private bool _upconvertedToAclEntry;

        /// <summary>
        /// Initializer does not run when a data contract serializer creates the object, so after
        /// deserialization this may be null if the data lacks it.
        /// </summary>
        [DataMember]
        private AclInviteEntryExtendedProperties extendedProperties = new AclInviteEntryExtendedProperties();
        /// <summary>
        /// Provides an object containing auxiliary properties that contribute
        /// to the description of an access control invite
        /// </summary>
        public AclInviteEntryExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public string email
        {
            get { return _email; }
            set { _email = value; }
        }

        public Guid PublicId
        {
            get { return _PublicId; }
            set { _PublicId = value; }
        }

        public bool upconvertedToAclEntry
        {
            get { return _upconvertedToAclEntry; }
            set { _upconvertedToAclEntry = value; }
        }

        /// <summary>
        /// Contains commonly used auxiliary properties that contribute
        /// to a access invite description
        /// </summary>
        [DataContract]
        public class AclInviteEntryExtendedProperties
        {
            /// <summary>
            /// Members carry no DataMember attribute while the class is a DataContract, so these
            /// properties are not written by the data contract serializer.
            /// </summary>
            public Guid AccessItemId { get; set; }
            public ObjectType AccessItemType { get; set; }
            public string AccessItemName { get; set; }
            public Guid AccessItemParentId { get; set; }
            public string AcessItemParentName { get; set; }
            public Nullable<AclRoleType> Role { get; set; }
            public bool IsEditable { get; set; }
            public Nullable<PlayableObjectType> PlayableObjectType { get; set; }

            public AclInviteEntryExtendedProperties() { }
        }
    }
}
