using System;

namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Rest
{
    /// <summary>
    /// Response from the Get a Meeting call. start is the scheduled start, or for a personal room the actual
    /// one.
    /// </summary>
    public class GetAMeetingResponse
    {
        public string id { get; set; }

        public string title { get; set; }

        public DateTime start { get; set; }

        public string hostDisplayName { get; set; }

        public string hostEmail { get; set; }
    }
}
