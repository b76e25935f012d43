/*
 * Carries one delivery permission record tied to a user through an ACL entry: affiliation, user,
 * session group, delivery, role and ACL entry id, with no group fields. Values live in private
 * DataMember fields serialized under their field names, and each property passes straight through
 * without checks. An empty nested extended-properties object is kept per record.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class View_Delivery_Permissions
    {
        [DataContract]
        public class View_Delivery_PermissionsExtendedProperties
        {
        }

        /// <summary>
        /// Initialized when constructed, but a deserialized instance can hold null here because
        /// DataContractSerializer bypasses constructors and field initializers.
        /// </summary>
        [DataMember]
        private View_Delivery_PermissionsExtendedProperties extendedProperties = new View_Delivery_PermissionsExtendedProperties();
        /// <summary>
        /// Provides a section where additional properties can reside without breaking backwards compatability
        /// </summary>
        public View_Delivery_PermissionsExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        #region Tbl_Delivery properties

        [DataMember]
        private int _AffiliationId;

        #endregion
        #region Tbl_Acl properties

        /// <summary>
        /// Guid is a value type, so this field is never null; unlike the group variants, this view
        /// keys the permission to a single user.
        /// </summary>
        [DataMember]
        private Guid _UserId;

        #endregion
        #region Tbl_Deliveries properties

        [DataMember]
        private int _SessionGroupId;

        #endregion
        #region Tbl_Acl properties

        /// <summary>
        /// Serialized by the field name _DeliveryId; the DeliveryId property name plays no part in
        /// the contract.
        /// </summary>
        [DataMember]
        private int _DeliveryId;
        [DataMember]
        private AclRoleType _RoleType;
        /// <summary>
        /// AclEntryId takes the place of the AclGroupEntryId carried by the group permission views.
        /// </summary>
        [DataMember]
        private int _AclEntryId;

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
        public int AclEntryId
        {
            get { return this._AclEntryId; }
            set { this._AclEntryId = value; }
        }

        #endregion

    }
}
