using System.Collections.Generic;

namespace Talmevel.Data.Public
{
    /// <summary>
    /// Repository result for query-related data. These results have paginated
    /// metadata in addition to the result information.
    /// </summary>
    public class RepositoryQueryResult<TType> : RepositoryItemResult<IEnumerable<TType>>
    {
        /// <summary>
        /// Don't use default constructor to guarantee immutability.
        /// Use static helper methods instead.
        /// </summary>
        protected RepositoryQueryResult()
        {
        }

        /// <summary>
        /// Create a successful RepositoryQueryResult.
        /// </summary>
        public static RepositoryQueryResult<TType> Success(
            IEnumerable<TType> data,
            bool isAuthorized,
            bool hasMorePages,
            int? totalCount)
        {
            // Only code inside this class can build one, because the constructor is protected.
            // HasMorePages and TotalCount have private setters and are set only here. A null
            // totalCount stays null, which is distinct from a count of 0.
            return new RepositoryQueryResult<TType>
            {
                Data = data,
                IsAuthorized = isAuthorized,
                ResultCode = ResultCode.Success,
                HasMorePages = hasMorePages,
                TotalCount = totalCount
            };
        }

        /// <summary>
        /// Create a failed RepositoryQueryResult.
        /// </summary>
        /// <param name="resultCode">The code describing the general reason for this failure.</param>
        /// <param name="message">The message describing the result.</param>
        public static RepositoryQueryResult<TType> Fail(ResultCode resultCode, string message)
        {
            // On failure HasMorePages is false, TotalCount is null and Data is null. This looks
            // like an empty last page unless ResultCode is checked first.
            return new RepositoryQueryResult<TType>
            {
                ResultCode = resultCode,
                Message = message,
            };
        }

        /// <summary>
        /// Create a failed RepositoryQueryResult with an error code.
        /// </summary>
        /// <param name="resultCode">The code describing the general reason for this failure.</param>
        /// <param name="errorCode">
        ///     A specific error code that explains why this failed,
        ///     and maps to a localized string explaining the failure.
        /// </param>
        /// <param name="message">The message describing the result.</param>
        public static RepositoryQueryResult<TType> Fail(ResultCode resultCode, string errorCode, string message)
        {
            return new RepositoryQueryResult<TType>
            {
                ResultCode = resultCode,
                ErrorCode = errorCode,
                Message = message,
            };
        }

        /// <summary>
        /// Create a failed RepositoryQueryResult from another failed RepositoryResult.
        /// </summary>
        public static RepositoryQueryResult<TType> Fail(RepositoryResult error)
        {
            // Declared again so that the result type is RepositoryQueryResult rather than the
            // inherited item result. A null error throws NullReferenceException.
            return Fail(error.ResultCode, error.ErrorCode, error.Message);
        }

        /// <summary>
        /// True if there are additional pages of results; false
        /// otherwise.
        /// </summary>
        public bool HasMorePages { get; private set; }

        /// <summary>
        /// The total number of entities matching the specified filters and criteria.
        /// </summary>
        public int? TotalCount { get; private set; }
    }
}
