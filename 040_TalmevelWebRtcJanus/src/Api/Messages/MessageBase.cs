/*
 * Envelope fields shared by all messages. The IDs are nullable so they can be absent.
 */
namespace Talmevel.WebRtc.Janus.Api.Messages
{
    public abstract class MessageBase : IJanusMessage
    {
        public ulong? HandleId;
        public ulong? SessionId;
        public string Transaction;
        public string Token;

        public abstract MessageType Janus { get; }
    }
}
