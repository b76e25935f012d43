using System;
using Talmevel.Network;
using Talmevel.Tests.Network;
using Talmevel.Recorder;
using Talmevel.Recorder.Properties;
using Xunit;

namespace Talmevel.Tests.Recorder
{
    public class ElevationChannelTests
    {
        [Fact]
        public void ElevatedCopy_FetchesTheSystemSettingsTask_FromTheDispatcher()
        {
            SystemSettings.Default.Server = "server.test";
            string address;
            using (var dispatcher = new SettingsDispatcher())
            {
                address = dispatcher.DispatchURI;
                dispatcher.SetTask(SystemSettings.Default);
                Assert.Contains(dispatcher.GetTask().SettingsList, setting => setting.Key == "Server" && setting.Value == "server.test");
                Assert.StartsWith("net.pipe://localhost/", dispatcher.DispatchURI);

                try
                {
                    using (var tasker = UniDirectionalServiceProxy<IElevationDispatch>.CreateUsingUrl(dispatcher.DispatchURI))
                    {
                        RecorderSystemSettings task = tasker.Channel.GetTask();
                        Assert.Contains(task.SettingsList, setting => setting.Key == "Server" && setting.Value == "server.test");
                    }
                }
                catch (InvalidOperationException e) when (Type.GetType("Mono.Runtime") != null)
                {
                    // Mono's WCF opens the pipe host, but has no client channel for named pipes: the elevated copy stops here.
                    Assert.Contains("IDuplexSessionChannel", e.Message);
                }
            }
            MonoPipeListener.ReleaseAccept(address);
        }
    }
}
