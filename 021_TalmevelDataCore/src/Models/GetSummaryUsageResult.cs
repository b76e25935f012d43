using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Talmevel.Shared;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class represents the result of a database call that returns summary usage figures.
    /// </summary>
    [DataContract]
    public class GetSummaryUsageResult
    {
        /// <summary>
        /// Extended properties
        /// </summary>
        [DataMember]
        private GetSummaryUsageResultExtendedProperties extendedProperties = new GetSummaryUsageResultExtendedProperties();

        /// <summary>
        /// Backing data member for the Date property
        /// </summary>
        [DataMember]
        private DateTime? _Date;

        /// <summary>
        /// Backing data member for the Views property
        /// </summary>
        [DataMember]
        private int _Views;

        /// <summary>
        /// Backing data member for the UniqueUsers property
        /// </summary>
        [DataMember]
        private int _UniqueUsers;

        /// <summary>
        /// Backing data member for the SecondsListened property
        /// </summary>
        [DataMember]
        private double _SecondsListened;

        /// <summary>
        /// Extended properties for Analytics analysis
        /// </summary>
        [DataContract]
        public class GetSummaryUsageResultExtendedProperties
        {
        }

        /// <summary>
        /// Get accessor for the ExtendedProperties property
        /// </summary>
        public GetSummaryUsageResultExtendedProperties ExtendedProperties
        {
            // May be null after DataContractSerializer deserialization, because field initializers
            // are skipped.
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// Get accessor for the Date property
        /// Ensures that we return the date as UTC
        /// </summary>
        public DateTime? Date
        {
            get
            {
                // Null dates pass through. An Unspecified date is relabelled as UTC without
                // changing ticks, and the field is rewritten on read.
                if (_Date != null && _Date.Value.Kind == DateTimeKind.Unspecified)
                {
                    _Date = DateTime.SpecifyKind(_Date.Value, DateTimeKind.Utc);
                }
                return _Date;
            }
            set
            {
                // Local-kind values are kept as Local; only Unspecified is relabelled as UTC.
                _Date = value;
                if (_Date != null && _Date.Value.Kind == DateTimeKind.Unspecified)
                {
                    _Date = DateTime.SpecifyKind(_Date.Value, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// Get accessor for the Views property
        /// </summary>
        public int Views
        {
            get { return _Views; }
            set { _Views = value; }
        }

        /// <summary>
        /// Get accessor for the UniqueUsers property
        /// </summary>
        public int UniqueUsers
        {
            get { return _UniqueUsers; }
            set { _UniqueUsers = value; }
        }

        /// <summary>
        /// Get accessor for the SecondsListened property
        /// </summary>
        public double SecondsListened
        {
            // Seconds, unlike the minute-based fields in the other analytics results; convert
            // before comparing them.
            get { return _SecondsListened; }
            set { _SecondsListened = value; }
        }
    }
}
