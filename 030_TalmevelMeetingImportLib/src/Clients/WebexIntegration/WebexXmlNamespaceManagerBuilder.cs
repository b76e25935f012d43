/*
 * Builds an XmlNamespaceManager that maps short prefixes to Webex XML schema namespace URIs, so
 * XPath queries over Webex XML can use prefixed names. The constructor registers the serv and com
 * prefixes; callers chain further Add calls, each returning the builder, and then call Build.
 */
using System.Xml;

namespace Talmevel.MeetingImport.Lib.Clients.WebexIntegration
{
    public class WebexXmlNamespaceManagerBuilder
    {
        /// <summary>
        /// Every Add call changes this one instance, and Build returns the same object, so Add
        /// calls made after Build still change a manager already handed out.
        /// </summary>
        private XmlNamespaceManager xmlNamespaceManager;

        /// <summary>
        /// Giving it the name table of the parsed document keeps the namespace names atomized in
        /// the same table the XPath queries use.
        /// </summary>
        public WebexXmlNamespaceManagerBuilder(XmlNameTable xmlNameTable)
        {
            xmlNamespaceManager = new XmlNamespaceManager(xmlNameTable);
            AddService();
            AddCommon();
        }

        public WebexXmlNamespaceManagerBuilder AddService()
        {
            xmlNamespaceManager.AddNamespace("serv", "http://www.webex.com/schemas/2002/06/service");
            return this;
        }
        public WebexXmlNamespaceManagerBuilder AddCommon()
        {
            xmlNamespaceManager.AddNamespace("com", "http://www.webex.com/schemas/2002/06/common");
            return this;
        }
        /// <summary>
        /// Prefixes other than serv and com are registered only when their Add method is called, so
        /// an XPath expression using use: before AddUser fails when evaluated.
        /// </summary>
        public WebexXmlNamespaceManagerBuilder AddUser()
        {
            xmlNamespaceManager.AddNamespace("use", "http://www.webex.com/schemas/2002/06/service/user");
            return this;
        }
        public WebexXmlNamespaceManagerBuilder AddEp()
        {
            xmlNamespaceManager.AddNamespace("ep", "http://www.webex.com/schemas/2002/06/service/ep");
            return this;
        }
        public WebexXmlNamespaceManagerBuilder AddMeeting()
        {
            xmlNamespaceManager.AddNamespace("meet", "http://www.webex.com/schemas/2002/06/service/meeting");
            return this;
        }
        public WebexXmlNamespaceManagerBuilder AddAttendee()
        {
            xmlNamespaceManager.AddNamespace("att", "http://www.webex.com/schemas/2002/06/service/attendee");
            return this;
        }
        public XmlNamespaceManager Build()
        {
            return xmlNamespaceManager;
        }
    }
}
