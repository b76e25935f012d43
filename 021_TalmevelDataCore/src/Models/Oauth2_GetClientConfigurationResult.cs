namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;
	using Talmevel.Common;

	/// <summary>
	/// Result row for a client's configuration. It joins OauthClient columns with the creator's
	/// name fields.
	/// </summary>
	[DataContract]
	public class Oauth2_GetClientConfigurationResult
	{

		public Oauth2_GetClientConfigurationResult(){}

		[DataContract]
		public class Oauth2_GetClientConfigurationResultExtendedProperties
		{

			public Oauth2_GetClientConfigurationResultExtendedProperties(){}

		}

		public Oauth2_GetClientConfigurationResultExtendedProperties ExtendedProperties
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
		private Oauth2_GetClientConfigurationResultExtendedProperties extendedProperties = new Oauth2_GetClientConfigurationResultExtendedProperties();

		[DataMember]
		private int _Id;

		/// <summary>
		/// The Id of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// <value>
		/// id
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
		private int _AffiliationId;

		/// <summary>
		/// The AffiliationId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// <value>
		/// ID of the group that contains this client
		/// </value>
		/// </remarks>
		public int AffiliationId
		{
			get
			{
				return this._AffiliationId;
			}
			set
			{
				this._AffiliationId = value;
			}
		}

		[DataMember]
		private string _ClientName;

		/// <summary>
		/// The ClientName of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// <value>
		/// Name of the Client
		/// </value>
		/// </remarks>
		public string ClientName
		{
			get
			{
				return this._ClientName;
			}
			set
			{
				this._ClientName = value;
			}
		}

		[DataMember]
		private Guid _ClientKey;

		/// <summary>
		/// The ClientKey of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// <value>
		/// Key/ID of Client
		/// </value>
		/// </remarks>
		public Guid ClientKey
		{
			get
			{
				return this._ClientKey;
			}
			set
			{
				this._ClientKey = value;
			}
		}

		/// <summary>
		/// A data member, so it is included whenever this object is serialized.
		/// </summary>
		[DataMember]
		private string _ClientSecret;

		/// <summary>
		/// The ClientSecret of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// <value>
		/// Client Secret
		/// </value>
		/// </remarks>
		public string ClientSecret
		{
			get
			{
				return this._ClientSecret;
			}
			set
			{
				this._ClientSecret = value;
			}
		}

		[DataMember]
		private string _ClientUri;

		/// <summary>
		/// The ClientUri of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// <value>
		/// URI for the Client
		/// </value>
		/// </remarks>
		public string ClientUri
		{
			get
			{
				return this._ClientUri;
			}
			set
			{
				this._ClientUri = value;
			}
		}

		[DataMember]
		private bool _Enabled;

		/// <summary>
		/// The Enabled of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// <value>
		/// Whether or not the Client is enabled
		/// </value>
		/// </remarks>
		public bool Enabled
		{
			get
			{
				return this._Enabled;
			}
			set
			{
				this._Enabled = value;
			}
		}

		/// <summary>
		/// Nullable, so a client can have no recorded creator.
		/// </summary>
		[DataMember]
		private Nullable<Guid> _CreatorUserId;

		/// <summary>
		/// The CreatorUserId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// <value>
		/// ID of the user who created this client
		/// </value>
		/// </remarks>
		public Nullable<Guid> CreatorUserId
		{
			get
			{
				return this._CreatorUserId;
			}
			set
			{
				this._CreatorUserId = value;
			}
		}

		/// <summary>
		/// The enum types come from the Public models namespace. Changing their members changes
		/// what this contract can carry.
		/// </summary>
		[DataMember]
		private Talmevel.Data.Public.Models.OauthFlowType _FlowId;

		/// <summary>
		/// The FlowId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// <value>
		/// Type of Oauth flow this client uses
		/// </value>
		/// </remarks>
		public Talmevel.Data.Public.Models.OauthFlowType FlowId
		{
			get
			{
				return this._FlowId;
			}
			set
			{
				this._FlowId = value;
			}
		}

		/// <summary>
		/// FirstName, LastName and UserName are null unless the client uses the Authorization Code
		/// flow, so callers must handle null.
		/// </summary>
		[DataMember]
		private string _FirstName;

		/// <summary>
		/// The FirstName of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// <value>
		/// First Name of the user who is associated with this client, will return null if the client does not use the Authorization Code flow
		/// </value>
		/// </remarks>
		public string FirstName
		{
			get
			{
				return this._FirstName;
			}
			set
			{
				this._FirstName = value;
			}
		}

		[DataMember]
		private string _LastName;

		/// <summary>
		/// The LastName of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// <value>
		/// Last Name of the user who is associated with this client, will return null if the client does not use the Authorization Code flow
		/// </value>
		/// </remarks>
		public string LastName
		{
			get
			{
				return this._LastName;
			}
			set
			{
				this._LastName = value;
			}
		}

		[DataMember]
		private string _UserName;

		/// <summary>
		/// The UserName of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// <value>
		/// User Name of the user who is associated with this client, will return null if the client does not use the Authorization Code flow
		/// </value>
		/// </remarks>
		public string UserName
		{
			get
			{
				return this._UserName;
			}
			set
			{
				this._UserName = value;
			}
		}

		[DataMember]
		private Talmevel.Data.Public.Models.OauthAccessTokenType _Oauth2AccessTokenTypeId;

		/// <summary>
		/// The Oauth2AccessTokenTypeId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// </remarks>
		public Talmevel.Data.Public.Models.OauthAccessTokenType Oauth2AccessTokenTypeId
		{
			get
			{
				return this._Oauth2AccessTokenTypeId;
			}
			set
			{
				this._Oauth2AccessTokenTypeId = value;
			}
		}

		/// <summary>
		/// A plain int with no unit shown. It defaults to 0 when not set.
		/// </summary>
		[DataMember]
		private int _TokenDuration;

		/// <summary>
		/// The TokenDuration of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// </remarks>
		public int TokenDuration
		{
			get
			{
				return this._TokenDuration;
			}
			set
			{
				this._TokenDuration = value;
			}
		}

		[DataMember]
		private Talmevel.Data.Public.Models.OauthClientType _ClientTypeId;

		/// <summary>
		/// The ClientTypeId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthClient database table.
		/// </remarks>
		public Talmevel.Data.Public.Models.OauthClientType ClientTypeId
		{
			get
			{
				return this._ClientTypeId;
			}
			set
			{
				this._ClientTypeId = value;
			}
		}

	}
}
