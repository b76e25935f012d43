namespace Talmevel.Data.Public.Repositories
{
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Defines operations for requesting recording imports.
    /// </summary>
    public interface IMeetingImportRecordingImportRepository
    {
        /// <summary>
        /// Queue a recording import for a meeting integration provider.
        /// </summary>
        /// <param name="importRequest">The provider to import from.</param> 
        /// <param name="context">Context of the request. </param>
        /// <returns>Whether the import request was queued successfully.</returns>
        RepositoryItemResult<bool> Queue(ExternalProviderRecordingImportRequest importRequest, RepositoryRequestContext context);
    }
}
