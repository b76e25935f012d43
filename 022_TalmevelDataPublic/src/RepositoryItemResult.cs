using Talmevel.Common;

namespace Talmevel.Data.Public
{
    /// <summary>
    /// Result class for SessionRepository, UserRepository, etc. methods returning
    /// a single model object.
    /// Contains the return object as well as error information.
    /// </summary>
    public class RepositoryItemResult<TItem> : RepositoryResult
    {
        /// <summary>
        /// Create a successful RepositoryItemResult.
        /// </summary>
        public static RepositoryItemResult<TItem> Success(
            TItem data,
            bool isAuthorized)
        {
            // IsAuthorized comes from the caller and is not implied by success, so a successful
            // result can still report the user as not authorized.
            return new RepositoryItemResult<TItem>
            {
                Data = data,
                IsAuthorized = isAuthorized,
                ResultCode = ResultCode.Success
            };
        }

        /// <summary>
        /// Create a failed RepositoryItemResult.
        /// </summary>
        /// <param name="resultCode">The code describing the general reason for this failure.</param>
        /// <param name="message">The message describing the result.</param>
        public static RepositoryItemResult<TItem> Fail(ResultCode resultCode, string message)
        {
            // Data stays at its default, IsAuthorized stays false and ErrorCode stays null rather
            // than empty, because the protected base constructor sets nothing.
            return new RepositoryItemResult<TItem>
            {
                ResultCode = resultCode,
                Message = message,
            };
        }

        /// <summary>
        /// Create a failed RepositoryItemResult with an error code.
        /// </summary>
        /// <param name="resultCode">The code describing the general reason for this failure.</param>
        /// <param name="errorCode">
        ///     A specific error code that explains why this failed,
        ///     and maps to a localized string explaining the failure.
        /// </param>
        /// <param name="message">The message describing the result.</param>
        public static RepositoryItemResult<TItem> Fail(ResultCode resultCode, string errorCode, string message)
        {
            // Keeps the specific code that maps to a localized message, alongside the general
            // ResultCode.
            return new RepositoryItemResult<TItem>
            {
                ResultCode = resultCode,
                ErrorCode = errorCode,
                Message = message
            };
        }

        /// <summary>
        /// Create a failed RepositoryItemResult from another failed RepositoryResult.
        /// </summary>
        public static RepositoryItemResult<TItem> Fail(RepositoryResult error)
        {
            // Copies only the result code, error code and message. Data from a richer source
            // result is not carried over, and a null error throws NullReferenceException.
            return Fail(error.ResultCode, error.ErrorCode, error.Message);
        }

        /// <summary>
        /// Create a failed RepositoryItemResult with additional context details.
        /// </summary>
        /// <param name="resultCode">The code describing the general reason for this failure.</param>
        /// <param name="message">The message describing the result.</param>
        /// <param name="data">Any data related to this result.</param>
        /// <param name="isAuthorized">The authorization status of the current user.</param>
        public static RepositoryItemResult<TItem> FailWithContext(
            ResultCode resultCode,
            string message,
            TItem data,
            bool isAuthorized)
        {
            // Success is the value resultCode is checked against, because this overload is for
            // failures that still carry Data and IsAuthorized.
            ChkArg.AreNotEqual(resultCode, ResultCode.Success, nameof(resultCode));

            return new RepositoryItemResult<TItem>
            {
                ResultCode = resultCode,
                Message = message,
                Data = data,
                IsAuthorized = isAuthorized
            };
        }

        /// <summary>
        /// Create a failed RepositoryItemResult from another failed RepositoryResult. Includes additional
        /// context details.
        /// </summary>
        /// <param name="error">A failed RepositoryResult that contains details about the operation failure.</param>
        /// <param name="data">Any data related to this result.</param>
        /// <param name="isAuthorized">The authorization status of the current user.</param>
        public static RepositoryItemResult<TItem> FailWithContext(
            RepositoryResult error,
            TItem data,
            bool isAuthorized)
        {
            // A null error fails on this line before anything is built. nameof(error.ResultCode)
            // yields just "ResultCode".
            ChkArg.AreNotEqual(error.ResultCode, ResultCode.Success, nameof(error.ResultCode));

            // Unlike the resultCode-and-message overload, this one also copies ErrorCode from
            // error.
            return new RepositoryItemResult<TItem>
            {
                ResultCode = error.ResultCode,
                Message = error.Message,
                ErrorCode = error.ErrorCode,
                Data = data,
                IsAuthorized = isAuthorized
            };
        }

        /// <summary>
        /// The return data of the method.
        /// </summary>
        public TItem Data { get; set; }

        /// <summary>
        /// Boolean indicating if the user has the authorization
        /// to view this object.
        /// </summary>
        public bool IsAuthorized { get; set; }
    }

    /// <summary>
    /// Helpers to get generic type parameter inference
    /// </summary>
    public static class RepositoryItemResult
    {
        /// <summary>
        /// Create a successful RepositoryItemResult.
        /// </summary>
        public static RepositoryItemResult<TItem> Success<TItem>(
            TItem data,
            bool isAuthorized)
        {
            // The non-generic class lets the compiler infer TItem from data. For example,
            // RepositoryItemResult.Success(user, true) needs no explicit type argument.
            return RepositoryItemResult<TItem>.Success(data, isAuthorized);
        }

        /// <summary>
        /// Create a failed RepositoryItemResult with additional context details.
        /// </summary>
        /// <param name="resultCode">The code describing the general reason for this failure.</param>
        /// <param name="message">The message describing the result.</param>
        /// <param name="data">Any data related to this result.</param>
        /// <param name="isAuthorized">The authorization status of the current user.</param>
        public static RepositoryItemResult<TItem> FailWithContext<TItem>(
            ResultCode resultCode,
            string message,
            TItem data,
            bool isAuthorized)
        {
            // Passes straight through, so the Success check in the generic overload still applies.
            return RepositoryItemResult<TItem>.FailWithContext(resultCode, message, data, isAuthorized);
        }

        /// <summary>
        /// Create a failed RepositoryItemResult from another failed RepositoryResult. Includes additional
        /// context details.
        /// </summary>
        /// <param name="error">A failed RepositoryResult that contains details about the operation failure.</param>
        /// <param name="data">Any data related to this result.</param>
        /// <param name="isAuthorized">The authorization status of the current user.</param>
        public static RepositoryItemResult<TItem> FailWithContext<TItem>(
            RepositoryResult error,
            TItem data,
            bool isAuthorized)
        {
            // Passes straight through. A bare null literal for data gives the compiler no type to
            // infer TItem from.
            return RepositoryItemResult<TItem>.FailWithContext(error, data, isAuthorized);
        }
    }
}
