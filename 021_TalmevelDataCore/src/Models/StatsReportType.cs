/*
 * Statistics report kinds, serialized by data contract under a fixed services namespace. No values
 * are given, so FolderUsage is 0 and StreamCreation 11, and a member inserted mid-list renumbers
 * every member after it.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services")]
    public enum StatsReportType
    {
        [EnumMember]
        FolderUsage,

        [EnumMember]
        SessionUsage,

        [EnumMember]
        UserViewingUsage,
        
        [EnumMember]
        UserCreationUsage,

        [EnumMember]
        LastLoginTime,

        [EnumMember]
        SessionsViewsByUsers,

        [EnumMember]
        SessionsViewsByViewingType,

        [EnumMember]
        SessionsCreatedOrEdited,

        [EnumMember]
        RemoteRecorderUsage,

        [EnumMember]
        SystemViews,

        [EnumMember]
        SystemFolderStorage,

        [EnumMember]
        StreamCreation,
    }
}
