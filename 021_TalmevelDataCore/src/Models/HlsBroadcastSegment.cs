/*
 * Describes one arrived segment of a broadcast as a data contract, with a 64-bit id, a sequence
 * number, a length and an arrival time. Serialization uses the [DataMember] private fields, so
 * only the ArrivedTime accessors carry logic, re-tagging unspecified times as UTC on both write
 * and read.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class HlsBroadcastSegment
    {
        [DataMember]
        private HlsBroadcastSegmentExtendedProperties extendedProperties = new HlsBroadcastSegmentExtendedProperties();

        public HlsBroadcastSegmentExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        [DataContract]
        public class HlsBroadcastSegmentExtendedProperties
        {}
        /// <summary>
        /// Represents the id of the HlsBroadcastSegment
        /// </summary>
        [DataMember]
        private long _ID;

        public long ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }

        [DataMember]
        private int _Sequence;

        /// <summary>
        /// Represents the sequence number of the HlsBroadcastSegment
        /// </summary>
        public int Sequence
        {
            get
            {
                return _Sequence;
            }
            set
            {
                _Sequence = value;
            }
        }

        [DataMember]
        private int _Duration;

        /// <summary>
        /// Represents the duration in seconds of the HlsBroadcastSegment
        /// </summary>
        public int Duration
        {
            get
            {
                return _Duration;
            }
            set
            {
                _Duration = value;
            }
        }

        /// <summary>
        /// This field is non-nullable, so an instance that never had a time set holds
        /// DateTime.MinValue with Kind Unspecified. The first read of ArrivedTime returns that
        /// MinValue tagged Utc rather than a missing value.
        /// </summary>
        [DataMember]
        private DateTime _ArrivedTime;

        /// <summary>
        /// Represents the time when this segment arrived
        /// </summary>
        public DateTime ArrivedTime
        {
            get
            {
                // The getter repeats the setter's check because deserialization fills the field
                // without calling the setter. Only the Kind changes, so 08:30 Unspecified reads
                // back as 08:30 Utc.
                if (_ArrivedTime.Kind == DateTimeKind.Unspecified)
                {
                    _ArrivedTime = DateTime.SpecifyKind(_ArrivedTime, DateTimeKind.Utc);
                }

                return _ArrivedTime;
            }
            set
            {
                _ArrivedTime = value;

                if (_ArrivedTime.Kind == DateTimeKind.Unspecified)
                {
                    _ArrivedTime = DateTime.SpecifyKind(_ArrivedTime, DateTimeKind.Utc);
                }
            }
        }
    }
}
