namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;
	using Talmevel.Common;

	/// <summary>
	/// Row of the OauthScopes table.
	/// </summary>
	[DataContract]
	public class OauthScope
	{

		public OauthScope(){}

		[DataContract]
		public class OauthScopeExtendedProperties
		{

			public OauthScopeExtendedProperties(){}

		}

		public OauthScopeExtendedProperties ExtendedProperties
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
		private OauthScopeExtendedProperties extendedProperties = new OauthScopeExtendedProperties();

		[DataMember]
		private bool _Enabled;

		/// <summary>
		/// The Enabled of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthScopes database table.
		/// <value>
		/// Whether or not the scope is enabled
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

		[DataMember]
		private string _Name;

		/// <summary>
		/// The Name of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthScopes database table.
		/// <value>
		/// The scope
		/// </value>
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

		[DataMember]
		private bool _Required;

		/// <summary>
		/// The Required of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthScopes database table.
		/// <value>
		/// Whether or not the scope is a required scope for all users
		/// </value>
		/// </remarks>
		public bool Required
		{
			get
			{
				return this._Required;
			}
			set
			{
				this._Required = value;
			}
		}

		[DataMember]
		private bool _Emphasize;

		/// <summary>
		/// The Emphasize of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthScopes database table.
		/// <value>
		/// Whether or not the scope is emphasized
		/// </value>
		/// </remarks>
		public bool Emphasize
		{
			get
			{
				return this._Emphasize;
			}
			set
			{
				this._Emphasize = value;
			}
		}

		/// <summary>
		/// Held as a raw short. Only 0, 1 and 2 are documented, but any short value is accepted.
		/// </summary>
		[DataMember]
		private short _ScopeType;

		/// <summary>
		/// The ScopeType of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthScopes database table.
		/// <value>
		/// The scope type  0: OauthExternal 1: OauthInternal 2: OauthHybrid
		/// </value>
		/// </remarks>
		public short ScopeType
		{
			get
			{
				return this._ScopeType;
			}
			set
			{
				this._ScopeType = value;
			}
		}

		[DataMember]
		private bool _ShowInDiscoveryDocument;

		/// <summary>
		/// The ShowInDiscoveryDocument of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthScopes database table.
		/// <value>
		/// True if the scope should be in the .well-known/openid-configuration response.
		/// </value>
		/// </remarks>
		public bool ShowInDiscoveryDocument
		{
			get
			{
				return this._ShowInDiscoveryDocument;
			}
			set
			{
				this._ShowInDiscoveryDocument = value;
			}
		}

		[DataMember]
		private DateTime _CreateDate;

		/// <summary>
		/// The CreateDate of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the OauthScopes database table.
		/// <value>
		/// When the scope was created
		/// </value>
		/// </remarks>
		public DateTime CreateDate
		{
			get
			{
				// The getter relabels Unspecified values as Utc, because deserialization bypasses
				// the setter. The clock value is not shifted.
				if (this._CreateDate.Kind == DateTimeKind.Unspecified) {
					this._CreateDate = DateTime.SpecifyKind(this._CreateDate, DateTimeKind.Utc);
				}
				return this._CreateDate;
			}
			set
			{
				this._CreateDate = value;
				// Only Unspecified kinds are relabelled. Local and Utc values are stored as given.
				if (this._CreateDate.Kind == DateTimeKind.Unspecified) {
					this._CreateDate = DateTime.SpecifyKind(this._CreateDate, DateTimeKind.Utc);
				}
			}
		}

	}
}
