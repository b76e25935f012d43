using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	/// <summary>
	/// Class to represent the information in the object: View_SessionGroup_ImplicitGroupPermissions.
	/// </summary>
	[DataContract]
	public class View_SessionGroup_ImplicitGroupPermissions
	{
		/// <summary>
		/// This view has no UserId or GroupId, so a row is identified by SessionGroupId and
		/// AclGroupEntryId alone.
		/// </summary>
		[DataMember]
		private int _AffiliationId;
		[DataMember]
		private int _SessionGroupId;
		/// <summary>
		/// Serialized by enum member name; values outside the named AclRoleType members cannot be
		/// serialized.
		/// </summary>
		[DataMember]
		private Talmevel.Data.AclRoleType _RoleType;
		[DataMember]
		private int _AclGroupEntryId;
		/// <summary>
		/// Independent booleans with no relation enforced between them here.
		/// </summary>
		[DataMember]
		private bool _SessionGroupIsDropbox;
		[DataMember]
		private bool _SessionGroupIsDropboxViewable;
		
		/// <summary>
		/// Empty extension contract; members added here become part of the serialized row.
		/// </summary>
		[DataContract]
		public class View_SessionGroup_ImplicitGroupPermissionsExtendedProperties {}
		/// <summary>
		/// Null after deserialization unless it is carried in the payload, since initializers do
		/// not run.
		/// </summary>
		[DataMember]
		private View_SessionGroup_ImplicitGroupPermissionsExtendedProperties extendedProperties = new View_SessionGroup_ImplicitGroupPermissionsExtendedProperties();
		public View_SessionGroup_ImplicitGroupPermissionsExtendedProperties ExtendedProperties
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
		/// <remarks>Corresponds to View_SessionGroup_ImplicitGroupPermissions.AffiliationId, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_ImplicitGroupPermissions.SessionGroupId, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_ImplicitGroupPermissions.RoleType, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_ImplicitGroupPermissions.AclGroupEntryId, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_ImplicitGroupPermissions.SessionGroupIsDropbox, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to View_SessionGroup_ImplicitGroupPermissions.SessionGroupIsDropboxViewable, for details refer to the database schema documentation.</remarks>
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
