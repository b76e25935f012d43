using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    /// <summary>
    /// Recorder types used for recording sessions.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum RecorderType
    {
        /// <summary>
        /// Unspecified recorder type. This indicates unused.
        /// </summary>
        [EnumMember]
        Unspecified = 0,

        /// <summary>
        /// Windows based recorder.
        /// </summary>
        [EnumMember]
        Windows = 1,

        /// <summary>
        /// Remote recorder type.
        /// </summary>
        [EnumMember]
        Remote = 2,

        /// <summary>
        /// Macintosh based recorder.
        /// </summary>
        [EnumMember]
        Mac = 3,

        /// <summary>
        /// iOS
        /// </summary>
        [EnumMember]
        iOS = 4,

        /// <summary>
        /// Android
        /// </summary>
        [EnumMember]
        Android = 5,

        /// <summary>
        /// Epiphan recorder.
        /// </summary>
        [EnumMember]
        Epiphan = 6,

        /// <summary>
        /// Recorder type used by by NTC conversion service for recordings
        /// </summary>
        [EnumMember]
        TegrityConversion = 7,

        /// <summary>
        /// Recorder type used by by MediaSite conversion service for recordings
        /// </summary>
        [EnumMember]
        MediaSiteConversion = 8,

        /// <summary>
        /// Recorder in the past used by by KollectiveImporter conversion service for recordings
        /// </summary>
        [EnumMember]
        Other = 9,

        /// <summary>
        /// Recorder type used by by Echo360 conversion service for recordings
        /// </summary>
        [EnumMember]
        Echo360Conversion = 10,

        /// <summary>
        /// Recorder type used by by Kaltura conversion service for recordings
        /// </summary>
        [EnumMember]
        KalturaConversion = 11,

        /// <summary>
        /// Recorder type used by by UCLS migration service for recordings
        /// </summary>
        [EnumMember]
        UCLSMigration = 12,

        /// <summary>
        /// Recorder type used by by Ensemble conversion service for recordings
        /// </summary>
        [EnumMember]
        EnsembleConversion = 13,

        /// <summary>
        /// Recorder type used by by ShareStream conversion service for recordings
        /// </summary>
        [EnumMember]
        ShareStreamConversion = 14,

        /// <summary>
        /// Matrox recorder type.
        /// </summary>
        [EnumMember]
        Matrox = 15,

        /// <summary>
        /// Recorder type used for sessions with a tenflow direct connection
        /// </summary>
        [EnumMember]
        UnisonUnspecified = 16,

        /// <summary>
        /// Recorder type used by integrations for recordings
        /// </summary>
        [EnumMember]
        WebAPI = 17,

        /// <summary>
        /// Recorder type used by integrations for recordings
        /// </summary>
        [EnumMember]
        Wolfvision = 18,

        /// <summary>
        /// Recorder type used by integrations for recordings
        /// </summary>
        [EnumMember]
        Winnov = 19,

        /// <summary>
        /// Recorder type used by integrations for recordings
        /// </summary>
        [EnumMember]
        Extron = 20,

        /// <summary>
        /// Recorder Type for UCS
        /// </summary>
        [EnumMember]
        UCS = 24,

        /// <summary>
        /// Recorder type for sessions created via Talmevel's UCS with trusted recorder info
        /// </summary>
        [EnumMember]
        UCSWithTrustedRecorderInfo = 25,

        /// <summary>
        /// Members from here on have no doc comment; values 21 to 23 are not used.
        /// </summary>
        [EnumMember]
        Zoom = 26,

        [EnumMember]
        WebRecorder = 27,

        /// <summary>
        /// Mixed is 28; the numbers are fixed, so a new recorder type takes 35 or above.
        /// </summary>
        [EnumMember]
        Mixed = 28,

        [EnumMember]
        TechSmithConversion = 29,

        [EnumMember]
        CSVConversion = 30,

        [EnumMember]
        Webex = 31,

        [EnumMember]
        RTMP = 32,

        [EnumMember]
        Express = 33,

        /// <summary>
        /// Teams is 34, the highest value so far.
        /// </summary>
        [EnumMember]
        Teams = 34,

    }
}
