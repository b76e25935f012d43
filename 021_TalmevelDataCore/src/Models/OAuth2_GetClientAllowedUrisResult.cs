namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;
	using Talmevel.Common;

	/// <summary>
	/// Result row of the OauthAllowedClientUri table, holding one allowed address for a client.
	/// </summary>
	[DataContract]
	public class OAuth2_GetClientAllowedUrisResult
	{

		public OAuth2_GetClientAllowedUrisResult(){}

		[DataContract]
		public class OAuth2_GetClientAllowedUrisResultExtendedProperties
		{

			public OAuth2_GetClientAllowedUrisResultExtendedProperties(){}

		}

		public OAuth2_GetClientAllowedUrisResultExtendedProperties ExtendedProperties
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
		private OAuth2_GetClientAllowedUrisResultExtendedProperties extendedProperties = new OAuth2_GetClientAllowedUrisResultExtendedProperties();

		[DataMember]
		private int _Id;

		/// <summary>
		/// The Id of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthAllowedClientUri database table.
		/// <value>
		/// Id of the row
		/// </value>
		/// </remarks>
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				this._Id = value;
			}
		}

		[DataMember]
		private int _ClientId;

		/// <summary>
		/// The ClientId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthAllowedClientUri database table.
		/// <value>
		/// The Client Id
		/// </value>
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

		/// <summary>
		/// Held as a string. It is not parsed or validated as a URI here.
		/// </summary>
		[DataMember]
		private string _Uri;

		/// <summary>
		/// The Uri of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthAllowedClientUri database table.
		/// <value>
		/// The URI.
		/// </value>
		/// </remarks>
		public string Uri
		{
			get
			{
				return this._Uri;
			}
			set
			{
				this._Uri = value;
			}
		}

		/// <summary>
		/// Enum from the Public models namespace. Undefined numeric values can still be held.
		/// </summary>
		[DataMember]
		private Talmevel.Data.Public.Models.OauthClientUriType _Oauth2ClientUriType;

		/// <summary>
		/// The Oauth2ClientUriType of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthAllowedClientUri database table.
		/// </remarks>
		public Talmevel.Data.Public.Models.OauthClientUriType Oauth2ClientUriType
		{
			get
			{
				return this._Oauth2ClientUriType;
			}
			set
			{
				this._Oauth2ClientUriType = value;
			}
		}

	}
}
