namespace Talmevel.Data.Core.Repositories
{
    using System;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Filters;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Interface for the delivery reference repository
    /// </summary>
    public interface IDeliveryReferenceRepository : IRepository<Guid, DeliveryReference>, IRepositoryQuery<DeliveryReference, PagingOptions, SessionReferenceFilter>
    {
        /// <summary>
        /// Inserts the session reference copy into the database and returns it.
        /// </summary>
        /// <param name="createData">The create data</param>
        /// <param name="context">The request context</param>
        /// <returns>The repository item result whose payload is the newly created session reference copy, which will contain a new reference id and extra data.</returns>
        RepositoryItemResult<DeliveryReference> CreateReferenceCopy(SessionReferenceCopyCreate createData, RepositoryRequestContext context);

        /// <summary>
        /// Lists the reference copies of a delivery one page at a time; excludeDeletedItems
        /// controls whether deleted copies are included.
        /// </summary>
        RepositoryQueryResult<DeliveryReference> ListReferenceCopies(Guid deliveryId, bool excludeDeletedItems, PagingParameters paging, RepositoryRequestContext context);

        /// <summary>
        /// Acts on the target delivery, the copy, not on the source it was copied from.
        /// </summary>
        RepositoryResult BreakReferenceCopy(Guid targetDeliveryId, RepositoryRequestContext context);
    }
}
