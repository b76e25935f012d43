using System;
using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;
using Talmevel.Shared.ObjectModel.V1.Projects.Timelines;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Repository service related to timeline actions
    /// </summary>
    public interface ITimelineRepository
    {
        /// <summary>
        /// Read the involved timeline objects
        /// </summary>
        /// <param name="deliveryId">To retrieve Timeline for</param>
        /// <param name="timelineOptions">Timeline retrieval options</param>
        /// <param name="context">Request context information</param>
        /// <returns>Timeline object</returns>
        RepositoryItemResult<Timeline> Read(Guid deliveryId, TimelineOptions timelineOptions, RepositoryRequestContext context);
    }
}
