using System.IO;
using System.Text;

namespace Talmevel.Shared
{
    /// <summary>
    /// Forces string encodings to be exclusively UTF-8 instead of UTF-16.
    /// </summary>
    public class Utf8StringWriter : StringWriter
    {
        /// <summary>
        /// StringWriter reports UTF-16 by default. Serializers such as XmlWriter copy this value
        /// into the XML declaration, so overriding it makes them declare UTF-8.
        /// </summary>
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
