/*
 * Builds an IdentityModel TokenClient from a token endpoint address, client credentials and the
 * style used to send them.
 */
using System.Net.Http;
using IdentityModel.Client;

namespace Talmevel.MeetingImport.Lib.Clients
{
    public interface ITokenClientFactory
    {
        TokenClient CreateClient(
            string address,
            string clientId,
            string clientSecret,
            ClientCredentialStyle authenticationStyle);
    }
}
