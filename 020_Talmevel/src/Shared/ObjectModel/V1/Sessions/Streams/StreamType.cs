using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams
{
    /// <summary>
    /// The StreamType enum indicates a stream role during session creation.
    /// </summary>
    [DataContract]
    public enum StreamType
    {
        /// <summary>
        /// The primary stream in the session.  This is currently the viewer stream.
        /// </summary>
        [EnumMember]
        Primary,

        /// <summary>
        /// The secondary stream in the session.  This is currently the viewer stream.
        /// </summary>
        [EnumMember]
        Secondary
    }
}
