namespace Talmevel.Data.Core.Models
{
	using System.Runtime.Serialization;
	using Talmevel.Common;

	/// <summary>
	/// Link row of the ClientScope table, joining a client id to a scope id.
	/// </summary>
	[DataContract]
	public class ClientScope
	{

		public ClientScope(){}

		[DataContract]
		public class ClientScopeExtendedProperties
		{

			public ClientScopeExtendedProperties(){}

		}

		public ClientScopeExtendedProperties ExtendedProperties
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
		private ClientScopeExtendedProperties extendedProperties = new ClientScopeExtendedProperties();

		/// <summary>
		/// Both ids default to 0 on a new instance, which is not a real row.
		/// </summary>
		[DataMember]
		private int _ClientId;

		/// <summary>
		/// The ClientId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the ClientScope database table.
		/// </remarks>
		public int ClientId
		{
			get
			{
				return this._ClientId;
			}
			set
			{
				this._ClientId = value;
			}
		}

		[DataMember]
		private int _ScopeId;

		/// <summary>
		/// The ScopeId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the ClientScope database table.
		/// </remarks>
		public int ScopeId
		{
			get
			{
				return this._ScopeId;
			}
			set
			{
				this._ScopeId = value;
			}
		}

	}
}
