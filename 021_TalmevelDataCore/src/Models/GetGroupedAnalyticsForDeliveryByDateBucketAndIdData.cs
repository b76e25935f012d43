/*
 * Holds one grouped analytics row for a delivery: a byte aggregation marker, an optional bucket
 * start, an optional user Guid with name and invite-email strings, view, unique-viewer and
 * minutes-viewed totals, and three optional completion values of different widths. Private
 * [DataMember] fields carry the data, and the properties copy straight through, except
 * BucketStart, which marks a present Unspecified-kind time as UTC on set and on get. The getter
 * check matters because deserialization writes the field directly, skipping the setter.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Runtime.Serialization;

using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class GetGroupedAnalyticsForDeliveryByDateBucketAndIdData
    {
        [DataContract]
        public class GetGroupedAnalyticsForDeliveryByDateBucketAndIdDataExtendedProperties
        {
        }
        
        [DataMember]
        GetGroupedAnalyticsForDeliveryByDateBucketAndIdDataExtendedProperties extendedProperties = new GetGroupedAnalyticsForDeliveryByDateBucketAndIdDataExtendedProperties();
        public GetGroupedAnalyticsForDeliveryByDateBucketAndIdData.GetGroupedAnalyticsForDeliveryByDateBucketAndIdDataExtendedProperties ExtendedProperties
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
        [DataMember]
        private DateTime ? _BucketStart;
        /// <summary>
        /// A null user ID leaves the name and email fields independent; nothing here clears them or
        /// requires them to be null as well.
        /// </summary>
        [DataMember]
        private Guid ? _UserId;
        [DataMember]
        private string _UserName;
        [DataMember]
        private string _UserFirstName;
        [DataMember]
        private string _UserLastName;
        [DataMember]
        private string _InviteEmail;
        [DataMember]
        private int _Views;
        /// <summary>
        /// Views and UniqueViewers are independent ints; nothing here keeps one at or below the
        /// other.
        /// </summary>
        [DataMember]
        private int _UniqueViewers;
        /// <summary>
        /// A double with no range check, stored as given.
        /// </summary>
        [DataMember]
        private double _MinutesViewed;
        /// <summary>
        /// The three completion members have different numeric types: long? spans the full signed
        /// 64-bit range, int? the signed 32-bit range, and byte? only 0 to 255, so a value for
        /// CompletionLowest must fit a byte or be null; each may be null independently.
        /// </summary>
        [DataMember]
        private long ? _CompletionHighest;
        [DataMember]
        private int ? _CompletionMiddle;
        [DataMember]
        private byte ? _CompletionLowest;
        
        //property getters and setters
        public byte AreBucketsAggregated
        {
            get
            {
               // Held as a byte, so any value from 0 to 255 is accepted; no particular values are
               // enforced.
               return _AreBucketsAggregated;
            }
            set
            {
                _AreBucketsAggregated = value;
            }
        }
        
        public DateTime ? BucketStart
        {
            get
            {
                // A null bucket start is returned as null; only a present value is inspected for
                // its Kind.
                if (_BucketStart.HasValue)
                {
                    // DateTime values returned by SqlDataReads, which are from the DB, must be specially annotated as UTC.
                    if (_BucketStart.Value.Kind == DateTimeKind.Unspecified)
                    {
                        // Only the Kind flag changes and the ticks are kept, so the same clock
                        // time reads back marked Utc; the field is updated, so this runs once per
                        // stored value.
                        _BucketStart = DateTime.SpecifyKind(_BucketStart.Value, System.DateTimeKind.Utc);        
                    }
                }
                    
                return _BucketStart;
            }
            set
            {
                // The value is stored before the check so the relabel applies to the incoming
                // value; Local values are not converted and stay Local.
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
        
        public Guid ? UserId
        {
            get
            {
               return _UserId;
            }
            set
            {
                _UserId = value;
            }
        }
        
        public string UserName
        {
            get
            {
               return _UserName;
            }
            set
            {
                _UserName = value;
            }
        }
        
        public string UserFirstName
        {
            get
            {
               return _UserFirstName;
            }
            set
            {
                _UserFirstName = value;
            }
        }
        
        public string UserLastName
        {
            get
            {
               return _UserLastName;
            }
            set
            {
                _UserLastName = value;
            }
        }
        
        public string InviteEmail
        {
            get
            {
               return _InviteEmail;
            }
            set
            {
                _InviteEmail = value;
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
        
        public long ? CompletionHighest
        {
            get
            {
               return _CompletionHighest;
            }
            set
            {
                _CompletionHighest = value;
            }
        }
        
        public int ? CompletionMiddle
        {
            get
            {
               return _CompletionMiddle;
            }
            set
            {
                _CompletionMiddle = value;
            }
        }
        
        public byte ? CompletionLowest
        {
            get
            {
               return _CompletionLowest;
            }
            set
            {
                _CompletionLowest = value;
            }
        }
        
    }
}
