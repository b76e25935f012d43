using System.Linq;
using System.Xml.Linq;

namespace Talmevel.Iso.Smil
{
    /// <summary>
    /// A SMIL document (the server manifests of smooth streaming) with access to the
    /// &lt;meta name="..." content="..."/&gt; settings in its head.
    /// </summary>
    public class SmilDocument : XDocument
    {
        public SmilDocument(XDocument other)
            : base(other)
        {
        }

        private XName SmilName(string localName)
        {
            return Root.Name.Namespace + localName;
        }

        private XElement GetMetaElement(string name)
        {
            var head = Root.Element(SmilName("head"));
            if (head == null)
            {
                return null;
            }
            return head.Elements(SmilName("meta")).FirstOrDefault(meta => (string)meta.Attribute("name") == name);
        }

        /// <summary>Returns the content of the named meta setting, or null when there is none.</summary>
        public string GetMeta(string name)
        {
            var meta = GetMetaElement(name);
            return meta == null ? null : (string)meta.Attribute("content");
        }

        /// <summary>Sets the content of the named meta setting, adding it (and the head) when missing.</summary>
        public void SetMeta(string name, string value)
        {
            var meta = GetMetaElement(name);
            if (meta == null)
            {
                var head = Root.Element(SmilName("head"));
                if (head == null)
                {
                    head = new XElement(SmilName("head"));
                    Root.AddFirst(head);
                }
                meta = new XElement(SmilName("meta"), new XAttribute("name", name));
                head.Add(meta);
            }
            meta.SetAttributeValue("content", value);
        }
    }

    /// <summary>
    /// The server manifest (.ism) that a live 'uuid' IsmBox carries: a SMIL document whose body
    /// lists the tracks. A new instance starts with an empty head and body.
    /// </summary>
    public class IsmDocument : SmilDocument
    {
        public IsmDocument()
            : base(XDocument.Parse(@"<smil xmlns=""http://www.w3.org/2001/SMIL20/Language""><head /><body /></smil>"))
        {
        }

        public IsmDocument(XDocument other)
            : base(other)
        {
        }
    }
}
