using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    /// <summary>
    /// Targeted Output for a particular encode
    /// </summary>
    [DataContract]
    [Serializable]
    public enum MediaTargetType
    {
        /// <summary>
        /// Undefined - default if not set
        /// </summary>
        [EnumMember, Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "undefined")]
        undefined = 0,

        /// <summary>
        /// target tablet 
        /// </summary>
        [EnumMember, Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "tablet")]
        tablet,

        /// <summary>
        /// target transcoding /  to be handled by external transcription services
        /// </summary>
        [EnumMember, Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "transcription")]
        transcription,

        /// <summary>
        /// target video podcast
        /// </summary>
        [EnumMember, Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "videoPodcast")]
        videoPodcast,

        /// <summary>
        /// target  web viewer
        /// </summary>
        [EnumMember, Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "viewer")]
        viewer,

        /// <summary>
        /// target audio podcast
        /// </summary>
        [EnumMember, Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "audioPodcast")]
        audioPodcast
    }
}
