using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
    /// <summary>
    /// A constant indicating a file type.
    /// </summary>
    [DataContract]
    public enum MediaType
    {
        /// <summary>
        /// Audio file - only contains audio data
        /// </summary>
        [EnumMember]
        Audio = 0,

        /// <summary>
        /// Video file.  May or may not contain other delivery information
        /// </summary>
        [EnumMember]
        Video = 1,

        /// <summary>
        /// Captions file.
        /// </summary>
        [EnumMember]
        Captions = 2
    }
}
