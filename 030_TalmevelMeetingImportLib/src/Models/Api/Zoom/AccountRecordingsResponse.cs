using System.Collections.Generic;

using Newtonsoft.Json;

namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    /// <summary>
    /// One page of account recordings.
    /// </summary>
    public class AccountRecordingsResponse : PagedResponse
    {
        public List<SessionRecording> meetings { get; set; }
    }
}
