/*
 * Header of a Webex XML message, holding its security context.
 */
namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    public class Header
    {
        public SecurityContext securityContext { get; set; }
    }
}
