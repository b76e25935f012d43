namespace Talmevel.Data.Core.Models
{
	using System.Runtime.Serialization;
	using Talmevel.Common;

	/// <summary>
	/// One ancestor link of a securable, as a row of the SecurableAncestorPairs table.
	/// </summary>
	[DataContract]
	public class SecurableAncestorPair
	{

		public SecurableAncestorPair(){}

		[DataContract]
		public class SecurableAncestorPairExtendedProperties
		{

			public SecurableAncestorPairExtendedProperties(){}

		}

		public SecurableAncestorPairExtendedProperties ExtendedProperties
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
		/// This is null after deserialization if the payload omits it.
		/// </summary>
		[DataMember]
		private SecurableAncestorPairExtendedProperties extendedProperties = new SecurableAncestorPairExtendedProperties();

		/// <summary>
		/// Both ids are longs. Narrowing either one to an int can overflow.
		/// </summary>
		[DataMember]
		private long _SecurableId;

		/// <summary>
		/// The SecurableId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the SecurableAncestorPairs database table.
		/// </remarks>
		public long SecurableId
		{
			get
			{
				return this._SecurableId;
			}
			set
			{
				this._SecurableId = value;
			}
		}

		[DataMember]
		private long _AncestorSecurableId;

		/// <summary>
		/// The AncestorSecurableId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the SecurableAncestorPairs database table.
		/// </remarks>
		public long AncestorSecurableId
		{
			get
			{
				return this._AncestorSecurableId;
			}
			set
			{
				this._AncestorSecurableId = value;
			}
		}

		/// <summary>
		/// Depth belongs to the securable and AncestorDepth to the ancestor. Nothing here checks
		/// how the two relate.
		/// </summary>
		[DataMember]
		private int _Depth;

		/// <summary>
		/// The Depth of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the SecurableAncestorPairs database table.
		/// </remarks>
		public int Depth
		{
			get
			{
				return this._Depth;
			}
			set
			{
				this._Depth = value;
			}
		}

		[DataMember]
		private int _AncestorDepth;

		/// <summary>
		/// The AncestorDepth of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the SecurableAncestorPairs database table.
		/// </remarks>
		public int AncestorDepth
		{
			get
			{
				return this._AncestorDepth;
			}
			set
			{
				this._AncestorDepth = value;
			}
		}

		/// <summary>
		/// Defaults to false on a new instance.
		/// </summary>
		[DataMember]
		private bool _InheritAncestor;

		/// <summary>
		/// The InheritAncestor of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the SecurableAncestorPairs database table.
		/// </remarks>
		public bool InheritAncestor
		{
			get
			{
				return this._InheritAncestor;
			}
			set
			{
				this._InheritAncestor = value;
			}
		}

	}
}
