/*
 * Wraps SDP answer text as a WebRTC message whose MessageType is always SdpAnswer; the empty
 * constructor leaves SessionDescription null.
 */
namespace Talmevel.Media.Common.Data.WebRtc.V1.Messages
{
    public class SdpAnswerMessage : IWebRtcMessage
    {
        public string SessionDescription;

        public MessageType MessageType => MessageType.SdpAnswer;

        public SdpAnswerMessage()
        {

        }

        public SdpAnswerMessage(string sessionDescription)
        {
            SessionDescription = sessionDescription;
        }
    }
}
