/*
 * Holds one timeline slice: an invocation Guid, a start position and seconds listened, each
 * serialized through a private [DataMember] field. The properties pass values through with no
 * checks, so the start and the duration are not validated against each other or kept non-negative.
 */
using System;
using System.Data.Common;
using System.Runtime.Serialization;

using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class GetViewSlicesByDeliveryTimelineData
    {
        [DataContract]
        public class GetViewSlicesByDeliveryTimelineDataExtendedProperties
        {
        }
        
        [DataMember]
        GetViewSlicesByDeliveryTimelineDataExtendedProperties extendedProperties = new GetViewSlicesByDeliveryTimelineDataExtendedProperties();
        public GetViewSlicesByDeliveryTimelineData.GetViewSlicesByDeliveryTimelineDataExtendedProperties ExtendedProperties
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
        /// <summary>
        /// Both values are doubles, so fractional values are kept exactly as passed, and NaN or
        /// infinity are stored as given.
        /// </summary>
        [DataMember]
        private double _StartPosition;
        [DataMember]
        private double _SecondsListened;
        
        //property getters and setters
        public Guid InvocationId
        {
            get
            {
               // Guid.Empty is returned for an instance that never received this member.
               return _InvocationId;
            }
            set
            {
                _InvocationId = value;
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
        
        public double SecondsListened
        {
            get
            {
               return _SecondsListened;
            }
            set
            {
                _SecondsListened = value;
            }
        }
        
    }
}
