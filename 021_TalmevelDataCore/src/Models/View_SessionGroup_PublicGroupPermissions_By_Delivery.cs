/*
 * Carries one public group-permission record looked up by delivery: affiliation, session group,
 * delivery, role, ACL group entry and the session group's two dropbox flags. Unlike the other
 * by-delivery views it has no user id and no session owner id, so it has no Guid field at all.
 * Values live in private DataMember fields serialized under the field names, and each property is
 * an unchecked pass-through.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class View_SessionGroup_PublicGroupPermissions_By_Delivery
    {
        [DataContract]
        public class View_SessionGroup_PublicGroupPermissions_By_DeliveryExtendedProperties
        {
        }

        /// <summary>
        /// Set at construction, but null after deserializing data that lacks it, because
        /// initializers do not run then.
        /// </summary>
        [DataMember]
        private View_SessionGroup_PublicGroupPermissions_By_DeliveryExtendedProperties extendedProperties = new View_SessionGroup_PublicGroupPermissions_By_DeliveryExtendedProperties();
        /// <summary>
        /// Provides a section where additional properties can reside without breaking backwards compatability
        /// </summary>
        public View_SessionGroup_PublicGroupPermissions_By_DeliveryExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        #region Tbl_Delivery properties

        /// <summary>
        /// The serializer writes members alphabetically by field name, so _AclGroupEntryId sorts
        /// ahead of _AffiliationId regardless of region order.
        /// </summary>
        [DataMember]
        private int _AffiliationId;

        #endregion
        #region Tbl_Deliveries properties

        [DataMember]
        private int _SessionGroupId;
        /// <summary>
        /// Renaming this field would rename its serialized member and break existing data.
        /// </summary>
        [DataMember]
        private int _DeliveryId;

        #endregion
        #region Tbl_Acl properties

        /// <summary>
        /// Unassigned, it keeps AclRoleType's zero value.
        /// </summary>
        [DataMember]
        private AclRoleType _RoleType;

        #endregion
        #region Tbl_AclGroups properties

        /// <summary>
        /// The only group-side key; no GroupId field appears here.
        /// </summary>
        [DataMember]
        private int _AclGroupEntryId;

        #endregion
        #region Tbl_SessionGroups properties

        /// <summary>
        /// Plain bools default to false, so an unset flag and a false flag look the same.
        /// </summary>
        [DataMember]
        private bool _SessionGroupIsDropbox;
        [DataMember]
        private bool _SessionGroupIsDropboxViewable;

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

        /// <summary>
        /// The delivery id the permission is associated with.
        /// A delivery is linked to one session group.
        /// </summary>
        public int DeliveryId
        {
            get { return this._DeliveryId; }
            set { this._DeliveryId = value; }
        }
        #endregion
        #region Tbl_Acl properties

        /// <summary>
        /// The level of permissions the given user has with respect to a particular folder.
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
        #region Tbl_SessionGroups properties

        public bool SessionGroupIsDropbox
        {
            get { return this._SessionGroupIsDropbox; }
            set { this._SessionGroupIsDropbox = value; }
        }
        public bool SessionGroupIsDropboxViewable
        {
            get { return this._SessionGroupIsDropboxViewable; }
            set { this._SessionGroupIsDropboxViewable = value; }
        }
        #endregion

    }
}
