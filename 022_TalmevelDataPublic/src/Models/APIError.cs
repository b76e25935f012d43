using System.Text;

using Talmevel.Data.Public.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// General error class that is included with public models when returning
    /// error information.
    /// </summary>
    public class APIError
    {
        /// <summary>
        /// The error instance included in the error.
        /// </summary>
        [PublicModelDocumentation(
            "Error",
            Description = "Error result returned if an error occurs in Talmevel, otherwise null or missing")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public APIErrorInternal Error { get; set; }

        /// <summary>
        /// Leaves Error null, which GetErrorJson reports as a null string.
        /// </summary>
        public APIError() { }

        public APIError(string errorCode, string message, bool success, string errorSource)
        {
            Error = new APIErrorInternal(errorCode, message, success, errorSource);
        }

        public APIError(APIError error)
        {
            // Shares the same APIErrorInternal instance rather than copying it, so a change made
            // through one APIError shows in the other. A null error throws.
            Error = error.Error;
        }

        public string GetErrorJson()
        {
            // A missing Error gives null rather than the text "null", which is what serializing a
            // null would produce.
            string output = null;

            if (Error != null)
            {
                // Only the inner object is serialized, so the JSON has no outer "Error" wrapper.
                output = JsonConvert.SerializeObject(Error);
            }

            return output;
        }

        /// <summary>
        /// Error information included in an APIError.
        /// </summary>
        public class APIErrorInternal
        {
            /// <summary>
            /// The error code that identifies the error.
            /// </summary>
            [PublicModelDocumentation(
                "ErrorCode",
                Description = "Internal error code")]
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public string ErrorCode { get; set; }

            /// <summary>
            /// The exception that causes the error.
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public string Message { get; set; }

            /// <summary>
            /// True if the request succeeded, regardless of whether there were additional 
            /// errors or warnings.
            /// </summary>
            [PublicModelDocumentation(
                "Success",
                Description = "If true the call succeed and this is a partial failure (or warning). If false the call failed overall")]
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public bool Success { get; set; }

            /// <summary>
            /// Describes the method that failed to execute, if available.
            /// </summary>
            [PublicModelDocumentation(
                "ErrorSource",
                Description = "Unique identifier of what caused this error")]
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public string ErrorSource { get; set; }

            public APIErrorInternal() { }

            public APIErrorInternal(string errorCode, string message, bool success, string errorSource)
            {
                ErrorCode = errorCode;
                Message = message;
                Success = success;
                ErrorSource = errorSource;
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder(Success ? "Success" : " Failure");
                // Each part is added only when it is not null. For example, ErrorCode "E1",
                // ErrorSource "Upload" and Message "bad" give "Success (E1) from Upload: bad", and
                // all three null give just "Success". Empty strings are still appended.
                if (ErrorCode != null)
                {
                    sb.Append(" (" + ErrorCode + ")");
                }

                if (ErrorSource != null)
                {
                    sb.Append(" from " + ErrorSource);
                }

                if (Message != null)
                {
                    sb.Append(": " + Message);
                }
                return sb.ToString();
            }
        }
    }
}
