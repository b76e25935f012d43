namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;
	using Talmevel.Common;

	/// <summary>
	/// Row of the ExternalContextOutcome table. It pairs a provider, a delivery and a user with a
	/// result identifier and a send flag.
	/// </summary>
	[DataContract]
	public class ExternalContextOutcome
	{

		public ExternalContextOutcome(){}

		[DataContract]
		public class ExternalContextOutcomeExtendedProperties
		{

			public ExternalContextOutcomeExtendedProperties(){}

		}

		public ExternalContextOutcomeExtendedProperties ExtendedProperties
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
		/// This is null after deserialization if the payload omits it, because initializers are not
		/// run.
		/// </summary>
		[DataMember]
		private ExternalContextOutcomeExtendedProperties extendedProperties = new ExternalContextOutcomeExtendedProperties();

		[DataMember]
		private int _IdProviderID;

		/// <summary>
		/// The IdProviderID of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the ExternalContextOutcome database table.
		/// </remarks>
		public int IdProviderID
		{
			get
			{
				return this._IdProviderID;
			}
			set
			{
				this._IdProviderID = value;
			}
		}

		[DataMember]
		private int _DeliveryID;

		/// <summary>
		/// The DeliveryID of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the ExternalContextOutcome database table.
		/// </remarks>
		public int DeliveryID
		{
			get
			{
				return this._DeliveryID;
			}
			set
			{
				this._DeliveryID = value;
			}
		}

		[DataMember]
		private Guid _UserID;

		/// <summary>
		/// The UserID of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the ExternalContextOutcome database table.
		/// </remarks>
		public Guid UserID
		{
			get
			{
				return this._UserID;
			}
			set
			{
				this._UserID = value;
			}
		}

		/// <summary>
		/// Kept as an opaque string, and copied through unchanged.
		/// </summary>
		[DataMember]
		private string _ResultSourcedID;

		/// <summary>
		/// The ResultSourcedID of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the ExternalContextOutcome database table.
		/// </remarks>
		public string ResultSourcedID
		{
			get
			{
				return this._ResultSourcedID;
			}
			set
			{
				this._ResultSourcedID = value;
			}
		}

		[DataMember]
		private DateTime _TimeReceived;

		/// <summary>
		/// The TimeReceived of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the ExternalContextOutcome database table.
		/// </remarks>
		public DateTime TimeReceived
		{
			get
			{
				// The serializer bypasses the setter, so the getter relabels Unspecified values as
				// Utc without changing the clock value.
				if (this._TimeReceived.Kind == DateTimeKind.Unspecified) {
					this._TimeReceived = DateTime.SpecifyKind(this._TimeReceived, DateTimeKind.Utc);
				}
				return this._TimeReceived;
			}
			set
			{
				this._TimeReceived = value;
				// Only Unspecified kinds are changed. Local and Utc values are stored as given.
				if (this._TimeReceived.Kind == DateTimeKind.Unspecified) {
					this._TimeReceived = DateTime.SpecifyKind(this._TimeReceived, DateTimeKind.Utc);
				}
			}
		}

		/// <summary>
		/// Defaults to false on a new instance.
		/// </summary>
		[DataMember]
		private bool _WasSent;

		/// <summary>
		/// The WasSent of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the ExternalContextOutcome database table.
		/// </remarks>
		public bool WasSent
		{
			get
			{
				return this._WasSent;
			}
			set
			{
				this._WasSent = value;
			}
		}

	}
}
