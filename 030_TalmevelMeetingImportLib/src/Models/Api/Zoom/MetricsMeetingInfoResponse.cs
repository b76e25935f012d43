using System.Collections.Generic;

namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    /// <summary>
    /// Response type from GET /metrics/meetings
    /// </summary>
    public class MetricsMeetingInfoResponse : PagedResponse
    {
        /// <summary>
        /// List of Zoom past meeting instances.
        /// </summary>
        public List<MetricsMeetingInfo> meetings { get; set; }
    }
}
