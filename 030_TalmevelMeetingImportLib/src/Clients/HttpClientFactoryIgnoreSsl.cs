/*
 * Creates HttpClients whose handler accepts any server certificate.
 */
using System.Net.Http;

namespace Talmevel.MeetingImport.Lib.Clients
{
    /// <inheritdoc />
    public class HttpClientFactoryIgnoreSsl : IHttpClientFactory
    {
        /// <inheritdoc />
        public HttpClient CreateClient(string name)
        {
            // The callback returns true whatever the certificate, chain or errors, so HTTPS
            // requests go ahead even when validation fails; the name argument is ignored.
            return new HttpClient(
                new HttpClientHandler
                {
                    ServerCertificateCustomValidationCallback = (message, cert, chain, errors) =>
                        true
                });
        }
    }
}
