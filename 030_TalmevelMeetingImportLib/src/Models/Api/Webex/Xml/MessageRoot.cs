using System.Xml.Serialization;

namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    /// <summary>
    /// The root node of a Webex API message.
    /// </summary>
    [XmlRoot("message", IsNullable = false)]
    public class MessageRoot
    {
        /// <summary>
        /// Namespace prefixes written on the root element when the message is serialized.
        /// </summary>
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns { get; set; }
        public Header header { get; set; }
        public Body body { get; set; }

        // Custom properties for debugging.
        [XmlIgnore]
        public string logMethodName { get; set; }
    }
}
