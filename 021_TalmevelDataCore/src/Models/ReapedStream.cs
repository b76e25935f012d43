/*
 * Holds a stream row as a data contract keyed by an integer SessionID. It carries the stream's
 * public Guid, type, broadcast type, upload state, archival byte counters, media file types,
 * finalization flag and optional recorder info. Every property passes straight through to a
 * private DataMember field, so serialization works on the fields and no property adds checks or
 * conversions. Unlike BillableStream or Stream in this namespace, it has no DateTime members and
 * so no UTC handling.
 */
namespace Talmevel.Data.Core.Models
{
    using System;

    using System.Runtime.Serialization;

    using Talmevel.Shared;

    /// <summary>
    /// Contract member names come from the private field names. Fields such as _streamTypeID keep
    /// that spelling on the wire even though the StreamType property exposes them under another
    /// name.
    /// </summary>
    [DataContract]

    public class ReapedStream
    {
        [DataMember]
        private int _sessionID;
        [DataMember]
        private StreamType _streamTypeID;
        /// <summary>
        /// Nullable: a null UserID, StartTime, EndTime, IsFinalized, RecorderInfoId or optional
        /// media file type is kept as null rather than replaced by a default.
        /// </summary>
        [DataMember]
        private Guid? _userID;
        [DataMember]
        private double? _startTime;
        [DataMember]
        private double? _endTime;
        [DataMember]
        private string _tag;
        [DataMember]
        private Guid _publicID;
        [DataMember]
        private BroadcastType _broadcastType;
        [DataMember]
        private UploadState _state;
        /// <summary>
        /// Both counters are longs, so byte totals beyond the int range fit, and the class stores
        /// each one as given without relating it to the other.
        /// </summary>
        [DataMember]
        private long _archivalBytesTotal;
        [DataMember]
        private long _archivalBytesVerified;
        /// <summary>
        /// ViewerMediaFileType and EditMediaFileType are nullable while SourceMediaFileType is not,
        /// so the source type holds the enum's default value until something sets it.
        /// </summary>
        [DataMember]
        private MediaFileType? _ViewerMediaFileType;
        [DataMember]
        private MediaFileType _SourceMediaFileType;
        [DataMember]
        private bool? _IsFinalized;
        [DataMember]
        private int? _RecorderInfoId;
        [DataMember]
        private MediaFileType? _EditMediaFileType;
        [DataMember]
        private string _Name;
        [DataMember]
        private MediaVRType _MediaVRType;

        /// <summary>
        /// Internal data related to data, persistence, etc.  It could disappear in a future release, so don't write code depending on it.
        /// </summary>
        [DataMember]
        private ReapedStreamExtendedProperties extendedProperties = new ReapedStreamExtendedProperties();

        /// <summary>
        /// The setter accepts any value, including null. Code reading ExtendedProperties should not
        /// assume the instance created by the field initializer is still there.
        /// </summary>
        public ReapedStreamExtendedProperties ExtendedProperties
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

        public int SessionID
        {
            get
            {
                return this._sessionID;
            }
            set
            {
                this._sessionID = value;
            }
        }

        public StreamType StreamType
        {
            get
            {
                return this._streamTypeID;
            }
            set
            {
                this._streamTypeID = value;
            }
        }

        public Guid? UserID
        {
            get
            {
                return this._userID;
            }
            set
            {
                this._userID = value;
            }
        }

        public double? StartTime
        {
            get
            {
                return this._startTime;
            }
            set
            {
                this._startTime = value;
            }
        }

        public double? EndTime
        {
            get
            {
                return this._endTime;
            }
            set
            {
                this._endTime = value;
            }
        }

        public string Tag
        {
            get
            {
                return this._tag;
            }
            set
            {
                this._tag = value;
            }
        }

        public Guid PublicID
        {
            get
            {
                return this._publicID;
            }
            set
            {
                this._publicID = value;
            }
        }

        public BroadcastType BroadcastType
        {
            get
            {
                return this._broadcastType;
            }
            set
            {
                this._broadcastType = value;
            }
        }

        public UploadState State
        {
            get { return this._state; }
            set { this._state = value; }
        }

        public long ArchivalBytesTotal
        {
            get { return this._archivalBytesTotal; }
            set { this._archivalBytesTotal = value; }
        }

        public long ArchivalBytesVerified
        {
            get { return this._archivalBytesVerified; }
            set { this._archivalBytesVerified = value; }
        }

        public MediaFileType? ViewerMediaFileType
        {
            get { return this._ViewerMediaFileType; }
            set { this._ViewerMediaFileType = value; }
        }

        public MediaFileType SourceMediaFileType
        {
            get { return this._SourceMediaFileType; }
            set { this._SourceMediaFileType = value; }
        }

        public bool? IsFinalized
        {
            get { return this._IsFinalized; }
            set { this._IsFinalized = value; }
        }

        public int? RecorderInfoId
        {
            get { return this._RecorderInfoId; }
            set { this._RecorderInfoId = value; }
        }

        public MediaFileType? EditMediaFileType
        {
            get { return this._EditMediaFileType; }
            set { this._EditMediaFileType = value; }
        }

        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }

        public MediaVRType MediaVRType
        {
            get { return this._MediaVRType; }
            set { this._MediaVRType = value; }
        }

        /// <summary>
        /// Empty, so it adds only an empty member to the serialized form.
        /// </summary>
        [DataContract]
        public class ReapedStreamExtendedProperties
        {
        }
    }
}
