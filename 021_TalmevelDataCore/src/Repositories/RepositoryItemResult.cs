using Talmevel.Shared;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Provides an item and the result of the repository operation.
    /// </summary>
    /// <typeparam name="TItem">The item type being returned.</typeparam>
    public class RepositoryItemResult<TItem> : RepositoryResult
    {
        /// <summary>
        /// Gets the data that was requested.
        /// </summary>
        public TItem Data
        {
            // Left at the default for TItem by the plain Fail overloads, so read it only after
            // checking ResultCode.
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether or not the user was authorized to perform the action.  The return value
        /// of <see cref="Data"/> is undefined if IsAuthorized is false.
        /// </summary>
        public bool IsAuthorized
        {
            // Defaults to false on every Fail overload that does not take it, so a failure never
            // claims authorization by accident.
            get;
            set;
        }

        /// <summary>
        /// Creates a successful result.
        /// </summary>
        /// <param name="data">The data the caller requested.</param>
        /// <param name="isAuthorized">Whether or not the user was authorized to perform the action and request the data.</param>
        /// <returns>A repository result indicating a success with the data.</returns>
        public static RepositoryItemResult<TItem> Success(TItem data, bool isAuthorized)
        {
            // ErrorCode stays null here, not empty, because only the constructors on
            // RepositoryResult fill it with an empty string.
            return new RepositoryItemResult<TItem> 
            { 
                Data = data, 
                IsAuthorized = isAuthorized, 
                ResultCode = ResultCode.Success 
            };
        }

        /// <summary>
        /// Creates a failed repository result.
        /// </summary>
        /// <param name="resultCode">The result code that indicates the failure.</param>
        /// <param name="message">A message describing the failure.</param>
        /// <returns>A failed repository result.</returns>
        public static RepositoryItemResult<TItem> Fail(ResultCode resultCode, string message)
        {
            // Data and IsAuthorized keep their defaults; use FailWithContext when the caller still
            // needs partial data.
            return new RepositoryItemResult<TItem>
            {
                ResultCode = resultCode,
                Message = message
            };
        }

        /// <summary>
        /// Creates a failed repository result.
        /// </summary>
        /// <param name="resultCode">The result code that indicates the failure.</param>
        /// <param name="errorCode">A code that further describes the result code.</param>
        /// <param name="message">A message describing the failure.</param>
        /// <returns>A failed repository result.</returns>
        public static RepositoryItemResult<TItem> Fail(ResultCode resultCode, string errorCode, string message)
        {
            return new RepositoryItemResult<TItem>
            {
                ResultCode = resultCode,
                ErrorCode = errorCode,
                Message = message
            };
        }

        /// <summary>
        /// Creates a failed repository result.
        /// </summary>
        /// <param name="error">An existing error result to copy.</param>
        /// <returns>A failed repository result.</returns>
        public static RepositoryItemResult<TItem> Fail(RepositoryResult error)
        {
            // Copies code, error code and message only; the source object is not kept, so changing
            // it later does not affect this result.
            return RepositoryItemResult<TItem>.Fail(error.ResultCode, error.ErrorCode, error.Message);
        }

        /// <summary>
        /// Creates a failed repository result with context.
        /// </summary>
        /// <param name="resultCode">The result code that indicates the failure.</param>
        /// <param name="message">A message describing the failure.</param>
        /// <param name="data">The data that the caller requested.</param>
        /// <param name="isAuthorized">Whether or not the user was authorized to perform the action and request the data.</param>
        /// <returns>A failed repository result.</returns>
        public static RepositoryItemResult<TItem> FailWithContext(
            ResultCode resultCode,
            string message,
            TItem data,
            bool isAuthorized)
        {
            // Guards the rule that a context failure is never a success; a success code here fails
            // the argument check before any result is built.
            ChkArg.AreNotEqual(resultCode, ResultCode.Success);
            return new RepositoryItemResult<TItem>
            {
                ResultCode = resultCode,
                Message = message,
                Data = data,
                IsAuthorized = isAuthorized
            };
        }

        /// <summary>
        /// Creates a failed repository result with context.
        /// </summary>
        /// <param name="error">A repository error to be copied.</param>
        /// <param name="data">The data that the caller requested.</param>
        /// <param name="isAuthorized">Whether or not the user was authorized to perform the action and request the data.</param>
        /// <returns>A failed repository result.</returns>
        public static RepositoryItemResult<TItem> FailWithContext(RepositoryResult error, TItem data, bool isAuthorized)
        {
            // Same guard as the overload above, applied to the copied code so a successful result
            // cannot be turned into a failure with context.
            ChkArg.AreNotEqual(error.ResultCode, ResultCode.Success);
            return new RepositoryItemResult<TItem>
            {
                ResultCode = error.ResultCode,
                Message = error.Message,
                ErrorCode = error.ErrorCode,
                Data = data,
                IsAuthorized = isAuthorized
            };
        }
    }

    /// <summary>
    /// Non-generic companion so callers can let the compiler infer TItem from the data argument
    /// instead of naming it.
    /// </summary>
    public static class RepositoryItemResult
    {
        /// <summary>
        /// Creates a successful <see cref="RepositoryItemResult{TItem}"/> with the given properties.
        /// </summary>
        /// <typeparam name="TItem">The item type being returned.</typeparam>
        /// <param name="data">The data the caller requested.</param>
        /// <param name="isAuthorized">Whether or not the user was authorized to perform the action and request the data.</param>
        /// <returns>A repository result indicating a success with the data.</returns>
        public static RepositoryItemResult<TItem> Success<TItem>(TItem data, bool isAuthorized)
        {
            // Delegates so both entry points build results the same way.
            return RepositoryItemResult<TItem>.Success(data, isAuthorized);
        }

        /// <summary>
        /// Creates a failed repository result with context.
        /// </summary>
        /// <typeparam name="TItem">The type of object that the repository result contains.</typeparam>
        /// <param name="resultCode">The result code that indicates the failure.</param>
        /// <param name="message">A message describing the failure.</param>
        /// <param name="data">The data that the caller requested.</param>
        /// <param name="isAuthorized">Whether or not the user was authorized to perform the action and request the data.</param>
        /// <returns>A failed repository result.</returns>
        public static RepositoryItemResult<TItem> FailWithContext<TItem>(
            ResultCode resultCode,
            string message,
            TItem data,
            bool isAuthorized)
        {
            return RepositoryItemResult<TItem>.FailWithContext(resultCode, message, data, isAuthorized);
        }

        /// <summary>
        /// Creates a failed repository result with context.
        /// </summary>
        /// <typeparam name="TItem">The type of object that the repository result contains.</typeparam>
        /// <param name="error">A repository error to be copied.</param>
        /// <param name="data">The data that the caller requested.</param>
        /// <param name="isAuthorized">Whether or not the user was authorized to perform the action and request the data.</param>
        /// <returns>A failed repository result.</returns>
        public static RepositoryItemResult<TItem> FailWithContext<TItem>(RepositoryResult error, TItem data, bool isAuthorized)
        {
            return RepositoryItemResult<TItem>.FailWithContext(error, data, isAuthorized);
        }
    }
}
