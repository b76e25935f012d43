using System;
using System.IO;
using System.Threading.Tasks;
using Talmevel.Cloud.Common.Aws;
using Xunit;

namespace Talmevel.Tests.Cloud
{
    public class PolicyTests
    {
        [Fact]
        public async Task RetryBulkheadPolicy_RetriesAFailingCallTheConfiguredNumberOfTimes()
        {
            // The shared policies are built on first use (here or in any earlier test) from the retry settings that the
            // test run sets before any test runs (ProcessSettings): three retries.
            var calls = 0;
            Assert.Throws<IOException>(() => RetryBulkheadPolicy.Policy.Execute(() => { calls++; throw new IOException(); }));
            Assert.Equal(4, calls);

            calls = 0;
            var result = await RetryBulkheadPolicy.AsyncPolicy.ExecuteAsync(() => ++calls < 3 ? throw new IOException() : Task.FromResult(calls));
            Assert.Equal(3, result);
        }
    }
}
