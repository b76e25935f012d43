/*
 * Declares a read of all external provider records as a list and an update of one provider from an
 * update model.
 */
namespace Talmevel.Data.Public.Repositories
{
    using Talmevel.Data.Public.Models;
    using System.Collections.Generic;

    public interface IZoomExternalProviderRepository
    {
        RepositoryItemResult<List<ZoomExternalProvider>> Get(RepositoryRequestContext context);

        RepositoryItemResult<ZoomExternalProvider> Update(ZoomExternalProviderUpdate updatedProvider, RepositoryRequestContext context);
    }
}
