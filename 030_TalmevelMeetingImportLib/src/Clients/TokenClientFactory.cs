/*
 * Builds an IdentityModel token client that posts to the given endpoint with the client id and
 * secret in the chosen credential style, each on a new HttpClient.
 */
using System.Net.Http;
using IdentityModel.Client;

namespace Talmevel.MeetingImport.Lib.Clients
{
    public class TokenClientFactory : ITokenClientFactory
    {
        public TokenClient CreateClient(string address, string clientId, string clientSecret, ClientCredentialStyle authenticationStyle)
        {
            return new TokenClient(new HttpClient(new HttpClientHandler()), new TokenClientOptions { Address = address, ClientId = clientId, ClientSecret = clientSecret, ClientCredentialStyle = authenticationStyle });
        }
    }
}
