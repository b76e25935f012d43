using System.Xml.Serialization;

namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    /// <summary>
    /// Content of a Webex XML request. type (written as xsi:type) names the request; only the fields that
    /// request uses are set, and unset ones are left out of the XML.
    /// </summary>
    public class BodyContent
    {
        [XmlAttribute("type", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string type { get; set; }

        public string accessToken { get; set; }

        public ListControl listControl { get; set; }

        public CreateTimeScope createTimeScope { get; set; }

        public string recordingID { get; set; }

        public string sessionKey { get; set; }

        public string meetingKey { get; set; }
    }
}
