using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	/// <summary>
	/// Class to represent the information in the object: View_SessionGroup_GroupPermissions.
	/// </summary>
	[DataContract]
	public class View_SessionGroup_GroupPermissions
	{
		/// <summary>
		/// Field names here are the DataContract member names, shared in shape with
		/// View_SessionGroup_Permissions plus the group columns.
		/// </summary>
		[DataMember]
		private int _AffiliationId;
		[DataMember]
		private Guid _UserId;
		[DataMember]
		private int _SessionGroupId;
		/// <summary>
		/// Enum values without a named AclRoleType member fail to serialize.
		/// </summary>
		[DataMember]
		private Talmevel.Data.AclRoleType _RoleType;
		/// <summary>
		/// GroupId and AclGroupEntryId default to 0 when unset; nothing here validates them.
		/// </summary>
		[DataMember]
		private int _GroupId;
		[DataMember]
		private int _AclGroupEntryId;
		/// <summary>
		/// Independent flags; nothing here ties DropboxViewable to Dropbox.
		/// </summary>
		[DataMember]
		private bool _SessionGroupIsDropbox;
		[DataMember]
		private bool _SessionGroupIsDropboxViewable;
		
		/// <summary>
		/// Empty extension contract; any member added here is serialized with each row.
		/// </summary>
		[DataContract]
		public class View_SessionGroup_GroupPermissionsExtendedProperties {}
		/// <summary>
		/// DataContract deserialization skips this initializer, so the value is null unless it was
		/// serialized.
		/// </summary>
		[DataMember]
		private View_SessionGroup_GroupPermissionsExtendedProperties extendedProperties = new View_SessionGroup_GroupPermissionsExtendedProperties();
		public View_SessionGroup_GroupPermissionsExtendedProperties ExtendedProperties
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
		/// <remarks>Corresponds to View_SessionGroup_GroupPermissions.AffiliationId, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_GroupPermissions.UserId, for details refer to the database schema documentation.</remarks>
		public Guid UserId
		{
			get
			{
				return _UserId;
			}
			set
			{
				_UserId = value;
			}
		}
		/// <remarks>Corresponds to View_SessionGroup_GroupPermissions.SessionGroupId, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_GroupPermissions.RoleType, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_GroupPermissions.GroupId, for details refer to the database schema documentation.</remarks>
		public int GroupId
		{
			get
			{
				return _GroupId;
			}
			set
			{
				_GroupId = value;
			}
		}
		/// <remarks>Corresponds to View_SessionGroup_GroupPermissions.AclGroupEntryId, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_GroupPermissions.SessionGroupIsDropbox, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_GroupPermissions.SessionGroupIsDropboxViewable, for details refer to the database schema documentation.</remarks>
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
