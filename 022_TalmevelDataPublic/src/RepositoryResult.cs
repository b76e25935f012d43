using System.Globalization;
using System.Net;

namespace Talmevel.Data.Public
{
    /// <summary>
    /// Result class for SessionRepository, UserRepository, etc.
    /// methods that only need a result code and error message.
    /// </summary>
    public class RepositoryResult
    {
        /// <summary>
        /// Construct a RepositoryResult.
        /// </summary>
        /// <param name="resultCode">The code describing whether the operation was successful.</param>
        public RepositoryResult(ResultCode resultCode)
            : this(resultCode, string.Empty, string.Empty)
        {

        }

        /// <summary>
        /// Construct a RepositoryResult.
        /// </summary>
        /// <param name="resultCode">The code describing the general reason for this failure.</param>
        /// <param name="message">The message describing the result.</param>
        public RepositoryResult(ResultCode resultCode, string message)
            : this(resultCode, string.Empty, message)
        {

        }

        /// <summary>
        /// Construct a RepositoryResult.
        /// </summary>
        /// <param name="resultCode">The code describing the general reason for this failure.</param>
        /// <param name="errorCode">
        ///     A specific error code that explains why this failed,
        ///     and maps to a localized string explaining the failure.
        /// </param>
        /// <param name="message">The message describing the result.</param>
        public RepositoryResult(ResultCode resultCode, string errorCode, string message)
        {
            // The one- and two-argument constructors pass empty strings, so an omitted ErrorCode
            // or Message is empty rather than null. The protected constructor leaves both null.
            ResultCode = resultCode;
            ErrorCode = errorCode;
            Message = message;
        }

        /// <summary>
        /// Don't use default constructor to guarantee immutability.
        /// Use static helper methods instead.
        /// </summary>
        protected RepositoryResult()
        {
        }

        /// <summary>
        /// The code describing the general reason for this failure.
        /// </summary>
        public ResultCode ResultCode { get; set; }

        /// <summary>
        /// A specific error code that explains why this failed,
        /// and maps to a localized string explaining the failure.
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// The message describing the result.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets the appropriate HTTP status code based on this repository result's <see cref="ResultCode"/>
        /// </summary>
        /// <returns>An allowed HTTP status code based on this repository result's result code.</returns>
        public HttpStatusCode GetHttpStatusCode()
        {
            // Every ResultCode needs a case here. A code without one throws instead of mapping to
            // a fallback status.
            switch (ResultCode)
            {
                case ResultCode.NotFound:
                    return HttpStatusCode.NotFound;

                // All of these map to 400, including AlreadyExists, which is not reported as 409
                // Conflict.
                case ResultCode.InvalidSource:
                case ResultCode.InvalidPagingParameters:
                case ResultCode.InvalidFilter:
                case ResultCode.InvalidIncludeOptions:
                case ResultCode.InvalidContext:
                case ResultCode.AlreadyExists:
                    return HttpStatusCode.BadRequest;

                // Reported as 401 rather than 403 Forbidden.
                case ResultCode.Unauthorized:
                    return HttpStatusCode.Unauthorized;

                case ResultCode.Success:
                    return HttpStatusCode.OK;

                case ResultCode.InvalidMethod:
                    return HttpStatusCode.MethodNotAllowed;

                case ResultCode.InternalError:
                    return HttpStatusCode.InternalServerError;

                // A precondition of the call was not met.
                case ResultCode.PreconditionFailed:
                    return HttpStatusCode.PreconditionFailed;

                // As above, but indicates actual If-Match, not just another precondition.
                case ResultCode.PreconditionRequired:
                    // Both precondition codes give 412, so only ResultCode, not the status, tells
                    // them apart.
                    return HttpStatusCode.PreconditionFailed;

                 // Indicates a server-side event blocked the API call.
                case ResultCode.ServerBusy:
                // A deadlock is transient too, so the caller may retry.
                case ResultCode.Deadlock:
                    return HttpStatusCode.ServiceUnavailable;

                default:
                    // An undefined value cast to ResultCode also reaches this point, and the
                    // message shows it as its number.
                    throw new System.NotSupportedException(
                        string.Format("ResultCode type {0} is not supported", ResultCode));
            }
        }

        /// <summary>
        /// Converts this repository result to a string representation, which has the form:
        /// "Result=Success, Error=ErrorCode, Message=The message."
        /// </summary>
        /// <returns>A string representation of this repository result.</returns>
        public override string ToString()
        {
            // Nulls print as "(null)", so null and empty read differently. For example, new
            // RepositoryResult(ResultCode.NotFound) gives "Result=NotFound, Error=, Message=".
            // InvariantCulture keeps the text the same under any server locale.
            return string.Format(
                CultureInfo.InvariantCulture,
                "Result={0}, Error={1}, Message={2}",
                ResultCode,
                ErrorCode ?? "(null)",
                Message ?? "(null)");
        }
    }
}
