namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;
	using Talmevel.Common;

	/// <summary>
	/// Result row for reading user suggestions, built from User table columns.
	/// </summary>
	[DataContract]
	public class ReadUserSuggestionsResult
	{

		public ReadUserSuggestionsResult(){}

		[DataContract]
		public class ReadUserSuggestionsResultExtendedProperties
		{

			public ReadUserSuggestionsResultExtendedProperties(){}

		}

		public ReadUserSuggestionsResultExtendedProperties ExtendedProperties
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
		private ReadUserSuggestionsResultExtendedProperties extendedProperties = new ReadUserSuggestionsResultExtendedProperties();

		[DataMember]
		private Guid _UserId;

		/// <summary>
		/// The UserId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the User database table.
		/// </remarks>
		public Guid UserId
		{
			get
			{
				return this._UserId;
			}
			set
			{
				this._UserId = value;
			}
		}

		[DataMember]
		private string _UserName;

		/// <summary>
		/// The UserName of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the User database table.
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
		private DateTime _LastActivityDate;

		/// <summary>
		/// The LastActivityDate of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the User database table.
		/// </remarks>
		public DateTime LastActivityDate
		{
			get
			{
				// Deserialization bypasses the setter, so the getter relabels Unspecified values
				// as Utc without shifting the time.
				if (this._LastActivityDate.Kind == DateTimeKind.Unspecified) {
					this._LastActivityDate = DateTime.SpecifyKind(this._LastActivityDate, DateTimeKind.Utc);
				}
				return this._LastActivityDate;
			}
			set
			{
				this._LastActivityDate = value;
				// Values that already carry a Local or Utc kind are kept unchanged.
				if (this._LastActivityDate.Kind == DateTimeKind.Unspecified) {
					this._LastActivityDate = DateTime.SpecifyKind(this._LastActivityDate, DateTimeKind.Utc);
				}
			}
		}

		[DataMember]
		private bool _CanRequestTranscript;

		/// <summary>
		/// The CanRequestTranscript of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the User database table.
		/// </remarks>
		public bool CanRequestTranscript
		{
			get
			{
				return this._CanRequestTranscript;
			}
			set
			{
				this._CanRequestTranscript = value;
			}
		}

		[DataMember]
		private int _AffiliationID;

		/// <summary>
		/// The AffiliationID of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the User database table.
		/// </remarks>
		public int AffiliationID
		{
			get
			{
				return this._AffiliationID;
			}
			set
			{
				this._AffiliationID = value;
			}
		}

		/// <summary>
		/// Held separately from UserName, and the two are not derived from each other here.
		/// </summary>
		[DataMember]
		private string _UserNameNoPrepend;

		/// <summary>
		/// The UserNameNoPrepend of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the User database table.
		/// </remarks>
		public string UserNameNoPrepend
		{
			get
			{
				return this._UserNameNoPrepend;
			}
			set
			{
				this._UserNameNoPrepend = value;
			}
		}

		[DataMember]
		private string _FirstName;

		/// <summary>
		/// The FirstName of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the User database table.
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
		/// Directly corresponds to the User database table.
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
		private string _Email;

		/// <summary>
		/// The Email of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the User database table.
		/// </remarks>
		public string Email
		{
			get
			{
				return this._Email;
			}
			set
			{
				this._Email = value;
			}
		}

	}
}
