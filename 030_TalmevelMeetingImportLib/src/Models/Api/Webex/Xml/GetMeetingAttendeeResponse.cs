/*
 * Paged Webex XML response carrying the meeting attendees as a list of participants.
 */
using System.Collections.Generic;

namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    public class GetMeetingAttendeeResponse : WebexXmlPaginableResponse
    {
        public List<MeetingParticipant> WebexMeetingAttendees { get; set; }
    }
}
