// PENDING: placeholders until 011 (network, issue 14) lands (only what 007 names). The lead removes them.
// 011's Talmevel.Recorder.BroadcastTunnelParameters: 007's BroadcastPublishingPoint carries one.
namespace Talmevel.Recorder
{
    [System.Runtime.Serialization.DataContract]
    public class BroadcastTunnelParameters
    {
        // The members 041 sets and reads (recorder branch), as 011 has them.
        public string Server { get; set; }
        public int Port { get; set; }
        public System.Guid AccessKey { get; set; }
    }
}
