namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;
    using Talmevel.Log.Application;
    using Talmevel.Shared.Helpers;

    /// <summary>
    /// Data required to create a comment
    /// </summary>
    [DataContract]
    public class TopLevelCommentCreateData
    {
        /// <summary>
        /// This backing field lets the overriding constructor store a date without going through
        /// the clamping setter below.
        /// </summary>
        private DateTime createDate;

        /// <summary>
        /// Gets the comment text
        /// </summary>
        [DataMember]
        public string CommentText { get; private set; }

        /// <summary>
        /// Gets the create date
        /// </summary>
        [DataMember]
        public DateTime CreateDate
        {
            get
            {
                return this.createDate;
            }

            private set
            {
                // A future create date is clamped to the current UTC time and logged. For example,
                // a value one minute ahead is replaced by now, so a fast client clock can never
                // date a comment into the future.
                if (value > DateTime.UtcNow)
                {
                    // PublicId has to be set before CreateDate is assigned so that the log entry
                    // names the comment. The base constructor keeps this order.
                    ApplicationLogger.LogSafe(EventDefinition.TopLevelComment_InvalidCreateDate, value, this.PublicId);
                    // The clock is read a second time here, so the stored value can differ by a
                    // few ticks from the one that was compared.
                    this.createDate = DateTime.UtcNow;
                }
                else
                {
                    this.createDate = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the comment was created during a webcast
        /// </summary>
        [DataMember]
        public bool CreatedDuringWebcast { get; private set; }

        /// <summary>
        /// Gets the absolute seconds at which the comment was created
        /// </summary>
        [DataMember]
        public double AbsoluteSeconds { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the comment is private
        /// </summary>
        [DataMember]
        public bool IsPrivate { get; private set; }

        /// <summary>
        /// Gets the id of the user creating the comment
        /// </summary>
        [DataMember]
        public Guid UserId { get; private set; }

        /// <summary>
        /// Gets the public id of the comment to be created
        /// </summary>
        [DataMember]
        public Guid PublicId { get; private set; }

        /// <summary>
        /// Gets the comment origin for analytics
        /// </summary>
        [DataMember]
        public CommentOrigin CommentOrigin { get; private set;  }

        /// <summary>
        /// Initializes a new instance of the TopLevelComment class
        /// </summary>
        /// <param name="publicId">the comment's public id</param>
        /// <param name="commentText">the comment text</param>
        /// <param name="createdDuringWebcast">whether the comment was created during a webcast</param>
        /// <param name="absoluteSeconds">the amount of time that has passed since the video/webcast started playing when this comment was created</param>
        /// <param name="isPrivate">is a private comment</param>
        /// <param name="userId">the id of the user that is creating the comment</param>
        /// <param name="commentOrigin">n/a</param>
        public TopLevelCommentCreateData(Guid publicId, string commentText, bool createdDuringWebcast, double absoluteSeconds, bool isPrivate, Guid userId, CommentOrigin commentOrigin)
        {
            this.PublicId = publicId;
            this.CommentText = commentText;
            // The current time is a default. The overloads that take a createDate replace it after
            // this constructor has run.
            this.CreateDate = DateTime.UtcNow;
            this.CreatedDuringWebcast = createdDuringWebcast;
            this.AbsoluteSeconds = absoluteSeconds;
            this.IsPrivate = isPrivate;
            this.UserId = userId;
            this.CommentOrigin = commentOrigin;
        }

        /// <summary>
        /// Initializes a new instance of the TopLevelComment class
        /// </summary>
        /// <param name="publicId">the comment's public id</param>
        /// <param name="commentText">the comment text</param>
        /// <param name="createdDuringWebcast">whether the comment was created during a webcast</param>
        /// <param name="absoluteSeconds">the amount of time that has passed since the video/webcast started playing when this comment was created</param>
        /// <param name="isPrivate">is a private comment</param>
        /// <param name="userId">the id of the user that is creating the comment</param>
        /// <param name="commentOrigin">n/a</param>
        /// <param name="createDate">comment's creation date</param>
        public TopLevelCommentCreateData(Guid publicId, string commentText, DateTime createDate, bool createdDuringWebcast, double absoluteSeconds, bool isPrivate, Guid userId, CommentOrigin commentOrigin)
            : this(publicId, commentText, createdDuringWebcast, absoluteSeconds, isPrivate, userId, commentOrigin)
        {
            // The date passed in goes through the clamping setter, so a date in the future becomes
            // now.
            this.CreateDate = createDate;
        }

        /// <summary>
        /// Initializes a new instance of the TopLevelComment class
        /// </summary>
        /// <param name="publicId">the comment's public id</param>
        /// <param name="commentText">the comment text</param>
        /// <param name="createdDuringWebcast">whether the comment was created during a webcast</param>
        /// <param name="absoluteSeconds">the amount of time that has passed since the video/webcast started playing when this comment was created</param>
        /// <param name="isPrivate">is a private comment</param>
        /// <param name="userId">the id of the user that is creating the comment</param>
        /// <param name="commentOrigin">n/a</param>
        /// <param name="createDate">comment's creation date</param>
        /// <param name="overrideCreateDate">true to skip create data validation</param>
        public TopLevelCommentCreateData(Guid publicId, string commentText, DateTime createDate, bool createdDuringWebcast, double absoluteSeconds, bool isPrivate, Guid userId, CommentOrigin commentOrigin, bool overrideCreateDate)
            : this(publicId, commentText, createdDuringWebcast, absoluteSeconds, isPrivate, userId, commentOrigin)
        {
            // When overrideCreateDate is true, the field is written directly and any date is kept,
            // including one in the future, with no log entry.
            if (overrideCreateDate)
            {
                this.createDate = createDate;
            }
            else
            {
                this.CreateDate = createDate;
            }
        }
    }
}
