using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Comment thread update model
    /// </summary>
    [DataContract]
    public class CommentThreadUpdate
    {
        /// <summary>
        /// Gets and Sets IsPrivate
        /// </summary>
        [DataMember]
        public bool IsPrivate { get; set; }
    }
}
