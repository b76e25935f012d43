using System.ServiceModel;
using System.Xml;

namespace Talmevel.Network
{
    /// <summary>
    /// A standard http binding with messages encoded using MTOM, used to send the
    /// primary data channel around.  
    ///
    /// MaxBufferPoolSize, MaxReceivedMessageSize and MaxBufferSize are set to 64 MB to allow
    /// for large message buffers.
    /// </summary>
    internal class ReceiverPrimaryHTTPBinding : BasicHttpBinding
    {
        public ReceiverPrimaryHTTPBinding() : base()
        {
            this.MessageEncoding = WSMessageEncoding.Mtom;
            this.MaxBufferPoolSize = 64 * 1024 * 1024;
            this.MaxReceivedMessageSize = this.MaxBufferPoolSize;
            // MaxBufferSize must equal MaxReceivedMessageSize under the default buffered transfer
            // mode; the cast is exact because 64 MB (67,108,864) fits in an int.
            this.MaxBufferSize = (int) this.MaxBufferPoolSize;
            // Lifts the XML reader limits so large array and string content is not rejected before
            // the size limits apply.
            this.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
        }
    }
}
