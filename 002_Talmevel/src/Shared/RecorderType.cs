using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    /// <summary>
    /// The different types of recorders.
    /// </summary>
    [DataContract]
    [Serializable]
    public enum RecorderType
    {
        /// <summary>
        /// Not specified.
        /// </summary>
        [EnumMember]
        Unspecified = 0,

        /// <summary>
        /// Windows recorder.
        /// </summary>
        [EnumMember]
        Windows = 1,
        
        /// <summary>
        /// Remote recorder - this is an encoding only application.  Capture and remote encodes should be "Unisoon recorder"
        /// </summary>
        [EnumMember]
        Remote = 2,

        /// <summary>
        /// Mac recorder.
        /// </summary>
        [EnumMember]
        Mac = 3,

        /// <summary>
        /// iOS recorder.
        /// </summary>
        [EnumMember]
        iOS = 4,

        /// <summary>
        /// Android recorder.
        /// </summary>
        [EnumMember]
        Android = 5,

        /// <summary>
        /// Epiphan.
        /// </summary>
        [EnumMember]
        Epiphan = 6,

        /// <summary>
        /// Content migration for Tegrity customers.
        /// </summary>
        [EnumMember]
        TegrityConversion = 7,

        /// <summary>
        /// Content migration for MediaSite customers.
        /// </summary>
        [EnumMember]
        MediaSiteConversion = 8,

        /// <summary>
        /// Any other recorder
        /// </summary>
        [EnumMember]
        Other = 9,

        /// <summary>
        /// Content migration for Echo360 customers.
        /// </summary>
        [EnumMember]
        Echo360Conversion = 10,

        /// <summary>
        /// Content migration for Kaltura customers.
        /// </summary>
        [EnumMember]
        KalturaConversion = 11,

        /// <summary>
        /// Content migration for UCLSM customers.
        /// </summary>
        [EnumMember]
        UCLSMigration = 12,

        /// <summary>
        /// Content migration for Ensemble customers.
        /// </summary>
        [EnumMember]
        EnsembleConversion = 13,

        /// <summary>
        /// Content migration for ShareStream customers.
        /// </summary>
        [EnumMember]
        ShareStreamConversion = 14,

        /// <summary>
        /// Matrox recorder.
        /// </summary>
        [EnumMember]
        Matrox = 15,

        /// <summary>
        /// Unison recorder, type not specified at start.
        /// </summary>
        [EnumMember]
        UnisonUnspecified = 16,

        /// <summary>
        /// Recorded with new WebAPI
        /// </summary>
        [EnumMember]
        WebAPI = 17,

        /// <summary>
        /// Wolfvision
        /// </summary>
        [EnumMember]
        Wolfvision = 18,

        /// <summary>
        /// Winnov
        /// </summary>
        [EnumMember]
        Winnov = 19,

        /// <summary>
        /// Extron
        /// </summary>
        [EnumMember]
        Extron = 20,

        /// <summary>
        /// UCS recorder.
        /// </summary>
        [EnumMember]
        UCS = 24,

        /// <summary>
        /// Recorded with UCS an identified recorder (e.g. for MediaSite Migration, Media Edit Change Track material)
        /// </summary>
        [EnumMember]
        UCSWithTrustedRecorderInfo = 25,

        /// <summary>
        /// Zoom recorder
        /// </summary>
        [EnumMember]
        Zoom = 26,

        /// <summary>
        /// WebRecorder recorder
        /// </summary>
        [EnumMember]
        WebRecorder = 27,
    }
}
