/*
 * An SDP offer message that also flags whether audio and video are published.
 */
namespace Talmevel.Media.Common.Data.WebRtc.V1.Messages
{
    public class SdpOfferMessage : IWebRtcMessage
    {
        public bool PublishAudio;
        public bool PublishVideo;
        public string SessionDescription;

        public MessageType MessageType => MessageType.SdpOffer;
    }
}
