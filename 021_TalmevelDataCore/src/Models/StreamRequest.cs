/*
 * Records a single stream request: its server time and an optional client time, the start
 * position, the seconds listened and rejected, and log references. As in the other models, the
 * private [DataMember] fields are the serialized contract and the public properties pass values
 * through. TimeStamp and ClientTimeStamp both relabel Unspecified DateTime values as Utc in getter
 * and setter, and the nullable one leaves null alone. Nothing here relates StartPosition,
 * SecondsListened and SecondsRejected to each other.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class StreamRequest
    {
        [DataMember]
        private long _ID;
        [DataMember]
        private System.Guid _StreamID;
        [DataMember]
        private System.DateTime _TimeStamp;
        [DataMember]
        private Nullable<System.DateTime> _ClientTimeStamp;
        [DataMember]
        private double _StartPosition;
        [DataMember]
        private double _SecondsListened;
        [DataMember]
        private System.Guid _LogId;
        [DataMember]
        private long _LogLine;
        [DataMember]
        private Nullable<int> _UpdatesRejected;
        [DataMember]
        private Nullable<double> _SecondsRejected;
        [DataMember]
        private Nullable<int> _UserAgentID;
        [DataMember]
        private Nullable<double> _PlaybackSpeed;
        [DataMember]
        private Nullable<StreamRequestDataSource> _DataSource;
        [DataMember]
        private Nullable<StreamRequestStartReason> _StartReason;
        [DataMember]
        private Nullable<StreamRequestStopReason> _StopReason;
        /// <summary>
        /// The address is held as a raw byte array with no length check, so any number of bytes,
        /// including none, is stored.
        /// </summary>
        [DataMember]
        private byte[] _ClientIP;
        /// <summary>
        /// Only new runs this initializer. After DataContractSerializer reads an instance, the
        /// field is whatever the stream held, possibly null.
        /// </summary>
        [DataMember]
        private StreamRequestExtendedProperties extendedProperties = new StreamRequestExtendedProperties();
        public StreamRequestExtendedProperties ExtendedProperties
        {
            get
            { return extendedProperties; }
            set
            { extendedProperties = value; }
        }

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

        public Guid StreamID
        {
            get
            {
                return _StreamID;
            }
            set
            {
                _StreamID = value;
            }
        }

        /// <summary>
        /// The default value reads back as DateTime.MinValue marked Utc. A Local value is returned
        /// unchanged.
        /// </summary>
        public DateTime TimeStamp
        {
            get
            {
                if (_TimeStamp.Kind == DateTimeKind.Unspecified)
                {
                    // DateTime.Kind is not currently serialized.
                    _TimeStamp = DateTime.SpecifyKind(_TimeStamp, DateTimeKind.Utc);
                }
                return _TimeStamp;
            }
            set
            {
                _TimeStamp = value;
                if (_TimeStamp.Kind == DateTimeKind.Unspecified)
                {
                    _TimeStamp = DateTime.SpecifyKind(_TimeStamp, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// Null stays null in both directions. Value is read only after the null check, so a null
        /// ClientTimeStamp never throws here.
        /// </summary>
        public Nullable<DateTime> ClientTimeStamp
        {
            get
            {
                // The write-back stores a new value labelled Utc but with the same ticks, so any
                // client clock offset is not corrected.
                if ((_ClientTimeStamp != null) && (_ClientTimeStamp.Value.Kind == DateTimeKind.Unspecified))
                {
                    // DateTime.Kind is not currently serialized.
                    _ClientTimeStamp = DateTime.SpecifyKind(_ClientTimeStamp.Value, DateTimeKind.Utc);
                }
                return _ClientTimeStamp;
            }
            set
            {
                _ClientTimeStamp = value;
                if ((_ClientTimeStamp != null) && (_ClientTimeStamp.Value.Kind == DateTimeKind.Unspecified))
                {
                    _ClientTimeStamp = DateTime.SpecifyKind(_ClientTimeStamp.Value, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// StartPosition and SecondsListened are doubles with no range checks, so negative, NaN or
        /// infinite values are stored as given.
        /// </summary>
        public double StartPosition
        {
            get
            {
                return _StartPosition;
            }
            set
            {
                _StartPosition = value;
            }
        }

        public double SecondsListened
        {
            get
            {
                return _SecondsListened;
            }
            set
            {
                _SecondsListened = value;
            }
        }

        public Guid LogId
        {
            get
            {
                return _LogId;
            }
            set
            {
                _LogId = value;
            }
        }

        public long LogLine
        {
            get
            {
                return _LogLine;
            }
            set
            {
                _LogLine = value;
            }
        }

        /// <summary>
        /// Null for UpdatesRejected and SecondsRejected is distinct from 0. The two are
        /// independent, so a count can be set without a seconds total and the reverse.
        /// </summary>
        public Nullable<int> UpdatesRejected
        {
            get
            {
                return _UpdatesRejected;
            }
            set
            {
                _UpdatesRejected = value;
            }
        }

        public Nullable<double> SecondsRejected
        {
            get
            {
                return _SecondsRejected;
            }
            set
            {
                _SecondsRejected = value;
            }
        }

        public Nullable<int> UserAgentID
        {
            get
            {
                return _UserAgentID;
            }
            set
            {
                _UserAgentID = value;
            }
        }

        /// <summary>
        /// The speed of playback, where 0.5 indicates the playback is occurring at 0.5x speed (half playback rate),
        /// and 1.0 indicates the playback is occurring at 1x speed (normal playback rate).
        /// This is the speed AT the time of the StreamRequest. This value will usually be null.
        /// </summary>
        public Nullable<double> PlaybackSpeed
        {
            get
            {
                return _PlaybackSpeed;
            }
            set
            {
                _PlaybackSpeed = value;
            }
        }

        /// <summary>
        /// These are nullable enums, so null means unset and is distinct from the enum's zero
        /// value. An integer cast to the enum is stored without a range check.
        /// </summary>
        public Nullable<StreamRequestDataSource> DataSource
        {
            get
            {
                return _DataSource;
            }
            set
            {
                _DataSource = value;
            }
        }

        public Nullable<StreamRequestStartReason> StartReason
        {
            get
            {
                return _StartReason;
            }
            set
            {
                _StartReason = value;
            }
        }

        public Nullable<StreamRequestStopReason> StopReason
        {
            get
            {
                return _StopReason;
            }
            set
            {
                _StopReason = value;
            }
        }

        /// <summary>
        /// The getter and setter store and return the same array reference with no copy. A caller
        /// who changes the bytes after get or set therefore changes this object's ClientIP too.
        /// </summary>
        public byte[] ClientIP
        {
            get
            {
                return _ClientIP;
            }
            set
            {
                _ClientIP = value;
            }
        }

        /// <summary>
        /// This type has no members, so it serializes as an empty element.
        /// </summary>
        [DataContract]
        public class StreamRequestExtendedProperties
        {
            public StreamRequestExtendedProperties()
            {
            }
        }
    }
}
