using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a user created quiz comment or a user or moderator created &lt;note/&gt; comment
    /// </summary>
    [DataContract]
    public class NewComment : Comment
    {
        /// <summary>
        /// Gets a value indicating whether the comment is private or not
        /// </summary>
        [DataMember]
        public bool IsPrivate
        {
            // The setter is private, so the constructor is the only place the flag is assigned. A
            // serializer therefore has to go through the constructor or through the DataMember
            // contract to set it.
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NewComment" /> class.
        /// </summary>
        /// <param name="id"> id of the new comment</param>
        /// <param name="commentThreadId"> id of the comment thread for the new comment</param>
        /// <param name="commentText"> the text of the new comment</param>
        /// <param name="createDate"> the create date for the new comment</param>
        /// <param name="createdByModerator"> if the comment was created by a moderator</param>
        /// <param name="createdDuringWebcast"> if the comment was created during the webcast</param>
        /// <param name="isDeleted"> whether the comment has been marked as deleted</param>
        /// <param name="isPrivate"> whether the comment has been marked as private</param>
        /// <param name="userId"> user id of the creator</param>
        /// <param name="userName"> user name of the creator</param>
        /// <param name="userFirstName"> the first name of the creator</param>
        /// <param name="userLastName"> the last name of the creator</param>
        /// <param name="commentOrigin">the medium through which the comment or response was given</param>
        public NewComment(
            Guid id,
            Guid commentThreadId,
            string commentText,
            DateTime createDate,
            bool createdByModerator,
            bool createdDuringWebcast,
            bool isDeleted,
            bool isPrivate,
            Guid? userId,
            string userName,
            string userFirstName,
            string userLastName,
            CommentOrigin? commentOrigin)
            : base(id, commentThreadId, commentText, createDate, createdByModerator, createdDuringWebcast, isDeleted, userId, userName, userFirstName, userLastName, commentOrigin)
        {
            // This is the only value this type adds on top of Comment; every other argument is
            // forwarded unchanged to the base constructor in the same order it was received.
            this.IsPrivate = isPrivate;
        }
    }
}
