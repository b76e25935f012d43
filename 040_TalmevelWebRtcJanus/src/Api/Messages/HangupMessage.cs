/*
 * Hangup notice whose Janus value is always Hangup, carrying Sender and Reason.
 */
using Talmevel.WebRtc.Janus.Api.Messages;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    public class HangupMessage : MessageBase
    {
        public ulong Sender;
        public string Reason;

        public override MessageType Janus { get; } = MessageType.Hangup;
    }
}
