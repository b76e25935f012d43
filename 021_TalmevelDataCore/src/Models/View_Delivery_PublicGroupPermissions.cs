/*
 * Carries one delivery record for public group permissions: affiliation, session group, delivery,
 * role and ACL group entry, with no user or group id. The field set matches the implicit group
 * variant one for one, but the class and so the default contract name differ, so
 * DataContractSerializer does not treat the two as interchangeable. Values sit in private
 * DataMember fields, and the properties pass through unchecked.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class View_Delivery_PublicGroupPermissions
    {
        [DataContract]
        public class View_Delivery_PublicGroupPermissionsExtendedProperties
        {
        }

        /// <summary>
        /// Built on construction; deserialization skips initializers, so it is null when the
        /// incoming data omits it.
        /// </summary>
        [DataMember]
        private View_Delivery_PublicGroupPermissionsExtendedProperties extendedProperties = new View_Delivery_PublicGroupPermissionsExtendedProperties();
        /// <summary>
        /// Provides a section where additional properties can reside without breaking backwards compatability
        /// </summary>
        public View_Delivery_PublicGroupPermissionsExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        #region Tbl_Delivery properties

        /// <summary>
        /// Serialized as _AffiliationId; members go out in alphabetical field-name order, not
        /// declaration order.
        /// </summary>
        [DataMember]
        private int _AffiliationId;

        #endregion
        #region Tbl_Deliveries properties

        [DataMember]
        private int _SessionGroupId;

        #endregion
        #region Tbl_Acl properties

        [DataMember]
        private int _DeliveryId;
        /// <summary>
        /// A never-set role reads as AclRoleType's zero value.
        /// </summary>
        [DataMember]
        private AclRoleType _RoleType;

        #endregion
        #region Tbl_AclGroups properties

        /// <summary>
        /// Sole group-side key; there is no GroupId in this view.
        /// </summary>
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
        public int AclGroupEntryId
        {
            get { return this._AclGroupEntryId; }
            set { this._AclGroupEntryId = value; }
        }
        #endregion

    }
}
