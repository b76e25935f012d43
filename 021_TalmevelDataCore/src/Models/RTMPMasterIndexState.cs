/*
 * Whether an RTMP master index exists; zero, the default, is NotCreated.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    public enum RTMPMasterIndexState
    {
        [EnumMember]
        NotCreated = 0,
    
        [EnumMember]
        Created = 1,
    }
}
