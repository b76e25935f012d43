/*
 * Checks that every ResultCode maps to an HTTP status, and that the item result factories carry
 * their data, codes and messages.
 */
using System;
using System.Linq;
using System.Net;
using Talmevel.Data.Public;
using Xunit;

namespace Talmevel.Tests.Data
{
    public class RepositoryResultTests
    {
        [Fact]
        public void GetHttpStatusCode_MapsEveryResultCode()
        {
            var expected = new[]
            {
                (ResultCode.Success, HttpStatusCode.OK),
                (ResultCode.NotFound, HttpStatusCode.NotFound),
                (ResultCode.InvalidSource, HttpStatusCode.BadRequest),
                (ResultCode.InvalidPagingParameters, HttpStatusCode.BadRequest),
                (ResultCode.InvalidFilter, HttpStatusCode.BadRequest),
                (ResultCode.Unauthorized, HttpStatusCode.Unauthorized),
                (ResultCode.InvalidMethod, HttpStatusCode.MethodNotAllowed),
                (ResultCode.InternalError, HttpStatusCode.InternalServerError),
                (ResultCode.InvalidIncludeOptions, HttpStatusCode.BadRequest),
                (ResultCode.InvalidContext, HttpStatusCode.BadRequest),
                (ResultCode.PreconditionFailed, HttpStatusCode.PreconditionFailed),
                (ResultCode.PreconditionRequired, HttpStatusCode.PreconditionFailed),
                (ResultCode.AlreadyExists, HttpStatusCode.BadRequest),
                (ResultCode.Deadlock, HttpStatusCode.ServiceUnavailable),
                (ResultCode.ServerBusy, HttpStatusCode.ServiceUnavailable),
            };

            // Comparing the sorted enum values with the table's codes makes this test fail as soon
            // as a ResultCode is added without a row here.
            Assert.Equal(Enum.GetValues(typeof(ResultCode)).Cast<ResultCode>().OrderBy(c => c), expected.Select(e => e.Item1).OrderBy(c => c));
            foreach (var (code, status) in expected)
            {
                Assert.Equal(status, new RepositoryResult(code).GetHttpStatusCode());
            }

            // A value outside the enum, such as 99, raises NotSupportedException instead of
            // falling back to some status.
            Assert.Throws<NotSupportedException>(() => new RepositoryResult((ResultCode)99).GetHttpStatusCode());
        }

        [Fact]
        public void ItemResultFactories_CarryDataAndCodes_AndRefuseSuccessAsAFailure()
        {
            // Success takes the data and an authorization flag and sets the Success code.
            var ok = RepositoryItemResult.Success("item", true);
            Assert.Equal(ResultCode.Success, ok.ResultCode);
            Assert.Equal("item", ok.Data);
            Assert.True(ok.IsAuthorized);

            var failed = RepositoryItemResult<string>.Fail(new RepositoryResult(ResultCode.NotFound, "E42", "missing"));
            // ToString lists the code name, the error code and the message, in that order.
            Assert.Equal("Result=NotFound, Error=E42, Message=missing", failed.ToString());
            Assert.Null(failed.Data);

            // A failure can still carry data, here "partial", and its status follows the same
            // table as above.
            var withContext = RepositoryItemResult.FailWithContext(ResultCode.Unauthorized, "no", "partial", false);
            Assert.Equal(HttpStatusCode.Unauthorized, withContext.GetHttpStatusCode());
            Assert.Equal("partial", withContext.Data);

            // Success is refused as a failure code; ThrowsAny accepts ArgumentException or any
            // subclass of it.
            Assert.ThrowsAny<ArgumentException>(() => RepositoryItemResult.FailWithContext(ResultCode.Success, "no", "partial", false));
        }
    }
}
