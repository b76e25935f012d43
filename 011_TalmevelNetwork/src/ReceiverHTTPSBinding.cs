/*
 * Applies the same MTOM and 64 MiB limits to BasicHttpsBinding; the cap fits an int, so the
 * MaxBufferSize cast keeps its value.
 */
namespace Talmevel.Network
{
    using System.ServiceModel;
    using System.Xml;

    public class ReceiverHTTPSBinding : BasicHttpsBinding
    {
        public ReceiverHTTPSBinding()
        {
            MessageEncoding = WSMessageEncoding.Mtom;

            this.MaxBufferPoolSize = 64L << 20;
            this.MaxReceivedMessageSize = this.MaxBufferPoolSize;
            this.MaxBufferSize = (int)this.MaxBufferPoolSize;

            this.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
        }
    }
}
