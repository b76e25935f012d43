/*
 * Declares listing, updating and removing Zoom external provider configurations. Each is scoped by
 * a RepositoryRequestContext.
 */
namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Public interface for Zoom configuration.
    /// </summary>
    public interface IExternalProviderZoomRepository
    {
        RepositoryItemResult<List<ExternalProviderZoom>> Get(RepositoryRequestContext context);

        /// <summary>
        /// Takes a ZoomExternalProviderUpdate and returns the full ExternalProviderZoom model, the
        /// same type that Get lists.
        /// </summary>
        RepositoryItemResult<ExternalProviderZoom> Update(ZoomExternalProviderUpdate updatedProvider, RepositoryRequestContext context);

        /// <summary>
        /// Removal is keyed by the external provider's public id and reports only a bool.
        /// </summary>
        RepositoryItemResult<bool> Remove(Guid externalProviderPublicID, RepositoryRequestContext context);
    }
}
