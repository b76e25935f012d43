/*
 * Holds one flattened row that joins a role with a permission. It carries the affiliation and role
 * ids, two sharing flags, the role name, description and public id, an optional system default id
 * and a single permission id. Each instance holds one _PermissionId beside the role columns, so
 * listing more permissions for the same role takes more instances that repeat those columns. Every
 * member is a pass-through property.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;


    [DataContract]
    public class View_Role_RolePermission
    {
        [DataMember]
        private int _AffiliationId;
        [DataMember]
        private int _RoleID;
        /// <summary>
        /// The two sharing flags are independent bools, and both default to false when unset.
        /// </summary>
        [DataMember]
        private bool _CanShareWithAllUsersGroup;
        [DataMember]
        private bool _CanShareWithPublicGroup;
        [DataMember]
        private string _RoleDescription;
        [DataMember]
        private string _RoleName;
        /// <summary>
        /// _RolePublicId sits beside the int _RoleID, so the role can be referred to by either, but
        /// the type does not keep them in step.
        /// </summary>
        [DataMember]
        private Guid _RolePublicId;
        /// <summary>
        /// A null _SystemDefaultId means no system default id is set; any int, zero included,
        /// counts as a value.
        /// </summary>
        [DataMember]
        private int? _SystemDefaultId;
        /// <summary>
        /// The permission id is non-nullable, so an instance always carries some permission id,
        /// which is zero if never set.
        /// </summary>
        [DataMember]
        private int _PermissionId;

        /// <summary>
        /// The extension contract is empty but still serialized. On deserialization it is taken
        /// from the payload rather than from this initializer.
        /// </summary>
        [DataMember]
        View_Role_RolePermissionExtendedProperties extendedProperties = new View_Role_RolePermissionExtendedProperties();

        public View_Role_RolePermissionExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public int AffiliationId 
        {
            get
            {
                return _AffiliationId;
            }
            set
            {
                _AffiliationId = value;
            }
        }
        public int RoleID 
        {
            get
            {
                return _RoleID;
            }
            set
            {
                _RoleID = value;
            }
        }
        public bool CanShareWithAllUsersGroup 
        {
            get
            {
                return _CanShareWithAllUsersGroup;
            }
            set
            {
                _CanShareWithAllUsersGroup = value;
            }
        }
        public bool CanShareWithPublicGroup 
        {
            get
            {
                return _CanShareWithPublicGroup;
            }
            set
            {
                _CanShareWithPublicGroup = value;
            }
        }
        public string RoleDescription 
        {
            get
            {
                return _RoleDescription;
            }
            set
            {
                _RoleDescription = value;
            }
        }
        public string RoleName 
        {
            get
            {
                return _RoleName;
            }
            set
            {
                _RoleName = value;
            }
        }
        public Guid RolePublicId 
        {
            get
            {
                return _RolePublicId;
            }
            set
            {
                _RolePublicId = value;
            }
        }
        public int? SystemDefaultId 
        {
            get
            {
                return _SystemDefaultId;
            }
            set
            {
                _SystemDefaultId = value;
            }
        }
        public int PermissionId 
        {
            get
            {
                return _PermissionId;
            }
            set
            {
                _PermissionId = value;
            }
        }


        [DataContract]
        public class View_Role_RolePermissionExtendedProperties
        {
        }
    }
}
