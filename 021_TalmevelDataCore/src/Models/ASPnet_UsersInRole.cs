/*
 * Data-contract model for ASPnet_UsersInRoles records; it holds no column values, only a
 * serialized extended-properties object that starts out empty.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	/// <summary>
	/// Class to represent records in the ASPnet_UsersInRoles table.
	/// </summary>
	[DataContract]
	public class ASPnet_UsersInRole
	{
		[DataContract]
		public class ASPnet_UsersInRoleExtendedProperties {}
		/// <summary>
		/// Starts non-null so ExtendedProperties needs no null check on a new instance, though the
		/// setter accepts null.
		/// </summary>
		[DataMember]
		private ASPnet_UsersInRoleExtendedProperties extendedProperties = new ASPnet_UsersInRoleExtendedProperties();
		public ASPnet_UsersInRoleExtendedProperties ExtendedProperties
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
	}
}
