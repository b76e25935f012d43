using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	/// <summary>
	/// Class to represent the information in the object: View_SessionGroup_PublicGroupPermissions.
	/// </summary>
	[DataContract]
	public class View_SessionGroup_PublicGroupPermissions
	{
		/// <summary>
		/// Same columns as the implicit view and no user or group key; the private field names set
		/// the serialized member names.
		/// </summary>
		[DataMember]
		private int _AffiliationId;
		[DataMember]
		private int _SessionGroupId;
		/// <summary>
		/// An enum value with no named AclRoleType member fails serialization.
		/// </summary>
		[DataMember]
		private Talmevel.Data.AclRoleType _RoleType;
		[DataMember]
		private int _AclGroupEntryId;
		/// <summary>
		/// Independent flags; nothing here enforces any dependency between them.
		/// </summary>
		[DataMember]
		private bool _SessionGroupIsDropbox;
		[DataMember]
		private bool _SessionGroupIsDropboxViewable;
		
		/// <summary>
		/// Empty extension contract; adding members changes the serialized form.
		/// </summary>
		[DataContract]
		public class View_SessionGroup_PublicGroupPermissionsExtendedProperties {}
		/// <summary>
		/// Deserialization skips this initializer, so the value is null unless present in the
		/// payload.
		/// </summary>
		[DataMember]
		private View_SessionGroup_PublicGroupPermissionsExtendedProperties extendedProperties = new View_SessionGroup_PublicGroupPermissionsExtendedProperties();
		public View_SessionGroup_PublicGroupPermissionsExtendedProperties ExtendedProperties
		{
			get
			{
				return extendedProperties;
			}
			set
			{
				extendedProperties = value;
			}
		}
		/// <remarks>Corresponds to View_SessionGroup_PublicGroupPermissions.AffiliationId, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_PublicGroupPermissions.SessionGroupId, for details refer to the database schema documentation.</remarks>
		public int SessionGroupId
		{
			get
			{
				return _SessionGroupId;
			}
			set
			{
				_SessionGroupId = value;
			}
		}
		/// <remarks>Corresponds to View_SessionGroup_PublicGroupPermissions.RoleType, for details refer to the database schema documentation.</remarks>
		public Talmevel.Data.AclRoleType RoleType
		{
			get
			{
				return _RoleType;
			}
			set
			{
				_RoleType = value;
			}
		}
		/// <remarks>Corresponds to View_SessionGroup_PublicGroupPermissions.AclGroupEntryId, for details refer to the database schema documentation.</remarks>
		public int AclGroupEntryId
		{
			get
			{
				return _AclGroupEntryId;
			}
			set
			{
				_AclGroupEntryId = value;
			}
		}
		/// <remarks>Corresponds to View_SessionGroup_PublicGroupPermissions.SessionGroupIsDropbox, for details refer to the database schema documentation.</remarks>
		public bool SessionGroupIsDropbox
		{
			get
			{
				return _SessionGroupIsDropbox;
			}
			set
			{
				_SessionGroupIsDropbox = value;
			}
		}
		/// <remarks>Corresponds to View_SessionGroup_PublicGroupPermissions.SessionGroupIsDropboxViewable, for details refer to the database schema documentation.</remarks>
		public bool SessionGroupIsDropboxViewable
		{
			get
			{
				return _SessionGroupIsDropboxViewable;
			}
			set
			{
				_SessionGroupIsDropboxViewable = value;
			}
		}
	}
}
