/*
 * Credentials sent in a Webex XML header: the email, the site name and the session ticket.
 */
namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    public class SecurityContext
    {
        public string email { get; set; }
        public string siteName { get; set; }
        public string sessionTicket { get; set; }
    }
}
