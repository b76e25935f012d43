/*
 * Notice that WebRTC is up for the handle in Sender.
 */
using Talmevel.WebRtc.Janus.Api.Messages;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    public class WebrtcupMessage : MessageBase {
        public ulong Sender;

        public override MessageType Janus => MessageType.Webrtcup;
    }
}
