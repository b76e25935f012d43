/*
 * Models comments at three levels of detail: IdComment carries only an id, IdCommentWithSessionId
 * adds a session id, and Comment adds text, timing, moderation and lifecycle state, optional
 * author details and a list of replies. All values except Replies are set once through
 * constructors and have private setters. Comment's fuller constructor chains to the shorter one
 * before filling in the author fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class IdComment : IComment
    {
        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>
        /// The id is copied as given, with no check, so Guid.Empty is accepted.
        /// </summary>
        public IdComment(Guid id)
        {
            Id = id;
        }
    }

    [DataContract]
    public class IdCommentWithSessionId : IdComment
    {
        [DataMember]
        public Guid SessionId { get; private set; }

        public IdCommentWithSessionId(Guid id, Guid sessionId) : base(id)
        {
            SessionId = sessionId;
        }
    }

    [DataContract]
    public class Comment : IdComment
    {
        [DataMember]
        public string CommentText { get; private set; }

        [DataMember]
        public DateTime CreateDate { get; private set; }

        [DataMember]
        public bool CreatedByModerator { get; private set; }

        [DataMember]
        public bool CreatedDuringWebcast { get; private set; }

        [DataMember]
        public LifeCycleState LifeCycleState { get; private set; }

        [DataMember]
        public Guid CommentThreadId { get; private set; }

        [DataMember]
        public Guid? UserId { get; private set; }

        [DataMember]
        public string UserName { get; private set; }

        [DataMember]
        public string UserFirstName { get; private set; }

        [DataMember]
        public string UserLastName { get; private set; }

        [DataMember]
        public CommentOrigin? CommentOrigin { get; private set; }

        /// <summary>
        /// Publicly settable so callers can attach child comments and build a nested thread; both
        /// constructors start it as an empty list.
        /// </summary>
        [DataMember]
        public List<Comment> Replies { get; set; }


        /// <summary>
        /// Leaves UserId, UserName, UserFirstName and UserLastName null; use the longer overload
        /// when author details are known. CreateDate is stored with whatever kind it was given and
        /// is not relabelled.
        /// </summary>
        public Comment(
            Guid id, 
            Guid commentThreadId, 
            string commentText, 
            DateTime createDate, 
            bool createdByModerator, 
            bool createdDuringWebcast, 
            LifeCycleState lifeCycleState,
            CommentOrigin? commentOrigin
            ) : base(id)
        {
            this.CommentThreadId = commentThreadId;
            this.CommentText = commentText;
            this.CreateDate = createDate;
            this.CreatedByModerator = createdByModerator;
            this.CreatedDuringWebcast = createdDuringWebcast;
            this.LifeCycleState = lifeCycleState;
            this.CommentOrigin = commentOrigin;
            Replies = new List<Comment>();
        }

        public Comment(
            Guid id,
            Guid commentThreadId,
            string commentText,
            DateTime createDate,
            bool createdByModerator,
            bool createdDuringWebcast,
            LifeCycleState lifeCycleState,
            Guid? userId,
            string userName,
            string userFirstName,
            string userLastName,
            CommentOrigin? commentOrigin
            ) : this(id, commentThreadId, commentText, createDate, createdByModerator, createdDuringWebcast, lifeCycleState, commentOrigin)
        {
            // Runs after the chained constructor, so Replies is already an empty list and only the
            // author fields remain to set.
            this.UserId = userId;
            this.UserName = userName;
            this.UserFirstName = userFirstName;
            this.UserLastName = userLastName;

        }
    }
}
