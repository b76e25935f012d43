/*
 * Success reply. Core data sits in Data, plugin replies in Plugindata, and Sender may be absent.
 */
using Newtonsoft.Json.Linq;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    public class SuccessMessage : MessageBase
    {
        public JObject Data;
        public PluginData Plugindata;
        public ulong? Sender;

        public override MessageType Janus { get; } = MessageType.Success;
    }
}
