/*
 * Admin request for the list of tokens. The second constructor sets the transaction and admin
 * secret, and the empty one is for deserialization.
 */
using Talmevel.WebRtc.Janus.Api.Messages;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    public class ListTokensMessage : AdminMessageBase
    {
        public override MessageType Janus { get; } = MessageType.list_tokens;
        public ListTokensMessage()
        {
        }

        public ListTokensMessage(string transaction, string adminSecret)
        {
            Transaction = transaction;
            AdminSecret = adminSecret;
        }
    }
}
