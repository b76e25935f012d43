/*
 * Playback stop reasons stored in one byte, each member paired with a data-contract member and a
 * description string; values run from 0 to 6.
 */
using Talmevel.Shared.DescriptiveEnum;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Defines the reasons a playback session stops
    /// Access playback reasons using the DescriptiveEnum() extension methods
    /// </summary>
    public enum StreamRequestStopReason : byte
    {
        /// <summary>
        /// Zero, so a default or unset reason reads as Unknown.
        /// </summary>
        [EnumMember()]
        [EnumDescription(Description = "Playback stopped for an unknown reason.")]
        Unknown = 0,

        [EnumMember()]
        [EnumDescription(Description = "Playback stopped for an unexpected reason.")]
        Unexpected = 1,

        [EnumMember()]
        [EnumDescription(Description = "Playback stopped naturally at the end of the video.")]
        End = 2,

        [EnumMember()]
        [EnumDescription(Description = "Playback was paused.")]
        Pause = 3,

        [EnumMember()]
        [EnumDescription(Description = "Playback was requested to jump forward or backward by user.")]
        Seek = 4,

        /// <summary>
        /// Numbered 5, like NewSpeed in StreamRequestStartReason, though the names differ.
        /// </summary>
        [EnumMember()]
        [EnumDescription(Description = "Playback speed was requested to change by user.")]
        SpeedChange = 5,

        /// <summary>
        /// The only value here with no start-side counterpart, since start reasons end at 5.
        /// </summary>
        [EnumMember()]
        [EnumDescription(Description = "Player was closed.")]
        PlayerClose = 6
    }
}
