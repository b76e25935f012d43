/*
 * Supplies HttpClient instances looked up by a caller-given name.
 */
using System.Net.Http;

namespace Talmevel.MeetingImport.Lib.Clients
{
    public interface IHttpClientFactory
    {
        HttpClient CreateClient(string name);
    }
}
