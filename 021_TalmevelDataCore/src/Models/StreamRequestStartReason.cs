/*
 * Playback start reasons stored in one byte, so values must fit within 0 to 255; each member pairs
 * a data-contract member with a description string.
 */
using Talmevel.Shared.DescriptiveEnum;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Defines the reasons a playback session starts
    /// Access playback reasons using the DescriptiveEnum extension methods
    /// </summary>
    public enum StreamRequestStartReason : byte
    {
        /// <summary>
        /// Zero, so a default or unset reason reads as Unknown rather than Start.
        /// </summary>
        [EnumMember()]
        [EnumDescription(Description = "Playback started for an unknown reason.")]
        Unknown = 0,

        [EnumMember()]
        [EnumDescription(Description = "Playback started for an unexpected reason.")]
        Unexpected = 1,

        /// <summary>
        /// Start is 2, while StreamRequestStopReason uses 2 for End, so the same number means
        /// different things in the two enums.
        /// </summary>
        [EnumMember()]
        [EnumDescription(Description = "Playback started from the beginning without other user interaction.")]
        Start = 2,

        [EnumMember()]
        [EnumDescription(Description = "Playback resumed folllowing some pause.")]
        Resume = 3,

        /// <summary>
        /// Seek is 4 both here and in StreamRequestStopReason.
        /// </summary>
        [EnumMember()]
        [EnumDescription(Description = "Playback jumped forward or backward at user request.")]
        Seek = 4,

        [EnumMember()]
        [EnumDescription(Description = "Playback speed changed from some other value.")]
        NewSpeed = 5
    }
}
