/*
 * Declares one operation that queues an external provider recording import request and reports the
 * outcome as a bool.
 */
namespace Talmevel.Data.Core.Repositories
{
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Models;

    public interface IMeetingImportRecordingImportRepository
    {
        RepositoryItemResult<bool> Queue(ExternalProviderRecordingImportRequest importRequest, RepositoryRequestContext context);
    }
}
