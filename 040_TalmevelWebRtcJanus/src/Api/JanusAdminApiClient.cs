using Newtonsoft.Json;
using Talmevel.Common;
using Talmevel.Common.Utilities;
using Talmevel.WebRtc.Janus.Api.Messages;
using RestSharp;
using RestSharp.Deserializers;
using RestSharp.Serialization;
using RestSharp.Serializers;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using System.Runtime.ExceptionServices;

namespace Talmevel.WebRtc.Janus.Api
{
    /// <summary>An API client to call Janus's Admin API over HTTP protocol(s).</summary>
    /// <remarks>
    /// <para>For more information about the API, see the documentation on
    /// "<see href="https://janus.conf.meetecho.com/docs/admin">Admin API</see>".</para>
    /// </remarks>
    /// <seealso cref="https://janus.conf.meetecho.com/docs/admin" />
    [SuppressMessage("Style", "IDE0042:Deconstruct variable declaration",
        Justification = "deconstructing variables will make code hard to read")]
    public class JanusAdminApiClient
    {
        /// <summary>The endpoint of the Janus admin HTTP/S interface.</summary>
        public string Endpoint { get; protected set; }

        /// <summary>The admin_secret specified in Janus server configuration ("janus.cfg").</summary>
        public string AdminSecret { get; private set; }

        /// <summary>Create a new <see cref="JanusAdminApiClient"/> instance.</summary>
        /// <param name="endpoint">The path to Janus HTTP POST / .../janus /token endpoint.</param>
        /// <param name="adminSecret">The admin secret configured on the Janus server.</param>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="endpoint"/> is a null reference, or contains only whitespace
        /// characters, or ends with a '/' character.
        /// </exception>
        /// <exception cref="System.NotImplementedException">
        /// <para><paramref name="endpoint"/> is in an unsupported protocol.</para>
        /// <para>Currently, only HTTP and HTTPS are supported.</para>
        /// </exception>
        public JanusAdminApiClient(string endpoint, string adminSecret)
        {
            // A trailing '/' is rejected because requests are built against this endpoint, and an
            // extra slash would produce a different request path.
            ChkArg.IsNotNullOrWhiteSpace(endpoint, nameof(endpoint));
            ChkArg.IsFalse(endpoint.EndsWith("/"), "The value of {0} may not end with a '/' character.", nameof(endpoint));
            // Unlike JanusApiClient, the admin secret is mandatory here, because every admin
            // message carries it.
            ChkArg.IsNotNullOrWhiteSpace(adminSecret, nameof(adminSecret));

            Endpoint = endpoint;
            AdminSecret = adminSecret;

            // Endpoint and AdminSecret are assigned before the protocol check, so the constructor
            // can still throw afterwards for non-HTTP schemes.
            JanusConnectionType connectionType = JanusUtils.GetConnectionType(endpoint);
            if (connectionType != JanusConnectionType.Http && connectionType != JanusConnectionType.Https)
            {
                throw new NotImplementedException(string.Format("{0} protocol is not supported.", connectionType));
            }
        }

        /// <summary>Add a given token to Janus server's authorized token list.</summary>
        /// <returns>A <see cref="RestSharp.IRestResponse"/> object that represents the HTTP response received from the Janus server.</returns>
        public IRestResponse<IJanusMessage> AddToken(string token)
        {
            // Each call gets a fresh 10-character base-36 transaction string so the server's reply
            // can be matched to its request.
            var message = new AddTokenMessage(RandomUtil.Base36(10), AdminSecret, token);

            var client = this.CreateRestClient();
            // The empty resource posts to the endpoint itself; admin calls are not nested under a
            // session path.
            var restRequest = new RestRequest("", Method.POST, DataFormat.Json).AddJsonBody(message);
            return client.Execute<IJanusMessage>(restRequest);
        }

        /// <summary>Retrieve all currently authorized tokens on Janus server.</summary>
        public IRestResponse<IJanusMessage> ListTokens()
        {
            var message = new ListTokensMessage(RandomUtil.Base36(10), AdminSecret);

            var client = this.CreateRestClient();
            var restRequest = new RestRequest("", Method.POST, DataFormat.Json).AddJsonBody(message);
            return client.Execute<IJanusMessage>(restRequest);
        }

        /// <summary>Remove a given token from Janus server's authorized token list.</summary>
        public IRestResponse<IJanusMessage> RemoveToken(string token)
        {
            var message = new RemoveTokenMessage(RandomUtil.Base36(10), AdminSecret, token);

            var client = this.CreateRestClient();
            var restRequest = new RestRequest("", Method.POST, DataFormat.Json).AddJsonBody(message);
            return client.Execute<IJanusMessage>(restRequest);
        }

        /// <summary>Convert the current instance to a human-readable diagnostic string.</summary>
        /// <returns>A human-readable diagnostic string.</returns>
        /// <remarks>
        /// <para>As the message may include confidential information, make sure that you take appropriate
        /// measures when you use this in your program.</para>
        /// </remarks>
        public override string ToString()
        {
            // The secret itself is never printed; only whether it is set is shown.
            return "(EndPoint=" + Endpoint + ", AdminSecret=" + (AdminSecret == null ? "(unset)" : "(set)") + ")";
        }

        /// <summary>
        /// A new RestClient is built for every call, so no client state is shared between requests.
        /// </summary>
        private IRestClient CreateRestClient()
        {
            return new RestClient(Endpoint).UseSerializer<JsonNetSerializer>();
        }
    }
}
