/*
 * Admin request to remove a token. The empty constructor is for deserialization, and the second
 * constructor sets the transaction, the admin secret and the token.
 */
using Talmevel.WebRtc.Janus.Api.Messages;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    public class RemoveTokenMessage : AdminMessageBase
    {
        public override MessageType Janus { get; } = MessageType.remove_token;

        /// <summary>
        /// The token to remove, set by the three-argument constructor.
        /// </summary>
        public string Token;

        public RemoveTokenMessage()
        {
        }

        public RemoveTokenMessage(string transaction, string adminSecret, string token)
        {
            Transaction = transaction;
            AdminSecret = adminSecret;
            Token = token;
        }
    }
}
