namespace Talmevel.Data.Core.Models
{
	using System.Runtime.Serialization;
	using Talmevel.Common;

	/// <summary>
	/// Result row of a client's scopes. It has the ClientScope link columns plus the scope Name
	/// from OauthScopes.
	/// </summary>
	[DataContract]
	public class OAuth2_GetClientScopesResult
	{

		public OAuth2_GetClientScopesResult(){}

		[DataContract]
		public class OAuth2_GetClientScopesResultExtendedProperties
		{

			public OAuth2_GetClientScopesResultExtendedProperties(){}

		}

		public OAuth2_GetClientScopesResultExtendedProperties ExtendedProperties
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
		private OAuth2_GetClientScopesResultExtendedProperties extendedProperties = new OAuth2_GetClientScopesResultExtendedProperties();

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

		/// <summary>
		/// Taken from OauthScopes, not ClientScope, so it depends on the joined scope row.
		/// </summary>
		[DataMember]
		private string _Name;

		/// <summary>
		/// The Name of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthScopes database table.
		/// </remarks>
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				this._Name = value;
			}
		}

	}
}
