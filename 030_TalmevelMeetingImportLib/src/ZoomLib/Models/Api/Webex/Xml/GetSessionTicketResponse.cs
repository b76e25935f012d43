/*
 * Response model adding a session ticket string to the inherited HttpApiResponse fields.
 */
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.MeetingImport.Lib.Models.Api.Webex;

namespace ZoomLib.Models.Api.Webex.Xml
{
    public class GetSessionTicketResponse : HttpApiResponse
    {
        public string SessionTicket { get; set; }
    }
}
