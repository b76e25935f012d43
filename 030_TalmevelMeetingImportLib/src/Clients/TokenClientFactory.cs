using System.Net.Http;
using IdentityModel.Client;

namespace Talmevel.MeetingImport.Lib.Clients
{
    public class TokenClientFactory : ITokenClientFactory
    {
        public TokenClient CreateClient(string address, string clientId, string clientSecret, AuthenticationStyle authenticationStyle)
        {
            // Each call creates a new TokenClient with its own HttpClientHandler.
            return new TokenClient(address, clientId, clientSecret, new HttpClientHandler(), authenticationStyle);
        }
    }
}
