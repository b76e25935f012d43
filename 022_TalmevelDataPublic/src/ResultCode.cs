/*
 * Repository result codes. Success is 0 and the rest count up implicitly from 1, so inserting a
 * member renumbers every code after it.
 */
namespace Talmevel.Data.Public
{
    public enum ResultCode
    {
        Success = 0,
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
        Deadlock,
        ServerBusy
    }
}
