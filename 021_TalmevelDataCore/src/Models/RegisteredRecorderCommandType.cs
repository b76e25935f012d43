/*
 * Commands for a registered recorder, serialized by data contract under a fixed namespace; numbers
 * follow declaration order, so a member inserted mid-list shifts every later value.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract ( Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services" )]
    public enum RegisteredRecorderCommandType
    {
        [EnumMember]
        StartPreview,

        [EnumMember]
        StartRecording,

        [EnumMember]
        StopRecording,

        [EnumMember]
        KeepGoing,

        [EnumMember]
        Query,

        [EnumMember]
        PauseRecording,

        [EnumMember]
        UnPauseRecording,
    }
}
