/*
 * Returns the Guid of the webcast version for one session id.
 */
namespace Talmevel.Data.Public.Repositories
{
    using System;

    public interface ISessionVersionRepository
    {
        RepositoryItemResult<Guid> GetWebcastVersion(Guid sessionId, RepositoryRequestContext context);
    }
}
