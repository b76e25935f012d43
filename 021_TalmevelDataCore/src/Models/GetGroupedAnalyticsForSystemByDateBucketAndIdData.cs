/*
 * Holds one row of system-wide analytics grouped by date bucket: the grouping flags, the bucket
 * start time, root folder and folder identity, and the views, unique viewers and minutes viewed
 * totals. It matches the folder analytics row minus the session, delivery and creator fields, and
 * applies the same UTC marking to BucketStart. All data sits in private serialized fields behind
 * plain properties.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetGroupedAnalyticsForSystemByDateBucketAndIdData
    {
        /// <summary>
        /// Stored as a byte, not a bool, so any value from 0 to 255 round-trips unchanged; the two
        /// flags below follow the same form.
        /// </summary>
        [DataMember]
        private byte _AreBucketsAggregated;

        [DataMember]
        private byte _AreRootFoldersAggregated;

        [DataMember]
        private byte _AreFoldersAggregated;

        /// <summary>
        /// Nullable, so a row can carry no anonymity value, which differs from false.
        /// </summary>
        [DataMember]
        private bool? _IsViewerAnonymous;

        /// <summary>
        /// Serialized through this field directly, which skips the setter; that is why the getter
        /// also turns an unspecified kind into UTC.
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
        private int _Views;

        [DataMember]
        private int _UniqueViewers;

        [DataMember]
        private double _MinutesViewed;

        /// <summary>
        /// Created by the initializer only on new; a deserialized instance keeps whatever the
        /// stream held here, null if the member is missing.
        /// </summary>
        [DataMember]
        private GetGroupedAnalyticsForSystemByDateBucketAndIdDataExtendedProperties extendedProperties = new GetGroupedAnalyticsForSystemByDateBucketAndIdDataExtendedProperties();

        public GetGroupedAnalyticsForSystemByDateBucketAndIdDataExtendedProperties ExtendedProperties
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
                // Only the Kind flag changes: an unspecified noon value reads back as noon UTC,
                // the same ticks with no offset applied. Values already Local or Utc, and null,
                // are returned as they are.
                if (_BucketStart.HasValue && _BucketStart.Value.Kind == DateTimeKind.Unspecified)
                {
                    _BucketStart = System.DateTime.SpecifyKind(_BucketStart.Value, DateTimeKind.Utc);
                }
                return _BucketStart;
            }

            set
            {
                // Assign then correct, so a stored value never stays unspecified; null skips the
                // fix and is stored as null.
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
        public class GetGroupedAnalyticsForSystemByDateBucketAndIdDataExtendedProperties
        {
        }
    }
}
