namespace Talmevel.Data.Public.Models.UploadAPI
{
    using System.Net;
    using Talmevel.Data.Public.Attributes;

    /// <summary>
    /// Exception thrown when the call to Upload API fails
    /// </summary>
    public class UploadAPIException : System.Exception
    {
        /// <summary>
        /// The error message
        /// </summary>
        public APIError Error { get; set; }

        /// <summary>
        /// The http code for the error, likely to be 400 (bad request) for most errors
        /// </summary>
        public HttpStatusCode HttpStatusCode { get; set; }

        /// <summary>
        /// Constructor with contents specified
        /// </summary>
        /// <param name="httpStatusCode"> The http code for the error </param>
        /// <param name="error"> The error message </param>
        public UploadAPIException(HttpStatusCode httpStatusCode, APIError error)
        {
            // The base Exception gets no message here, so Message holds the framework's default
            // text; the API details are read from Error and HttpStatusCode instead.
            this.Error = error;
            // No check is made that the status code matches the error, and a null error is stored
            // as it stands.
            this.HttpStatusCode = httpStatusCode;
        }
    }
}
