namespace Talmevel.Data.Public.Repositories
{
    using System;
    using Talmevel.Data.Public.Models;

    /// <summary> The interface for Access Setting access-control policies</summary>
    public interface IAccessSettingRepository
    {
        /// <summary>
        /// Return user's access settings
        /// </summary>
        /// <param name="securableId">ID of securable</param>
        /// <param name="context">The repository request context</param>
        /// <returns>The corresponding AccessSettings</returns>
        RepositoryItemResult<AccessSettings> GetAccessSettings(Guid securableId, RepositoryRequestContext context);

        /// <summary>
        /// Update access settings
        /// </summary>
        /// <param name="securableId">id of security</param>
        /// <param name="accessSettings">The AccessSettings object to use to update</param>
        /// <param name="context">The repository request context</param>
        /// <returns>The corresponding AccessSettings</returns>
        RepositoryItemResult<AccessSettings> UpdateAccessSettings(Guid securableId, AccessSettings accessSettings, RepositoryRequestContext context);
    }
}
