using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	/// <summary>
	/// Class to represent the information in the object: View_SessionGroup_Permissions.
	/// </summary>
	[DataContract]
	public class View_SessionGroup_Permissions
	{
		/// <summary>
		/// Private field names define the serialized member names; rename the properties freely,
		/// but not these fields.
		/// </summary>
		[DataMember]
		private int _AffiliationId;
		[DataMember]
		private Guid _UserId;
		[DataMember]
		private int _SessionGroupId;
		/// <summary>
		/// Serialized by enum member name, so a database value with no named AclRoleType member
		/// cannot be serialized.
		/// </summary>
		[DataMember]
		private Talmevel.Data.AclRoleType _RoleType;
		/// <summary>
		/// Row identifiers from the view; an int default of 0 means the column was never populated.
		/// </summary>
		[DataMember]
		private int _AclEntryId;
		/// <summary>
		/// The two flags are independent booleans. Nothing here enforces any relation between
		/// Dropbox and DropboxViewable.
		/// </summary>
		[DataMember]
		private bool _SessionGroupIsDropbox;
		[DataMember]
		private bool _SessionGroupIsDropboxViewable;
		
		/// <summary>
		/// Empty extension contract; adding members changes the serialized form of every row.
		/// </summary>
		[DataContract]
		public class View_SessionGroup_PermissionsExtendedProperties {}
		/// <summary>
		/// Null after deserialization unless present in the payload, because field initializers are
		/// skipped.
		/// </summary>
		[DataMember]
		private View_SessionGroup_PermissionsExtendedProperties extendedProperties = new View_SessionGroup_PermissionsExtendedProperties();
		public View_SessionGroup_PermissionsExtendedProperties ExtendedProperties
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
		/// <remarks>Corresponds to View_SessionGroup_Permissions.AffiliationId, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_Permissions.UserId, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_Permissions.SessionGroupId, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_Permissions.RoleType, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_Permissions.AclEntryId, for details refer to the database schema documentation.</remarks>
		public int AclEntryId
		{
			get
			{
				return _AclEntryId;
			}
			set
			{
				_AclEntryId = value;
			}
		}
		/// <remarks>Corresponds to View_SessionGroup_Permissions.SessionGroupIsDropbox, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_Permissions.SessionGroupIsDropboxViewable, for details refer to the database schema documentation.</remarks>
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
