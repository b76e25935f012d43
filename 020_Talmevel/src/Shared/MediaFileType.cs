using System;
using System.Runtime.Serialization;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// A description of available file media file types supported by Talmevel.
    /// Developers should refer to the EditMediaFileType and ViewerMediaFileType services for the 
    /// proper list of specific file types.
    /// </summary>
    [DataContract]
    [Serializable]
    public enum MediaFileType
    {
        /// <summary>
        /// Unknown or unspecified file type.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".unknown,application/octet-stream")]
        unknown,

        /// <summary>
        /// IIS Smooth Streaming manifest files
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".ism,text/xml")]
        ism,

        /// <summary>
        /// MP3 Audio files.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".mp3,audio/mpeg")]
        mp3,

        /// <summary>
        /// H.264 Main Profile and AAC bitstream in MP4 containers.  This is supported by most viewers.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".mp4,video/mp4")]
        mp4,

        /// <summary>
        /// Quicktime Movies
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".mov,video/quicktime")]
        mov,

        /// <summary>
        /// Windows Media Video
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".wmv,video/x-ms-wmv")]
        wmv,

        /// <summary>
        /// Video for Windows like Microsoft AVI download
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".avi,video/x-msvideo")]
        avi,

        /// <summary>
        /// IIS Smooth Streaming manifest file.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".ism,application/octet-stream")]
        manifest,

        /// <summary>
        /// File which contains viewing history, such as user engagement data
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".hist,text/xml")]
        hist,

        /// <summary>
        /// WAV audio files.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".wav,audio/x-wav")]
        wav,

        /// <summary>
        /// packed RAW format files
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".unknown,application/octet-stream")]
        packedraw,

        /// <summary>
        /// Including playlist manifests, byterange indexes and MPEG-2 TS media file
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".unknown,application/octet-stream")]
        hls,

        /// <summary>
        /// RAW MP4 format file with H264, AAC contents
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".unknown,application/octet-stream")]
        rawsample,

        /// <summary>
        /// audio/mp4 with AAC contents
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".m4a,audio/x-m4a")]
        m4a,

        /// <summary>
        /// video/mp4 with AAC+H264 contents
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".m4v,video/x-m4v")]
        m4v,

        /// <summary>
        /// .webm  video container format. WEBM is the official name for our .webm definition.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".webm,video/webm")]
        webm,

        /// <summary>
        /// .mkv media container format. MKV is the official name for our .mkv definition.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".mkv,video/x-matroska")]
        mkv,

        /// <summary>
        /// No type chosen yet; viewer encodes treat it as HLS.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".unspecified,application/octet-stream")]
        unspecified,

        /// <summary>
        /// Windows Media Audio (the media layer's sanitized audio-only files).
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".wma,audio/x-ms-wma")]
        wma,

        /// <summary>
        /// Flash video (the media layer's sanitized video-only files).
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".flv,video/x-flv")]
        flv,

        /// <summary>
        /// Ogg media.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".ogg,video/ogg")]
        ogg,

        /// <summary>
        /// Smooth Streaming audio and video track files.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".isma,audio/mp4")]
        isma,

        [EnumMember]
        [EnumDescription(Description = ".ismv,video/mp4")]
        ismv,

        /// <summary>
        /// The recording formats a recorder's media settings name (RecordingMediaSettings.MediaFileType): MP4 and its
        /// H.264 variant, WebM (an archived edit stream's first default), and Other when the recorder's settings name none.
        /// They come after the file formats, so parsing a file extension still gives the lower-case member.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".mp4,video/mp4")]
        MP4,

        [EnumMember]
        [EnumDescription(Description = ".mp4,video/mp4")]
        MP4H264,

        [EnumMember]
        [EnumDescription(Description = ".webm,video/webm")]
        WebM,

        [EnumMember]
        [EnumDescription(Description = ".unknown,application/octet-stream")]
        Other,

        /// <summary>
        /// MPEG transport stream, Blu-ray transport stream and AVCHD files (output containers of the composition engine).
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = ".ts,video/mp2t")]
        Ts,

        [EnumMember]
        [EnumDescription(Description = ".m2ts,video/mp2t")]
        M2ts,

        [EnumMember]
        [EnumDescription(Description = ".mts,video/mp2t")]
        Avchd,
    }
}
