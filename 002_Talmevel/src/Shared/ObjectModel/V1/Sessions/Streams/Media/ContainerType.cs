using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
    /// <summary>
    /// A constant indicating the container format of a media file
    /// </summary>
    [DataContract]
    public enum ContainerType
    {
        /// <summary>
        /// Windows Media container
        /// </summary>
        [EnumMember]
        WMV = 0,

        /// <summary>
        /// Smooth Streaming manifest
        /// </summary>
        [EnumMember]
        ISM = 1,

        /// <summary>
        /// MPEG-4 container
        /// </summary>
        [EnumMember]
        MP4 = 2,

        /// <summary>
        /// MPEG audio file
        /// </summary>
        [EnumMember]
        MP3 = 3,

        /// <summary>
        /// QuickTime container
        /// </summary>
        [EnumMember]
        MOV = 4,

        /// <summary>
        /// AVI container
        /// </summary>
        [EnumMember]
        AVI = 5,

        /// <summary>
        /// Any other container
        /// </summary>
        [EnumMember]
        Other = 6,

        /// <summary>
        /// Raw sample file
        /// </summary>
        [EnumMember]
        RAWSAMPLE = 7,

        /// <summary>
        /// HTTP Live Streaming
        /// </summary>
        [EnumMember]
        HLS = 8,
    }
}
