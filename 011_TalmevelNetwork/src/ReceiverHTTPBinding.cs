/*
 * Sets up a BasicHttpBinding for MTOM messages up to 64L << 20 = 67,108,864 bytes, uses that same
 * cap for buffers, and lifts all XML reader quotas.
 */
namespace Talmevel.Network
{
    using System.ServiceModel;
    using System.Xml;

    public class ReceiverHTTPBinding : BasicHttpBinding
    {
        public ReceiverHTTPBinding()
        {
            MessageEncoding = WSMessageEncoding.Mtom;

            this.MaxBufferPoolSize = 64L << 20;
            this.MaxReceivedMessageSize = this.MaxBufferPoolSize;
            this.MaxBufferSize = (int)this.MaxBufferPoolSize;

            this.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
        }
    }
}
