using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
    /// <summary>
    /// Values are explicit and cross service boundaries as data contract members, so existing
    /// numbers must never be reused or renumbered; new containers take the next free value after
    /// 10.
    /// </summary>
    [DataContract]
    public enum ContainerType
    {
        /// <summary>
        /// Microsoft Windows Media Audio, Microsoft Windows Media Video, or Microsoft Speech Player file.
        /// </summary>
        [EnumMember]
        WMV          = 0,

        /// <summary>
        /// Microsoft Smooth Streaming.
        /// </summary>
        [EnumMember]
        ISM          = 1,

        /// <summary>
        /// MP4 audio or video stream.
        /// </summary>
        [EnumMember]
        MP4          = 2,

        /// <summary>
        /// MPEG audio layer 3.
        /// </summary>
        [EnumMember]
        MP3          = 3,

        /// <summary>
        /// MOV file.
        /// </summary>
        [EnumMember]
        MOV          = 4,

        /// <summary>
        /// AVI file.
        /// </summary>
        [EnumMember]
        AVI          = 5,

        /// <summary>
        /// Unknown file type.
        /// </summary>
        [EnumMember]
        Other        = 6,

        /// <summary>
        /// For when the type is unknown, i.e. sometimes it's useful to tell the indexer we just want an indexed file that it didn't think was wmv for some reason.
        /// </summary>
        [EnumMember]
        RAWSAMPLE    = 7,

        /// <summary>
        /// HTTP Live Streaming container
        /// </summary>
        [EnumMember]
        HLS          = 8,

        /// <summary>
        /// WebM container     
        /// </summary>
        [EnumMember]
        WEBM         = 9,

        /// <summary>
        /// MKV container
        /// </summary>
        [EnumMember]
        MKV          = 10,

        /// <summary>
        /// The audio and video track files of Smooth Streaming (.isma, .ismv).
        /// </summary>
        [EnumMember]
        IsmAudio     = 11,

        [EnumMember]
        IsmVideo     = 12,

        /// <summary>
        /// HLS made by the product itself.
        /// </summary>
        [EnumMember]
        HLSInternal  = 13,

        [EnumMember]
        gif          = 14,

        /// <summary>
        /// An M4V file, and a log file found beside a stream's media (the media packager leaves it out).
        /// </summary>
        [EnumMember]
        M4v          = 15,

        [EnumMember]
        LogFile      = 16,

        /// No container type (none could be found).
        None         = -1,
    }

    [DataContract]
    public enum DetectionResult
    {
        /// <summary>
        /// Zero is the default for an unset field, so a result that was never filled in reads as
        /// Unknown rather than Valid or Invalid.
        /// </summary>
        [EnumMember]
        Unknown = 0,

        [EnumMember]
        Valid = 1,

        [EnumMember]
        Invalid = 2,

        // The names the media layer uses for the same results.
        None = Unknown,
        Success = Valid,
        Successful = Valid,
        Completed = Valid,
        Failure = Invalid,
        Damaged = Invalid,

        /// <summary>
        /// Detection did not finish in time.
        /// </summary>
        [EnumMember]
        TimedOut = 3,
    }

    [DataContract]
    public enum MediaType
    {
        /// <summary>
        /// Audio is zero, so an unset media type deserializes as Audio; add new kinds at the end to
        /// keep stored values stable.
        /// </summary>
        [EnumMember]
        Audio = 0,

        [EnumMember]
        Video = 1,

        [EnumMember]
        Captions = 2,
    }

    /// <summary>
    /// An enum to contain possible frame types. B = Bi-directional, P = Predictive, I = Key Frame, 
    /// S = Scalable, SI = StreamSwitching I / Switch I, SP = StreamSwitching P / Switch P, BI = Blended I.
    /// </summary>
    public enum VideoFrameType
    {
        /// <summary>
        /// No data contract attributes here, so this enum is not part of the serialized contract;
        /// members take implicit values from 0 in declaration order, so reordering changes them.
        /// </summary>
        B,
        P,
        I,
        S,
        SI,
        SP,
        BI
    }
}
