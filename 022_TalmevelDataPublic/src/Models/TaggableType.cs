using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes the type of object being tagged.
    /// </summary>
    [DataContract]
    public enum TaggableType
    {
        /// <summary>
        /// Tagging a folder.
        /// </summary>
        [EnumMember]
        Folder,

        /// <summary>
        /// Tagging a delivery.
        /// </summary>
        [EnumMember]
        Delivery,

        /// <summary>
        /// Tagging a user.
        /// </summary>
        [EnumMember]
        User,

        /// <summary>
        /// Tagging a remote recorder.
        /// </summary>
        [EnumMember]
        RemoteRecorder
    }
}
