using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// DataContractSerializer populates the private fields directly, bypassing the constructor,
    /// setters and field initializers. So ExtendedProperties can be null, and EndTime, LastCheckIn
    /// and MarkedStaleAt get their Utc kind only on first read.
    /// </summary>
    [DataContract]
    public class HlsBroadcast
    {
        [DataMember]
        private HlsBroadcastExtendedProperties extendedProperties = new HlsBroadcastExtendedProperties();

        public HlsBroadcastExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        [DataContract]
        public class HlsBroadcastExtendedProperties
        {}
        /// <summary>
        /// Represents the public id of the HlsBroadcast
        /// </summary>
        [DataMember]
        private Guid _PublicID;

        public Guid PublicID
        {
            get
            {
                return _PublicID;
            }
            set
            {
                _PublicID = value;
            }
        }

        [DataMember]
        private int _TargetDuration;

        /// <summary>
        /// Represents the maximum duration of each video segment, as estimated by the broadcaster
        /// </summary>
        public int TargetDuration
        {
            get
            {
                return _TargetDuration;
            }
            set
            {
                _TargetDuration = value;
            }
        }

        [DataMember]
        private bool _Retain;

        /// <summary>
        /// If True once the broadcast is complete the RControl will put the broadcast into archive mode.
        /// </summary>
        public bool Retain
        {
            get
            {
                return _Retain;
            }
            set
            {
                _Retain = value;
            }
        }

        [DataMember]
        private DateTime? _EndTime;

        /// <summary>
        /// Represents the time that the incoming video streams were ended, by the broadcaster.
        /// </summary>
        public DateTime? EndTime
        {
            get
            {
                if ((_EndTime != null) && (_EndTime.Value.Kind == DateTimeKind.Unspecified))
                {
                    _EndTime = DateTime.SpecifyKind(_EndTime.Value, DateTimeKind.Utc);
                }

                return _EndTime;
            }
            set
            {
                _EndTime = value;

                if ((_EndTime != null) && (_EndTime.Value.Kind == DateTimeKind.Unspecified))
                {
                    _EndTime = DateTime.SpecifyKind(_EndTime.Value, DateTimeKind.Utc);
                }
            }
        }

        [DataMember]
        private int _ContentStoreId;

        /// <summary>
        /// Represents the ContenStoreId for the HlsBroadcast
        /// </summary>
        public int ContentStoreId
        {
            get
            {
                return _ContentStoreId;
            }
            set
            {
                _ContentStoreId = value;
            }
        }

        /// <summary>
        /// A byte limits this value to the range 0 to 255 seconds. Assigning a wider integer
        /// requires an explicit cast, which silently wraps out-of-range values when unchecked, so
        /// 300 becomes 44.
        /// </summary>
        [DataMember]
        private byte _IndexCacheMaxAge;

        /// <summary>
        /// This value will be used to set the Max-Age header on the response of requests that get live broadcast index files.
        /// Indicates how many seconds the response is to be cached.
        /// </summary>
        public byte IndexCacheMaxAge
        {
            get
            {
                return this._IndexCacheMaxAge;
            }
            set
            {
                this._IndexCacheMaxAge = value;
            }
        }

        /// <summary>
        /// LargestWidth and LargestHeight are shorts, so each is limited to 32767. Both default to
        /// 0.
        /// </summary>
        [DataMember]
        private short _LargestWidth;

        public short LargestWidth
        {
            get
            {
                return this._LargestWidth;
            }
            set
            {
                this._LargestWidth = value;
            }
        }

        [DataMember]
        private short _LargestHeight;

        public short LargestHeight
        {
            get
            {
                return this._LargestHeight;
            }
            set
            {
                this._LargestHeight = value;
            }
        }

        /// <summary>
        /// Null means no check-in has been recorded. A present value with the Unspecified kind is
        /// relabelled as Utc, with the ticks unchanged.
        /// </summary>
        [DataMember]
        private DateTime? _LastCheckIn;

        public DateTime? LastCheckIn
        {
            get
            {
                if ((_LastCheckIn != null) && (_LastCheckIn.Value.Kind == DateTimeKind.Unspecified))
                {
                    _LastCheckIn = DateTime.SpecifyKind(_LastCheckIn.Value, DateTimeKind.Utc);
                }

                return _LastCheckIn;
            }
            set
            {
                _LastCheckIn = value;

                if ((_LastCheckIn != null) && (_LastCheckIn.Value.Kind == DateTimeKind.Unspecified))
                {
                    _LastCheckIn = DateTime.SpecifyKind(_LastCheckIn.Value, DateTimeKind.Utc);
                }
            }
        }

        [DataMember]
        private string _CdnHLSBroadcastFQDNBase;

        /// <summary>
        /// This is the Fully Qualified Domain Name that should be used at the base of the delivery uri HLS Broadcast Segments
        /// and Indexes can be downloaded. If this value is null LocalHandler will be used.
        /// </summary>
        public string CdnHLSBroadcastFQDNBase
        {
            get
            {
                return this._CdnHLSBroadcastFQDNBase;
            }
            set
            {
                this._CdnHLSBroadcastFQDNBase = value;
            }
        }

        /// <summary>
        /// Represents the timestamp where the broadcast stopped sending segments and indexes
        /// but is still available for viewing. Null means the broadcast is currently live.
        /// </summary>
        [DataMember]
        private DateTime? _MarkedStaleAt;

        public DateTime? MarkedStaleAt
        {
            get
            {
                if ((_MarkedStaleAt != null) && (_MarkedStaleAt.Value.Kind == DateTimeKind.Unspecified))
                {
                    _MarkedStaleAt = DateTime.SpecifyKind(_MarkedStaleAt.Value, DateTimeKind.Utc);
                }

                return _MarkedStaleAt;
            }
            // Setting this to null is what marks the broadcast as live again. No other field in
            // this class is changed along with it.
            set
            {
                _MarkedStaleAt = value;

                if ((_MarkedStaleAt != null) && (_MarkedStaleAt.Value.Kind == DateTimeKind.Unspecified))
                {
                    _MarkedStaleAt = DateTime.SpecifyKind(_MarkedStaleAt.Value, DateTimeKind.Utc);
                }
            }
        }
    }
}
