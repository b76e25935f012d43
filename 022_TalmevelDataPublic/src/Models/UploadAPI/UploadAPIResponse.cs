namespace Talmevel.Data.Public.Models.UploadAPI
{
    using Talmevel.Data.Public.Attributes;

    /// <summary>
    /// A general Upload API response
    /// </summary>
    public class UploadAPIResponse : APIError
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UploadAPIResponse()
            : base()
        {
        }

        /// <summary>
        /// Constructor with an error
        /// </summary>
        /// <param name="error">The error corresponding to this response</param>
        public UploadAPIResponse(APIError error)
            : base(error)
        {
        }
    }
}
