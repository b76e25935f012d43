/*
 * Carries one billable stream record as a data contract. It holds Guids for the stream and
 * session, integer affiliation and recorder type IDs, two timestamps, and start and end offsets
 * stored as doubles. The serializer reads and writes the private fields marked DataMember, so the
 * properties matter only to code. The two DateTime properties mark an Unspecified Kind as UTC both
 * when set and when read, which covers values that arrive through deserialization and never pass a
 * setter.
 */
namespace Talmevel.Data.Core.Models
{
    using System;

    using System.Runtime.Serialization;

    /// <summary>
    /// Because DataMember sits on the private fields, the contract member names are the field names
    /// with their leading underscore. Renaming a field changes what is written and stops older
    /// payloads from being read into it.
    /// </summary>
    [DataContract]

    public class BillableStream
    {
        [DataMember]
        private Guid _StreamPublicId;
        [DataMember]
        private int _AffiliationId;
        [DataMember]
        private Guid _SessionPublicId;
        [DataMember]
        private int _RecorderTypeId;
        [DataMember]
        private DateTime _BillableTime;
        [DataMember]
        private DateTime _LastUpdatedTime;
        [DataMember]
        private double _StreamStartTime;
        [DataMember]
        private double _StreamEndTime;

        /// <summary>
        /// Internal data related to data, persistence, etc.  It could disappear in a future release, so don't write code depending on it.
        /// </summary>
        [DataMember]
        private BillableStreamExtendedProperties extendedProperties = new BillableStreamExtendedProperties();

        public BillableStreamExtendedProperties ExtendedProperties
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

        public Guid StreamPublicId
        {
            get
            {
                return this._StreamPublicId;
            }
            set
            {
                this._StreamPublicId = value;
            }
        }

        public int AffiliationId
        {
            get
            {
                return this._AffiliationId;
            }
            set
            {
                this._AffiliationId = value;
            }
        }

        public Guid SessionPublicId
        {
            get
            {
                return this._SessionPublicId;
            }
            set
            {
                this._SessionPublicId = value;
            }
        }

        public int RecorderTypeId
        {
            get
            {
                return this._RecorderTypeId;
            }
            set
            {
                this._RecorderTypeId = value;
            }
        }

        /// <summary>
        /// Getter and setter both relabel an Unspecified value as UTC without moving the clock, so
        /// 10:00 Unspecified becomes 10:00 Utc, while a Local or Utc value passes through
        /// unchanged. The getter repeats the check and writes the field back because a deserialized
        /// field never went through the setter.
        /// </summary>
        public DateTime BillableTime
        {
            get
            {
                if (this._BillableTime.Kind == DateTimeKind.Unspecified)
                {
                    this._BillableTime = DateTime.SpecifyKind(this._BillableTime, DateTimeKind.Utc);
                }
                return this._BillableTime;
            }
            set
            {
                this._BillableTime = value;
                if (this._BillableTime.Kind == DateTimeKind.Unspecified)
                {
                    this._BillableTime = DateTime.SpecifyKind(this._BillableTime, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// Follows the same UTC relabelling rule as BillableTime, for the same reason.
        /// </summary>
        public DateTime LastUpdatedTime
        {
            get
            {
                if (this._LastUpdatedTime.Kind == DateTimeKind.Unspecified)
                {
                    this._LastUpdatedTime = DateTime.SpecifyKind(this._LastUpdatedTime, DateTimeKind.Utc);
                }
                return this._LastUpdatedTime;
            }
            set
            {
                this._LastUpdatedTime = value;
                if (this._LastUpdatedTime.Kind == DateTimeKind.Unspecified)
                {
                    this._LastUpdatedTime = DateTime.SpecifyKind(this._LastUpdatedTime, DateTimeKind.Utc);
                }
            }
        }

        public double StreamStartTime
        {
            get
            {
                return this._StreamStartTime;
            }
            set
            {
                this._StreamStartTime = value;
            }
        }

        public double StreamEndTime
        {
            get
            {
                return this._StreamEndTime;
            }
            set
            {
                this._StreamEndTime = value;
            }
        }

        /// <summary>
        /// Has no members, so the extendedProperties member serializes as an empty object.
        /// </summary>
        [DataContract]
        public class BillableStreamExtendedProperties
        {
        }
    }
}
