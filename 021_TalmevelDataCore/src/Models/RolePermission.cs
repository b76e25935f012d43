/*
 * Holds one RolePermission row for data-contract serialization. The serializer reads and writes
 * the private fields marked DataMember, and the public properties only wrap them.
 */
namespace Talmevel.Data.Core.Models
{
	using System.Runtime.Serialization;
	using Talmevel.Common;

	[DataContract]
	public class RolePermission
	{

		public RolePermission(){}

		[DataContract]
		public class RolePermissionExtendedProperties
		{

			public RolePermissionExtendedProperties(){}

		}

		public RolePermissionExtendedProperties ExtendedProperties
		{
			get
			{
				return this.extendedProperties;
			}
			set
			{
				this.extendedProperties = value;
			}
		}

		/// <summary>
		/// Starts as an empty instance, but the setter stores any value unchecked, including null.
		/// </summary>
		[DataMember]
		private RolePermissionExtendedProperties extendedProperties = new RolePermissionExtendedProperties();

		[DataMember]
		private Permission _PermissionId;

		/// <summary>
		/// The PermissionId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the RolePermission database table.
		/// </remarks>
		public Permission PermissionId
		{
			get
			{
				return this._PermissionId;
			}
			set
			{
				this._PermissionId = value;
			}
		}

	}
}
