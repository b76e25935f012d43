namespace Talmevel.Data.Core.Repositories
{
    using System;
    using Talmevel.Data.Public;

    /// <summary>
    /// An interface containing versioning methods for Deliveries
    /// </summary>
    public interface IDeliverySetVersionRepository
    {
        /// <summary>
        /// Will update the session's current webcast version. If not given a date, will set <see cref="System.DateTime.MaxValue"/>
        /// </summary>
        /// <param name="newWebcastVersionId">The webcast Id to set</param>
        /// <param name="context">The context.</param>
        /// <param name="deliveryId">The session's id</param>
        /// <param name="expiresAt">The expiration for the versioning action, if applicable.</param>
        /// <returns>Success or a meaningful error RepositoryResult. </returns>
        RepositoryResult SetWebcastVersion(Guid deliveryId, Guid newWebcastVersionId, RepositoryRequestContext context, DateTime? expiresAt = null);
    }
}
