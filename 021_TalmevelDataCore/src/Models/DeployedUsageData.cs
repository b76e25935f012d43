/*
 * Carries usage and failure figures for a deployment as a serializable data contract. Most
 * properties are direct pass-throughs to private [DataMember] fields. The exception is
 * MostRecentSessionViewDate, which turns a DateTime of unspecified kind into one marked UTC
 * whenever it is set or read. Counts are non-nullable, so a missing count reads as 0. Hour totals
 * are Double, and SessionsRecorded and the two most-recent-session values can be null.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Data contract for UsageData item.
    /// </summary>
	[DataContract]
	public class DeployedUsageData
	{
        /// <summary>
        /// ExtendedProperties object for this DataContract type.
        /// </summary>
        public DeployedUsageDataExtendedProperties ExtendedProperties
        {
	        get
	        {
		        return extendedProperties;
	        }
	        set
	        {
		        extendedProperties = value;
	        }
        }

		#region Private Members
        /// <summary>
        /// The field initializer runs only when the object is built with new. A deserialized object
        /// takes this field from the payload, and the setter accepts null.
        /// </summary>
        [DataMember]
        private DeployedUsageDataExtendedProperties extendedProperties = new DeployedUsageDataExtendedProperties();
		/// <summary>
		/// The two most-recent-session fields have different types: this one is a Double?, while
		/// _MostRecentSessionViewDate is a DateTime?. Callers must handle each one in its own form.
		/// </summary>
		[DataMember]
		private Double? _MostRecentSessionDate;
		[DataMember]
		private Int32 _FailedSessions;
		[DataMember]
		private Int32 _StuckCaptionRequests;
		[DataMember]
		private Int32 _FailedCaptionRequests;
		[DataMember]
		private Int32 _RecorderLicensesUsed;
		[DataMember]
		private Int32 _UnisonLicensesUsed;
		[DataMember]
		private Int32 _UserLicensesUsed;
		[DataMember]
		private Int32 _ServerLicensesUsed;
		/// <summary>
		/// Hour totals are Double, so they can hold fractions, for example 1.5. No rounding is
		/// applied.
		/// </summary>
		[DataMember]
		private Double _RecordedHours;
		[DataMember]
		private Int32 _RemoteRecorderSessions;
		[DataMember]
		private Double _ViewedHours;
		[DataMember]
		private Double _PublicViewedHours;
		[DataMember]
		private Double? _Updated;
		[DataMember]
		private Int32 _FailedEncodes;
		[DataMember]
		private Int32 _FailedPackages;
		[DataMember]
		private Int32 _FailedUnisonImports;
		/// <summary>
		/// SessionsRecorded is nullable, unlike the other counts, so null stands apart from a real
		/// count of 0.
		/// </summary>
		[DataMember]
		private Int32? _SessionsRecorded;
		[DataMember]
		private DateTime? _MostRecentSessionViewDate;
		#endregion //Private Members


        /// <summary>
        /// DataContract for the properties of <see cref="DeployedUsageData"/> that it either
        /// does not contain or that the compiled binary currently cannot find.
        /// </summary>
        [DataContract]
        public class DeployedUsageDataExtendedProperties
        {
	    }
	
		#region Public Properties
		
		public Double? MostRecentSessionDate
		{
			get { return _MostRecentSessionDate; }
			set { _MostRecentSessionDate = value; }
		}
		
		public Int32 FailedSessions
		{
			get { return _FailedSessions; }
			set { _FailedSessions = value; }
		}
		
		public Int32 StuckCaptionRequests
		{
			get { return _StuckCaptionRequests; }
			set { _StuckCaptionRequests = value; }
		}
		
		public Int32 FailedCaptionRequests
		{
			get { return _FailedCaptionRequests; }
			set { _FailedCaptionRequests = value; }
		}
		
		public Int32 RecorderLicensesUsed
		{
			get { return _RecorderLicensesUsed; }
			set { _RecorderLicensesUsed = value; }
		}
		
		public Int32 UnisonLicensesUsed
		{
			get { return _UnisonLicensesUsed; }
			set { _UnisonLicensesUsed = value; }
		}
		
		public Int32 UserLicensesUsed
		{
			get { return _UserLicensesUsed; }
			set { _UserLicensesUsed = value; }
		}
		
		public Int32 ServerLicensesUsed
		{
			get { return _ServerLicensesUsed; }
			set { _ServerLicensesUsed = value; }
		}
		
		public Double RecordedHours
		{
			get { return _RecordedHours; }
			set { _RecordedHours = value; }
		}
		
		public Int32 RemoteRecorderSessions
		{
			get { return _RemoteRecorderSessions; }
			set { _RemoteRecorderSessions = value; }
		}
		
		public Double ViewedHours
		{
			get { return _ViewedHours; }
			set { _ViewedHours = value; }
		}
		
		public Double PublicViewedHours
		{
			get { return _PublicViewedHours; }
			set { _PublicViewedHours = value; }
		}
		
		public Double? Updated
		{
			get { return _Updated; }
			set { _Updated = value; }
		}
		
		public Int32 FailedEncodes
		{
			get { return _FailedEncodes; }
			set { _FailedEncodes = value; }
		}
		
		public Int32 FailedPackages
		{
			get { return _FailedPackages; }
			set { _FailedPackages = value; }
		}
		
		public Int32 FailedUnisonImports
		{
			get { return _FailedUnisonImports; }
			set { _FailedUnisonImports = value; }
		}
		
		public Int32? SessionsRecorded
		{
			get { return _SessionsRecorded; }
			set { _SessionsRecorded = value; }
		}
		
		/// <summary>
		/// Deserialization writes _MostRecentSessionViewDate directly and skips the setter, so the
		/// getter repeats the normalization for values that came from a payload.
		/// </summary>
		public DateTime? MostRecentSessionViewDate
		{
			get
			{
				// A null value is returned as null and left unchanged.
				if (_MostRecentSessionViewDate.HasValue)
				{
				// Only the Unspecified kind is changed. A Local value stays Local and is not
				// converted to UTC.
				if (_MostRecentSessionViewDate.Value.Kind == DateTimeKind.Unspecified)
				{
				// SpecifyKind keeps the ticks and changes only the kind. A value that reads 08:30
				// with kind Unspecified still reads 08:30 afterwards, now marked Utc. The result
				// is written back to the field, so reading this property also changes the stored
				// value.
				_MostRecentSessionViewDate = DateTime.SpecifyKind(_MostRecentSessionViewDate.Value, DateTimeKind.Utc);
				}
				}
				// Callers never see a value of unspecified kind. A non-null result is either UTC
				// or Local.
				return _MostRecentSessionViewDate;
			}
			set
			{
				// The incoming value is stored first and then normalized in place. A value of
				// unspecified kind is therefore stored as UTC, with the same clock reading.
				_MostRecentSessionViewDate = value;
				if (_MostRecentSessionViewDate.HasValue)
				{
				if (_MostRecentSessionViewDate.Value.Kind == DateTimeKind.Unspecified)
				{
				_MostRecentSessionViewDate = DateTime.SpecifyKind(_MostRecentSessionViewDate.Value, DateTimeKind.Utc);
				}
				}
			}
		}
		
		#endregion //Public Properties
	}
}
