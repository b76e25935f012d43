using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// The preview encoding used for remote recorders
    /// </summary>
    [DataContract( Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services" )]
    public enum RemoteRecorderPreviewType
    {
        /// <summary>
        /// Legacy format, retained for comparisons (but not utilized in queries)
        /// </summary>
        [EnumMember]
        WMV = 1,

        /// <summary>
        /// General preview mode that is typically preferred
        /// </summary>
        [EnumMember]
        Epiphan_v1 = 2
    }
}
