/*
 * Slow-link report with its Uplink flag and a count of NACKs.
 */
using Talmevel.WebRtc.Janus.Api.Messages;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    public class SlowlinkMessage : MessageBase
    {
        public ulong Sender;
        public bool Uplink;
        public int Nacks;

        public override MessageType Janus { get; } = MessageType.Slowlink;
    }
}
