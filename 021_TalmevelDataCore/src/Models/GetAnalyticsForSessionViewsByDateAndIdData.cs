namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;
	using Talmevel.Common;
	using Talmevel.Shared;

	/// <summary>
	/// Returns for a time period a session Id and the number of views recorded on each day.
	/// </summary>
	[DataContract]
	public class GetAnalyticsForSessionViewsByDateAndIdData
	{

		/// <summary>
		/// Parameterless constructor kept for serializers and for object initializers. The data
		/// contract serializer creates instances without running it.
		/// </summary>
		public GetAnalyticsForSessionViewsByDateAndIdData(){}

		/// <summary>
		/// Nested holder for values outside the row's columns. It has no members, so it serializes
		/// as an empty element.
		/// </summary>
		[DataContract]
		public class GetAnalyticsForSessionViewsByDateAndIdDataExtendedProperties
		{

			public GetAnalyticsForSessionViewsByDateAndIdDataExtendedProperties(){}

		}

		public GetAnalyticsForSessionViewsByDateAndIdDataExtendedProperties ExtendedProperties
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
		/// DataContractSerializer skips field initializers when it deserializes, so this field is
		/// null unless the payload carries it. It does not fall back to the initialized instance.
		/// </summary>
		[DataMember]
		private GetAnalyticsForSessionViewsByDateAndIdDataExtendedProperties extendedProperties = new GetAnalyticsForSessionViewsByDateAndIdDataExtendedProperties();

		/// <summary>
		/// Members are private fields, so the serialized member names are the field names with
		/// their underscore. Renaming a field changes the wire contract.
		/// </summary>
		[DataMember]
		private Talmevel.Shared.InvocationType _InvocationType;

		/// <summary>
		/// The InvocationType of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the InvocationType database table.
		/// </remarks>
		public Talmevel.Shared.InvocationType InvocationType
		{
			get
			{
				return this._InvocationType;
			}
			set
			{
				this._InvocationType = value;
			}
		}

		[DataMember]
		private DateTime _TimeStamp;

		/// <summary>
		/// The TimeStamp of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the InvocationLog database table.
		/// </remarks>
		public DateTime TimeStamp
		{
			get
			{
				// Deserialization writes the field directly and bypasses the setter, so the getter
				// must normalize too. It relabels the kind without shifting the clock: 10:00
				// Unspecified becomes 10:00 Utc, not a converted time.
				if (this._TimeStamp.Kind == DateTimeKind.Unspecified) {
					this._TimeStamp = DateTime.SpecifyKind(this._TimeStamp, DateTimeKind.Utc);
				}
				return this._TimeStamp;
			}
			set
			{
				this._TimeStamp = value;
				// Local and Utc values are kept as given. Only Unspecified values are relabelled
				// as Utc.
				if (this._TimeStamp.Kind == DateTimeKind.Unspecified) {
					this._TimeStamp = DateTime.SpecifyKind(this._TimeStamp, DateTimeKind.Utc);
				}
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
		private Guid _UserId;

		/// <summary>
		/// The UserId of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the InvocationLog database table.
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
		/// Stored as a double, so fractional minutes are kept. For example, 90 seconds is 1.5.
		/// </summary>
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

	}
}
