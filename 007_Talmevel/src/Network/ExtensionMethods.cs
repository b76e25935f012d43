/*
 * Maps a service address's URI scheme to a preconfigured WCF binding, so proxies can be built from
 * a URL alone. Every supported binding gets maximum reader quotas and a received-message limit of
 * the override, or 67108864 bytes (64 MiB) when none is given. https adds Transport security, and
 * net.pipe also caps connections and takes its receive timeout from shared settings.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Talmevel.Network
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Gets the WCF Binding to use for a given WCF Address
        /// </summary>
        /// <param name="pUri"></param>
        /// <returns></returns>
        public static Binding GetWCFBinding(this Uri pUri, int? maxReceivedMessageSizeOverride = null)
        {
            Binding pResult = null;

            switch (pUri.Scheme)
            {
                case "http":
                case "https":
                    pResult = new BasicHttpBinding();
                    (pResult as BasicHttpBinding).ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                    (pResult as BasicHttpBinding).MaxReceivedMessageSize = maxReceivedMessageSizeOverride ?? 67108864;
                    if (pUri.Scheme == "https")
                    {
                        (pResult as BasicHttpBinding).Security.Mode = BasicHttpSecurityMode.Transport;
                    }
                    break;
                case "net.pipe":
                    pResult = new NetNamedPipeBinding();
                    (pResult as NetNamedPipeBinding).ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                    (pResult as NetNamedPipeBinding).MaxReceivedMessageSize = maxReceivedMessageSizeOverride ?? 67108864;
                    (pResult as NetNamedPipeBinding).MaxConnections = 256;
                    // Only named pipes get a receive timeout here; the other bindings keep WCF
                    // defaults unless a caller changes them afterwards, as
                    // UniDirectionalServiceProxy.CreateUsingUrl does.
                    pResult.ReceiveTimeout = Talmevel.Shared.Settings.Default.NamedPipeIdleTimeout;
                    break;
                case "net.tcp":
                    pResult = new NetTcpBinding();
                    (pResult as NetTcpBinding).ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                    (pResult as NetTcpBinding).MaxReceivedMessageSize = maxReceivedMessageSizeOverride ?? 67108864;
                    break;
                default:
                    // Any other scheme, such as ws, throws, so callers never get a fallback
                    // binding.
                    throw new ArgumentException("Invalid WCF Uri schema: " + pUri.ToString());
            }

            return pResult;
        }
    }
}
