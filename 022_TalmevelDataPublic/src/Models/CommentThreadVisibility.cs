using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes who can view a comment thread.
    /// </summary>
    [DataContract]
    public enum CommentThreadVisibility
    {
        /// <summary>
        /// Comment can be viewed by anyone according to content permissions.
        /// </summary>
        [EnumMember]
        Public,

        /// <summary>
        /// Comment is only visible to users whom the comment thread is shared with.
        /// </summary>
        [EnumMember]
        Private,
    }
}
