/*
 * Carries one group-permission record looked up by delivery: the delivery and its session group,
 * the user and group with their ACL group entry and role, the session group's two dropbox flags,
 * and the session owner's id. It holds two distinct Guids, UserId and SessionUserId, so callers
 * must not swap them. Values live in private DataMember fields serialized under the field names,
 * and each property passes through without checks. An empty nested extended-properties object
 * comes with each record.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class View_SessionGroup_GroupPermissions_By_Delivery
    {
        [DataContract]
        public class View_SessionGroup_GroupPermissions_By_DeliveryExtendedProperties
        {
        }

        /// <summary>
        /// Set at construction, but null after deserializing data that omits it, because
        /// DataContractSerializer bypasses initializers.
        /// </summary>
        [DataMember]
        private View_SessionGroup_GroupPermissions_By_DeliveryExtendedProperties extendedProperties = new View_SessionGroup_GroupPermissions_By_DeliveryExtendedProperties();
        /// <summary>
        /// Provides a section where additional properties can reside without breaking backwards compatability
        /// </summary>
        public View_SessionGroup_GroupPermissions_By_DeliveryExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        #region Tbl_Delivery properties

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
        /// <summary>
        /// Declared after _SessionGroupId, yet the serializer orders members alphabetically by
        /// field name, so _DeliveryId is written before it.
        /// </summary>
        [DataMember]
        private int _DeliveryId;

        #endregion
        #region Tbl_Acl properties

        [DataMember]
        private AclRoleType _RoleType;

        #endregion
        #region Tbl_AclGroups properties

        [DataMember]
        private int _GroupId;
        [DataMember]
        private int _AclGroupEntryId;

        #endregion
        #region Tbl_SessionGroups properties

        /// <summary>
        /// Two plain bools: an unset flag reads false, so false cannot tell apart a session group
        /// that is not a dropbox from one never filled in.
        /// </summary>
        [DataMember]
        private bool _SessionGroupIsDropbox;
        [DataMember]
        private bool _SessionGroupIsDropboxViewable;

        #endregion
        #region Tbl_Users properties

        /// <summary>
        /// Separate from _UserId; both are Guids, so the compiler will not catch one being assigned
        /// to the other.
        /// </summary>
        [DataMember]
        private Guid _SessionUserId;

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

        /// <summary>
        /// GroupId and AclGroupEntryId both appear here; the implicit and public variants keep only
        /// the entry id.
        /// </summary>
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
        #region Tbl_Users properties

        /// <summary>
        /// Session owner.
        /// </summary>
        public Guid SessionUserId
        {
            get { return this._SessionUserId; }
            set { this._SessionUserId = value; }
        }

        #endregion

    }
}
