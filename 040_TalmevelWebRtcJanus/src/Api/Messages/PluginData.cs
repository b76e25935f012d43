/*
 * Plugin name with its reply payload kept as raw JSON.
 */
using Newtonsoft.Json.Linq;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    public class PluginData
    {
        public string Plugin;
        public JObject Data;
    }
}
