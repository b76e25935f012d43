namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;
    using Talmevel.Shared.Helpers;

    /// <summary>
    /// Data required to create a comment
    /// </summary>
    [DataContract]
    public class CommentCreateData
    {
        /// <summary>
        /// Gets the comment text
        /// </summary>
        [DataMember]
        public string CommentText { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the comment was created during a webcast
        /// </summary>
        [DataMember]
        public bool CreatedDuringWebcast { get; private set; }

        /// <summary>
        /// Gets the session id
        /// </summary>
        [DataMember]
        public Guid SessionId { get; private set; }

        /// <summary>
        /// Gets the parent comment id
        /// </summary>
        [DataMember]
        public Guid? ParentCommentId { get; private set; }

        /// <summary>
        /// Gets the session relative time
        /// </summary>
        [DataMember]
        public double? SessionRelativeTime { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the comment is private
        /// </summary>
        [DataMember]
        public bool? IsPrivate { get; set; }

        /// <summary>
        /// Gets the comment origin for analytics
        /// </summary>
        [DataMember]
        public CommentOrigin? CommentOrigin { get; private set; }

        /// <summary>
        /// Initializes a new instance of the CommentCreateData class
        /// </summary>
        /// <param name="commentText">the comment text</param>
        /// <param name="createdDuringWebcast">whether the comment was created during a webcast</param>
        /// <param name="sessionId">the session's public id</param>
        /// <param name="parentCommentId">the comment's parent comment id</param>
        /// <param name="commentOrigin">string of CommentOrigin type</param>
        public CommentCreateData(string commentText, bool createdDuringWebcast, Guid sessionId, Guid parentCommentId, CommentOrigin? commentOrigin)
        {
            // This overload is for replies. It sets ParentCommentId and leaves SessionRelativeTime
            // and IsPrivate null, so a reply carries no position or privacy of its own.
            this.CommentText = commentText;
            this.CreatedDuringWebcast = createdDuringWebcast;
            this.SessionId = sessionId;
            // The Guid is always wrapped into the nullable here, so a reply built through this
            // constructor never has a null ParentCommentId, even when Guid.Empty is passed.
            this.ParentCommentId = parentCommentId;
            this.CommentOrigin = commentOrigin;
        }

        /// <summary>
        /// Initializes a new instance of the CommentCreateData class
        /// </summary>
        /// <param name="commentText">the comment text</param>
        /// <param name="createdDuringWebcast">whether the comment was created during a webcast</param>
        /// <param name="sessionId">the session's public id</param>
        /// <param name="sessionRelativeTime">the session relative time</param>
        /// <param name="isPrivate">whether the comment is private</param>
        /// <param name="commentOrigin">string of CommentOrigin type</param>
        public CommentCreateData(string commentText, bool createdDuringWebcast, Guid sessionId, double sessionRelativeTime, bool isPrivate, CommentOrigin? commentOrigin)
        {
            // This overload is for top-level comments. It sets a session-relative time and privacy
            // and leaves ParentCommentId null, which is how a caller can tell the two kinds apart.
            this.CommentText = commentText;
            this.CreatedDuringWebcast = createdDuringWebcast;
            this.SessionId = sessionId;
            this.SessionRelativeTime = sessionRelativeTime;
            // IsPrivate is the only member with a public setter, so it can still be changed after
            // construction, including on a reply where it starts out null.
            this.IsPrivate = isPrivate;
            this.CommentOrigin = commentOrigin;
        }
    }
}
