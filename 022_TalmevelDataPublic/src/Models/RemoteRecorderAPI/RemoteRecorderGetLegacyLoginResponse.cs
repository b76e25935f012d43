using Talmevel.Data.Public.Models;
using System.Net;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// API response object for GetLegacyLogin
    /// </summary>
    public class RemoteRecorderGetLegacyLoginResponse : APIError
    {
        /// <summary>
        /// The login cookie: see <see cref="RemoteRecorderApi.GetLegacyLogin"/>
        /// </summary>
        public Cookie LoginCookie { get; set; }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public RemoteRecorderGetLegacyLoginResponse() : base()
        {
        }

        /// <summary>
        /// Constructor with error - this will be the most common constructor
        /// </summary>
        /// <param name="error">The API error</param>
        public RemoteRecorderGetLegacyLoginResponse(APIError error) : base(error)
        {
        }
    }
}
