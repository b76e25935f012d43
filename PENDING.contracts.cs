// PENDING: placeholders until 011 (network, issue 14) lands (only what 007 names). The lead removes them.
// 011's Talmevel.Recorder.BroadcastTunnelParameters: 007's BroadcastPublishingPoint carries one.
namespace Talmevel.Recorder
{
    [System.Runtime.Serialization.DataContract]
    public class BroadcastTunnelParameters { }
}
