/*
 * Holds one affiliation record as a data contract serialized through its private fields: a public
 * GUID, a descriptor, a content store id, contact addresses, optional settings and securable ids,
 * completion and shard flags, and creation and update times. Most properties pass values through.
 * The two DateTime properties re-tag a value of Kind Unspecified as Utc when set and again when
 * read.
 */
namespace Talmevel.Data.Core.Models
{

	[System.Runtime.Serialization.DataContract]
	public class Affiliation {

		[System.Runtime.Serialization.DataMember]
		private System.Guid _publicID = ((System.Guid)(System.Guid.Empty));

		[System.Runtime.Serialization.DataMember]
		private string _descriptor;

		/// <summary>
		/// This field is serialized under its own name, but code reaches it through
		/// NewDataContentStoreId. Because the two names differ, a search for one will not find the
		/// other.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private int _ContentStoreId;

		/// <summary>
		/// Held as a single string; nothing here splits it into separate addresses.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private string _POCEmailAddresses;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<int> _DefaultRemoteRecorderMediaSettingsId;

		[System.Runtime.Serialization.DataMember]
		private bool _IsSiteCompleted = ((bool)(false));

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<System.Guid> _SiteConfigVersion;

		[System.Runtime.Serialization.DataMember]
		private System.DateTime _CreateDate;

		[System.Runtime.Serialization.DataMember]
		private System.DateTime _LastUpdateDate;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<long> _SecurableId;

		[System.Runtime.Serialization.DataMember]
		private bool _IsActiveInThisShard = ((bool)(false));

		[System.Runtime.Serialization.DataMember]
		private Affiliation.AffiliationExtendedProperties extendedProperties = new Affiliation.AffiliationExtendedProperties();

		public Affiliation.AffiliationExtendedProperties ExtendedProperties {
			get {
				return this.extendedProperties;
			}
			set {
				this.extendedProperties = value;
			}
		}

		public System.Guid PublicID { 
			get {
				return this._publicID;
			}
			set {
				this._publicID = value;
			}
		}

		public string Descriptor { 
			get {
				return this._descriptor;
			}
			set {
				this._descriptor = value;
			}
		}

		/// <summary>
		/// Reads and writes _ContentStoreId; there is no separate field behind this name.
		/// </summary>
		public int NewDataContentStoreId { 
			get {
				return this._ContentStoreId;
			}
			set {
				this._ContentStoreId = value;
			}
		}

		public string POCEmailAddresses { 
			get {
				return this._POCEmailAddresses;
			}
			set {
				this._POCEmailAddresses = value;
			}
		}

		public System.Nullable<int> DefaultRemoteRecorderMediaSettingsId { 
			get {
				return this._DefaultRemoteRecorderMediaSettingsId;
			}
			set {
				this._DefaultRemoteRecorderMediaSettingsId = value;
			}
		}

		public bool IsSiteCompleted { 
			get {
				return this._IsSiteCompleted;
			}
			set {
				this._IsSiteCompleted = value;
			}
		}

		public System.Nullable<System.Guid> SiteConfigVersion { 
			get {
				return this._SiteConfigVersion;
			}
			set {
				this._SiteConfigVersion = value;
			}
		}

		/// <summary>
		/// An Unspecified value gains Kind Utc with its ticks unchanged, while Local values stay
		/// Local. The getter checks again because deserialization fills the field without going
		/// through the setter.
		/// </summary>
		public System.DateTime CreateDate { 
			get {
				if ((this._CreateDate.Kind == System.DateTimeKind.Unspecified)) {
					this._CreateDate = System.DateTime.SpecifyKind(this._CreateDate, System.DateTimeKind.Utc);
				}
				return this._CreateDate;
			}
			set {
				this._CreateDate = value;
				if ((this._CreateDate.Kind == System.DateTimeKind.Unspecified)) {
					this._CreateDate = System.DateTime.SpecifyKind(this._CreateDate, System.DateTimeKind.Utc);
				}
			}
		}

		public System.DateTime LastUpdateDate { 
			get {
				if ((this._LastUpdateDate.Kind == System.DateTimeKind.Unspecified)) {
					this._LastUpdateDate = System.DateTime.SpecifyKind(this._LastUpdateDate, System.DateTimeKind.Utc);
				}
				return this._LastUpdateDate;
			}
			set {
				this._LastUpdateDate = value;
				if ((this._LastUpdateDate.Kind == System.DateTimeKind.Unspecified)) {
					this._LastUpdateDate = System.DateTime.SpecifyKind(this._LastUpdateDate, System.DateTimeKind.Utc);
				}
			}
		}

		public System.Nullable<long> SecurableId { 
			get {
				return this._SecurableId;
			}
			set {
				this._SecurableId = value;
			}
		}

		/// <summary>
		/// A plain flag that is false until set; nothing here ties it to any other member.
		/// </summary>
		public bool IsActiveInThisShard { 
			get {
				return this._IsActiveInThisShard;
			}
			set {
				this._IsActiveInThisShard = value;
			}
		}
		#region "AffiliationExtendedProperties"
		/// <summary>
		/// Has no members and serializes as an empty element under ExtendedProperties.
		/// </summary>
		[System.Runtime.Serialization.DataContract()]
		public class AffiliationExtendedProperties {
			}
		#endregion
	}
}
