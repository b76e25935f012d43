using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talmevel.Common;
using Talmevel.Common.Utilities;
using Talmevel.WebRtc.Janus.Api.Messages;
using RestSharp;
using RestSharp.Deserializers;
using RestSharp.Serialization;
using RestSharp.Serializers;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Talmevel.WebRtc.Janus.Api
{
    /// <summary>An API client to call Janus's REST API over HTTP protocol(s), with methods to implement
    /// <see cref="https://janus.conf.meetecho.com/docs/rest.html" />.</summary>
    /// <remarks>
    /// <para>For more information about the API, see the documentation on
    /// "<see href="https://janus.conf.meetecho.com/docs/rest.html">REST API</see>".</para>
    /// </remarks>
    /// <seealso cref="https://janus.conf.meetecho.com/docs/rest.html" />
    [SuppressMessage("Style", "IDE0042:Deconstruct variable declaration",
        Justification = "deconstructing variables will make code hard to read")]
    public class JanusApiClient
    {
        /// <summary>The connection type of the currently configured Janus endpoint.</summary>
        public JanusConnectionType ConnectionType { get; protected set; }

        /// <summary>The endpoint of the Janus HTTP/S interface.</summary>
        public string Endpoint { get; protected set; }

        /// <summary>The authentication token, if any, that has been added to Janus server's
        /// authorized token list (refer to <see href="https://janus.conf.meetecho.com/docs/auth.html"/>
        /// for more information).  Set to <code>null</code>, if it is not used.</summary>
        public string Token { get; private set; }

        /// <summary>Create a new <see cref="JanusApiClient"/> instance.</summary>
        /// <param name="endpoint">The endpoint of the Janus HTTP/S interface.</param>
        /// <param name="authToken">An optional authentication token; may be a null reference.</param>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="endpoint"/> is a null reference, or contains only whitespace
        /// characters, or ends with a '/' character.
        /// </exception>
        /// <exception cref="System.NotImplementedException">
        /// <para><paramref name="endpoint"/> is in an unsupported protocol.</para>
        /// <para>Currently, only HTTP and HTTPS are supported.</para>
        /// </exception>
        public JanusApiClient(string endpoint, string authToken)
        {
            // Endpoint checks match JanusAdminApiClient; the token, in contrast, may be null when
            // token authentication is not used.
            ChkArg.IsNotNullOrWhiteSpace(endpoint, nameof(endpoint));
            ChkArg.IsFalse(endpoint.EndsWith("/"), "The value of {0} may not end with a '/' character.", nameof(endpoint));

            this.Endpoint = endpoint;
            this.Token = authToken;

            JanusConnectionType connectionType = JanusUtils.GetConnectionType(endpoint);
            if (connectionType != JanusConnectionType.Http && connectionType != JanusConnectionType.Https)
            {
                throw new NotImplementedException(string.Format("{0} protocol is not supported.", connectionType));
            }
        }

        #region API Methods
        // And in the order they're documented in
        // https://janus.conf.meetecho.com/docs/rest.html).

        /// <summary>Create a Janus server-side session.</summary>
        public IRestResponse<IJanusMessage> CreateSession()
        {
            // Session creation posts to the bare endpoint because no session ID exists yet.
            CreateSessionMessage msgReq = new CreateSessionMessage(RandomUtil.Base36(10), this.Token);
            IRestClient client = this.CreateRestClient();
            IRestRequest request = new RestRequest("", Method.POST, DataFormat.Json).AddJsonBody(msgReq);
            return client.Execute<IJanusMessage>(request);
        }

        /// <summary>Delete a Janus server-side session.</summary>
        public IRestResponse<IJanusMessage> DestroySession(ulong sessionId)
        {
            DestroyMessage msgReq = new DestroyMessage(RandomUtil.Base36(10), this.Token);
            return this.Post(sessionId, msgReq);
        }

        /// <summary>Attach the given session to a plugin (plugin session handle).</summary>
        public IRestResponse<IJanusMessage> AttachSessionToPlugin(ulong sessionId, string pluginName)
        {
            ChkArg.IsNotNullOrWhiteSpace(pluginName, nameof(pluginName));

            AttachSessionToPluginMessage msgReq =
                new AttachSessionToPluginMessage(RandomUtil.Base36(10), this.Token, sessionId, pluginName);
            return this.Post(sessionId, msgReq);
        }

        /// <summary>Destroy a handle for a plugin (plugin session handle) attached to a given session.</summary>
        public IRestResponse<IJanusMessage> DestroyPluginHandle(ulong sessionId, ulong pluginHandle)
        {
            DetachMessage msgReq = new DetachMessage(RandomUtil.Base36(10), this.Token);
            return this.Post(sessionId, pluginHandle, msgReq);
        }

        /// <summary>Keep long-polling for server-side events for the given session until
        /// it times out or receives a cancel signal.  Intended to be used asynchronously.</summary>
        public IRestResponse<List<IJanusMessage>> GetManyEvents(
            ulong sessionId, TimeSpan? timeLimit, int maxEvents, CancellationToken cancellationToken)
            => this.GetEvents<List<IJanusMessage>>(sessionId, timeLimit, maxEvents, cancellationToken);

        /// <summary>Long-poll for one server-side event for the given session (Janus answers maxev=1
        /// with a single message rather than a list).</summary>
        public IRestResponse<IJanusMessage> GetOneEvent(
            ulong sessionId, TimeSpan? timeLimit, CancellationToken cancellationToken)
            => this.GetEvents<IJanusMessage>(sessionId, timeLimit, 1, cancellationToken);

        private IRestResponse<T> GetEvents<T>(
            ulong sessionId, TimeSpan? timeLimit, int maxEvents, CancellationToken cancellationToken)
        {
            // maxEvents must be at least 1; zero or a negative value throws before any request is
            // sent.
            ChkArg.IsLessThan(0, maxEvents, "Max events must be a positive integer (above zero).");

            IRestClient client = this.CreateRestClient();
            if (timeLimit.HasValue)
            {
                // The time limit is clamped to int.MaxValue milliseconds, because the client
                // timeout is an int and a cast of a larger TimeSpan would overflow.
                client.Timeout = (int)Math.Min(timeLimit.Value.TotalMilliseconds, int.MaxValue);
            }
            client.AddDefaultQueryParameter("maxev", maxEvents.ToString());
            // On a GET there is no JSON body to carry the token, so it goes into the query string
            // and is left out when it is blank.
            if (!string.IsNullOrWhiteSpace(this.Token))
            {
                client.AddDefaultQueryParameter("token", this.Token);
            }
            IRestRequest request = new RestRequest(string.Format("/{0}", sessionId), Method.GET, DataFormat.Json);

            // The asynchronous poll is run synchronously with the cancellation token passed to the
            // request, so this method blocks until events arrive, the timeout expires or it is cancelled.
            return AsyncHelper.RunSync(() => client.ExecuteAsync<T>(request, cancellationToken));
        }

        /// <summary>Create a new Janus VideoRoom.</summary>
        /// <param name="sessionId">The session ID to be used to create a room.</param>
        /// <param name="pluginHandle">A VideoRoom plugin handle within the specified session to
        /// be used to create a room.</param>
        /// <param name="roomNumber">A VideoRoom number to be created.</param>
        /// <param name="isPrivate">Whether or not this is a private room.</param>
        /// <param name="adminKey">Optional.  The admin key required by the server to create rooms.</param>
        /// <param name="secret">Optional.  A password required to edit/destroy this room.</param>
        /// <param name="maxPublishers">A positive number of maximum publishers allowed in this room.</param>
        /// <param name="maxBitrate">Maximum bitrate when sending out a packet on the IP path between the client
        /// and a Janus server; must be between equal to or greater than 16 and less than or equal to 3000 kbps.</param>
        /// <param name="audioCodec">Optional.  The audio codec to be used in this room.</param>
        /// <param name="videoCodec">Optional.  The video codec to be used in this room.</param>
        /// <param name="h264Profile">Optional.  The H.264 profile to be used in this room.</param>
        /// <param name="firFrequency">The minimum interval of FIR requests.</param>
        public IRestResponse<IJanusMessage> CreateRoom(ulong sessionId, ulong pluginHandle, ulong roomNumber,
            bool isPrivate, string adminKey, string secret, int maxPublishers,
            int maxBitrate, string audioCodec, string videoCodec, string h264Profile, int firFrequency)
        {
            // Zero is rejected for the session and handle IDs, since a zero ID cannot refer to an
            // existing session or handle.
            ChkArg.IsTrue(sessionId != 0, "sessionId must be positive");
            ChkArg.IsTrue(pluginHandle != 0, "pluginHandle must be positive");
            ChkArg.IsTrue(maxPublishers > 0, "maxPublishers must be positive");
            // Bitrate is checked in bits per second: 16000 to 3000000 corresponds to the 16–3000
            // kbps range in the message.
            ChkArg.IsTrue(16000 <= maxBitrate && maxBitrate <= 3000000,
                "maxBitrate must be between 16 and 3000 kbps");
            JanusUtils.ValidateRoomNumber(roomNumber);

            CustomMessage msgReq = new CustomMessage(RandomUtil.Base36(10), this.Token, sessionId, pluginHandle,
                new JObject());
            // "request" names the VideoRoom operation; the remaining body keys are the arguments
            // for that operation.
            msgReq.Body["request"] = "create";
            msgReq.Body["room"] = roomNumber;
            msgReq.Body["is_private"] = isPrivate;
            
            // Optional string settings are left out entirely when blank, so the server applies its
            // own defaults rather than receiving empty values.
            if (!string.IsNullOrWhiteSpace(adminKey))
            {
                msgReq.Body["admin_key"] = adminKey;
            }
            if (!string.IsNullOrWhiteSpace(secret))
            {
                msgReq.Body["secret"] = secret;
            }
            msgReq.Body["publishers"] = maxPublishers;
            msgReq.Body["bitrate"] = maxBitrate;
            if (!string.IsNullOrWhiteSpace(audioCodec))
            {
                msgReq.Body["audiocodec"] = audioCodec;
            }
            if (!string.IsNullOrWhiteSpace(videoCodec))
            {
                msgReq.Body["videocodec"] = videoCodec;
            }
            if (!string.IsNullOrWhiteSpace(h264Profile))
            {
                msgReq.Body["h264_profile"] = h264Profile;
            }
            msgReq.Body["fir_freq"] = firFrequency;

            return this.Post(sessionId, pluginHandle, msgReq);
        }

        /// <summary>List all active VideoRooms.</summary>
        public IRestResponse<IJanusMessage> ListRooms(ulong sessionId, ulong pluginHandle)
        {
            CustomMessage msgReq = new CustomMessage(RandomUtil.Base36(10), Token, sessionId, pluginHandle,
                new JObject());
            msgReq.Body["request"] = "list";
            return Post(sessionId, pluginHandle, msgReq);
        }

        /// <summary>Destroy a Janus VideoRoom.</summary>
        public IRestResponse<IJanusMessage> DestroyRoom(ulong sessionId, ulong pluginHandle,
            ulong roomId, string secret)
        {
            CustomMessage msgReq = new CustomMessage(RandomUtil.Base36(10), Token, sessionId, pluginHandle,
                new JObject());
            msgReq.Body["request"] = "destroy";
            msgReq.Body["room"] = roomId;
            if (!string.IsNullOrWhiteSpace(secret))
            {
                msgReq.Body["secret"] = secret;
            }
            // The room is destroyed with permanent set to false, so the request does not touch any
            // saved room configuration.
            msgReq.Body["permanent"] = false;
            return Post(sessionId, pluginHandle, msgReq);
        }

        /// <summary>Join the specified room as a publisher.</summary>
        public IRestResponse<IJanusMessage> JoinRoomAsPublisher(
            ulong sessionId, ulong pluginHandle, ulong roomNumber, string displayName, uint publisherId)
        {
            // Only the upper bound is checked here; unlike CreateRoom, a room number of zero
            // passes this check.
            ChkArg.IsLessThanOrEqualTo(roomNumber, (ulong)JanusConstants.MaxRoomNumber, "The room ID exceeded maximum value.");
            // A publisher ID can be any number, so we don't test its implicit range.  (UInt32)

            CustomMessage msgReq = new CustomMessage(RandomUtil.Base36(10), Token, sessionId, pluginHandle,
                new JObject());
            msgReq.Body["request"] = "join";
            msgReq.Body["ptype"] = "publisher";
            msgReq.Body["room"] = roomNumber;
            msgReq.Body["display"] = displayName;
            msgReq.Body["id"] = publisherId;

            return Post(sessionId, pluginHandle, msgReq);
        }

        /// <summary>List all participants in a specified room.</summary>
        public IRestResponse<IJanusMessage> ListParticipants(ulong sessionId, ulong pluginHandle, ulong roomId)
        {
            CustomMessage msgReq = new CustomMessage(RandomUtil.Base36(10), Token, sessionId, pluginHandle,
                new JObject());
            msgReq.Body["request"] = "listparticipants";
            msgReq.Body["room"] = roomId;
            return Post(sessionId, pluginHandle, msgReq);
        }

        /// <summary>Start RTP forward stream for a publisher.</summary>
        public IRestResponse<IJanusMessage> StartRtpForward(ulong sessionId, ulong pluginHandle,
            string secret, ulong roomId, ulong publisherId,
            string host, ushort audioPort, ushort videoPort)
        {
            CustomMessage msgReq = new CustomMessage(RandomUtil.Base36(10), Token, sessionId, pluginHandle,
                new JObject());
            msgReq.Body["request"] = "rtp_forward";
            msgReq.Body["publisher_id"] = publisherId;
            msgReq.Body["room"] = roomId;
            msgReq.Body["host"] = host;
            // The forward target is always sent as IPv4, so the host string must be an IPv4
            // address.
            msgReq.Body["host_family"] = "ipv4";
            if (!string.IsNullOrWhiteSpace(secret))
            {
                msgReq.Body["secret"] = secret;
            }
            msgReq.Body["video_port"] = videoPort;
            // Payload types are fixed to the VP8 and Opus constants, so rooms using other codecs
            // get the same values.
            msgReq.Body["video_pt"] = JanusConstants.RtpPayloadTypeVp8;
            msgReq.Body["audio_port"] = audioPort;
            msgReq.Body["audio_pt"] = JanusConstants.RtpPaylaodTypeOpus;
            return Post(sessionId, pluginHandle, msgReq);
        }

        /// <summary>List all RTP forwarders in a specified room.</summary>
        public IRestResponse<IJanusMessage> ListRtpForwarders(ulong sessionId, ulong pluginHandle,
            ulong roomId, string secret)
        {
            CustomMessage msgReq = new CustomMessage(RandomUtil.Base36(10), Token, sessionId, pluginHandle,
                new JObject());
            msgReq.Body["request"] = "listforwarders";
            msgReq.Body["room"] = roomId;
            if (!string.IsNullOrWhiteSpace(secret))
            {
                msgReq.Body["secret"] = secret;
            }
            return Post(sessionId, pluginHandle, msgReq);
        }

        /// <summary>Manually issue a Janus server-side session keep alive message.</summary>
        public IRestResponse<IJanusMessage> KeepSessionAlive(ulong sessionId)
        {
            KeepAliveMessage ka = new KeepAliveMessage(RandomUtil.Base36(10), this.Token);
            return this.Post(sessionId, ka);
        }

        /// <summary>Send and trickle one or more of ICE candidates to the specified VideoRoom.</summary>
        public IRestResponse<IJanusMessage> SendIceCandidatesToRoom(
            ulong sessionId, ulong pluginHandle, List<TrickleMessage.IceCandidate> candidates,
            CancellationToken cancellationToken)
        {
            ChkArg.IsNotNull(candidates, nameof(candidates));
            // An empty list is rejected, so a trickle message always carries at least one
            // candidate.
            ChkArg.IsLessThan(0, candidates.Count, "{0} is an empty list.", nameof(candidates));

            TrickleMessage msgReq = new TrickleMessage(candidates, this.Token);
            msgReq.SessionId = sessionId;
            msgReq.HandleId = pluginHandle;
            // Trickle and publish requests use 16-character transactions, while other calls use
            // 10; either way the server only echoes the value back.
            msgReq.Transaction = RandomUtil.Base36(16);
            return this.Post(sessionId, pluginHandle, msgReq);
        }

        /// <summary>Send a JSEP SDP offer message to the VideoRoom, and receive an SDP answer message in
        /// response.</summary>
        public IRestResponse<IJanusMessage> SendSdpOfferToRoom(
            ulong sessionId, ulong pluginHandle, bool publishAudio, bool publishVideo, string sessionDescription,
            CancellationToken cancellationToken)
        {
            ChkArg.IsNotNullOrWhiteSpace(sessionDescription, nameof(sessionDescription));
            // At least one of audio or video has to be published; an offer with neither fails the
            // expectation check.
            ChkExpect.IsTrue(publishAudio || publishVideo, "The client needs to publish audio or video.");

            CustomMessage msgReq = new CustomMessage(this.Token);
            msgReq.SessionId = sessionId;
            msgReq.HandleId = pluginHandle;
            msgReq.Transaction = RandomUtil.Base36(16);
            msgReq.Body = new JObject();
            msgReq.Body["request"] = "publish";
            msgReq.Body["audio"] = publishAudio;
            msgReq.Body["video"] = publishVideo;
            // The SDP goes in the jsep field next to the body, not inside the body, so the server
            // can process the offer itself.
            msgReq.Jsep = new JsepData(JsepTransmissionType.Offer, sessionDescription);
            return this.Post(sessionId, pluginHandle, msgReq);
        }

        #endregion API Methods

        /// <summary>Convert the current instance to a human-readable diagnostic string.</summary>
        /// <returns>A human-readable diagnostic string.</returns>
        /// <remarks>
        /// <para>As the message may include confidential information, make sure that you take appropriate
        /// measures when you use this in your program.</para>
        /// </remarks>
        public override string ToString()
        {
            // The token is printed in full, which is why the remarks warn that this output may be
            // confidential.
            return "(EndPoint=" + this.Endpoint + ", Token=" + (this.Token ?? "(null)") + ")";
        }


        internal IRestClient CreateRestClient()
        {
            return new RestClient(this.Endpoint).UseSerializer<JsonNetSerializer>();
        }

        /// <summary>Call a Janus API through a given REST client.  This method is used for sending
        /// messages to the Janus server via HTTP.</summary>
        internal IRestResponse<IJanusMessage> Post(ulong sessionId, IJanusMessage message)
        {
            ChkArg.IsNotNull(message, nameof(message));

            IRestClient client = this.CreateRestClient();
            // Session-level messages are posted to "/{sessionId}" relative to the endpoint.
            IRestRequest req = new RestRequest(string.Format("/{0}", sessionId), Method.POST, DataFormat.Json)
                .AddJsonBody(message);
            return client.Execute<IJanusMessage>(req);
        }

        /// <summary>Call a Janus API through a given REST client.  This method is used for sending
        /// messages to the Janus server via HTTP.</summary>
        internal IRestResponse<IJanusMessage> Post(
            ulong sessionId, ulong pluginHandle, IJanusMessage message)
        {
            ChkArg.IsNotNull(message, nameof(message));

            IRestClient client = this.CreateRestClient();
            // Handle-level messages are posted to "/{sessionId}/{pluginHandle}".
            IRestRequest req = new RestRequest(string.Format("/{0}/{1}", sessionId, pluginHandle), Method.POST,
                DataFormat.Json).AddJsonBody(message);
            return client.Execute<IJanusMessage>(req);
        }
    }

    /// <summary>Deserialize JSON response received from a Janus server.</summary>
    public class JsonNetSerializer : IRestSerializer, ISerializer, IDeserializer
    {
        /// <summary>
        /// One lazily created shared instance is kept; the RestSharp setup here still creates its
        /// own serializer through UseSerializer.
        /// </summary>
        private static readonly Lazy<JsonNetSerializer> instance =
            new Lazy<JsonNetSerializer>(() => { return new JsonNetSerializer(); });
        public static JsonNetSerializer Instance => instance.Value;

        /// <summary>Settings of the JSON serializer/deserializer.</summary>
        /// <remarks>
        /// <para>Janus server API is SnakeCase-based implementation.</para>
        /// </remarks>
        internal static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver
            {
                NamingStrategy = new Newtonsoft.Json.Serialization.SnakeCaseNamingStrategy(),
            },
            DateFormatHandling = DateFormatHandling.MicrosoftDateFormat,
            Formatting = Formatting.Indented,
            MissingMemberHandling = MissingMemberHandling.Error,
            NullValueHandling = NullValueHandling.Ignore,
        };

        /// <summary>Unused.</summary>
        public DataFormat DataFormat { get; }

        /// <summary>Serialize a given object into a JSON text.</summary>
        /// <returns>A <code>string</code> which containings a JSON text.</returns>
        public string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, SerializerSettings);
        }

        /// <summary>Serialize a <see cref="RestSharp.Parameter"/> instance into a JSON text.</summary>
        /// <returns>A <code>string</code> which containings a JSON text.</returns>
        public string Serialize(Parameter parameter)
        {
            return JsonConvert.SerializeObject(parameter.Value, SerializerSettings);
        }

        /// <summary>Deserialize a given <see cref="IRestResponse"/> object into type <code>T</code>.</summary>
        /// <param name="response">A <see cref="IRestResponse"/> object to be deserialized.</param>
        /// <returns>An instance of the type <code>T</code>.</returns>
        /// <remarks>
        ///
        /// <para>Janus server's response is SnakeCase-based implementation.</para>
        /// </remarks>
        public T Deserialize<T>(IRestResponse response)
        {
            T ret = default;

            try
            {
                ret = JsonConvert.DeserializeObject<T>(response.Content, SerializerSettings);
            }
            catch (Exception e)
            {
                // The raw response text is logged before the failure is rethrown, so the unparsed
                // content stays available for diagnosis.
                Talmevel.Log.Application.ApplicationLogger.LogSafe(
                    Talmevel.Log.Application.EventDefinition.Janus_DeserializationFailure,
                    response.Content, e);

                // The exception is rethrown through ExceptionDispatchInfo so the original stack
                // trace is kept.
                ExceptionDispatchInfo.Capture(e).Throw();
            }
            return ret;
        }

        /// <summary>Get or set the HTTP response content type.</summary>
        public string ContentType { get; set; } = "application/json";

        /// <summary>All supported HTTP response content types.</summary>
        public string[] SupportedContentTypes { get; } =
            new[] { "application/json", "text/json", "text/x-json", "*+json" };
    }
}
