using Talmevel.Recorder;
using Xunit;

namespace Talmevel.Tests.Recorder
{
    public class RecorderStartupCheckTests
    {
        [Fact]
        public void CheckPrerequisitions_WithoutWmi_FindsNoOldDisplayDriver()
        {
            // The display adapters are read through WMI (Win32_VideoController); where there is none the check passes.
            Assert.Equal(StartupCheckResult.Good, RecorderStartupCheck.CheckPrerequisitions());
        }
    }
}
