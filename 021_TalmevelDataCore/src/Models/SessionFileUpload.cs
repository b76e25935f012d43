/*
 * Describes one file upload tied to a session as a data contract. The private [DataMember] fields
 * are what gets serialized, while the public properties pass values through. CreateTime and
 * LastModifiedTime share one Kind rule: both getter and setter treat an Unspecified DateTime as
 * Utc, so deserialized values, which skip the setters, still read as Utc. Sizes and codes are
 * stored as given, with no checks linking them.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class SessionFileUpload
    {
        /// <summary>
        /// ID is a long while SessionID is an int, so an ID above 2,147,483,647 fits here but would
        /// not fit in SessionID.
        /// </summary>
        [DataMember]
        private long _ID;
        [DataMember]
        private System.Guid _FileID;
        [DataMember]
        private string _Target;
        [DataMember]
        private System.DateTime _CreateTime;
        [DataMember]
        private System.DateTime _LastModifiedTime;
        [DataMember]
        private string _ContentStoreUploadID;
        [DataMember]
        private int _SessionID;
        [DataMember]
        private Nullable<int> _StreamID;
        [DataMember]
        private Nullable<int> _EventTargetID;
        /// <summary>
        /// _FileState and _FileType are raw short codes, not enums. Any value from -32768 to 32767
        /// is accepted, and nothing here maps a value to a meaning.
        /// </summary>
        [DataMember]
        private short _FileState;
        /// <summary>
        /// Null means no finalized size has been set. UploadedFileSize has no null state and starts
        /// at 0, and nothing here keeps it at or below the finalized size.
        /// </summary>
        [DataMember]
        private Nullable<long> _FinalizedFileSize;
        [DataMember]
        private long _UploadedFileSize;
        [DataMember]
        private short _FileType;
        [DataMember]
        private string _FileProperties;
        /// <summary>
        /// The initializer runs only for new. DataContractSerializer skips initializers, so after
        /// reading, this holds what the stream supplied, or null.
        /// </summary>
        [DataMember]
        private SessionFileUploadExtendedProperties extendedProperties = new SessionFileUploadExtendedProperties();
        public SessionFileUploadExtendedProperties ExtendedProperties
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

        public Guid FileID
        {
            get
            {
                return _FileID;
            }
            set
            {
                _FileID = value;
            }
        }

        public string Target
        {
            get
            {
                return _Target;
            }
            set
            {
                _Target = value;
            }
        }

        /// <summary>
        /// This property relabels and never converts. An Unspecified value keeps its ticks and
        /// gains Kind Utc, while a Local or Utc value is stored as is, so a Local time set here
        /// reads back as Local.
        /// </summary>
        public DateTime CreateTime
        {
            get
            {
                // The getter must also check, because deserialization writes the field directly.
                // The write-back means later reads skip SpecifyKind.
                if (_CreateTime.Kind == DateTimeKind.Unspecified)
                {
                    // DateTime.Kind is not currently serialized.
                    _CreateTime = DateTime.SpecifyKind(_CreateTime, DateTimeKind.Utc);
                }
                return _CreateTime;
            }
            set
            {
                _CreateTime = value;
                if (_CreateTime.Kind == DateTimeKind.Unspecified)
                {
                    _CreateTime = DateTime.SpecifyKind(_CreateTime, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// The rule is the same as for CreateTime. Nothing orders the two, so LastModifiedTime can
        /// be earlier than CreateTime if it is set that way.
        /// </summary>
        public DateTime LastModifiedTime
        {
            get
            {
                if (_LastModifiedTime.Kind == DateTimeKind.Unspecified)
                {
                    // DateTime.Kind is not currently serialized.
                    _LastModifiedTime = DateTime.SpecifyKind(_LastModifiedTime, DateTimeKind.Utc);
                }
                return _LastModifiedTime;
            }
            set
            {
                _LastModifiedTime = value;
                if (_LastModifiedTime.Kind == DateTimeKind.Unspecified)
                {
                    _LastModifiedTime = DateTime.SpecifyKind(_LastModifiedTime, DateTimeKind.Utc);
                }
            }
        }

        public string ContentStoreUploadID
        {
            get
            {
                return _ContentStoreUploadID;
            }
            set
            {
                _ContentStoreUploadID = value;
            }
        }

        public int SessionID
        {
            get
            {
                return _SessionID;
            }
            set
            {
                _SessionID = value;
            }
        }

        public Nullable<int> StreamID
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

        public Nullable<int> EventTargetID
        {
            get
            {
                return _EventTargetID;
            }
            set
            {
                _EventTargetID = value;
            }
        }

        public short FileState
        {
            get
            {
                return _FileState;
            }
            set
            {
                _FileState = value;
            }
        }

        public Nullable<long> FinalizedFileSize
        {
            get
            {
                return _FinalizedFileSize;
            }
            set
            {
                _FinalizedFileSize = value;
            }
        }

        public long UploadedFileSize
        {
            get
            {
                return _UploadedFileSize;
            }
            set
            {
                _UploadedFileSize = value;
            }
        }

        public short FileType
        {
            get
            {
                return _FileType;
            }
            set
            {
                _FileType = value;
            }
        }

        /// <summary>
        /// This is an opaque string stored as given; no format is parsed or checked here.
        /// </summary>
        public string FileProperties
        {
            get
            {
                return _FileProperties;
            }
            set
            {
                _FileProperties = value;
            }
        }

        [DataContract]
        public class SessionFileUploadExtendedProperties
        {
            public SessionFileUploadExtendedProperties()
            {
            }
        }
    }
}
