using Talmevel.Data.Public.Models.RemoteRecorderAPI;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// Preview information about a device
    /// </summary>
    [DataContract( Name = "DevicePreviewInfo")]
    public class DevicePreviewInfo
    {
        /// <summary>
        /// The audio format
        /// </summary>
        [DataMember( Name = "AudioFormat")]
        public DeviceThumbnailFormat AudioFormat { get; set; }

        /// <summary>
        /// The audio thumbnail data
        /// </summary>
        [DataMember( Name = "AudioThumbnailData")]
        public byte[] AudioThumbnailData { get; set; }

        /// <summary>
        /// The video format
        /// </summary>
        [DataMember( Name = "VideoFormat" )]
        public DeviceThumbnailFormat VideoFormat { get; set; }

        /// <summary>
        /// The video thumbnail data
        /// </summary>
        [DataMember( Name = "VideoThumbnailData" )]
        public byte[] VideoThumbnailData { get; set; }

        /// <summary>
        /// The device id
        /// </summary>
        [DataMember( Name = "DeviceID" )]
        public string DeviceID { get; set; }

        /// <summary>
        /// The stream id
        /// </summary>
        [DataMember( Name = "StreamID" )]
        public System.Guid StreamID { get; set; }

        /// <summary>
        /// Extended information
        /// </summary>
        [DataMember( Name = "ExtendedInfo")]
        public Dictionary<string, string> ExtendedInfo { get; set; }
    }
}
