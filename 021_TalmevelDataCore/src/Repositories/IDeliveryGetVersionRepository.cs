namespace Talmevel.Data.Core.Repositories
{
    using System;
    using Talmevel.Data.Public;

    /// <summary>
    /// An interface containing versioning methods for Deliveries
    /// </summary>
    public interface IDeliveryGetVersionRepository
    {
        /// <summary>
        /// Will retrieve the current webcast version of the delivery
        /// </summary>
        /// <param name="sessionId">The session's id</param>
        /// <param name="context">The context.</param>
        /// <returns>The webcast version's Id.</returns>
        RepositoryItemResult<Guid> GetWebcastVersion(Guid sessionId, RepositoryRequestContext context);
    }
}
