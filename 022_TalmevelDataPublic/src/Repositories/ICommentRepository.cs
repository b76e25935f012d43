namespace Talmevel.Data.Public.Repositories
{
    using System;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Defines CRUD operations for comments.
    /// </summary>
    public interface ICommentRepository
    {
        /// <summary>
        /// Creates a new comment.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="comment">The comment details.</param>
        /// <param name="context">The request context.</param>
        /// <returns>The new comment.</returns>
        RepositoryItemResult<NewComment> Create(Guid sessionId, CommentCreate comment, RepositoryRequestContext context);

        /// <summary>
        /// Deletes a comment.
        /// </summary>
        /// <param name="commentId">The comment ID.</param>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="context">The request context.</param>
        /// <returns>The ID of the comment that was deleted.</returns>
        RepositoryItemResult<Guid> Delete(Guid commentId, Guid sessionId, RepositoryRequestContext context);

        /// <summary>
        /// Updates a comment.
        /// </summary>
        /// <param name="commentId">The comment ID.</param>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="comment">The comment details.</param>
        /// <param name="context">The request context.</param>
        /// <returns>The updated comment.</returns>
        RepositoryItemResult<Comment> Update(Guid commentId, Guid sessionId, CommentUpdate comment, RepositoryRequestContext context);
    }
}
