namespace Talmevel.Data.Public.Repositories
{
    using System;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Provides the abstraction to access the archived session information.
    /// </summary>
    public interface IArchiveRepository
    {
        /// <summary>
        /// This will get the archived usage status for the session info
        /// </summary>
        /// <param name="deliveryPublicId">The delivery public identifier.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>
        /// Delivery Archived Status
        /// </returns>        
        RepositoryItemResult<DeliveryArchiveStatus> GetArchiveStatus(Guid deliveryPublicId, RepositoryRequestContext context);

        /// <summary>
        /// This will get the archived usage status for the session info
        /// </summary>
        /// <param name="invitePublicId">The invite public identifier.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>
        /// Delivery Archived Status
        /// </returns> 
        RepositoryItemResult<DeliveryArchiveStatus> GetArchiveStatusByInviteId(Guid invitePublicId, RepositoryRequestContext context);
    }
}
