/*
 * Contract for exchanging WebRTC signaling messages: push outgoing ones, poll for incoming ones.
 */
using Talmevel.Media.Common.Data.WebRtc.V1.Messages;

namespace Talmevel.Media.Common.WebRtc
{
    public interface ISignalingService
    {
        IWebRtcMessage TryPullFromSignalingService();
        IWebRtcMessage PushToSignalingService(IWebRtcMessage message);
    }
}
