/*
 * Holds one named entry whose value is an XML element, tied to an object by a GUID, as a data
 * contract serialized through its private fields. All three properties pass values through without
 * checks, so Name and Value may be null.
 */
namespace Talmevel.Data.Core.Models
{

	[System.Runtime.Serialization.DataContract]
	public class Property {

		[System.Runtime.Serialization.DataMember]
		private System.Guid _ObjectGuid;

		[System.Runtime.Serialization.DataMember]
		private string _Name;

		/// <summary>
		/// XElement is a reference type, so the setter stores the caller's own element, and later
		/// edits to it show through Value.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Xml.Linq.XElement _Value;

		[System.Runtime.Serialization.DataMember]
		private Property.PropertyExtendedProperties extendedProperties = new Property.PropertyExtendedProperties();

		public Property.PropertyExtendedProperties ExtendedProperties { 
			get {
				return this.extendedProperties;
			}
			set {
				this.extendedProperties = value;
			}
		}

		public System.Guid ObjectGuid { 
			get {
				return this._ObjectGuid;
			}
			set {
				this._ObjectGuid = value;
			}
		}

		public string Name { 
			get {
				return this._Name;
			}
			set {
				this._Name = value;
			}
		}

		public System.Xml.Linq.XElement Value { 
			get {
				return this._Value;
			}
			set {
				this._Value = value;
			}
		}
		#region "PropertyExtendedProperties"
		[System.Runtime.Serialization.DataContract()]
		public class PropertyExtendedProperties {
			}
		#endregion
	}
}
