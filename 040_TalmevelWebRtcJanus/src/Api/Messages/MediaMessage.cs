/*
 * Media state report saying whether the audio or video of Type is being received.
 */
using Talmevel.WebRtc.Janus.Api.Messages;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    public class MediaMessage : MessageBase
    {
        public ulong Sender;
        public MediaType Type;
        public bool Receiving;

        public override MessageType Janus => MessageType.Media;
    }
}
