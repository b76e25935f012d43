/*
 * Holds one row of per-viewer analytics grouped by date bucket: a bucket aggregation flag, an
 * anonymity flag, the bucket start time, delivery, session, folder, root folder and creator
 * identity, and the views, minutes viewed and unique sessions totals plus three nullable
 * completion values. Compared with the folder and system rows it drops the root folder and folder
 * aggregation flags and counts unique sessions instead of unique viewers. BucketStart marks any
 * unspecified DateTime kind as UTC on both read and write, and all other members are plain
 * field-backed properties.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetGroupedAnalyticsForViewerByDateBucketAndIdData
    {
        /// <summary>
        /// A byte rather than a bool, so any value from 0 to 255 is kept as given; nothing here
        /// restricts it to 0 or 1.
        /// </summary>
        [DataMember]
        private byte _AreBucketsAggregated;

        [DataMember]
        private bool? _IsViewerAnonymous;

        /// <summary>
        /// The serializer fills this field directly, bypassing the setter, so a deserialized
        /// unspecified value is only marked UTC when the getter first reads it.
        /// </summary>
        [DataMember]
        private DateTime? _BucketStart;

        [DataMember]
        private System.Guid? _DeliveryId;

        [DataMember]
        private string _DeliveryIdentifier;

        [DataMember]
        private string _SessionName;

        [DataMember]
        private System.Guid? _FolderId;

        [DataMember]
        private string _FolderName;

        [DataMember]
        private System.Guid? _RootFolderId;

        [DataMember]
        private string _RootFolderName;

        [DataMember]
        private System.Guid? _CreatorId;

        /// <summary>
        /// CreatorName stands beside separate first and last name fields; nothing here derives one
        /// from the others, so each must be set on its own.
        /// </summary>
        [DataMember]
        private string _CreatorName;

        [DataMember]
        private string _CreatorFirstName;

        [DataMember]
        private string _CreatorLastName;

        [DataMember]
        private int _Views;

        [DataMember]
        private double _MinutesViewed;

        [DataMember]
        private int _UniqueSessions;

        /// <summary>
        /// The three completion values use different widths, long, int and byte, so
        /// CompletionLowest can only hold 0 to 255 and wider values need an explicit cast to fit;
        /// each is null when absent.
        /// </summary>
        [DataMember]
        private long? _CompletionHighest;

        [DataMember]
        private int? _CompletionMiddle;

        [DataMember]
        private byte? _CompletionLowest;

        /// <summary>
        /// The initializer runs only for new; an instance built by DataContractSerializer holds
        /// what the stream carried, null when the member is absent.
        /// </summary>
        [DataMember]
        private GetGroupedAnalyticsForViewerByDateBucketAndIdDataExtendedProperties extendedProperties = new GetGroupedAnalyticsForViewerByDateBucketAndIdDataExtendedProperties();

        public GetGroupedAnalyticsForViewerByDateBucketAndIdDataExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        public byte AreBucketsAggregated
        {
            get { return _AreBucketsAggregated; }
            set
            {
                _AreBucketsAggregated = value;
            }
        }

        public bool? IsViewerAnonymous
        {
            get { return _IsViewerAnonymous; }
            set
            {
                _IsViewerAnonymous = value;
            }
        }

        public DateTime? BucketStart
        {
            get
            {
                // SpecifyKind keeps the ticks and changes only the Kind flag: an unspecified
                // midnight value becomes midnight UTC, with no local offset applied. Local, Utc
                // and null values pass through untouched.
                if (_BucketStart.HasValue && _BucketStart.Value.Kind == DateTimeKind.Unspecified)
                {
                    // Stores the corrected value back, so the check runs at most once per
                    // deserialized value.
                    _BucketStart = System.DateTime.SpecifyKind(_BucketStart.Value, DateTimeKind.Utc);
                }
                return _BucketStart;
            }

            set
            {
                _BucketStart = value;
                // Checked after assignment, so the field is already UTC-marked before any read; a
                // null assignment leaves the field null.
                if (_BucketStart.HasValue && _BucketStart.Value.Kind == DateTimeKind.Unspecified)
                {
                    _BucketStart = System.DateTime.SpecifyKind(_BucketStart.Value, DateTimeKind.Utc);
                }
            }
        }

        public System.Guid? DeliveryId
        {
            get { return _DeliveryId; }
            set
            {
                _DeliveryId = value;
            }
        }

        public string DeliveryIdentifier
        {
            get { return _DeliveryIdentifier; }
            set
            {
                _DeliveryIdentifier = value;
            }
        }

        public string SessionName
        {
            get { return _SessionName; }
            set
            {
                _SessionName = value;
            }
        }

        public System.Guid? FolderId
        {
            get { return _FolderId; }
            set
            {
                _FolderId = value;
            }
        }

        public string FolderName
        {
            get { return _FolderName; }
            set
            {
                _FolderName = value;
            }
        }

        public System.Guid? RootFolderId
        {
            get { return _RootFolderId; }
            set
            {
                _RootFolderId = value;
            }
        }

        public string RootFolderName
        {
            get { return _RootFolderName; }
            set
            {
                _RootFolderName = value;
            }
        }

        public System.Guid? CreatorId
        {
            get { return _CreatorId; }
            set
            {
                _CreatorId = value;
            }
        }

        public string CreatorName
        {
            get { return _CreatorName; }
            set
            {
                _CreatorName = value;
            }
        }

        public string CreatorFirstName
        {
            get { return _CreatorFirstName; }
            set
            {
                _CreatorFirstName = value;
            }
        }

        public string CreatorLastName
        {
            get { return _CreatorLastName; }
            set
            {
                _CreatorLastName = value;
            }
        }

        public int Views
        {
            get { return _Views; }
            set
            {
                _Views = value;
            }
        }

        public double MinutesViewed
        {
            get { return _MinutesViewed; }
            set
            {
                _MinutesViewed = value;
            }
        }

        public int UniqueSessions
        {
            get { return _UniqueSessions; }
            set
            {
                _UniqueSessions = value;
            }
        }

        public long? CompletionHighest
        {
            get { return _CompletionHighest; }
            set
            {
                _CompletionHighest = value;
            }
        }

        public int? CompletionMiddle
        {
            get { return _CompletionMiddle; }
            set
            {
                _CompletionMiddle = value;
            }
        }

        public byte? CompletionLowest
        {
            get { return _CompletionLowest; }
            set
            {
                _CompletionLowest = value;
            }
        }

        [DataContract]
        public class GetGroupedAnalyticsForViewerByDateBucketAndIdDataExtendedProperties
        {
        }
    }
}
