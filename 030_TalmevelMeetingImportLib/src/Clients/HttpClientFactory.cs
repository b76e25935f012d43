/*
 * Hands a plain HttpClient to each caller.
 */
using System.Net.Http;

namespace Talmevel.MeetingImport.Lib.Clients
{
    /// <inheritdoc />
    public class HttpClientFactory : IHttpClientFactory
    {
        /// <inheritdoc />
        public HttpClient CreateClient(string name)
        {
            // The name is ignored, so every caller gets a fresh default client.
            return new HttpClient();
        }
    }
}
