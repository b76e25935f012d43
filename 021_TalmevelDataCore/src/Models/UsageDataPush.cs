using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a usage data push for whole history
    ///
    /// This is supposed to represent a single usage data push recorded nearly daily
    /// </summary>
    [DataContract]
    public class UsageDataPush
    {
        /// <summary>
        /// Date at which record was pushed
        /// </summary>
        [DataMember]
        private DateTime _Timestamp;

        /// <summary>
        /// Total hours of recordings
        /// </summary>
        [DataMember]
        private double _RecordedHours;

        /// <summary>
        /// Total hours of viewings
        /// </summary>
        [DataMember]
        private double _ViewedHours;


        /// <summary>
        /// Number of stuck jobs
        /// </summary>
        [DataMember]
        private int _StuckTranscriptionJobCount;

        /// <summary>
        /// After deserialization this may be null, because DataContract deserialization skips field
        /// initializers.
        /// </summary>
        [DataMember]
        private UsageDataPushExtendedProperties extendedProperties = new UsageDataPushExtendedProperties();
        public UsageDataPushExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        /// <summary>
        /// Date at which record was pushed
        /// </summary>
        public DateTime Timestamp
        {
            get
            {
                // Deserialized values skip the setter, so the getter relabels an Unspecified
                // timestamp as UTC on first read and writes it back to the field.
                if (_Timestamp.Kind == DateTimeKind.Unspecified) _Timestamp = DateTime.SpecifyKind(_Timestamp, DateTimeKind.Utc);
                return this._Timestamp;
            }
            set
            {
                _Timestamp = value;
                // Relabels rather than converts: an Unspecified 09:00 becomes 09:00 UTC.
                if (_Timestamp.Kind == DateTimeKind.Unspecified) _Timestamp = DateTime.SpecifyKind(_Timestamp, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Total hours of recordings
        /// </summary>
        public double RecordedHours
        {
            get { return this._RecordedHours; }
            // Hours are a double, so fractional hours such as 1.5 are kept exactly as pushed.
            set { this._RecordedHours = value; }
        }

        /// <summary>
        /// Total hours of viewings
        /// </summary>
        public double ViewedHours
        {
            get { return this._ViewedHours; }
            set { this._ViewedHours = value; }
        }

        /// <summary>
        /// Number of stuck jobs
        /// </summary>
        public int StuckTranscriptionJobCount
        {
            get { return this._StuckTranscriptionJobCount; }
            set { this._StuckTranscriptionJobCount = value; }
        }

        /// <summary>
        /// Empty extension contract, serialized with the record.
        /// </summary>
        [DataContract]
        public class UsageDataPushExtendedProperties
        {
        }
    }
}
