// PENDING: placeholders until 011 (network, issue 14b) lands (only the members 041 calls). The lead removes them.
namespace Talmevel.Network
{
    public interface IBroadcastSender : System.IDisposable
    {
        bool Started { get; }
        void Start(Talmevel.Recorder.BroadcastTunnelParameters tunnelParameters, System.Guid streamId);
        void Pause();
    }

    public class WMSBroadcastSender : IBroadcastSender
    {
        public int RelayPort { get { throw new System.NotImplementedException(); } }
        public bool Started { get { throw new System.NotImplementedException(); } }
        public void Start(Talmevel.Recorder.BroadcastTunnelParameters tunnelParameters, System.Guid streamId) { throw new System.NotImplementedException(); }
        public void Pause() { throw new System.NotImplementedException(); }
        public void Dispose() { throw new System.NotImplementedException(); }
    }
}
