namespace Talmevel.Data.Public.Repositories
{
    using System.Collections.Generic;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Defines operations for Comment Threads.
    /// </summary>
    public interface ICommentThreadRepository
    {
        /// <summary>
        /// Gets the comment threads for a session, including any PrimaryComments (main comment in the thread) and SecondaryComments (replies to the first comment within a thread).
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>The comment threads.</returns>
        RepositoryItemResult<IEnumerable<CommentThread>> Read(System.Guid sessionId, RepositoryRequestContext context);

        /// <summary>
        /// Updates a comment thread.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="commentThreadId">The comment thread ID.</param>
        /// <param name="commentThreadUpdate">The comment thread details.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>The updated comment thread.</returns>
        RepositoryItemResult<CommentThread> Update(System.Guid sessionId, System.Guid commentThreadId, CommentThreadUpdate commentThreadUpdate, RepositoryRequestContext context);

        /// <summary>
        /// Gets the default visibility of comments for a session.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>The default visibility.</returns>
        RepositoryItemResult<CommentThreadVisibility> GetDefaultVisibility(System.Guid sessionId, RepositoryRequestContext context);

        /// <summary>
        /// Sets the default visibility of comments for a session.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="defaultVisibility">The default visibility.</param>
        /// <param name="context">The repository request context.</param> 
        /// <returns>The new default visibility.</returns>
        RepositoryItemResult<CommentThreadVisibility> SetDefaultVisibility(System.Guid sessionId, CommentThreadVisibility defaultVisibility, RepositoryRequestContext context);
    }
}
