/*
 * Holds the body content of a Webex XML message root.
 */
namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    public class Body
    {
        public BodyContent bodyContent { get; set; }
    }
}
