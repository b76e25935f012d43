namespace Talmevel.Data.Public.Repositories
{
    using System.Collections.Generic;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Defines Read methods for an external Webex repository.
    /// </summary>
    public interface IExternalProviderWebexRepository
    {
        /// <summary>
        /// Return all external providers for Webex in the current Talmevel instance. This might be
        /// multiple if there were multiple Webex integrations made in the past.
        /// </summary>
        /// <param name="context">The context of this request</param>
        /// <returns>A collection of external providers with Webex metadata</returns>
        RepositoryItemResult<List<WebexIntegrationMetadataPublic>> Get(RepositoryRequestContext context);
    }
}
