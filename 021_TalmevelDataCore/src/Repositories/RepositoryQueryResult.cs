using System.Collections.Generic;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Provides operation status information for repository queries.
    /// </summary>
    /// <typeparam name="TType">The type of object being returned in the query.</typeparam>
    public class RepositoryQueryResult<TType> : RepositoryItemResult<IEnumerable<TType>>
    {
        /// <summary>
        /// Protected so results are only built through the static factories, which keep the paging
        /// fields consistent with the result code.
        /// </summary>
        protected RepositoryQueryResult() { }
        
        /// <summary>
        /// If true, a subsequent query will find more information.
        /// </summary>
        public bool HasMorePages { get; private set; }
        
        /// <summary>
        /// The total count of items, if requested. HasMorePages indicates whether there are more or not without
        /// the client needing to query for the total count.  However, if the client has a strong use case for knowing
        /// the total, this can be populated.  This could lead to very slow queries and should be used only if absolutely
        /// necessary.
        /// </summary>
        public int? TotalCount { get; private set; }

        /// <summary>
        /// Creates a successful query result.
        /// </summary>
        /// <param name="data">The data the caller requested.</param>
        /// <param name="isAuthorized">Whether or not the user was authorized to perform the action and request the data.</param>
        /// <param name="hasMorePages">Indicates whether or not the data requested pass the page size boundaries or not.</param>
        /// <param name="totalCount">An optional total count of items that match the query.</param>
        /// <returns>A repository result indicating a success with the data.</returns>
        public static RepositoryQueryResult<TType> Success(IEnumerable<TType> data, bool isAuthorized, bool hasMorePages, int? totalCount)
        {
            // Paging fields are only set on success; every Fail leaves HasMorePages false and
            // TotalCount null.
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
        /// Creates a failed query result.
        /// </summary>
        /// <param name="resultCode">The result code that indicates the failure.</param>
        /// <param name="message">A message describing the failure.</param>
        /// <returns>A failed repository result.</returns>
        public new static RepositoryQueryResult<TType> Fail(ResultCode resultCode, string message)
        {
            // Hides the base Fail so the returned type stays a query result; calling through the
            // base type would give the plain item result instead.
            return new RepositoryQueryResult<TType>
            {
                ResultCode = resultCode,
                Message = message
            };
        }

        /// <summary>
        /// Creates a failed query result.
        /// </summary>
        /// <param name="resultCode">The result code that indicates the failure.</param>
        /// <param name="errorCode">A code that further describes the result code.</param>
        /// <param name="message">A message describing the failure.</param>
        /// <returns>A failed repository result.</returns>
        public new static RepositoryQueryResult<TType> Fail(ResultCode resultCode, string errorCode, string message)
        {
            // Also hides the base overload; keep these in step with the base factories when adding
            // fields.
            return new RepositoryQueryResult<TType>
            {
                ResultCode = resultCode,
                ErrorCode = errorCode,
                Message = message
            };
        }

        /// <summary>
        /// Creates a failed query result.
        /// </summary>
        /// <param name="error">An existing error result to copy.</param>
        /// <returns>A failed repository result.</returns>
        public new static RepositoryQueryResult<TType> Fail(RepositoryResult error)
        {
            // Routes through the three-argument overload so the copied error code is kept.
            return RepositoryQueryResult<TType>.Fail(error.ResultCode, error.ErrorCode, error.Message);
        }
    }
}
