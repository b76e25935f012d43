using System.Collections.Generic;
using Talmevel.Data.Public.Models.ZoomApi;

namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    /// <summary>
    /// One page of a user's cloud recordings; paging fields come from PagedResponse.
    /// </summary>
    public class UserRecordings : PagedResponse
    {
        /// <summary>
        /// Zoom cloud recordings from a Zoom user.
        /// </summary>
        public List<SessionRecording> meetings { get; set; }
    }
}
