/*
 * Links a stream id to an RTMP stream id, together with an optimization provider type, a token
 * string and a creation time. State is serialized through the private [DataMember] fields. Only
 * createDate does more than pass its value through: it relabels an Unspecified Kind as Utc in both
 * getter and setter.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class RTMPBroadcastOptimization
    {
        public RTMPBroadcastOptimizationExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public int StreamID
        {
            get { return _StreamID; }
            set { _StreamID = value; }
        }

        public int RTMPStreamID
        {
            get { return _RTMPStreamID; }
            set { _RTMPStreamID = value; }
        }
        public OptimizationProviders ProviderType
        {
            get { return _ProviderType; }
            set { _ProviderType = value; }
        }
        public string Token
        {
            get { return _Token; }
            set { _Token = value; }
        }
        /// <summary>
        /// Keeps the clock value, so 22:40 Unspecified becomes 22:40 Utc. A Local value stays Local
        /// and is not converted.
        /// </summary>
        public DateTime createDate
        {
            get {
                if (_createDate.Kind == DateTimeKind.Unspecified)
                {
                    _createDate = DateTime.SpecifyKind(_createDate, DateTimeKind.Utc);
                }
                return _createDate; }
            set 
            {
                _createDate = value;
                if (_createDate.Kind == DateTimeKind.Unspecified)
                {
                    _createDate = DateTime.SpecifyKind(_createDate, DateTimeKind.Utc);
                }
            }
        }
        [DataMember]
        private RTMPBroadcastOptimizationExtendedProperties extendedProperties = new RTMPBroadcastOptimizationExtendedProperties();
        [DataMember]
        private int _StreamID;
        [DataMember]
        private int _RTMPStreamID;
        [DataMember]
        private OptimizationProviders _ProviderType;
        [DataMember]
        private string _Token;
        [DataMember]
        private DateTime _createDate;
        
        /// <summary>
        /// Empty, so the extension object holds no data for this type.
        /// </summary>
        [DataContract]
        public class RTMPBroadcastOptimizationExtendedProperties 
        {
        }
    }
}
