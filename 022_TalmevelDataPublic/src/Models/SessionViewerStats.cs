using Talmevel.Data.Public.Attributes;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Summary of Session viewing instances
    /// </summary>
    [PagingSettings(DefaultPageSize = 100, MaxPageSize = 500)]
    [PublicApiModel(PropertyVisibility.PublicAllowed)]
    public class SessionViewerStats
    {
        /// <summary>
        /// User that viewed the session
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public PublicUser User { get; set; }
        /// <summary>
        /// Percentage of session the user has watched
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Nullable<double> PercentCompleted { get; set; }
        /// <summary>
        /// Last viewed datetime
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public DateTime LastViewedDateTime { get; set; }
        /// <summary>
        /// The last second range watched
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("MostRecentViewPositionInSeconds", Description = "The most recent timestamp (in seconds) that was viewed by the user in this session")]
        public Nullable<float> MostRecentViewPositionInSeconds { get; set; }
    }
}
