using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// This is a set of helper methods to perform common record repositories
    /// tasks such as basic conversions between Core and Public data models
    /// </summary>
    public static class RepositoryHelpers
    {
        #region Constants

        public const string NotAuthenticatedMessage = "User is not authenticated";
        public const string NotFoundMessage = "Object not found";
        public const string NotAuthorizedMessage = "Not authorized";
        public const string AlreadyExistsMessage = "Object already exists";
        public const string InternalErrorMessage = "Unexpected internal error";
        public const string InvalidMethodMessage = "Method is not supported";
        public const string UnsupportedIncludeOptionsMessage = "Include options are not supported for the type";
        public const string InvalidIncludeOptionsMessage = "Include option is not supported";
        public const string InvalidPagingParametersMessage = "Invalid paging parameters specified";
        public const string CannotModifyAclsMessages = "Access recipient can't have its permissions modified";        

        #endregion

        #region Repository Helpers

        /// <summary>
        /// Checks if the result has an error related to authorization which is not considered
        /// an exception by the HTTP layer.
        /// </summary>
        /// <param name="result">result to check</param>
        /// <returns>true if it is an authorization error</returns>
        public static bool NeedsAuthorization<TResult>(RepositoryItemResult<TResult> result)
        {
            // A successful result can still be unauthorized; that case is reported to the caller
            // rather than treated as a failure.
            return result.ResultCode == ResultCode.Success && !result.IsAuthorized;
        }

        /// <summary>
        /// Converts from a core result to a public result
        /// </summary>
        /// <typeparam name="TSource">source type</typeparam>
        /// <typeparam name="TTarget">target type</typeparam>
        /// <param name="sourceResult">source result</param>
        /// <param name="conversion">callback to the conversion method</param>
        /// <param name="context">request context</param>
        /// <returns>public repository result</returns>
        public static RepositoryItemResult<TTarget> ConvertResult<TSource, TTarget>(RepositoryItemResult<TSource> sourceResult, Func<TSource, RepositoryRequestContext, TTarget> conversion, RepositoryRequestContext context)
        {
            if (sourceResult.ResultCode == ResultCode.Success)
            {
                // Success with null data stays successful with default(TTarget); the conversion is
                // never called with null.
                TTarget convertedObject = (sourceResult.Data == null) ? default(TTarget) : conversion(sourceResult.Data, context);
                return RepositoryItemResult<TTarget>.Success(convertedObject, sourceResult.IsAuthorized);
            }
            else if (sourceResult.Data != null)
            {
                // A failure that still carries data keeps that data, converted, as context for the
                // failure.
                return RepositoryItemResult<TTarget>.FailWithContext(sourceResult, conversion(sourceResult.Data, context), sourceResult.IsAuthorized);
            }
            else
            {
                return RepositoryItemResult<TTarget>.Fail(sourceResult);
            }
        }

        /// <summary>
        /// Converts from a core result to a public result
        /// </summary>
        /// <typeparam name="TSource">source type</typeparam>
        /// <typeparam name="TTarget">target type</typeparam>
        /// <param name="sourceResult">source result</param>
        /// <param name="conversion">callback to the conversion method</param>
        /// <param name="context">request context</param>
        /// <returns>public repository result</returns>
        public static RepositoryItemResult<TTarget> ConvertResult<TSource, TTarget>(RepositoryItemResult<TSource> sourceResult, Func<TSource, IncludeOptions, RepositoryRequestContext, TTarget> conversion, IncludeOptions includes, RepositoryRequestContext context)
        {
            if (sourceResult.ResultCode == ResultCode.Success)
            {
                TTarget convertedObject = (sourceResult.Data == null) ? default(TTarget) : conversion(sourceResult.Data, includes, context);
                return RepositoryItemResult<TTarget>.Success(convertedObject, sourceResult.IsAuthorized);
            }
            else if (sourceResult.Data != null)
            {
                return RepositoryItemResult<TTarget>.FailWithContext(sourceResult, conversion(sourceResult.Data, includes, context), sourceResult.IsAuthorized);
            }
            else
            {
                return RepositoryItemResult<TTarget>.Fail(sourceResult);
            }
        }

        /// <summary>
        /// Converts from a core result to a public result
        /// </summary>
        /// <typeparam name="TSource">source type</typeparam>
        /// <typeparam name="TTarget">target type</typeparam>
        /// <param name="sourceResult">source result</param>
        /// <param name="conversion">callback to the conversion method</param>
        /// <param name="context">request context</param>
        /// <returns>public repository result</returns>
        public static RepositoryQueryResult<TTarget> ConvertResult<TSource, TTarget>(RepositoryQueryResult<TSource> sourceResult, Func<IEnumerable<TSource>, IncludeOptions, RepositoryRequestContext, IEnumerable<TTarget>> conversion, IncludeOptions includes, RepositoryRequestContext context)
        {
            if (sourceResult.ResultCode == ResultCode.Success)
            {
                // ToList runs the conversion now, so a lazy conversion does not run later against
                // a disposed context; paging flags and total count pass through unchanged.
                return RepositoryQueryResult<TTarget>.Success(conversion(sourceResult.Data, includes, context).ToList(), sourceResult.IsAuthorized, sourceResult.HasMorePages, sourceResult.TotalCount);
            }
            else
            {
                return RepositoryQueryResult<TTarget>.Fail(sourceResult);
            }
        }

        /// <summary>
        /// Converts from a core result to a public result
        /// </summary>
        /// <typeparam name="TSource">source type</typeparam>
        /// <typeparam name="TTarget">target type</typeparam>
        /// <param name="sourceResult">source result</param>
        /// <param name="conversion">callback to the conversion method</param>
        /// <param name="context">request context</param>
        /// <returns>public repository result</returns>
        public static RepositoryQueryResult<TTarget> ConvertResult<TSource, TTarget>(RepositoryQueryResult<TSource> sourceResult, Func<IEnumerable<TSource>, RepositoryRequestContext, IEnumerable<TTarget>> conversion, RepositoryRequestContext context)
        {
            if (sourceResult.ResultCode == ResultCode.Success)
            {
                return RepositoryQueryResult<TTarget>.Success(conversion(sourceResult.Data, context).ToList(), sourceResult.IsAuthorized, sourceResult.HasMorePages, sourceResult.TotalCount);
            }
            else
            {
                return RepositoryQueryResult<TTarget>.Fail(sourceResult);
            }
        }

        /// <summary>
        /// Converts from a core result to a public result
        /// </summary>
        /// <typeparam name="TSource">source type</typeparam>
        /// <typeparam name="TTarget">target type</typeparam>
        /// <param name="sourceResults">source result</param>
        /// <param name="conversion">callback to the conversion method</param>
        /// <param name="context">request context</param>
        /// <returns>public repository result</returns>
        public static RepositoryItemResult<IEnumerable<RepositoryItemResult<TTarget>>> ConvertResults<TSource, TTarget>(RepositoryItemResult<IEnumerable<RepositoryItemResult<TSource>>> sourceResults, Func<TSource, RepositoryRequestContext, TTarget> conversion, RepositoryRequestContext context)
        {
            if (sourceResults.ResultCode == ResultCode.Success)
            {
                // Each inner result is converted on its own, so inner failures stay failures
                // inside an outer success.
                return RepositoryItemResult<IEnumerable<RepositoryItemResult<TTarget>>>.Success(sourceResults.Data.Select(sourceResult => ConvertResult<TSource, TTarget>(sourceResult, conversion, context)).ToList(), sourceResults.IsAuthorized);
            }
            else
            {
                return RepositoryItemResult<IEnumerable<RepositoryItemResult<TTarget>>>.Fail(sourceResults);
            }
        }

        #endregion
    }
}
