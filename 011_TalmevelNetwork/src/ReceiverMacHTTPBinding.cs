using System.ServiceModel;
using System.Xml;

namespace Talmevel.Network
{
    /// <summary> 
    /// The Mac client requires that some properties of the HTTP(S) bindings, e.g. allowed Max
    /// message size and the text encoding to use, be adjusted to work with the server.
    /// So we provide this subclass that Macs can use to talk to Receivers, and the Mac client
    /// version of ISLReceiverFactory.OpenReceiver will return this type.
    /// When the Receiver version is bumped, the supported protocol between the client and
    /// receiver may be altered on https bound (or SSL required) ReceiverServices by server-side 
    /// code in IWebSiteProvider.cs to better suit Mac clients.
    /// </summary>
    internal class ReceiverMacHTTPBinding : BasicHttpBinding
    {
        /// <summary>
        /// Sets the Receiver Mac binding values for BasicHttpBinding
        /// </summary>
        public ReceiverMacHTTPBinding()
        {
            MessageEncoding = WSMessageEncoding.Text;
            // 64 * 1024 * 1024 = 67,108,864 bytes; the message and buffer limits below reuse this
            // value.
            this.MaxBufferPoolSize = 64 * 1024 * 1024; // 64MB
            this.MaxReceivedMessageSize = MaxBufferPoolSize;

            // The cast fits, since 67,108,864 is below int.MaxValue. In buffered transfer mode WCF
            // requires MaxBufferSize to equal MaxReceivedMessageSize.
            this.MaxBufferSize = (int)MaxBufferPoolSize;
            // Lifts the XML reader limits on depth, string length and array length, so large
            // messages also pass parsing.
            this.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
        }
    }
}
