namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;

    /// <summary>
    /// Interface for the CommentThreadRepository
    /// </summary>
    public interface ICommentThreadRepository
    {
        /// <summary>
        /// Reads the comment threads for session identifier.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="context">The context.</param>
        /// <returns>A IEnumerable of comment thread objects for the session.</returns>
        RepositoryItemResult<IEnumerable<CommentThread>> Read(Guid sessionId, RepositoryRequestContext context);

        /// <summary>
        /// Reads all comment threads for the session identifier.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        RepositoryItemResult<IEnumerable<CommentThread>> ReadAll(Guid sessionId);

        /// <summary>
        /// Updates the specified comment thread.
        /// </summary>
        /// <param name="commentThread">The comment thread.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<CommentThread> Update(CommentThreadUpdate commentThread, RepositoryRequestContext context);

        /// <summary>
        /// Gets the default visibility for the session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<CommentThreadVisibility> GetDefaultVisibilityForSession(Guid sessionId, RepositoryRequestContext context);

        /// <summary>
        /// Sets the default visibility for the session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="defaultVisibility">The default visibility.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<CommentThreadVisibility> SetDefaultVisibilityForSession(Guid sessionId, CommentThreadVisibility defaultVisibility, RepositoryRequestContext context);

        /// <summary>
        /// Gets the default visibility for the session group.
        /// </summary>
        /// <param name="sessionGroupId">The session group identifier.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<CommentThreadVisibility> GetDefaultVisibilityForSessionGroup(Guid sessionGroupId, RepositoryRequestContext context);

        /// <summary>
        /// Sets the default visibility for the session group.
        /// </summary>
        /// <param name="sessionGroupId">The session group identifier.</param>
        /// <param name="defaultVisibility">The default visibility.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<CommentThreadVisibility> SetDefaultVisibilityForSessionGroup(Guid sessionGroupId, CommentThreadVisibility defaultVisibility, RepositoryRequestContext context);
    }
}
