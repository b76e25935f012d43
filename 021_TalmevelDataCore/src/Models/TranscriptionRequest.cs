/*
 * Tracks one transcription request from creation through its final status. It records the stream,
 * provider, timing values stored as double dates, billing flags, pricing, error type and options
 * for video, callbacks and deleting existing data. Stored values are private [DataMember] fields
 * behind pass-through properties. Several of them are mirrored in the nested ExtendedProperties
 * class as DateTime?, TimeSpan? or extra names, and nothing in the class keeps those pairs in
 * step. IsComplete is the only computed member: it reads Status and is never serialized.
 */
using System;
using Talmevel.Data;
using Talmevel.Shared;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class TranscriptionRequest
    {
        [DataMember]
        private Guid _PublicId;

        [DataMember]
        private string _RequesterUserName;

        [DataMember]
        private string _StreamName;

        /// <summary>
        /// Not linked to ExtendedProperties.Length. For example, setting LengthSeconds to 90 leaves
        /// Length null until it is assigned separately.
        /// </summary>
        [DataMember]
        private double _LengthSeconds;

        [DataMember]
        private TranscriptionProviderType _TranscriptionProvider;

        /// <summary>
        /// These date values are stored as nullable doubles. The matching DateTime? members in
        /// ExtendedProperties are separate values that the class does not convert between.
        /// </summary>
        [DataMember]
        private double? _RequestSentDate;

        [DataMember]
        private double? _TranscriptReceivedDate;

        [DataMember]
        private string _TranscriptFilename;

        [DataMember]
        private double? _LastProviderUpdateDate;

        /// <summary>
        /// Drives IsComplete. As a non-nullable enum, it holds the enum's zero value until
        /// assigned.
        /// </summary>
        [DataMember]
        private TranscriptionStatus _Status;

        [DataMember]
        private double? _PercentComplete;

        [DataMember]
        private string _StatusInfo;

        [DataMember]
        private string _AffiliationName;

        [DataMember]
        private double? _TranscriptReadyDate;

        /// <summary>
        /// IsBilled and DoNotBill are independent bools; the class allows both to be true at once.
        /// </summary>
        [DataMember]
        private bool _IsBilled;

        /// <summary>
        /// A separate value from ExtendedProperties.Language; setting one does not change the
        /// other.
        /// </summary>
        [DataMember]
        private ContentLanguage? _Language;

        [DataMember]
        private string _ProviderData;

        [DataMember]
        private bool _DoNotBill;

        [DataMember]
        private TranscriptionErrorType? _ErrorType;

        /// <summary>
        /// Nullable, so a request with no price (null) differs from one priced at 0.
        /// </summary>
        [DataMember]
        private double? _Price;

        /// <summary>
        /// Unlike the other dates, this one is non-nullable and serializes 0 when unset.
        /// </summary>
        [DataMember]
        private double _RequestCreatedDate;

        [DataMember]
        private int? _TranscriptionProviderInstanceId;

        [DataMember]
        private string _RemoteFolderName;

        [DataMember]
        private bool _IsEditedMedia;

        [DataMember]
        private Guid? _SessionId;

        [DataMember]
        private bool _UseVideo;

        [DataMember]
        private string _TranscriptionVideoFileName;

        [DataMember]
        private bool _UseStatusCallback;

        /// <summary>
        /// A three-state flag: null means the option was not given, which differs from an explicit
        /// false.
        /// </summary>
        [DataMember]
        private bool? _DeleteExisting;


        /// <summary>
        /// The field is declared before its nested type, which C# permits. The initializer runs
        /// only for objects built with new, so deserialized instances take this value from the
        /// payload.
        /// </summary>
        [DataMember]
        private TranscriptionRequestExtendedProperties extendedProperties = new TranscriptionRequestExtendedProperties();

        /// <summary>
        /// Uses [DataMember] auto-properties, so its members serialize under plain names such as
        /// RequestCreatedTime.
        /// </summary>
        [DataContract]
        public class TranscriptionRequestExtendedProperties
        {
            [DataMember]
            public DateTime? LastProviderUpdateTime { get; set; }
            [DataMember]
            public DateTime? RequestCreatedTime { get; set; }

            [DataMember]
            public Guid? RequesterId { get; set; }

            [DataMember]
            public DateTime? RequestSentTime { get; set; }
            [DataMember]
            public TimeSpan? Length { get; set; }
            [DataMember]
            public string ErrorMessage { get; set; }
            [DataMember]
            public DateTime? TranscriptReceivedTime { get; set; }

            /// <summary>
            /// Non-nullable, so it serializes Guid.Empty when never set.
            /// </summary>
            [DataMember]
            public Guid StreamId { get; set; }

            [DataMember]
            public string TranscriptionProviderInstanceName { get; set; }
            [DataMember]
            public string TranscriptionProviderTypeName { get; set; }
            [DataMember]
            public ContentLanguage? Language { get; set; }
            [DataMember]
            public string ServiceLevel { get; set; }
            [DataMember]
            public string RequesterName { get; set; }
            [DataMember]
            public string StatusMessage { get; set; }

            /// <summary>
            /// Stored as text, separate from both LengthSeconds and Length.
            /// </summary>
            [DataMember]
            public string SessionLength { get; set; }
        }


        /// <summary>
        /// The setter accepts null, and nothing replaces it with a fresh instance.
        /// </summary>
        public TranscriptionRequestExtendedProperties ExtendedProperties
        {
            get
            {
                return extendedProperties;
            }

            set
            {
                this.extendedProperties = value;
            }
        }

        public Guid PublicId
        {
            get
            {
                return _PublicId;
            }
            set
            {
                this._PublicId = value;
            }
        }

        public string RequesterUserName
        {
            get
            {
                return _RequesterUserName;
            }
            set
            {
                this._RequesterUserName = value;
            }
        }

        public string StreamName
        {
            get
            {
                return _StreamName;
            }
            set
            {
                this._StreamName = value;
            }
        }

        public double LengthSeconds
        {
            get
            {
                return _LengthSeconds;
            }
            set
            {
                this._LengthSeconds = value;
            }
        }

        public TranscriptionProviderType TranscriptionProvider
        {
            get
            {
                return _TranscriptionProvider;
            }
            set
            {
                this._TranscriptionProvider = value;
            }
        }

        public double? RequestSentDate
        {
            get
            {
                return _RequestSentDate;
            }
            set
            {
                this._RequestSentDate = value;
            }
        }

        public double? TranscriptReceivedDate
        {
            get
            {
                return _TranscriptReceivedDate;
            }
            set
            {
                this._TranscriptReceivedDate = value;
            }
        }

        public string TranscriptFilename
        {
            get
            {
                return _TranscriptFilename;
            }
            set
            {
                this._TranscriptFilename = value;
            }
        }

        public double? LastProviderUpdateDate
        {
            get
            {
                return _LastProviderUpdateDate;
            }
            set
            {
                this._LastProviderUpdateDate = value;
            }
        }

        public TranscriptionStatus Status
        {
            get
            {
                return _Status;
            }
            set
            {
                this._Status = value;
            }
        }

        public double? PercentComplete
        {
            get
            {
                return _PercentComplete;
            }
            set
            {
                this._PercentComplete = value;
            }
        }

        public string StatusInfo
        {
            get
            {
                return _StatusInfo;
            }
            set
            {
                this._StatusInfo = value;
            }
        }

        public string AffiliationName
        {
            get
            {
                return _AffiliationName;
            }
            set
            {
                this._AffiliationName = value;
            }
        }

        public double? TranscriptReadyDate
        {
            get
            {
                return _TranscriptReadyDate;
            }
            set
            {
                this._TranscriptReadyDate = value;
            }
        }

        public bool IsBilled
        {
            get
            {
                return _IsBilled;
            }
            set
            {
                this._IsBilled = value;
            }
        }

        public ContentLanguage? Language
        {
            get
            {
                return _Language;
            }
            set
            {
                this._Language = value;
            }
        }

        public string ProviderData
        {
            get
            {
                return _ProviderData;
            }
            set
            {
                this._ProviderData = value;
            }
        }

        public bool DoNotBill
        {
            get
            {
                return _DoNotBill;
            }
            set
            {
                this._DoNotBill = value;
            }
        }

        public TranscriptionErrorType? ErrorType
        {
            get
            {
                return _ErrorType;
            }
            set
            {
                this._ErrorType = value;
            }
        }

        public double? Price
        {
            get
            {
                return _Price;
            }
            set
            {
                this._Price = value;
            }
        }

        public double RequestCreatedDate
        {
            get
            {
                return _RequestCreatedDate;
            }
            set
            {
                this._RequestCreatedDate = value;
            }
        }

        public int? TranscriptionProviderInstanceId
        {
            get
            {
                return _TranscriptionProviderInstanceId;
            }
            set
            {
                this._TranscriptionProviderInstanceId = value;
            }
        }

        public string RemoteFolderName
        {
            get
            {
                return _RemoteFolderName;
            }
            set
            {
                this._RemoteFolderName = value;
            }
        }

        public bool IsEditedMedia
        {
            get
            {
                return _IsEditedMedia;
            }
            set
            {
                this._IsEditedMedia = value;
            }
        }

        /// <summary>
        /// Nullable Guid: null means no session is attached.
        /// </summary>
        public Guid? SessionId
        {
            get
            {
                return _SessionId;
            }
            set
            {
                this._SessionId = value;
            }
        }


        public bool UseVideo
        {
            get
            {
                return _UseVideo;
            }
            set
            {
                this._UseVideo = value;
            }
        }

        public string TranscriptionVideoFileName
        {
            get
            {
                return _TranscriptionVideoFileName;
            }
            set
            {
                this._TranscriptionVideoFileName = value;
            }
        }

        public bool UseStatusCallback
        {
            get
            {
                return _UseStatusCallback;
            }
            set
            {
                this._UseStatusCallback = value;
            }
        }

        /// <summary>
        /// Passes the three-state value through unchanged; callers must handle null themselves.
        /// </summary>
        public bool? DeleteExisting
        {
            get
            {
                return _DeleteExisting;
            }
            set
            {
                this._DeleteExisting = value;
            }
        }

        /// <summary>
        /// Computed from Status each time it is read. With no setter and no [DataMember], it is
        /// never written to or read from a payload.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                // True only for the three final statuses. For example, Status Error gives true,
                // and any status outside Completed, Error and Cancelled gives false.
                return (Status == TranscriptionStatus.Completed
                    || Status == TranscriptionStatus.Error
                    || Status == TranscriptionStatus.Cancelled);
            }
        }
    }
}
