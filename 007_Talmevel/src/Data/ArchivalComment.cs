/*
 * Holds one comment as a data contract so it can be written out and read back with the data
 * contract serializer; ArchivalCommentThread keeps a list of these in its Comments member. Every
 * property is a public read-write data member, and the one constructor copies its eleven arguments
 * straight across.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data.Core.Models;


namespace Talmevel.Data
{
    /// <summary>
    /// The contract name and namespace, not the class name, decide the element names in serialized
    /// data, so changing either breaks reading data already written.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data.DB", Name = "Comment")]
    public class ArchivalComment
    {
        [DataMember]
        public string CommentText { get; set; }
        [DataMember]
        public long CommentThreadId { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public bool CreatedByModerator { get; set; }
        [DataMember]
        public bool CreatedDuringWebcast { get; set; }
        [DataMember]
        public LifeCycleState LifeCycleState { get; set; }
        [DataMember]
        public DateTime LifeCycleStateChangeDate { get; set; }
        [DataMember]
        public Guid PublicId { get; set; }
        [DataMember]
        public Nullable<Guid> UserId { get; set; }
        [DataMember]
        public Nullable<DateTime> LastUpdateDate { get; set; }
        [DataMember]
        public Nullable<CommentOrigin> CommentOrigin { get; set; }

        /// <summary>
        /// The data contract serializer does not run constructors when it reads, so this is used
        /// only when building a comment in code; it does no checks on its arguments.
        /// </summary>
        public ArchivalComment(string commentText, long commentThreadId, DateTime createDate, bool createdByModerator, bool createdDuringWebcast,
            LifeCycleState lifeCycleState, DateTime lifeCycleStateChangeDate, Guid publicId, Nullable<Guid> userId, 
            Nullable<DateTime> lastUpdateDate, Nullable<CommentOrigin> commentOrigin)
        {
            CommentText = commentText;
            CommentThreadId = commentThreadId;
            CreateDate = createDate;
            CreatedByModerator = createdByModerator;
            CreatedDuringWebcast = createdDuringWebcast;
            LifeCycleState = lifeCycleState;
            LifeCycleStateChangeDate = lifeCycleStateChangeDate;
            PublicId = publicId;
            UserId = userId;
            LastUpdateDate = lastUpdateDate;
            CommentOrigin = commentOrigin;
        }
    }
}
