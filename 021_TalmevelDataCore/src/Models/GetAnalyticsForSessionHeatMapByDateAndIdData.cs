/*
 * Holds one timed viewing record: a timestamp, a start position, minutes delivered and the
 * viewer's user ID, name and email, serialized through private [DataMember] fields. TimeStamp is
 * the only property with logic; it marks any Unspecified-kind value as UTC both when set and when
 * read. The read path covers objects filled by deserialization, which sets the field without going
 * through the setter. All other properties pass values through unchanged.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Runtime.Serialization;

using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class GetAnalyticsForSessionHeatMapByDateAndIdData
    {
        [DataContract]
        public class GetAnalyticsForSessionHeatMapByDateAndIdDataExtendedProperties
        {
        }
        
        [DataMember]
        GetAnalyticsForSessionHeatMapByDateAndIdDataExtendedProperties extendedProperties = new GetAnalyticsForSessionHeatMapByDateAndIdDataExtendedProperties();
        public GetAnalyticsForSessionHeatMapByDateAndIdData.GetAnalyticsForSessionHeatMapByDateAndIdDataExtendedProperties ExtendedProperties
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
        private DateTime _TimeStamp;
        /// <summary>
        /// StartPosition and MinutesDelivered are independent doubles with no range check; nothing
        /// here requires either to be non-negative.
        /// </summary>
        [DataMember]
        private double _StartPosition;
        [DataMember]
        private double _MinutesDelivered;
        [DataMember]
        private Guid _UserId;
        [DataMember]
        private string _UserName;
        [DataMember]
        private string _FirstName;
        [DataMember]
        private string _LastName;
        /// <summary>
        /// The user fields are plain strings and may be null, as on a fresh instance or when the
        /// data omits them.
        /// </summary>
        [DataMember]
        private string _Email;
        
        //property getters and setters
        public DateTime TimeStamp
        {
            get
            {
                // DateTime values returned by SqlDataReads, which are from the DB, must be specially annotated as UTC.
                if (_TimeStamp.Kind == DateTimeKind.Unspecified)
                {
                    // The value is relabeled in place without shifting the clock time, so the
                    // stored ticks stay the same; after the first read the field already carries
                    // Utc and this branch is skipped.
                    _TimeStamp = DateTime.SpecifyKind(_TimeStamp, System.DateTimeKind.Utc);        
                }
                    
                return _TimeStamp;
            }
            set
            {
                // The value is stored first and then relabeled, so the check runs on the new
                // value: a caller passing Unspecified reads back the same clock time marked Utc,
                // while a Local value stays Local.
                _TimeStamp = value;
                // DateTime values returned by SqlDataReads, which are from the DB, must be specially annotated as UTC.
                if (_TimeStamp.Kind == DateTimeKind.Unspecified)
                {
                    _TimeStamp = DateTime.SpecifyKind(_TimeStamp, System.DateTimeKind.Utc);        
                }
            }
        }
        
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
        
        public double MinutesDelivered
        {
            get
            {
               return _MinutesDelivered;
            }
            set
            {
                _MinutesDelivered = value;
            }
        }
        
        public Guid UserId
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
        
        public string FirstName
        {
            get
            {
               return _FirstName;
            }
            set
            {
                _FirstName = value;
            }
        }
        
        public string LastName
        {
            get
            {
               return _LastName;
            }
            set
            {
                _LastName = value;
            }
        }
        
        public string Email
        {
            get
            {
               return _Email;
            }
            set
            {
                _Email = value;
            }
        }
        
    }
}
