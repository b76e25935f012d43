using System;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// An enum corresponding to file formats
    /// </summary>
    [DataContract]
    [Serializable]
    public enum MediaFileType
    {
        #region Values

        /// <summary>
        /// unknown file format (default)
        /// </summary>
        [EnumMember, EnumDescription(Description = ".unknown,application/octet-stream")]
        unknown = 0,

        /// <summary>
        /// manifest file in IIS Smooth Streaming (ISM) format
        /// </summary>
        [EnumMember, EnumDescription(Description = ".ism,text/xml")]
        ism,

        /// <summary>
        /// file in mpeg audio format
        /// </summary>
        [EnumMember, EnumDescription(Description = ".mp3,audio/mpeg")]
        mp3,

        /// <summary>
        /// file in mp4 format
        /// </summary>
        [EnumMember, EnumDescription(Description = ".mp4,video/mp4")]
        mp4,

        /// <summary>
        /// file  in qt format
        /// </summary>
        [EnumMember, EnumDescription(Description = ".mov,video/quicktime")]
        mov,

        /// <summary>
        ///  file in wmv format
        /// </summary>
        [EnumMember, EnumDescription(Description = ".wmv,video/x-ms-wmv")]
        wmv,

        /// <summary>
        /// file in avi format
        /// </summary>
        [EnumMember, EnumDescription(Description = ".avi,video/x-msvideo")]
        avi,

        /// <summary>
        /// manifest file in silverlight format
        /// </summary>
        [EnumMember, EnumDescription(Description = ".ism,application/octet-stream")]
        manifest,

        /// <summary>
        /// Hist file
        /// </summary>
        [EnumMember, EnumDescription(Description = ".hist,text/xml=")]
        hist,

        /// <summary>
        /// file in .wav format
        /// </summary>
        [EnumMember, EnumDescription(Description = ".wav,audio/x-wav")]
        wav,

        /// <summary>
        /// packaged .avi, .hist, .vprofile uploaded from a recorder
        /// </summary>
        [EnumMember, EnumDescription(Description = ".unknown,application/octet-stream")]
        packedraw,
        /// <summary>
        /// HTTP Live Streaming file
        /// </summary>
        [EnumMember, EnumDescription(Description = ".unknown,application/octet-stream")]
        hls,
        /// <summary>
        /// Raw sample underlying file, useful for seeking in a file from underlying binary data
        /// </summary>
        [EnumMember, EnumDescription(Description = ".unknown,application/octet-stream")]
        rawsample,
        /// <summary>
        /// file in m4a format
        /// </summary>
        [EnumMember, EnumDescription(Description = ".m4a,audio/x-m4a")]
        m4a,
        /// <summary>
        /// file in m4v format
        /// </summary>
        [EnumMember, EnumDescription(Description = ".m4v,video/x-m4v")]
        m4v
        #endregion
    };
}
