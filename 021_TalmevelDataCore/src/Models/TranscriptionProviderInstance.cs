namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Linq;
	using System.Runtime.Serialization;
	using Talmevel.Common;

	/// <summary>
	/// Holds the information for the different providers of transcription on a particular server
	/// </summary>
	[DataContract]
	public class TranscriptionProviderInstance
	{

		/// <summary>
		/// Parameterless constructor for serializers and object initializers.
		/// </summary>
		public TranscriptionProviderInstance(){}

		[DataContract]
		public class TranscriptionProviderInstanceExtendedProperties
		{

			/// <summary>
			/// Provider and DisplayName carry a DataMember attribute inside a DataContract class.
			/// They are serialized and kept on a round trip.
			/// </summary>
			[DataMember]
			public TranscriptionProvider Provider { get; set; }

			[DataMember]
			public String DisplayName { get; set; }

			public TranscriptionProviderInstanceExtendedProperties(){}

		}

		public TranscriptionProviderInstanceExtendedProperties ExtendedProperties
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
		/// This is null after deserialization if it is absent from the payload. A round trip
		/// from such a payload therefore carries no Provider or DisplayName.
		/// </summary>
		[DataMember]
		private TranscriptionProviderInstanceExtendedProperties extendedProperties = new TranscriptionProviderInstanceExtendedProperties();

		[DataMember]
		private string _Name;

		/// <summary>
		/// The Name of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the TranscriptionServiceProvider database table.
		/// <value>
		/// Name of service provider instance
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
		private string _Username;

		/// <summary>
		/// The Username of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the TranscriptionServiceProvider database table.
		/// <value>
		/// Username if required
		/// </value>
		/// </remarks>
		public string Username
		{
			get
			{
				return this._Username;
			}
			set
			{
				this._Username = value;
			}
		}

		/// <summary>
		/// Password, ApiKey and PrivateKey are data members, so they are included whenever this
		/// object is serialized.
		/// </summary>
		[DataMember]
		private string _Password;

		/// <summary>
		/// The Password of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the TranscriptionServiceProvider database table.
		/// <value>
		/// Password, stored in cleartext
		/// </value>
		/// </remarks>
		public string Password
		{
			get
			{
				return this._Password;
			}
			set
			{
				this._Password = value;
			}
		}

		[DataMember]
		private string _ApiKey;

		/// <summary>
		/// The ApiKey of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the TranscriptionServiceProvider database table.
		/// <value>
		/// API key provided by the service provider if required
		/// </value>
		/// </remarks>
		public string ApiKey
		{
			get
			{
				return this._ApiKey;
			}
			set
			{
				this._ApiKey = value;
			}
		}

		[DataMember]
		private string _PrivateKey;

		/// <summary>
		/// The PrivateKey of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the TranscriptionServiceProvider database table.
		/// <value>
		/// Private key provided by the service provider if required
		/// </value>
		/// </remarks>
		public string PrivateKey
		{
			get
			{
				return this._PrivateKey;
			}
			set
			{
				this._PrivateKey = value;
			}
		}

		[DataMember]
		private bool _CreatorsCanRequest;

		/// <summary>
		/// The CreatorsCanRequest of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the TranscriptionServiceProvider database table.
		/// <value>
		/// True if creators can request transcripts from this provider
		/// </value>
		/// </remarks>
		public bool CreatorsCanRequest
		{
			get
			{
				return this._CreatorsCanRequest;
			}
			set
			{
				this._CreatorsCanRequest = value;
			}
		}

		[DataMember]
		private bool _Enabled;

		/// <summary>
		/// The Enabled of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the TranscriptionServiceProvider database table.
		/// <value>
		/// True if this transcript service provider is currently enabled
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
		/// Defaults to Guid.Empty on a new instance until it is set.
		/// </summary>
		[DataMember]
		private Guid _PublicId;

		/// <summary>
		/// The PublicId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the TranscriptionServiceProvider database table.
		/// <value>
		/// Public facing identifier
		/// </value>
		/// </remarks>
		public Guid PublicId
		{
			get
			{
				return this._PublicId;
			}
			set
			{
				this._PublicId = value;
			}
		}

		[DataMember]
		private bool _SendFolderName;

		/// <summary>
		/// The SendFolderName of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the TranscriptionServiceProvider database table.
		/// <value>
		/// True to send the folder name with each request
		/// </value>
		/// </remarks>
		public bool SendFolderName
		{
			get
			{
				return this._SendFolderName;
			}
			set
			{
				this._SendFolderName = value;
			}
		}

	}
}
