namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;
	using Talmevel.Common;
	using Talmevel.Shared;

	/// <summary>
	/// Takes a sessionId and a startDate and endDate, and outputs items related to folder permissions, segregated by user. Offset is the hourly timezone offset of the client machine. 
	/// </summary>
	[DataContract]
	public class GetAnalyticsForSessionBreakoutByDateAndIdData
	{

		/// <summary>
		/// Parameterless constructor kept for serializers and object initializers.
		/// </summary>
		public GetAnalyticsForSessionBreakoutByDateAndIdData(){}

		[DataContract]
		public class GetAnalyticsForSessionBreakoutByDateAndIdDataExtendedProperties
		{

			public GetAnalyticsForSessionBreakoutByDateAndIdDataExtendedProperties(){}

		}

		public GetAnalyticsForSessionBreakoutByDateAndIdDataExtendedProperties ExtendedProperties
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
		/// This is null after deserialization if the payload lacks it, because field initializers
		/// are not run.
		/// </summary>
		[DataMember]
		private GetAnalyticsForSessionBreakoutByDateAndIdDataExtendedProperties extendedProperties = new GetAnalyticsForSessionBreakoutByDateAndIdDataExtendedProperties();

		/// <summary>
		/// Nullable, so a row can carry no user. Callers must handle null before using the value as
		/// a Guid.
		/// </summary>
		[DataMember]
		private Nullable<Guid> _UserId;

		/// <summary>
		/// The UserId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the InvocationLog database table.
		/// </remarks>
		public Nullable<Guid> UserId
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
		/// Directly corresponds to the InvocationLog database table.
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
		private string _FirstName;

		/// <summary>
		/// The FirstName of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the InvocationLog database table.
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
		/// Directly corresponds to the InvocationLog database table.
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
		/// Directly corresponds to the InvocationLog database table.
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

		/// <summary>
		/// Non-nullable counts default to 0 when the source has no value. A 0 therefore cannot be
		/// told apart from a missing value.
		/// </summary>
		[DataMember]
		private int _Views;

		/// <summary>
		/// The Views of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the InvocationLog database table.
		/// </remarks>
		public int Views
		{
			get
			{
				return this._Views;
			}
			set
			{
				this._Views = value;
			}
		}

		[DataMember]
		private double _MinutesDelivered;

		/// <summary>
		/// The MinutesDelivered of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the InvocationLog database table.
		/// </remarks>
		public double MinutesDelivered
		{
			get
			{
				return this._MinutesDelivered;
			}
			set
			{
				this._MinutesDelivered = value;
			}
		}

		/// <summary>
		/// The three completion members use different widths: long, int and byte. CompletionLowest
		/// can only hold 0 to 255, and all three are null when no completion data exists.
		/// </summary>
		[DataMember]
		private Nullable<long> _CompletionHighest;

		/// <summary>
		/// The CompletionHighest of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the SessionViewCompletion database table.
		/// </remarks>
		public Nullable<long> CompletionHighest
		{
			get
			{
				return this._CompletionHighest;
			}
			set
			{
				this._CompletionHighest = value;
			}
		}

		[DataMember]
		private Nullable<int> _CompletionMiddle;

		/// <summary>
		/// The CompletionMiddle of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the SessionViewCompletion database table.
		/// </remarks>
		public Nullable<int> CompletionMiddle
		{
			get
			{
				return this._CompletionMiddle;
			}
			set
			{
				this._CompletionMiddle = value;
			}
		}

		[DataMember]
		private Nullable<byte> _CompletionLowest;

		/// <summary>
		/// The CompletionLowest of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the SessionViewCompletion database table.
		/// </remarks>
		public Nullable<byte> CompletionLowest
		{
			get
			{
				return this._CompletionLowest;
			}
			set
			{
				this._CompletionLowest = value;
			}
		}

		/// <summary>
		/// Notes and Comments are plain ints and read 0 when absent.
		/// </summary>
		[DataMember]
		private int _Notes;

		/// <summary>
		/// The Notes of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the SessionViewCompletion database table.
		/// </remarks>
		public int Notes
		{
			get
			{
				return this._Notes;
			}
			set
			{
				this._Notes = value;
			}
		}

		[DataMember]
		private int _Comments;

		/// <summary>
		/// The Comments of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the SessionViewCompletion database table.
		/// </remarks>
		public int Comments
		{
			get
			{
				return this._Comments;
			}
			set
			{
				this._Comments = value;
			}
		}

	}
}
