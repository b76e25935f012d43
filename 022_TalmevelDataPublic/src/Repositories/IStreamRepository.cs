/*
 * Declares stream storage, covering keyed CRUD and paged filtered queries over Models.Stream, an
 * audio histogram read as doubles, and caption upload.
 */
namespace Talmevel.Data.Public.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Talmevel.Shared;

    public interface IStreamRepository : IRepository<Guid, Models.Stream>, IRepositoryQuery<Models.Stream, PagingParameters, Filters.StreamFilter>
    {
        RepositoryItemResult<IEnumerable<double>> ReadAudioHistogram(Guid streamId, RepositoryRequestContext context);

        /// <summary>
        /// The unqualified Stream here resolves through the System.IO import.
        /// </summary>
        RepositoryItemResult<bool> AddCaptionsToStream(Guid streamId, ContentLanguage? language, Stream captionFile, RepositoryRequestContext context);
    }
}
