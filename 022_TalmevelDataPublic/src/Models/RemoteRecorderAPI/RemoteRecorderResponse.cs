using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// Basic unspecific remote recorder API response class that is used for those API calls where the response body is empty
    /// </summary>
    public class RemoteRecorderResponse : APIError
    {
        /// <summary>
        /// Empty constructor
        /// </summary>
        public RemoteRecorderResponse() : base()
        {
        }

        /// <summary>
        /// Constructor with error - this will be the most common constructor
        /// </summary>
        /// <param name="error">The API error</param>
        public RemoteRecorderResponse(APIError error) : base(error)
        {
        }
    }
}
