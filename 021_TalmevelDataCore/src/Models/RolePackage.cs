/*
 * Describes a role package as a serializable object: its public ID, name and description, the
 * ObjectType it applies to, an optional system default marker and two flags for sharing with the
 * all-users group and the public group. Every value is a private serialized field behind a plain
 * get/set property.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class RolePackage
    {
        [DataMember]
        private Guid _PublicId;

        [DataMember]
        private string _Name;

        [DataMember]
        private string _Description;

        /// <summary>
        /// Non-nullable enum, so a package whose type was never set holds the enum's default member
        /// rather than null.
        /// </summary>
        [DataMember]
        private ObjectType _ObjectType;

        /// <summary>
        /// If not null, indicates this RolePackage is a SystemDefaultRolePackage
        /// </summary>
        [DataMember]
        private SystemDefaultRolePackage? _SystemDefaultId;

        /// <summary>
        /// Both sharing flags start false on a new instance and are independent of each other.
        /// </summary>
        [DataMember]
        private bool _CanShareWithAllUsersGroup;

        [DataMember]
        private bool _CanShareWithPublicGroup;

        [DataMember]
        private RolePackageExtendedProperties extendedProperties = new RolePackageExtendedProperties();

        public RolePackageExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        public Guid PublicId
        {
            get { return _PublicId; }
            set
            {
                _PublicId = value;
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
            }
        }

        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
            }
        }

        public ObjectType ObjectType
        {
            get { return _ObjectType; }
            set
            {
                _ObjectType = value;
            }
        }

        /// <summary>
        /// Nothing here keeps this in step with Name or ObjectType; setting it to null is what
        /// stops the package from counting as a system default, per the field's summary.
        /// </summary>
        public SystemDefaultRolePackage? SystemDefaultId
        {
            get { return _SystemDefaultId; }
            set
            {
                _SystemDefaultId = value;
            }
        }

        public bool CanShareWithAllUsersGroup
        {
            get { return _CanShareWithAllUsersGroup; }
            set
            {
                _CanShareWithAllUsersGroup = value;
            }
        }

        public bool CanShareWithPublicGroup
        {
            get { return _CanShareWithPublicGroup; }
            set
            {
                _CanShareWithPublicGroup = value;
            }
        }

        [DataContract]
        public class RolePackageExtendedProperties
        {
        }
    }
}
