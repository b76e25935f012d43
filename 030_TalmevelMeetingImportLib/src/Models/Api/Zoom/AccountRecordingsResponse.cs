/*
 * Adds a list of SessionRecording items, named meetings, to the fields inherited from
 * PagedResponse.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using Talmevel.Data.Public.Models.ZoomApi;

namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    public class AccountRecordingsResponse : PagedResponse
    {
        public List<SessionRecording> meetings { get; set; }
    }
}
