/*
 * States of a data dependency wait, explicitly numbered, with Active as zero, the default.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    public enum WaitingForDataDependencyStatus
    {
        [EnumMember]
        Active = 0,

        [EnumMember]
        Complete = 1,

        [EnumMember]
        PermanentlyFailed = 2,

        [EnumMember]
        Cancelled = 3,
    }
}
