/*
 * Carries an archived delivery's own public id, a delivery id and a name as a data contract whose
 * serialized members are the private fields, not the properties.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	[DataContract()]
	public partial class DeliveryArchive
	{
		public DeliveryArchive()
		{
		}

		[DataContract()]
		public partial class DeliveryArchiveExtendedProperties{
		}
[DataMember()]
		private System.Guid _publicID;
[DataMember()]
		private System.Guid _SessionGroupPublicId;
[DataMember()]
		private System.String _SessionGroupLongName;
		public DeliveryArchive.DeliveryArchiveExtendedProperties ExtendedProperties {
			get { return extendedProperties; }
			set { extendedProperties = value; }
		}

		public System.Guid PublicId
		{
			get
			{
				return _publicID;
			}
			set
			{
				
				_publicID = value;
			}
		}
		
		/// <summary>
		/// The property name differs from its backing field, and the serialized member takes the
		/// field's name. Renaming the field changes the contract; renaming the property does not.
		/// </summary>
		public System.Guid DeliveryPublicId
		{
			get
			{
				return _SessionGroupPublicId;
			}
			set
			{
				
				_SessionGroupPublicId = value;
			}
		}
		
		public System.String DeliveryName
		{
			get
			{
				return _SessionGroupLongName;
			}
			set
			{
				
				_SessionGroupLongName = value;
			}
		}
		
		[DataMember()]
		private DeliveryArchiveExtendedProperties extendedProperties = new DeliveryArchive.DeliveryArchiveExtendedProperties();
	}
}
