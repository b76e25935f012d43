namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;

    /// <summary>
    /// Interface for the CommentRepository
    /// </summary>
    public interface ICommentRepository
    {
        /// <summary>
        /// Creates the specified comment.
        /// </summary>
        /// <param name="comment">The comment.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<NewComment> Create(CommentCreateData comment, RepositoryRequestContext context);

        /// <summary>
        /// Batches the create top level comments.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="comment">The comment.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<IEnumerable<Comment>> BatchCreateTopLevelComments(Guid sessionId, IEnumerable<TopLevelCommentCreateData> comment, RepositoryRequestContext context);

        /// <summary>
        /// Deletes the specified comment.
        /// </summary>
        /// <param name="comment">The comment.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<Guid> Delete(IdCommentWithSessionId comment, RepositoryRequestContext context);

        /// <summary>
        /// Updates the specified comment text.
        /// </summary>
        /// <param name="comment">The comment.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<Comment> Update(CommentUpdateData comment, RepositoryRequestContext context);

        /// <summary>
        /// Reads the comments from session identifier.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="context">The context.</param>
        /// <returns>A IEnumerable of comment objects with session id based on startDate and startTime</returns>
        RepositoryItemResult<IEnumerable<SimpleComment>> Read(Guid sessionId, DateTime? startDate, double? startTime, RepositoryRequestContext context);
    }
}
