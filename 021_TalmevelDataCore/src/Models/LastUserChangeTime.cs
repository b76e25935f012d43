/*
 * Data-contract record holding a single timestamp, LastChangeTime, plus an empty extension object.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class LastUserChangeTime
    {
        [DataMember]
        private DateTime _LastChangeTime;

        [DataContract]
        public class LastUserChangeTimeExtendedProperties
        {
        }

        [DataMember]
        private LastUserChangeTimeExtendedProperties extendedProperties = new LastUserChangeTimeExtendedProperties();
        
        public LastUserChangeTimeExtendedProperties ExtendedProperties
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
        /// Unspecified kind is relabelled as UTC on set and again on get, since deserialization
        /// fills the private field without calling the setter; the clock value is kept, and Local
        /// values are not converted.
        /// </summary>
        public DateTime LastChangeTime { get { if (_LastChangeTime.Kind == DateTimeKind.Unspecified) _LastChangeTime = DateTime.SpecifyKind(_LastChangeTime, DateTimeKind.Utc); return _LastChangeTime; } set { _LastChangeTime = value; if (_LastChangeTime.Kind == DateTimeKind.Unspecified) _LastChangeTime = DateTime.SpecifyKind(_LastChangeTime, DateTimeKind.Utc); } }
    }
}
