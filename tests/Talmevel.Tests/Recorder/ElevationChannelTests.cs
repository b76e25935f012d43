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
        public void ElevatedCopy_FetchesTheSystemSettingsTask_FromTheDispatcher_AndSavesIt()
        {
            SystemSettings.Default.Server = "server.test";
            string blacklist = "^" + Guid.NewGuid().ToString("N") + "$";
            SystemSettings.Default.BlacklistedRecordingDevicesRegex = blacklist;
            string address;
            RecorderSystemSettings handedOver;
            using (var dispatcher = new SettingsDispatcher())
            {
                address = dispatcher.DispatchURI;
                dispatcher.SetTask(SystemSettings.Default);
                handedOver = dispatcher.GetTask();
                Assert.Contains(handedOver.SettingsList, setting => setting.Key == "Server" && setting.Value == "server.test");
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

            // The elevated copy, which has read none of its settings, saves the task: here only a setting no other test
            // uses, as the tests share the machine's settings.
            handedOver.SettingsList.RemoveAll(setting => setting.Key != "BlacklistedRecordingDevicesRegex");
            new SystemSettings().SaveFromTask(handedOver);
            Assert.Equal(blacklist, new SystemSettings().BlacklistedRecordingDevicesRegex);
        }
    }
}
