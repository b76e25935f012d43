/*
 * Sources a data wait can come from, explicitly numbered with FullCopyJob at zero.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    public enum WaitingForDataSource
    {
        [EnumMember]
        FullCopyJob = 0,

        [EnumMember]
        ArchiveRestoreJob = 1, 

        [EnumMember]
        ColdStorageRestore = 2
    }
}
