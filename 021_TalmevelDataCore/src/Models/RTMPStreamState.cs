/*
 * RTMP stream states, explicitly numbered from NotStarted at zero to Finalized at four.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    public enum RTMPStreamState
    {
        [EnumMember]
        NotStarted = 0,

        [EnumMember]
        InProgress = 1,

        [EnumMember]
        Closed = 2,

        [EnumMember]
        Reaped = 3,

        [EnumMember]
        Finalized = 4,
    }
}
