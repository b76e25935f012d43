/*
 * Declares a disposable live-monitoring session that starts under a cancellation token, stops with
 * a fail flag, and signals NotRunning while idle.
 */
namespace Talmevel.Recorder.LiveMonitoring
{
    using System;
    using System.Threading;

    public interface ILiveMonitoringSession : IDisposable
    {
        WaitHandle NotRunning { get; }

        LiveMonitoringSessionState State { get; }

        void Start(CancellationToken cancellationToken);

        void Stop(bool fail);
    }

    public enum LiveMonitoringSessionState
    {
        Stopped,
        Running,
        Failed
    }
}
