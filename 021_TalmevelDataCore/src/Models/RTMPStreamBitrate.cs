/*
 * Holds one bitrate variant of an RTMP stream: a public id, optional size and bitrate values, a
 * segment count, an optional sequence number and optional audio and video flags. The serializer
 * reads and writes the private [DataMember] fields. Each public property passes its field through
 * without checks, so no value is range-limited here.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class RTMPStreamBitrate
    {
        /// <summary>
        /// This is the maximum number of allowed different bitrates for an RTMP stream
        /// </summary>
        public static readonly int MaximumNumberOfBitratesPerStream = 5;
        
        public RTMPStreamBitrateExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public Guid PublicId
        {
            get { return _PublicId; }
            set { _PublicId = value; }
        }

        public int? Bitrate
        {
            get { return _bitrate; }
            set { _bitrate = value; }
        }

        public int? Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public int? Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Not nullable, so an unset count is 0, unlike the nullable bitrate, width and height,
        /// where null marks no value.
        /// </summary>
        public int SegmentCount
        {
            get { return _segmentCount; }
            set { _segmentCount = value; }
        }

        public int? BitrateSequence
        {
            get { return _bitrateSequence; }
            set { _bitrateSequence = value; }
        }

        public bool? HasAudio
        {
            get { return _hasAudio; }
            set { _hasAudio = value; }
        }
        public bool? HasVideo
        {
            get { return _hasVideo; }
            set { _hasVideo = value; }
        }
        [DataMember]
        private RTMPStreamBitrateExtendedProperties extendedProperties = new RTMPStreamBitrateExtendedProperties();
        [DataMember]
        private Guid _PublicId;
        [DataMember]
        private int? _bitrate;
        [DataMember]
        private int? _width;
        [DataMember]
        private int? _height;
        [DataMember]
        private int _segmentCount;
        [DataMember]
        private string _SegmentTimes;
        [DataMember]
        private int? _bitrateSequence;
        [DataMember]
        private bool? _hasAudio;
        [DataMember]
        private bool? _hasVideo;
        
        /// <summary>
        /// StreamKey has no [DataMember], so it is not serialized and holds a value only in memory.
        /// </summary>
        [DataContract]
        public class RTMPStreamBitrateExtendedProperties
        {
            public string StreamKey { get; set; }
        }
    }
}
