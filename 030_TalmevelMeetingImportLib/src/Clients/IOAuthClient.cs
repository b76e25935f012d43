using System.Threading.Tasks;

namespace Talmevel.MeetingImport.Lib.Clients
{
    public interface IOAuthClient
    {
        /// <summary>
        /// Returns a usable bearer token for the API.
        /// </summary>
        Task<string> GetAccessTokenAsync();

        /// <summary>
        /// Attempts to use the refresh token to gain an updated access token.
        /// Returns empty if refresh token is due to expire or is otherwise unsuccessful.
        /// </summary>
        Task<string> AttemptRefreshTokenAsync();
    }
}
