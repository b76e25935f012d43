using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams
{
    /// <summary>
    /// A constant representing the stream type
    /// </summary>
    [DataContract]
    public enum StreamType
    {
        /// <summary>
        /// Primary stream type
        /// </summary>
        [EnumMember]
        Primary = 0,

        /// <summary>
        /// Secondary stream type
        /// </summary>
        [EnumMember]
        Secondary = 1
    }
}
