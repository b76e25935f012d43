/*
 * Holds a participant's name and email, and can build one from an XML node by reading the name and
 * email elements under att:person.
 */
using System.Xml;

namespace Talmevel.MeetingImport.Lib.Models
{
    public class MeetingParticipant
    {
        public string Name { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Either field stays null when its node is missing, because of the null-conditional read.
        /// The manager must define the att and com prefixes, or SelectSingleNode throws.
        /// </summary>
        public static MeetingParticipant BuildFromWebexXmlNode(XmlNode xmlNode, XmlNamespaceManager xmlNamespaceManager)
        {
            return new MeetingParticipant
            {
                Name = xmlNode.SelectSingleNode("att:person/com:name", xmlNamespaceManager)?.InnerText,
                Email = xmlNode.SelectSingleNode("att:person/com:email", xmlNamespaceManager)?.InnerText
            };
        }
    }
}
