using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes the type of object being subscribed to.
    /// </summary>
    [DataContract]
    public enum SubscribableType
    {
        /// <summary>
        /// Subscribing to a folder.
        /// </summary>
        [EnumMember]
        Folder,

        /// <summary>
        /// Subscribing to a user.
        /// </summary>
        [EnumMember]
        User,

        /// <summary>
        /// Subscribing to a tag.
        /// </summary>
        [EnumMember]
        Tag,
    }
}
