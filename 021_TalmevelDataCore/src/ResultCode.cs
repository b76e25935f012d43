/*
 * Lists result codes, with Success fixed at 0.
 */
namespace Talmevel.Data.Core
{
    public enum ResultCode
    {
        Success = 0,
        /// <summary>
        /// Later members are numbered implicitly, NotFound as 1 through AlreadyExists as 12, so
        /// inserting a member renumbers every member after it.
        /// </summary>
        NotFound,
        InvalidSource,
        InvalidPagingParameters,
        InvalidFilter,
        Unauthorized,
        InvalidMethod,
        InternalError,
        InvalidIncludeOptions,
        InvalidContext,
        PreconditionFailed,
        PreconditionRequired,
        AlreadyExists,
    }
}
