using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// RTMP_BB, WebDAV_BB and WebDAV_Vidiction are no longer available
    /// </summary>
    public enum BroadcastType
    {
        /// <summary>
        /// Values are fixed numbers; new types should take new numbers rather than reuse old ones.
        /// </summary>
        [EnumMember]
        OfflineRecording = 0,

        [EnumMember]
        HLSTalmevel = 1,

        [EnumMember]
        RTMP = 2,

        /// <summary>
        /// No broadcast: the name SimpleStream.IsBroadcast tests against, the value of OfflineRecording (not a member of
        /// the wire contract, which carries OfflineRecording).
        /// </summary>
        None = OfflineRecording,
    }
}
