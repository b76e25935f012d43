/*
 * Holds one grouped analytics row: two byte-valued aggregation markers, an optional bucket start
 * time, optional delivery, folder and root-folder Guids with their names, and view, unique-viewer
 * and minutes-viewed totals. All values travel through private [DataMember] fields, and the
 * properties copy them unchanged, except BucketStart. BucketStart tolerates null and, when a value
 * is present with an Unspecified kind, relabels it as UTC on both set and get, since
 * deserialization fills the field without running the setter.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Runtime.Serialization;

using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class GetCreatorGroupedAnalyticsForFolderWithPermissionsCheckData
    {
        [DataContract]
        public class GetCreatorGroupedAnalyticsForFolderWithPermissionsCheckDataExtendedProperties
        {
        }
        
        [DataMember]
        GetCreatorGroupedAnalyticsForFolderWithPermissionsCheckDataExtendedProperties extendedProperties = new GetCreatorGroupedAnalyticsForFolderWithPermissionsCheckDataExtendedProperties();
        public GetCreatorGroupedAnalyticsForFolderWithPermissionsCheckData.GetCreatorGroupedAnalyticsForFolderWithPermissionsCheckDataExtendedProperties ExtendedProperties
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
        //field declarations
        [DataMember]
        private byte _AreBucketsAggregated;
        /// <summary>
        /// These markers are bytes, not bools, so the type accepts any value from 0 to 255 and
        /// attaches no meaning to particular values.
        /// </summary>
        [DataMember]
        private byte _AreRootFoldersAggregated;
        /// <summary>
        /// Several members are nullable, so a row may lack a bucket time or any of the IDs; the
        /// name strings are separate fields and are not cleared or checked when an ID is null.
        /// </summary>
        [DataMember]
        private DateTime ? _BucketStart;
        [DataMember]
        private Guid ? _DeliveryId;
        /// <summary>
        /// Stored as given, with no format enforced here.
        /// </summary>
        [DataMember]
        private string _SortableDeliveryIdentifier;
        [DataMember]
        private string _SessionName;
        [DataMember]
        private Guid ? _FolderId;
        [DataMember]
        private string _FolderName;
        [DataMember]
        private Guid ? _RootFolderId;
        [DataMember]
        private string _RootFolderName;
        /// <summary>
        /// Views and UniqueViewers are separate ints; nothing here keeps unique viewers at or below
        /// views, and each holds only what fits in an int.
        /// </summary>
        [DataMember]
        private int _Views;
        [DataMember]
        private int _UniqueViewers;
        /// <summary>
        /// Minutes viewed is a double with no range check, so any value, including a negative one,
        /// is stored as given.
        /// </summary>
        [DataMember]
        private double _MinutesViewed;
        
        //property getters and setters
        public byte AreBucketsAggregated
        {
            get
            {
               return _AreBucketsAggregated;
            }
            set
            {
                _AreBucketsAggregated = value;
            }
        }
        
        public byte AreRootFoldersAggregated
        {
            get
            {
               return _AreRootFoldersAggregated;
            }
            set
            {
                _AreRootFoldersAggregated = value;
            }
        }
        
        public DateTime ? BucketStart
        {
            get
            {
                // Null is returned untouched; only a present value is inspected, because reading
                // .Value on a null Nullable<DateTime> throws InvalidOperationException.
                if (_BucketStart.HasValue)
                {
                    // DateTime values returned by SqlDataReads, which are from the DB, must be specially annotated as UTC.
                    if (_BucketStart.Value.Kind == DateTimeKind.Unspecified)
                    {
                        // The nullable is rebuilt from SpecifyKind's result, so the field becomes
                        // a Utc-kind value with the same ticks, and later reads skip this branch.
                        _BucketStart = DateTime.SpecifyKind(_BucketStart.Value, System.DateTimeKind.Utc);        
                    }
                }
                    
                return _BucketStart;
            }
            set
            {
                // Assigning null clears the field and skips the relabeling; a Local or Utc value
                // is stored as passed.
                _BucketStart = value;
                if (_BucketStart.HasValue)
                {
                    // DateTime values returned by SqlDataReads, which are from the DB, must be specially annotated as UTC.
                    if (_BucketStart.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _BucketStart = DateTime.SpecifyKind(_BucketStart.Value, System.DateTimeKind.Utc);        
                    }
                }
            }
        }
        
        public Guid ? DeliveryId
        {
            get
            {
               return _DeliveryId;
            }
            set
            {
                _DeliveryId = value;
            }
        }
        
        public string SortableDeliveryIdentifier
        {
            get
            {
               return _SortableDeliveryIdentifier;
            }
            set
            {
                _SortableDeliveryIdentifier = value;
            }
        }
        
        public string SessionName
        {
            get
            {
               return _SessionName;
            }
            set
            {
                _SessionName = value;
            }
        }
        
        public Guid ? FolderId
        {
            get
            {
               return _FolderId;
            }
            set
            {
                _FolderId = value;
            }
        }
        
        public string FolderName
        {
            get
            {
               return _FolderName;
            }
            set
            {
                _FolderName = value;
            }
        }
        
        public Guid ? RootFolderId
        {
            get
            {
               return _RootFolderId;
            }
            set
            {
                _RootFolderId = value;
            }
        }
        
        public string RootFolderName
        {
            get
            {
               return _RootFolderName;
            }
            set
            {
                _RootFolderName = value;
            }
        }
        
        public int Views
        {
            get
            {
               return _Views;
            }
            set
            {
                _Views = value;
            }
        }
        
        public int UniqueViewers
        {
            get
            {
               return _UniqueViewers;
            }
            set
            {
                _UniqueViewers = value;
            }
        }
        
        public double MinutesViewed
        {
            get
            {
               return _MinutesViewed;
            }
            set
            {
                _MinutesViewed = value;
            }
        }
        
    }
}
