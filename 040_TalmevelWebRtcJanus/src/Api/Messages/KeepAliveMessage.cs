/*
 * Keepalive request. The empty constructor lets JSON create the message, and the other one sets
 * the transaction and token.
 */
using Talmevel.WebRtc.Janus.Api.Messages;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    public class KeepAliveMessage : MessageBase
    {
        public override MessageType Janus { get; } = MessageType.Keepalive;

        public KeepAliveMessage()
        {
        }



        /// <summary>
        /// HandleId and SessionId are left null, so the caller must set SessionId if the request
        /// needs one.
        /// </summary>
        public KeepAliveMessage(string transaction, string token)
        {
            Transaction = transaction;
            Token = token;
        }
    }
}
