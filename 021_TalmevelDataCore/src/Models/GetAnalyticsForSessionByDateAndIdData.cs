/*
 * Holds one analytics row: an invocation Guid, a timestamp, user identity fields, an invite email
 * and minutes viewed, serialized through private [DataMember] fields. Only TimeStamp does any
 * work: both its getter and its setter relabel a timestamp whose Kind is Unspecified as UTC, so
 * values coming from the database or from callers come out marked UTC. The getter repeats the
 * check because deserialization writes the field directly without calling the setter.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Runtime.Serialization;

using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class GetAnalyticsForSessionByDateAndIdData
    {
        [DataContract]
        public class GetAnalyticsForSessionByDateAndIdDataExtendedProperties
        {
        }
        
        [DataMember]
        GetAnalyticsForSessionByDateAndIdDataExtendedProperties extendedProperties = new GetAnalyticsForSessionByDateAndIdDataExtendedProperties();
        public GetAnalyticsForSessionByDateAndIdData.GetAnalyticsForSessionByDateAndIdDataExtendedProperties ExtendedProperties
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
        private Guid _InvocationId;
        [DataMember]
        private DateTime _TimeStamp;
        [DataMember]
        private Guid _UserId;
        [DataMember]
        private string _UserName;
        [DataMember]
        private string _UserFirstName;
        [DataMember]
        private string _UserLastName;
        [DataMember]
        private string _InviteEmail;
        /// <summary>
        /// A double with no range check, so negative, NaN or infinite values are stored as given.
        /// </summary>
        [DataMember]
        private double _MinutesViewed;
        
        //property getters and setters
        public Guid InvocationId
        {
            get
            {
               return _InvocationId;
            }
            set
            {
                _InvocationId = value;
            }
        }
        
        public DateTime TimeStamp
        {
            get
            {
                // DateTime values returned by SqlDataReads, which are from the DB, must be specially annotated as UTC.
                if (_TimeStamp.Kind == DateTimeKind.Unspecified)
                {
                    // SpecifyKind only changes the Kind flag and leaves the ticks alone, so a
                    // value read as 10:30 Unspecified becomes 10:30 Utc rather than a shifted
                    // time; the getter also writes the result back, so reading the property
                    // changes the stored field.
                    _TimeStamp = DateTime.SpecifyKind(_TimeStamp, System.DateTimeKind.Utc);        
                }
                    
                // An instance whose timestamp was never set holds DateTime.MinValue, which has
                // Kind Unspecified, so it is returned as MinValue marked UTC.
                return _TimeStamp;
            }
            set
            {
                // Values whose Kind is Local or Utc are stored as given; only Unspecified is
                // relabeled, and a Local value is not converted to UTC.
                _TimeStamp = value;
                // DateTime values returned by SqlDataReads, which are from the DB, must be specially annotated as UTC.
                if (_TimeStamp.Kind == DateTimeKind.Unspecified)
                {
                    _TimeStamp = DateTime.SpecifyKind(_TimeStamp, System.DateTimeKind.Utc);        
                }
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
