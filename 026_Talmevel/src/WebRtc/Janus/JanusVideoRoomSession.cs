/*
 * Drives one publisher's attachment to the Janus VideoRoom plugin over its HTTP API and exposes it
 * as an ISignalingService. Create attaches to the plugin and passes the returned handle to the
 * constructor, which starts a long poller. StartPublish joins the room as publisher and starts a
 * thread whose Loop drains the poller's queues. Loop hands each message to
 * ConsumeMessageFromLongPoll, which advances State and queues SDP answers for
 * TryPullFromSignalingService, while PushToSignalingService sends offers and ICE candidates
 * straight to the server. State is guarded by mutex and the answer queue by its own lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.Media.Common.WebRtc;
using Talmevel.Media.Common.Data.WebRtc.V1.Messages;
using Talmevel.WebRtc.Janus.Api;
using Talmevel.WebRtc.Janus.Api.Messages;
using Newtonsoft.Json.Linq;
using System.Net;
using Talmevel.Common.Utilities;
using System.Threading;
using Talmevel.Settings;
using Talmevel.WebRtc.Janus.Properties;
using RestSharp;

namespace Talmevel.WebRtc.Janus
{
    /// <summary>
    /// Each value is a distinct bit, so values can be combined; CleanupDisposableObjects tests
    /// DestroyPluginHandleOnDisposal with HasFlag.
    /// </summary>
    [Flags]
    public enum JanusVideoRoomSessionFlags : ulong
    {
        /// <summary>
        /// Indicates that the session will create a new video room if it does not exist.
        /// </summary>
        /// <remarks>
        /// Should not be used with <see cref="CreateRoomAlways"/>.
        /// </remarks>
        CreateRoomIfNotExists = 0x0000000000000001,
        /// <summary>
        /// Indicates that the session will always create a new video room.
        /// </summary>
        /// <remarks>
        /// Should not be used with <see cref="CreateRoomIfNotExists"/>.
        /// </remarks>
        CreateRoomAlways = 0x0000000000000002,
        /// <summary>
        /// Indicates that the session's <see cref="JanusVideoRoomSession.RoomSessionHandle"/> will be destroyed on disposal.
        /// </summary>
        DestroyPluginHandleOnDisposal = 0x0000000000000004,
        /// <summary>
        /// Indicates that the video room session on the WebRTC server will be destroyed on session disposal.
        /// </summary>
        DestroyRoomOnDisposal = 0x0000000000000008,
    }
    /// <summary>
    /// State moves from Attached to StartingPublish in StartPublish, to RunningPublish when a
    /// webrtcup message arrives, back to Attached or to Failed in Stop, and to Disposed in cleanup.
    /// </summary>
    public class JanusVideoRoomSession : SafeDisposable, ISignalingService
    {
        /// <summary>
        /// Canceled only on disposal. Its token is passed to the ICE and SDP sends in
        /// PushToSignalingService, and the catch filters there and in StartPublish swallow only
        /// cancellations raised once it is canceled.
        /// </summary>
        private readonly CancellationTokenSource cancellationSourceDispose;
        /// <summary>
        /// Started by the constructor and stopped under mutex on disposal; Loop consumes its
        /// Messages and Errors collections.
        /// </summary>
        internal readonly JanusLongPoller longPoller;
        /// <summary>
        /// FIFO of SDP answers waiting to be pulled: ConsumeMessageFromLongPoll appends at the end
        /// and TryPullFromSignalingService removes from the front. Every access locks the list
        /// itself, not mutex.
        /// </summary>
        internal readonly LinkedList<IWebRtcMessage> outgoingSignallingServiceMessages;
        /// <summary>
        /// Guards State, loopCancellationSource and the poller stop, so that a state check and the
        /// change that follows it happen as one step between caller threads and the loop thread.
        /// </summary>
        internal readonly object mutex;
        /// <summary>
        /// Created anew by each StartPublish that reaches the end; canceled by Stop and by
        /// disposal, which ends Loop.
        /// </summary>
        private CancellationTokenSource loopCancellationSource;
        private Thread loopThread;

        public string PasswordToJoin { get; protected set; }
        public string PasswordToManage { get; protected set; }
        /// <summary>
        /// Set only after the join is acknowledged; StartPublish refuses a second attempt once it
        /// is non-null, and the "joined" event is checked against it.
        /// </summary>
        public UInt32? PublisherId { get; protected set; }
        public UInt32 RoomNumber { get; protected set; }
        public UInt64 RoomSessionHandle { get; protected set; }
        public JanusSession Session { get; protected set; }
        public JanusVideoRoomSessionFlags SessionFlags { get; protected set; }
        public JanusVideoRoomSessionState State { get; protected set; }

        /// <summary>
        /// Runs the local shutdown under mutex, then optionally destroys the remote plugin handle
        /// outside the lock. Failures in that remote step are logged rather than rethrown.
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            lock (this.mutex)
            {
                // A repeat call after the state is already Disposed does nothing.
                if (this.State == JanusVideoRoomSessionState.Disposed)
                {
                    return;
                }

                // Setting Disposed under the same lock that StartPublish checks keeps a concurrent
                // StartPublish from starting the loop thread afterwards.
                this.State = JanusVideoRoomSessionState.Disposed;
                this.cancellationSourceDispose.Cancel();
                // Null when StartPublish never got as far as starting the loop.
                this.loopCancellationSource?.Cancel();

                this.longPoller.Stop();
            }

            try
            {
                // The handle is destroyed on the server only when this flag was given; otherwise
                // it stays attached.
                if (this.SessionFlags.HasFlag(JanusVideoRoomSessionFlags.DestroyPluginHandleOnDisposal))
                {
                    var response = this.Session.ApiClient.DestroyPluginHandle(this.Session.SessionId, this.RoomSessionHandle);
                    ChkExpect.AreEqual(HttpStatusCode.OK, response.StatusCode, response.ErrorMessage ?? "Failed to dispose a Janus VideoRoom session.");
                    ChkExpect.IsNotNull(response.Data, "The JSON response was not parsed into an object.\n{0}", response.Content);
                    // A success reply ends cleanup. An error reply or any other type throws into
                    // the catch below, where it is logged.
                    if (response.Data is SuccessMessage successMessage)
                    {
                        return;
                    }

                    if (response.Data is ErrorMessage errorMessage)
                    {
                        throw new InvalidOperationException(errorMessage.ToString());
                    }

                    throw new InvalidDataException($"Unexpected response data type: {response.Data.GetType()}");
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the remote destroy are logged with the handle and not propagated
                // from this method.
                ApplicationLogger.LogSafe(EventDefinition.JanusVideoRoomSession_DisposalFailed, this.RoomSessionHandle, ex);
            }
        }

        protected override void CleanupUnmanagedResources()
        {
        }

        /// <summary>
        /// Attaches the Janus session to the VideoRoom plugin and builds a session around the
        /// handle id the server returns. An error reply throws InvalidOperationException and any
        /// other reply type throws InvalidDataException.
        /// </summary>
        public static JanusVideoRoomSession Create(JanusSession session, JanusVideoRoomSessionFlags sessionFlags, UInt32 roomNumber, String passwordToJoin, String passwordToManage)
        {
            ChkArg.IsNotNull(session, nameof(session));

            var response = session.ApiClient.AttachSessionToPlugin(session.SessionId, JanusConstants.PluginName.VideoRoom);
            // The HTTP status must be OK and the body must have been parsed before the reply type
            // is inspected.
            ChkExpect.AreEqual(HttpStatusCode.OK, response.StatusCode, response.ErrorMessage ?? "Failed to create a Janus session.");
            ChkExpect.IsNotNull(response.Data, "The JSON response was not parsed into an object.\n{0}", response.Content);
            if (response.Data is SuccessMessage successMessage)
            {
                // The "id" field of the success data is the plugin handle, used as
                // RoomSessionHandle in every later call.
                var attachmentId = successMessage.Data.GetValue("id").ToObject<UInt64>();
                return new JanusVideoRoomSession(session, sessionFlags, roomNumber, attachmentId, passwordToJoin, passwordToManage);
            }

            if (response.Data is ErrorMessage errorMessage)
            {
                throw new InvalidOperationException(errorMessage.ToString());
            }

            throw new InvalidDataException($"Unexpected response data type: {response.Data.GetType()}");
        }

        /// <summary>
        /// The long poller is started after the argument checks below, so when one of them throws,
        /// no poller has been started.
        /// </summary>
        internal JanusVideoRoomSession(JanusSession session, JanusVideoRoomSessionFlags sessionFlags, UInt32 roomNumber, UInt64 roomSessionHandle, String passwordToJoin, String passwordToManage)
        {
            ChkArg.IsNotNull(session, nameof(session));
            ChkExpect.IsNotNull(session.ApiClient, "{0}.{1}", nameof(session), nameof(session.ApiClient));

            this.cancellationSourceDispose = new CancellationTokenSource();
            this.outgoingSignallingServiceMessages = new LinkedList<IWebRtcMessage>();

            this.mutex = new Object();

            this.RoomNumber = roomNumber;
            this.RoomSessionHandle = roomSessionHandle;
            this.PasswordToJoin = passwordToJoin;
            this.PasswordToManage = passwordToManage;
            this.Session = session;
            this.SessionFlags = sessionFlags;
            // A new session starts Attached, the only state from which StartPublish proceeds.
            this.State = JanusVideoRoomSessionState.Attached;

            if (((UInt64)sessionFlags & ~(UInt64)JanusVideoRoomSessionFlags.DestroyPluginHandleOnDisposal) != 0)
            {
                throw new NotImplementedException($"BUGBUG tfs-110263: Some {nameof(JanusVideoRoomSessionFlags)} are not implemented.");
            }

            if (roomNumber != 1234)
            {
                throw new NotImplementedException($"BUGBUG tfs-110263: This only works for room number 1234 right now.");
            }

            if (passwordToJoin != default)
            {
                throw new NotImplementedException($"BUGBUG tfs-110263: This only works without passwords right now.");
            }

            if (passwordToManage != default)
            {
                throw new NotImplementedException($"BUGBUG tfs-110263: This only works without passwords right now.");
            }

            // The poller is keyed by the Janus session id rather than the plugin handle;
            // ConsumeMessageFromLongPoll later checks the plugin name and the publisher id.
            this.longPoller = new JanusLongPoller(this.Session.ApiClient, this.Session.SessionId);
            this.longPoller.Start();
        }

        /// <summary>
        /// Sends an ICE candidate or SDP offer to the room through the plugin handle. Nothing is
        /// queued for pulling here, because answers arrive through the long poll.
        /// </summary>
        public IWebRtcMessage PushToSignalingService(IWebRtcMessage message)
        {
            try
            {
                if (message is IceCandidateMessage iceCandidateMessage)
                {
                    // Each candidate goes out alone, wrapped in a one-element list with its
                    // candidate string and index.
                    this.Session.ApiClient.SendIceCandidatesToRoom(this.Session.SessionId, this.RoomSessionHandle, new List<TrickleMessage.IceCandidate> { new TrickleMessage.IceCandidate(iceCandidateMessage.Candidate, iceCandidateMessage.Index) }, this.cancellationSourceDispose.Token);
                }
                else if (message is SdpOfferMessage sdpOfferMessage)
                {
                    this.Session.ApiClient.SendSdpOfferToRoom(this.Session.SessionId, this.RoomSessionHandle, sdpOfferMessage.PublishAudio, sdpOfferMessage.PublishVideo, sdpOfferMessage.SessionDescription, this.cancellationSourceDispose.Token);
                }
                else
                {
                    // Any other message type throws, and that exception reaches the caller because
                    // it is not a cancellation.
                    throw new NotImplementedException($"Unrecognized message type \"{message.MessageType}\".");
                }
            }
            catch (Exception ex) when (this.cancellationSourceDispose.IsCancellationRequested && ex.IsOperationCanceled())
            {
            }

            // Returns null on every path, including after a swallowed cancellation.
            return default;
        }

        /// <summary>
        /// Throws if the state is not <see cref="JanusVideoRoomSessionState.Attached"/> or the session has already tried to publish.
        /// </summary>
        public void StartPublish(String displayName, UInt32 publisherId)
        {
            // The display name must be non-blank, and no earlier attempt may have set PublisherId.
            ChkArg.IsNotNullOrWhiteSpace(displayName, nameof(displayName));
            ChkExpect.IsNull(PublisherId, "We have already tried to start publishing to this video room.");
            // Claims StartingPublish under mutex, so two callers cannot both start publishing; any
            // other starting state throws.
            lock (mutex)
            {
                if (State == JanusVideoRoomSessionState.Attached)
                {
                    State = JanusVideoRoomSessionState.StartingPublish;
                }
                else
                {
                    throw new InvalidOperationException($"Cannot start to publish from current session state \"{State}\".");
                }
            }

            try
            {
                // The join request carries the room number, display name and chosen publisher id
                // through the plugin handle.
                var response = this.Session.ApiClient.JoinRoomAsPublisher(this.Session.SessionId, this.RoomSessionHandle, this.RoomNumber, displayName, publisherId);
                ChkExpect.AreEqual(HttpStatusCode.OK, response.StatusCode, response.ErrorMessage ?? "Failed to start publishing a Janus VideoRoom session.");
                ChkExpect.IsNotNull(response.Data, "The JSON response was not parsed into an object.\n{0}", response.Content);
                // An error reply throws InvalidOperationException, and anything other than an ack
                // throws InvalidDataException, leaving PublisherId null.
                if (response.Data is ErrorMessage errorMessage)
                {
                    throw new InvalidOperationException(errorMessage.ToString());
                }

                if (response.Data is AckMessage)
                {
                    // Acknowledgment returns immediately, the Janus server state machine has started but the session is not usable yet.
                    this.PublisherId = publisherId;
                }
                else
                {
                    throw new InvalidDataException($"Unexpected response data type: {response.Data.GetType()}");
                }
            }
            catch (Exception ex) when (this.cancellationSourceDispose.IsCancellationRequested && ex.IsOperationCanceled())
            {
            }

            // The loop thread starts only if disposal has not happened meanwhile, which also
            // covers a join that disposal aborted and whose cancellation was swallowed above.
            lock (this.mutex)
            {
                if (this.State == JanusVideoRoomSessionState.Disposed)
                {
                    return;
                }

                // A fresh source per start lets Stop end this loop without touching the disposal
                // token.
                this.loopCancellationSource = new CancellationTokenSource();
                this.loopThread = new Thread(() => { this.Loop(this.loopCancellationSource.Token); });
                this.loopThread.Start();
            }
        }

        /// <summary>
        /// Returns whether a starting or running publish was stopped. With <paramref name="fail"/> the state always becomes <see cref="JanusVideoRoomSessionState.Failed"/>.
        /// </summary>
        public Boolean Stop(Boolean fail)
        {
            // For example, from RunningPublish with fail false the state goes back to Attached and
            // true is returned. From Attached with fail true it becomes Failed and false is
            // returned.
            Boolean changed = false;
            lock (this.mutex)
            {
                // Canceling first makes Loop exit at its next wait or check, whatever the current
                // state.
                this.loopCancellationSource?.Cancel();

                if (this.State == JanusVideoRoomSessionState.StartingPublish || this.State == JanusVideoRoomSessionState.RunningPublish)
                {
                    changed = true;
                    this.State = fail ? JanusVideoRoomSessionState.Failed : JanusVideoRoomSessionState.Attached;
                }
                else if (fail)
                {
                    this.State = JanusVideoRoomSessionState.Failed;
                }
            }

            return changed;
        }

        /// <summary>
        /// Non-blocking: returns the oldest queued SDP answer, or null when the queue is empty.
        /// </summary>
        public IWebRtcMessage TryPullFromSignalingService()
        {
            IWebRtcMessage message = default;
            lock (this.outgoingSignallingServiceMessages)
            {
                if (this.outgoingSignallingServiceMessages.Count > 0)
                {
                    message = this.outgoingSignallingServiceMessages.First.Value;
                    this.outgoingSignallingServiceMessages.RemoveFirst();
                }
            }
            return message;
        }

        private void ConsumeMessageFromLongPoll(IJanusMessage janusMessage)
        {
            ChkArg.IsNotNull(janusMessage, nameof(janusMessage), "The long poller gave us a null message.");

            // Event messages must come from the VideoRoom plugin and carry data whose "videoroom"
            // field selects the handling.
            if (janusMessage is EventMessage eventMessage)
            {
                ChkExpect.IsNotNull(eventMessage.Plugindata, "{0}.{1}", nameof(eventMessage), nameof(eventMessage.Plugindata));
                ChkExpect.AreEqual(JanusConstants.PluginName.VideoRoom, eventMessage.Plugindata.Plugin, $"{{0}}.{{1}}.{{2}} is \"{{3}}\", expected \"{{4}}\"", nameof(eventMessage), nameof(eventMessage.Plugindata), nameof(eventMessage.Plugindata.Plugin), eventMessage.Plugindata.Plugin, JanusConstants.PluginName.VideoRoom);
                ChkExpect.IsNotNull(eventMessage.Plugindata.Data, "{0}.{1}.{2}", nameof(eventMessage), nameof(eventMessage.Plugindata), nameof(eventMessage.Plugindata.Data));

                var messageType = eventMessage.Plugindata.Data.GetValue("videoroom").ToObject<String>();
                ChkExpect.IsNotNull(messageType, nameof(messageType));
                // An "error" event throws; Loop wraps and logs it, then calls Stop(true).
                if (messageType == "error")
                {
                    throw new InvalidDataException("A janus videoroom error occurred.");
                }
                else if (messageType == "joined")
                {
                    // The "id" of a joined event must equal the publisher id given to
                    // StartPublish; publisher 42, for example, expects id 42.
                    var roomSessionHandle = eventMessage.Plugindata.Data.GetValue("id").ToObject<UInt64>();
                    ChkExpect.IsTrue(PublisherId.HasValue, "this.{0}.{1}", nameof(this.PublisherId), nameof(this.PublisherId.HasValue));
                    ChkExpect.AreEqual((UInt64)PublisherId.Value, roomSessionHandle, "The long poll gave us the wrong publisher ID.");
                    // Doesn't need to do anything, as the Janus session is a continuum. If session message format change, then we may want to check for mismatches.
                }
                else if (messageType == "event")
                {
                    // The answer is built under mutex but queued after releasing it, so mutex and
                    // the queue lock are never held at the same time.
                    SdpAnswerMessage sdpAnswerMessage = null;
                    lock (this.mutex)
                    {
                        // Answers are kept only while publishing is starting or running. In other
                        // states, or when the event carries no answer JSEP, the event is dropped.
                        if (this.State == JanusVideoRoomSessionState.StartingPublish || this.State == JanusVideoRoomSessionState.RunningPublish)
                        {
                            if (eventMessage.Jsep?.Type == JsepTransmissionType.Answer)
                            {
                                ChkExpect.IsNotNull(eventMessage.Jsep?.Sdp, "{0}.{1}.{2}", nameof(eventMessage), nameof(eventMessage.Jsep), nameof(eventMessage.Jsep.Sdp));
                                sdpAnswerMessage = new SdpAnswerMessage(eventMessage.Jsep.Sdp);
                            }
                        }
                    }
                    if (sdpAnswerMessage != null)
                    {
                        lock (this.outgoingSignallingServiceMessages)
                        {
                            outgoingSignallingServiceMessages.AddLast(sdpAnswerMessage);
                        }
                    }
                }
                else
                {
                    // Unknown "videoroom" values throw, which ends in Stop(true) through Loop.
                    throw new NotImplementedException($"We did not handle the message type of \"{messageType}\".");
                }
            }
            else if (janusMessage is KeepAliveMessage)
            {
                // Doesn't need to do anything.
            }
            else if (janusMessage is WebrtcupMessage)
            {
                // Webrtcup marks the media path as up: StartingPublish moves to RunningPublish,
                // and other states are left alone.
                lock (this.mutex)
                {
                    if (this.State == JanusVideoRoomSessionState.StartingPublish)
                    {
                        this.State = JanusVideoRoomSessionState.RunningPublish;
                    }
                }
            }
            else if (janusMessage is MediaMessage)
            {
                // Doesn't need to do anything.
            }
            else
            {
                // Any other Janus message type throws.
                throw new NotImplementedException($"We did not handle a {janusMessage.GetType().Name} message.");
            }
        }

        private void Loop(CancellationToken cancellationToken)
        {
            // The polling interval setting is rounded to whole milliseconds with a floor of 20.
            // For example, 100.6 ms gives 0.5 + 100.6 = 101.1, truncated to 101; 7.4 ms gives 7.9,
            // truncated to 7, then raised to 20.
            var delayInMilliseconds = Math.Max(20, (Int32)(0.5 + SettingsProvider<WebRtc.Janus.Properties.Settings>.Default.JanusVideoRoomPollingInterval.TotalMilliseconds));

            while (!cancellationToken.IsCancellationRequested)
            {
                IJanusMessage janusMessage = null;
                IRestResponse<IJanusMessage> httpError = null;
                try
                {
                    // Waits up to the interval for a message. The token makes a canceled wait
                    // throw OperationCanceledException, which is handled below.
                    if (this.longPoller.Messages.TryTake(out janusMessage, delayInMilliseconds, cancellationToken))
                    {
                        ChkArg.IsNotNull(janusMessage, nameof(janusMessage), "The long poller gave us a null message.");
                        try
                        {
                            ConsumeMessageFromLongPoll(janusMessage);
                        }
                        catch (Exception ex)
                        {
                            // Wrapping puts the serialized message into the logged exception. It
                            // also turns any cancellation raised during consumption into an
                            // ordinary failure.
                            throw new InvalidOperationException("Failed to consume the long-polled message:\n" + JsonNetSerializer.Instance.Serialize(janusMessage), ex);
                        }
                    }
                    else if (this.longPoller.Errors.TryTake(out httpError))
                    {
                        // Errors are checked only when no message arrived within the interval, and
                        // each one becomes an exception. A non-OK status gives
                        // HttpRequestException, an OK body holding a Janus error gives
                        // InvalidOperationException, and anything else gives InvalidDataException.
                        if (HttpStatusCode.OK != httpError.StatusCode)
                        {
                            throw new System.Net.Http.HttpRequestException($"{httpError.StatusCode} ({(Int32)httpError.StatusCode}) response. {httpError.ErrorMessage}", httpError.ErrorException);
                        }
                        if (httpError.Data is ErrorMessage errorMessage)
                        {
                            throw new InvalidOperationException(errorMessage.ToString());
                        }

                        throw new InvalidDataException("The Janus server gave an unexpected response: " + (httpError.Content ?? "[no text content]"));
                    }
                }
                catch (OperationCanceledException ex) when (ex.CancellationToken == cancellationToken)
                {
                    // Only a cancellation of this loop's own token ends the loop quietly.
                    break;
                }
                catch (Exception ex)
                {
                    // Any other failure is logged with the session id, and Stop(true) marks the
                    // session Failed and cancels the token, so the while condition ends the loop.
                    ApplicationLogger.LogSafe(EventDefinition.JanusVideoRoomSession_UnhandledExceptionInLoop, this.Session?.SessionId ?? 0, ex);
                    Stop(true);
                }
            }
        }
    }

    /// <summary>
    /// The state of a <see cref="JanusVideoRoomSession"/>.
    /// </summary>
    public enum JanusVideoRoomSessionState
    {
        /// <summary>
        /// Default value; nothing in this class assigns it.
        /// </summary>
        Unknown,

        /// <summary>
        /// The video room session has attached to a room session handle but has not started publishing.
        /// </summary>
        Attached,

        /// <summary>
        /// The video room session has started publishing. Signaling process not done.
        /// </summary>
        StartingPublish,

        /// <summary>
        /// Publish working.
        /// </summary>
        RunningPublish,

        /// <summary>
        /// Failed.
        /// </summary>
        Failed,

        /// <summary>
        /// Cleaned up.
        /// </summary>
        Disposed,
    }
}
