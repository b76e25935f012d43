/*
 * Holds one time span for a session: optional start and end times as doubles and an optional
 * integer time type, each serialized from its private field.
 */
namespace Talmevel.Data.Core.Models
{
    using System.Runtime.Serialization;
    using Talmevel.Data;

    [DataContract]
    public class SessionTime
    {
        /// <summary>
        /// All three values are nullable and set independently; nothing here requires EndTime to
        /// follow StartTime or both to be present.
        /// </summary>
        [DataMember]
        private double? _StartTime;

        [DataMember]
        private double? _EndTime;

        [DataMember]
        private int? _TimeType;

        [DataMember]
        private SessionTimeExtendedProperties extendedProperties = new SessionTimeExtendedProperties();

        public SessionTimeExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        public double? StartTime
        {
            get { return _StartTime; }
            set
            {
                _StartTime = value;
            }
        }

        public double? EndTime
        {
            get { return _EndTime; }
            set
            {
                _EndTime = value;
            }
        }

        public int? TimeType
        {
            get { return _TimeType; }
            set
            {
                _TimeType = value;
            }
        }

        [DataContract]
        public class SessionTimeExtendedProperties
        {
        }
    }
}
