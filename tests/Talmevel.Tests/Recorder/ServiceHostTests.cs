/*
 * Runs a service through the wrapper's console mode on a thread of its own. It checks that the
 * service starts once, keeps running until it is closed, and ends with its cancellation requested.
 * Off Windows it also checks that installing a service fails because the native library cannot be
 * found.
 */
using System;
using System.Threading;
using Talmevel.Shared;
using Xunit;

namespace Talmevel.Tests.Recorder
{
    public class ServiceHostTests
    {
        /// <summary>A service whose work waits until it is closed, as the recorder's upload worker does.</summary>
        public class WaitingService : TalmevelService
        {
            /// <summary>
            /// Static and raised with Interlocked, so the test thread reads a count that was set on
            /// the run thread.
            /// </summary>
            public static int Started;

            public override void Start()
            {
                Interlocked.Increment(ref Started);
            }

            public override void WorkerThreadStart()
            {
                // Blocks the worker until Close sets the signal, which keeps ConsoleRun from
                // returning.
                WorkerThreadExitSignal.WaitOne();
            }

            public override void Close()
            {
                // Cancels before signalling, so the token is already cancelled by the time the
                // worker and the run end.
                CancellationTokenSource.Cancel();
                WorkerThreadExitSignal.Set();
            }
        }

        [Fact]
        public void ConsoleRun_StartsTheServiceAndRunsItsWork_UntilItIsClosed()
        {
            var wrapper = new ServiceWrapper<WaitingService>();
            var run = new Thread(wrapper.ConsoleRun);
            run.Start();

            // Join returning false after 300 ms shows that the run is still blocked in the worker.
            Assert.False(run.Join(300));
            Assert.Equal(1, WaitingService.Started);
            Assert.False(wrapper.TalmevelServiceObject.RunningAsService);

            wrapper.TalmevelServiceObject.Close();
            Assert.True(run.Join(5000));
            // The run has ended, so Close's cancellation must be visible on the service.
            Assert.True(wrapper.TalmevelServiceObject.CancellationTokenSource.IsCancellationRequested);

            // Installing goes to the service control manager (advapi32), which only Windows has.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                Assert.Throws<DllNotFoundException>(() => ServiceInstaller.InstallService("\"/opt/recorder/Recorder.exe\" -run", "RecorderService", "Recorder", true, true));
            }
        }
    }
}
