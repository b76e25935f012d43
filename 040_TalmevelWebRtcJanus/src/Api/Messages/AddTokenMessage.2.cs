using System.Collections.Generic;
using Newtonsoft.Json;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    /// <summary>
    /// Admin request that registers a token, limited to the listed plugins.
    /// </summary>
    public class AddTokenMessage : AdminMessageBase
    {
        public override MessageType Janus { get; } = MessageType.add_token;

        /// <summary>
        /// The plugins the new token is allowed to use.
        /// </summary>
        public List<string> Plugins;

        public AddTokenMessage()
        {
        }

        public AddTokenMessage(string transaction, string adminSecret, List<string> plugins)
        {
            Transaction = transaction;
            AdminSecret = adminSecret;
            Plugins = plugins;
        }
    }
}
