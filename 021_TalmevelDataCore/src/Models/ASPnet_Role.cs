using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	/// <summary>
	/// Class to represent records in the ASPnet_Roles table.
	/// </summary>
	[DataContract]
	public class ASPnet_Role
	{
		/// <summary>
		/// DataContractSerializer reads and writes these private fields directly, so renaming a
		/// field changes the wire contract even when the property name stays the same.
		/// </summary>
		[DataMember]
		private Guid _RoleId;
		[DataMember]
		private string _RoleName;
		[DataMember]
		private int _AffiliationID;
		
		/// <summary>
		/// Empty nested contract that serves as an extension point; it is serialized along with the
		/// record, so adding members to it changes the payload.
		/// </summary>
		[DataContract]
		public class ASPnet_RoleExtendedProperties {}
		/// <summary>
		/// Initialized here, but deserialization by DataContractSerializer skips field
		/// initializers, so this stays null unless the payload carries it.
		/// </summary>
		[DataMember]
		private ASPnet_RoleExtendedProperties extendedProperties = new ASPnet_RoleExtendedProperties();
		public ASPnet_RoleExtendedProperties ExtendedProperties
		{
			get
			{
				return extendedProperties;
			}
			// Accepts null; callers that read ExtendedProperties must allow for that.
			set
			{
				extendedProperties = value;
			}
		}
		/// <remarks>Corresponds to ASPnet_Roles.RoleId, for details refer to the database schema documentation.</remarks>
		public Guid RoleId
		{
			get
			{
				return _RoleId;
			}
			set
			{
				_RoleId = value;
			}
		}
		/// <remarks>Corresponds to ASPnet_Roles.RoleName, for details refer to the database schema documentation.</remarks>
		public string RoleName
		{
			get
			{
				return _RoleName;
			}
			set
			{
				_RoleName = value;
			}
		}

		/// <remarks>Corresponds to ASPnet_Roles.AffiliationID, for more details, refer to the database schema documentation.</remarks>
		public int AffiliationID
		{
			get
			{
				return _AffiliationID;
			}
			set
			{
				_AffiliationID = value;
			}
		}
	}
}
