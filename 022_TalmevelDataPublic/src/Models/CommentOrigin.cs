using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes the origin of a comment.
    /// </summary>
    [DataContract]
    public enum CommentOrigin
    {
        /// <summary>
        /// Comment was created in Talmevel.
        /// </summary>
        [EnumMember]
        Talmevel,

        /// <summary>
        /// Comment was imported from Zoom.
        /// </summary>
        [EnumMember]
        Zoom,
    }
}
