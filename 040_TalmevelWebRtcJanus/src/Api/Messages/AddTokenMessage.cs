using System;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    /// <summary>An instance of a certain type of message sent from / received by a Janus Gateway.
    /// The class corresponds to the message type
    /// <see href="https://janus.conf.meetecho.com/docs/admin#tokens">documented here</see>.</summary>
    /// <remarks>
    /// <para>For more information about how authentication works, see
    /// <see href="https://janus.conf.meetecho.com/docs/auth.html">Authentication and Authorization</see>.</para>
    ///
    /// <para>To add a new token to the list, you'll use <see cref="MessageType.add_token"/>:</para>
    /// <para><code>{
///   "janus" : "add_token", "transaction" : "7IUpTAkVYm36",
///   "plugins" : [ "janus.plugin.echotest", "janus.plugin.videocall" ],
///   "admin_secret" : "janusoverlord"
///}</code></para>
    ///
    /// <para>You can specify as many plugin names in the plugins array as you wish.
    /// Make sure the plugin names match the full names: janus.plugin.echotest will work, while
    /// echotest will not.</para>
    ///
    /// <para>The response indicates whether the token was created successfully.</para>
    /// </remarks>
    /// <seealso cref="https://janus.conf.meetecho.com/docs/admin#tokens" />
    /// <seealso cref="https://janus.conf.meetecho.com/docs/auth.html"/>
    public partial class AddTokenMessage : AdminMessageBase
    {
        /// <summary>Type of the API call. Set to a value from
        /// <see cref="MessageType"/>.</summary>
        public override MessageType Janus { get; } = MessageType.add_token;

        /// <summary>
        /// <para>The token to add to Janus's authorized token list; may not begin or end
        /// with a whitespace character.</para>
        ///
        /// <para>Using a strong, not-easily-guessable password is strongly recommended.</para>
        /// </summary>
        public string Token;

        /// <summary>Create a new, empty <see cref="AddTokenMessage"/> instance.</summary>
        public AddTokenMessage()
        {
        }

        /// <summary>Create a new <see cref="AddTokenMessage"/> instance.</summary>
        public AddTokenMessage(string transaction, string adminSecret, string token)
        {
            // The transaction is supplied by the caller; JanusAdminApiClient passes a random
            // base-36 string.
            this.Transaction = transaction;
            this.AdminSecret = adminSecret;
            // The token is stored exactly as given; this class does no trimming or whitespace
            // check.
            this.Token = token;
        }
    }
}
