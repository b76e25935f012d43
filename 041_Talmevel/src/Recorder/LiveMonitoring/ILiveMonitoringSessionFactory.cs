/*
 * Declares two contracts: mapping an audio device description to a WasApi capture device id, and
 * building a live-monitoring session from client start info.
 */
namespace Talmevel.Recorder.LiveMonitoring
{
    using Talmevel.Media.Common.Data.LiveMonitoring.V1;

    public interface IDeviceIdMapper
    {
        string FindWasApiAudioCaptureDeviceId(string description);
    }

    /// <summary>
    /// Creates client sessions for live monitoring.
    /// </summary>
    public interface ILiveMonitoringSessionFactory
    {
        ILiveMonitoringSession CreateSession(LiveMonitoringClientStartInfo clientStartInfo);
    }
}
