using System;
using System.Runtime.Serialization;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// Types of media targets supported by Talmevel for distribution of media.
    /// </summary>
    [DataContract]
    [Serializable]
    public enum MediaTargetType
    {
        /// <summary>
        /// Default enum type.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "undefined")]
        undefined,

        /// <summary>
        /// Indicates a target type from which the tablet can consume.
        /// </summary>
        /// <remarks>Obsolete</remarks>
        [EnumMember]
        [EnumDescription(Description = "tablet")]
        [Obsolete("Tablet encodes are no longer generated or used")]
        tablet,

        /// <summary>
        /// Indicates a target type that is offered through the transcript service.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "transcription")]
        transcription,

        /// <summary>
        /// Indicates a target type that either is or could be used in a recorder.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "videoPodcast")]
        videoPodcast,

        /// <summary>
        /// Represents a target type for the creation of media that can be consumed through the Talmevel Viewer.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "viewer")]
        viewer,

        /// <summary>
        /// Indicates a target type for audio only podcast
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "audioPodcast")]
        audioPodcast,
    }
}
