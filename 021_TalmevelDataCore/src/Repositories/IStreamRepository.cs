using System;
using System.Collections.Generic;

using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Interface for stream related database interaction.
    /// </summary>
    public interface IStreamRepository : IRepository<Guid, Stream>, IRepositoryQuery<Stream, PagingOptions, StreamFilter>
    {
        /// <summary>
        /// Reads the audio histogram data for a given stream
        /// </summary>
        /// <param name="streamId">Public ID of the Stream</param>
        /// <param name="context">Repository request context</param>
        /// <returns>The audio histogram data</returns>
        RepositoryItemResult<IEnumerable<double>> ReadAudioHistogram(Guid streamId, RepositoryRequestContext context);
    }
}
