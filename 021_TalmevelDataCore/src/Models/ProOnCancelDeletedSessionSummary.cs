using System.Runtime.Serialization;
using Talmevel.Shared;

namespace Talmevel.Data.Core.Models
{
    /// <summary>Class containing summary of number and duration of sessions deleted via ProOn cancel recording event. </summary>
    [DataContract]
    public class ProOnCancelDeletedSessionSummary
    {
        /// <summary> Number of sessions deleted</summary>
        [DataMember]
        private int _SessionDeletedCount;

        /// <summary> Duration of sessions deleted</summary>
        [DataMember]
        private double _SessionDeletedDuration;

        // extended properties
        [DataMember]
        private ProOnCancelDeletedSessionSummaryExtendedProperties extendedProperties = new ProOnCancelDeletedSessionSummaryExtendedProperties();

        /// <summary>
        /// Initialized to an empty instance but may be replaced with null.
        /// </summary>
        public ProOnCancelDeletedSessionSummaryExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>Gets or sets the deleted session count. </summary>
        /// <value> Number of sessions deleted</value>
        public int SessionDeletedCount
        {
            get { return _SessionDeletedCount; }
            set { _SessionDeletedCount = value; }
        }

        /// <summary>Gets or sets the deleted session duration. </summary>
        /// <value> Duration of sessions deleted</value>
        public double SessionDeletedDuration
        {
            get { return _SessionDeletedDuration; }
            set { _SessionDeletedDuration = value; }
        }

        /// <summary>Container for class to hold extended proterties not part of the contract. Do not use unless you are a Recorder team member extending this class</summary>
        [DataContract]
        public class ProOnCancelDeletedSessionSummaryExtendedProperties
        {
        }
    }
}
