using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	/// <summary>
	/// Class to represent records in the AclEntries table.
	/// </summary>
	[DataContract]
	public class AclEntry
	{
		/// <summary>
		/// The enum is serialized by member name, so a value with no named member in AclRoleType
		/// fails to serialize.
		/// </summary>
		[DataMember]
		private Talmevel.Data.AclRoleType _roleType;
		[DataMember]
		private Guid _PublicId;
		
		/// <summary>
		/// Empty extension contract; anything added here becomes part of every serialized AclEntry.
		/// </summary>
		[DataContract]
		public class AclEntryExtendedProperties {}
		/// <summary>
		/// Not set during DataContract deserialization unless present in the payload, since
		/// initializers are skipped.
		/// </summary>
		[DataMember]
		private AclEntryExtendedProperties extendedProperties = new AclEntryExtendedProperties();
		public AclEntryExtendedProperties ExtendedProperties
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
		/// <remarks>Corresponds to AclEntries.roleType, for details refer to the database schema documentation.</remarks>
		public Talmevel.Data.AclRoleType roleType
		{
			get
			{
				return _roleType;
			}
			set
			{
				_roleType = value;
			}
		}
		/// <remarks>Corresponds to AclEntries.PublicId, for details refer to the database schema documentation.</remarks>
		public Guid PublicId
		{
			get
			{
				return _PublicId;
			}
			set
			{
				_PublicId = value;
			}
		}
	}
}
