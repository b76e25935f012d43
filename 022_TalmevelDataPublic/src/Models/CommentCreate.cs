using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Comment create model
    /// </summary>
    [DataContract]
    public class CommentCreate
    {
        /// <summary>
        /// Gets and Sets CommentText
        /// </summary>
        [DataMember]
        public string CommentText { get; set; }

        /// <summary>
        /// Gets and Sets CreatedDuringWebcast
        /// </summary>
        [DataMember]
        public bool CreatedDuringWebcast { get; set; }

        /// <summary>
        /// Gets and Sets ParentCommentId
        /// </summary>
        [DataMember]
        public Guid? ParentCommentId { get; set; }

        /// <summary>
        /// Gets and Sets Time Relevant to the Session
        /// </summary>
        [DataMember]
        public double? SessionRelativeTime { get; set; }

        /// <summary>
        /// Gets and Sets whether the comment is private or not
        /// </summary>
        [DataMember]
        public bool? IsPrivate { get; set; }

        /// <summary>
        /// Gets and Sets the comment origination application
        /// </summary>
        [DataMember]
        public CommentOrigin? CommentOrigin { get; set; }
    }
}
