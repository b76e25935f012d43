/*
 * Holds one row of folder analytics grouped by date bucket: three byte flags and an anonymity flag
 * describing how the row was grouped, the bucket start time, root folder, folder, session,
 * delivery and creator identity, and the views, unique viewers and minutes viewed totals. Each
 * value is kept in a private serialized field behind a plain property, except BucketStart, whose
 * getter and setter both mark an unspecified DateTime kind as UTC. Every identity field can be
 * null, so a row can leave a grouping level empty.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetGroupedAnalyticsForFolderByDateBucketAndIdData
    {
        /// <summary>
        /// Kept as a byte rather than a bool, so any value from 0 to 255 round-trips; nothing here
        /// limits it to 0 or 1. The two flags below share this form.
        /// </summary>
        [DataMember]
        private byte _AreBucketsAggregated;

        [DataMember]
        private byte _AreRootFoldersAggregated;

        [DataMember]
        private byte _AreFoldersAggregated;

        /// <summary>
        /// Nullable, so a row may carry no anonymity value at all, which is distinct from false.
        /// </summary>
        [DataMember]
        private bool? _IsViewerAnonymous;

        /// <summary>
        /// The DataMember sits on this field, so the serializer writes it directly and a
        /// deserialized value bypasses the setter's UTC fix; the getter repeats the fix for that
        /// case.
        /// </summary>
        [DataMember]
        private DateTime? _BucketStart;

        [DataMember]
        private System.Guid? _RootFolderId;

        [DataMember]
        private string _RootFolderName;

        [DataMember]
        private System.Guid? _FolderId;

        [DataMember]
        private string _FolderName;

        [DataMember]
        private string _SessionName;

        [DataMember]
        private System.Guid? _DeliveryPublicId;

        [DataMember]
        private string _DeliveryIdentifier;

        /// <summary>
        /// The creator ID and the three creator name fields are independent; any mix of them may be
        /// null.
        /// </summary>
        [DataMember]
        private System.Guid? _CreatorId;

        [DataMember]
        private string _CreatorUserName;

        [DataMember]
        private string _CreatorFirstName;

        [DataMember]
        private string _CreatorLastName;

        [DataMember]
        private int _Views;

        [DataMember]
        private int _UniqueViewers;

        [DataMember]
        private double _MinutesViewed;

        /// <summary>
        /// The field initializer runs only on construction with new, not when
        /// DataContractSerializer creates an instance, so a stream lacking this member leaves it
        /// null.
        /// </summary>
        [DataMember]
        private GetGroupedAnalyticsForFolderByDateBucketAndIdDataExtendedProperties extendedProperties = new GetGroupedAnalyticsForFolderByDateBucketAndIdDataExtendedProperties();

        public GetGroupedAnalyticsForFolderByDateBucketAndIdDataExtendedProperties ExtendedProperties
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

        public byte AreRootFoldersAggregated
        {
            get { return _AreRootFoldersAggregated; }
            set
            {
                _AreRootFoldersAggregated = value;
            }
        }

        public byte AreFoldersAggregated
        {
            get { return _AreFoldersAggregated; }
            set
            {
                _AreFoldersAggregated = value;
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
                // SpecifyKind changes only the Kind flag, not the ticks: an unspecified midnight
                // value becomes midnight UTC, with no shift by the local offset. Local and Utc
                // values and null pass through untouched.
                if (_BucketStart.HasValue && _BucketStart.Value.Kind == DateTimeKind.Unspecified)
                {
                    // Writes the corrected value back to the field, so later reads and
                    // serialization see Kind Utc without repeating the check.
                    _BucketStart = System.DateTime.SpecifyKind(_BucketStart.Value, DateTimeKind.Utc);
                }
                return _BucketStart;
            }

            set
            {
                // Assigns first, then corrects, so the stored value is already marked UTC before
                // any read; a null assignment skips the fix.
                _BucketStart = value;
                if (_BucketStart.HasValue && _BucketStart.Value.Kind == DateTimeKind.Unspecified)
                {
                    _BucketStart = System.DateTime.SpecifyKind(_BucketStart.Value, DateTimeKind.Utc);
                }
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

        public string SessionName
        {
            get { return _SessionName; }
            set
            {
                _SessionName = value;
            }
        }

        public System.Guid? DeliveryPublicId
        {
            get { return _DeliveryPublicId; }
            set
            {
                _DeliveryPublicId = value;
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

        public System.Guid? CreatorId
        {
            get { return _CreatorId; }
            set
            {
                _CreatorId = value;
            }
        }

        public string CreatorUserName
        {
            get { return _CreatorUserName; }
            set
            {
                _CreatorUserName = value;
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

        public int UniqueViewers
        {
            get { return _UniqueViewers; }
            set
            {
                _UniqueViewers = value;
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

        [DataContract]
        public class GetGroupedAnalyticsForFolderByDateBucketAndIdDataExtendedProperties
        {
        }
    }
}
