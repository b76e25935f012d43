/*
 * Adds the plugin list to the partial add_token message, with a constructor that sets the
 * transaction, the admin secret and the plugins.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    public partial class AddTokenMessage
    {
        public List<string> Plugins;

        public AddTokenMessage(string transaction, string adminSecret, List<string> plugins)
        {
            Transaction = transaction;
            AdminSecret = adminSecret;
            // Holds the caller's list reference, so later changes to that list show up here.
            Plugins = plugins;
        }
    }
}
