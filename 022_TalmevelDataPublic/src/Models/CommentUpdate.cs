using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Comment update model
    /// </summary>
    [DataContract]
    public class CommentUpdate
    {
        /// <summary>
        /// Gets and Sets CommentText
        /// </summary>
        [DataMember]
        public string CommentText { get; set; }
    }
}
