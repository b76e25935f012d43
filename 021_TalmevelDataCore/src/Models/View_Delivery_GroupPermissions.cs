/*
 * Carries one delivery group-permission record: affiliation, user, session group, delivery, role,
 * group and ACL group entry. Each value sits in a private field marked DataMember, so
 * DataContractSerializer reads and writes the fields themselves under their field names, and the
 * public properties are bare pass-throughs with no checks. An empty nested extended-properties
 * object travels with each record.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class View_Delivery_GroupPermissions
    {
        [DataContract]
        public class View_Delivery_GroupPermissionsExtendedProperties
        {
        }

        /// <summary>
        /// Set by the initializer on construction, but DataContractSerializer skips initializers
        /// when deserializing, so this stays null if the incoming data omits it; the setter also
        /// accepts null.
        /// </summary>
        [DataMember]
        private View_Delivery_GroupPermissionsExtendedProperties extendedProperties = new View_Delivery_GroupPermissionsExtendedProperties();
        /// <summary>
        /// Provides a section where additional properties can reside without breaking backwards compatability
        /// </summary>
        public View_Delivery_GroupPermissionsExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        #region Tbl_Delivery properties

        /// <summary>
        /// Serialized under the field name _AffiliationId, so renaming a field changes the data
        /// contract even though the property name stays the same.
        /// </summary>
        [DataMember]
        private int _AffiliationId;

        #endregion
        #region Tbl_Acl properties

        [DataMember]
        private Guid _UserId;

        #endregion
        #region Tbl_Deliveries properties

        [DataMember]
        private int _SessionGroupId;

        #endregion
        #region Tbl_Acl properties

        [DataMember]
        private int _DeliveryId;
        /// <summary>
        /// An AclRoleType enum; a record never assigned a role keeps the enum's zero value.
        /// </summary>
        [DataMember]
        private AclRoleType _RoleType;

        #endregion
        #region Tbl_AclGroups properties

        /// <summary>
        /// This view carries both GroupId and AclGroupEntryId; the implicit and public group
        /// variants carry only the entry id.
        /// </summary>
        [DataMember]
        private int _GroupId;
        [DataMember]
        private int _AclGroupEntryId;

        #endregion

        #region Tbl_Delivery properties

        public int AffiliationId
        {
            get { return this._AffiliationId; }
            set { this._AffiliationId = value; }
        }
        #endregion
        #region Tbl_Acl properties

        public Guid UserId
        {
            get { return this._UserId; }
            set { this._UserId = value; }
        }
        #endregion
        #region Tbl_Deliveries properties

        public int SessionGroupId
        {
            get { return this._SessionGroupId; }
            set { this._SessionGroupId = value; }
        }
        #endregion
        #region Tbl_Acl properties

        /// <summary>
        /// Discernable identifier for delivery. 
        /// </summary>
        public int DeliveryId
        {
            get { return this._DeliveryId; }
            set { this._DeliveryId = value; }
        }
        /// <summary>
        /// Type of role to grant.
        /// View, edit, or owner
        /// </summary>
        public AclRoleType RoleType
        {
            get { return this._RoleType; }
            set { this._RoleType = value; }
        }
        #endregion
        #region Tbl_AclGroups properties

        public int GroupId
        {
            get { return this._GroupId; }
            set { this._GroupId = value; }
        }
        public int AclGroupEntryId
        {
            get { return this._AclGroupEntryId; }
            set { this._AclGroupEntryId = value; }
        }

        #endregion

    }
}
