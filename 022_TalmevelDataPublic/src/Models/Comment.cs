using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Comment public model
    /// </summary>
    [DataContract]
    public class Comment
    {
        /// <summary>
        /// Gets Id
        /// </summary>
        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>
        /// Gets comment text
        /// </summary>
        [DataMember]
        public string CommentText { get; private set; }

        /// <summary>
        /// Gets comment thread id
        /// </summary>
        [DataMember]
        public Guid CommentThreadId { get; private set; }

        /// <summary>
        /// Gets create date
        /// </summary>
        [DataMember]
        public DateTime CreateDate { get; private set; }

        /// <summary>
        /// Gets whether the comment is created by moderator
        /// </summary>
        [DataMember]
        public bool CreatedByModerator { get; private set; }

        /// <summary>
        /// Gets whether the comment is created during webcast
        /// </summary>
        [DataMember]
        public bool CreatedDuringWebcast { get; private set; }

        /// <summary>
        /// Gets whether the comment is deleted
        /// </summary>
        [DataMember]
        public bool IsDeleted { get; private set; }

        /// <summary>
        /// Gets the unique user ID for the creator
        /// </summary>
        [DataMember]
        public Guid? UserId { get; private set; }

        /// <summary>
        /// Gets user name
        /// </summary>
        [DataMember]
        public string UserName { get; private set; }

        /// <summary>
        /// Gets user first name
        /// </summary>
        [DataMember]
        public string UserFirstName { get; private set; }

        /// <summary>
        /// Gets user last name
        /// </summary>
        [DataMember]
        public string UserLastName { get; private set; }

        /// <summary>
        /// Gets the comment origination application
        /// </summary>
        [DataMember]
        public CommentOrigin? CommentOrigin { get; private set; }

        /// <summary>
        /// Gets and Sets the comment replies, if any
        /// </summary>
        [DataMember]
        public List<Comment> Replies { get; set; }

        /// <summary>
        /// Public constructor for comment
        /// </summary>
        public Comment(
                        Guid id,
                        Guid commentThreadId,
                        string commentText,
                        DateTime createDate,
                        bool createdByModerator,
                        bool createdDuringWebcast,
                        bool isDeleted,
                        Guid? userId,
                        string userName,
                        string userFirstName,
                        string userLastName,
                        CommentOrigin? commentOrigin)
        {
            // Every field except Replies is fixed here because its setter is private. Replies
            // stays null until assigned, so a comment without replies can have null rather than an
            // empty list. A DataContract serializer can fill the private setters without calling
            // this constructor.
            this.Id = id;
            // The parameter order is id, thread id, then text, which differs from the property
            // order. Because the two Guids sit next to each other, swapping them still compiles
            // and silently stores the wrong ids.
            this.CommentThreadId = commentThreadId;
            this.CommentText = commentText;
            this.CreateDate = createDate;
            this.CreatedByModerator = createdByModerator;
            this.CreatedDuringWebcast = createdDuringWebcast;
            // isDeleted is only recorded. Text and user fields are still stored as given for a
            // deleted comment.
            this.IsDeleted = isDeleted;
            this.UserId = userId;
            this.UserName = userName;
            this.UserFirstName = userFirstName;
            this.UserLastName = userLastName;
            // A null commentOrigin is stored as null, and no default origin is applied.
            this.CommentOrigin = commentOrigin;
        }
    }
}
