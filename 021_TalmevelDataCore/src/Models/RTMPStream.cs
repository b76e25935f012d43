/*
 * Describes one RTMP ingest stream with its key, state, check-in and stale timestamps, index
 * state, linked ids, type and flags. It also has a helper that builds the broadcast URL from a
 * relay host name. Serialized state lives in the private [DataMember] fields and the nested type's
 * [DataMember] properties. The two nullable timestamps relabel a present Unspecified value as Utc
 * on get and set, and null stays null.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class RTMPStream
    {
        /// <summary>
        /// This is the maximum number of RTMP streams allowed for a session
        /// </summary>
        public static int RTMPMaximumStreamCountPerSession = 10;

        public RTMPStreamExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public string StreamKey
        {
            get { return _streamKey; }
            set { _streamKey = value; }
        }

        public RTMPStreamState State
        {
            get { return _state; }
            set { _state = value; }
        }
        public DateTime? LastCheckIn
        {
            get {
                if (_lastCheckIn.HasValue && _lastCheckIn.Value.Kind == DateTimeKind.Unspecified)
                {
                    _lastCheckIn = DateTime.SpecifyKind(_lastCheckIn.Value, DateTimeKind.Utc);
                }
                return _lastCheckIn; }
            set 
            {
                _lastCheckIn = value;
                if (_lastCheckIn.HasValue && _lastCheckIn.Value.Kind == DateTimeKind.Unspecified)
                {
                    _lastCheckIn = DateTime.SpecifyKind(_lastCheckIn.Value, DateTimeKind.Utc);
                }
            }
        }
        public RTMPMasterIndexState MasterIndexState
        {
            get { return _masterIndexState; }
            set { _masterIndexState = value; }
        }
        public Guid? StreamPublicId
        {
            get { return _streamPublicId; }
            set { _streamPublicId = value; }
        }
        /// <summary>
        /// These are auto-properties without [DataMember], so inside this [DataContract] type
        /// AssociatedStreamId and ContentStoreId are not serialized and are lost on a round trip.
        /// </summary>
        public Guid? AssociatedStreamId { get; set; }
        public int? ContentStoreId { get; set; }
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
        public StreamType StreamType
        {
            get { return _streamType; }
            set { _streamType = value; }
        }
        /// <summary>
        /// Three-state: null is distinct from an explicit false.
        /// </summary>
        public bool? DisableVODConversion
        {
            get { return _disableVODConversion; }
            set { _disableVODConversion = value; }
        }
        /// <summary>
        /// HasValue is checked first because reading .Value on null throws. For example, 06:00
        /// Unspecified is stored and returned as 06:00 Utc.
        /// </summary>
        public DateTime? MarkedStaleAt
        {
            get {
                if (_MarkedStaleAt.HasValue && _MarkedStaleAt.Value.Kind == DateTimeKind.Unspecified)
                {
                    _MarkedStaleAt = DateTime.SpecifyKind(_MarkedStaleAt.Value, DateTimeKind.Utc);
                }
                return _MarkedStaleAt; }
            set 
            {
                _MarkedStaleAt = value;
                if (_MarkedStaleAt.HasValue && _MarkedStaleAt.Value.Kind == DateTimeKind.Unspecified)
                {
                    _MarkedStaleAt = DateTime.SpecifyKind(_MarkedStaleAt.Value, DateTimeKind.Utc);
                }
            }
        }
        public string GetFullBroadcastURL(string rtmpRelayFQDN, bool useSSL)
        {
            return string.Format("{0}://{1}/{2}", useSSL ? "rtmps" : "rtmp",
                rtmpRelayFQDN + (useSSL ? ":443" : ""),
                Shared.Constants.RTMPIngestBaseURL);
        }
        [DataMember]
        private RTMPStreamExtendedProperties extendedProperties = new RTMPStreamExtendedProperties();
        [DataMember]
        private string _streamKey;
        [DataMember]
        private RTMPStreamState _state;
        [DataMember]
        private DateTime? _lastCheckIn;
        [DataMember]
        private RTMPMasterIndexState _masterIndexState;
        [DataMember]
        private Guid? _streamPublicId;
        [DataMember]
        private string _priorStreams;
        [DataMember]
        private bool _enabled;
        [DataMember]
        private StreamType _streamType;
        [DataMember]
        private bool? _disableVODConversion;
        [DataMember]
        private DateTime? _MarkedStaleAt;
        
        /// <summary>
        /// DeliveryId and PriorStreams are both [DataMember], so they travel with the object when
        /// it is serialized.
        /// </summary>
        [DataContract]
        public class RTMPStreamExtendedProperties
        {
            [DataMember]
            public Guid DeliveryId { get; set; }
            [DataMember]
            public string PriorStreams { get; set; }
        }
    }
}
