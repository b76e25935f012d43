using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	/// <summary>
	/// Class to represent records in the AclGroupEntries table.
	/// </summary>
	[DataContract]
	public class AclGroupEntry
	{
		/// <summary>
		/// Same shape as AclEntry; the serialized member names come from these private field names.
		/// </summary>
		[DataMember]
		private Talmevel.Data.AclRoleType _roleType;
		[DataMember]
		private Guid _PublicId;
		
		/// <summary>
		/// Empty extension contract; members added here are serialized with every AclGroupEntry.
		/// </summary>
		[DataContract]
		public class AclGroupEntryExtendedProperties {}
		/// <summary>
		/// May be null after deserialization because DataContract skips field initializers.
		/// </summary>
		[DataMember]
		private AclGroupEntryExtendedProperties extendedProperties = new AclGroupEntryExtendedProperties();
		public AclGroupEntryExtendedProperties ExtendedProperties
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
		/// <remarks>Corresponds to AclGroupEntries.roleType, for details refer to the database schema documentation.</remarks>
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
		/// <remarks>Corresponds to AclGroupEntries.PublicId, for details refer to the database schema documentation.</remarks>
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
