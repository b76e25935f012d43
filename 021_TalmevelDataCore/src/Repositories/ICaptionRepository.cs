/*
 * Declares caption storage keyed by Guid, inheriting the batch and filtered-query contracts and
 * adding mixed batch edits, content-store file staging and removal per delivery.
 * PreCreateContentStoreFiles and DeletePreCreatedContentStoreFiles take the same add, update and
 * delete collections as BatchModify, so a caller can pass one set of collections to all three.
 */
namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Filters;
    using Talmevel.Shared;

    /// <summary>
    /// Interface for accessing caption data
    /// </summary>
    public interface ICaptionRepository : IBatchRepository<Guid, Caption>, IRepositoryQuery<Caption, PagingOptions, CaptionFilter>
    {
        /// <summary>
        /// Takes separate add, update and delete collections in one call. Besides the per-item
        /// results, it reports processing states and a list of Action delegates through out
        /// parameters, and processNow is passed as a flag.
        /// </summary>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<Caption>>> BatchModify(IEnumerable<Caption> toAdd, IEnumerable<Caption> toUpdate, IEnumerable<Caption> toDelete, RepositoryRequestContext context, bool processNow, out HashSet<RepositoryProcessingState> processingNeeded, out List<Action> actionsNeeded);

        void PreCreateContentStoreFiles(IEnumerable<Caption> toAdd, IEnumerable<Caption> toUpdate, IEnumerable<Caption> toDelete, RepositoryRequestContext context);

        void DeletePreCreatedContentStoreFiles(IEnumerable<Caption> toAdd, IEnumerable<Caption> toUpdate, IEnumerable<Caption> toDelete, RepositoryRequestContext context);

        /// <summary>
        /// The language is nullable, so a caller may omit it, and the outcome is reported only as a
        /// bool.
        /// </summary>
        RepositoryItemResult<bool> DeleteCaptions(Guid deliveryId, ContentLanguage? language, RepositoryRequestContext context);

        RepositoryItemResult<bool> DeleteAudioDescriptions(Guid deliveryId, ContentLanguage? language, RepositoryRequestContext context);

        /// <summary>
        /// This overload takes whole Caption items rather than ids and has no out parameters.
        /// </summary>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<Caption>>> BatchDelete(IEnumerable<Caption> sources, RepositoryRequestContext context);
    }
}
