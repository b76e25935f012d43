/*
 * Webex XML API response carrying the session ticket string it returned.
 */
namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    public class GetSessionTicketResponse : HttpApiResponse
    {
        public string SessionTicket { get; set; }
    }
}
