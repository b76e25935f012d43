/*
 * Pairs a role package's public ID with the AccessRoleType it grants, as one serialized entry
 * whose two values sit in private fields marked for serialization.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;
    using Talmevel.Data.Public.Models;

    [DataContract]
    public class RolePackageEntry
    {
        [DataMember]
        private Guid _PublicId;

        /// <summary>
        /// Non-nullable enum, so an entry always carries some role, the enum's default member when
        /// never set.
        /// </summary>
        [DataMember]
        private AccessRoleType _AccessRole;

        [DataMember]
        private RolePackageEntryExtendedProperties extendedProperties = new RolePackageEntryExtendedProperties();

        public RolePackageEntryExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        /// <summary>
        /// RolePackage for the given role
        /// </summary>
        public Guid PublicId
        {
            get { return _PublicId; }
            set
            {
                _PublicId = value;
            }
        }

        public AccessRoleType AccessRole
        {
            get { return _AccessRole; }
            set
            {
                _AccessRole = value;
            }
        }

        [DataContract]
        public class RolePackageEntryExtendedProperties
        {
        }
    }
}
