/*
 * Exercises the gateway wrappers against the live instance from JanusFixture: sessions with
 * keepalive and long polling, room management with RTP forwarding, token administration, and the
 * publish flow of the remote recorder proxy. Publish is the shared helper. It connects to a room,
 * sends the audio-only offer, and polls the proxy's events until the gateway's answer, an event
 * with a Jsep, arrives. Each test creates its own session or room and tears it down, so the tests
 * can share one gateway.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Talmevel.WebRtc.Janus;
using Talmevel.WebRtc.Janus.Api;
using Talmevel.WebRtc.Janus.Api.Messages;
using Talmevel.WebRtc.Janus.Manager;
using Talmevel.WebRtc.Janus.Models;
using Xunit;

namespace Talmevel.Tests.WebRtcJanus
{
    /// <summary>
    /// All tests in the class share one fixture and so one gateway. The rooms therefore use
    /// different numbers, 4101 and 4102.
    /// </summary>
    public class JanusTests : IClassFixture<JanusFixture>
    {
        /// <summary>An audio-only publisher offer; with no media peer behind it ICE never completes, but the
        /// gateway answers it and sets up the publisher's stream.</summary>
        private static readonly string AudioOffer = string.Join("\r\n",
            "v=0", "o=- 1 1 IN IP4 127.0.0.1", "s=-", "t=0 0", "a=group:BUNDLE 0",
            "m=audio 9 UDP/TLS/RTP/SAVPF 111", "c=IN IP4 0.0.0.0", "a=ice-ufrag:abcd", "a=ice-pwd:abcdefghijklmnopqrstuvwx",
            "a=fingerprint:sha-256 " + string.Join(":", Enumerable.Repeat("AB", 32)),
            "a=setup:actpass", "a=mid:0", "a=sendonly", "a=rtcp-mux", "a=rtpmap:111 opus/48000/2", "a=ssrc:1111 cname:test", "");

        private readonly JanusFixture janus;

        public JanusTests(JanusFixture janus)
        {
            this.janus = janus;
        }

        [Fact]
        public void Session_StaysAliveOnKeepalives_AndLongPollerDeliversItsEvents()
        {
            var client = this.janus.Client();
            ulong sessionId;
            // With destroyOnDisposal set, leaving the using block destroys the session on the
            // gateway. The check after the block relies on this.
            using (var session = JanusSession.Create(client, destroyOnDisposal: true))
            using (var poller = new JanusLongPoller(client, session.SessionId))
            {
                sessionId = session.SessionId;
                Assert.True(poller.Start());
                // The gateway drops a session after 3 s without requests; the 1 s keepalive (web.json) holds it.
                Thread.Sleep(TimeSpan.FromSeconds(6));

                // The attach reply carries the new plugin handle under "id"; destroying that
                // handle is what produces the detached event.
                var attached = Assert.IsType<SuccessMessage>(client.AttachSessionToPlugin(sessionId, JanusConstants.PluginName.EchoTest).Data);
                ulong handle = attached.Data.GetValue("id").ToObject<ulong>();
                Assert.IsType<SuccessMessage>(client.DestroyPluginHandle(sessionId, handle).Data);

                // The echotest plugin may report its end ("result":"done") before the core's "detached".
                IJanusMessage message;
                // Skips other events until the detached one arrives. Each wait is limited to 10 s,
                // so a missing event fails the test instead of hanging it.
                do
                {
                    Assert.True(poller.Messages.TryTake(out message, TimeSpan.FromSeconds(10)));
                }
                while (!(message is DetachedMessage));
                Assert.Equal(handle, ((DetachedMessage)message).Sender);
                Assert.True(poller.Stop());
            }

            // Disposal destroyed the session on the gateway.
            Assert.IsType<ErrorMessage>(client.KeepSessionAlive(sessionId).Data);
        }

        [Fact]
        public void RoomManager_CreatesListsAndDeletesARoom_AndForwardsItsPublisherOverRtp()
        {
            const int room = 4101;
            var client = this.janus.Client();
            using (var rooms = new JanusRoomManager(client))
            {
                // The two nulls are passed to CreateRoom as they stand.
                Assert.True(rooms.CreateRoom(room, JanusRoomType.VideoConference, null, null).Success);
                Assert.Contains(rooms.ListRooms().List, r => r.RoomNumber == room);
                // Forwarding publisher 1 fails while the room has no participant.
                Assert.False(rooms.StartRtpForward(room, null, 1, "127.0.0.1", 5002, 0).Success); // no publisher yet

                var proxy = new JanusRemoteRecorderProxy(client);
                var connection = Publish(proxy, room).Item1;
                // Publish joined as participant 1, the id that the forwarding calls use.
                Assert.Equal(1, Assert.Single(rooms.ListParticipants(room).List).ParticipantId);
                var forward = rooms.StartRtpForward(room, null, 1, "127.0.0.1", 5002, 0);
                Assert.True(forward.Success, forward.ErrorMessage);
                // The offer has only an audio section, so only an audio stream id is expected.
                Assert.NotNull(forward.AudioStreamId);
                Assert.Null(forward.VideoStreamId);
                var forwarders = rooms.ListForwarders(room, null);
                Assert.True(forwarders.Success, forwarders.ErrorMessage);
                Assert.Equal(1, Assert.Single(forwarders.Forwarders).PublisherId);
                var stream = Assert.Single(forwarders.Forwarders[0].Streams);
                // Compares the listed stream with the forward just created: its id, that it is
                // audio, and the host and port it sends to.
                Assert.Equal((forward.AudioStreamId.Value, true, "127.0.0.1", (ushort)5002), (stream.Id, stream.IsAudio, stream.Ip, stream.Port));

                // Destroying the room ends its forwarders and kicks the publisher.
                Assert.True(rooms.DeleteRoom(room, null).Success);
                Assert.DoesNotContain(rooms.ListRooms().List, r => r.RoomNumber == room);
                // Listing participants of the deleted room must fail.
                Assert.False(rooms.ListParticipants(room).Success);
                // The proxy can still disconnect its own session after the room is gone.
                Assert.True(proxy.Disconnect(connection.SessionHandle, connection.PluginHandle).Success);
            }
        }

        [Fact]
        public void Administrator_AddsListsAndRemovesATokenThatGatesTheJanusApi()
        {
            const string token = "talmevel-added-token";
            var admin = new JanusAdministrator(new JanusAdminApiClient(this.janus.AdminEndpoint, JanusFixture.AdminSecret));
            Assert.True(admin.AddToken(token).Success);
            Assert.Contains(token, admin.ListTokens().Tokens);
            // A session opened with the new token is created and destroyed at once. This proves
            // the gateway accepts the token.
            JanusSession.Create(new JanusApiClient(this.janus.Endpoint, token), true).Dispose();

            Assert.True(admin.RemoveToken(token).Success);
            Assert.DoesNotContain(token, admin.ListTokens().Tokens);
            // After removal the same token is refused, and JanusSession.Create reports that as
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => JanusSession.Create(new JanusApiClient(this.janus.Endpoint, token), true));
            // An admin client with the wrong secret gets a failed result rather than an exception.
            Assert.False(new JanusAdministrator(new JanusAdminApiClient(this.janus.AdminEndpoint, "wrong")).ListTokens().Success);
        }

        [Fact]
        public void RemoteRecorderProxy_JoinsPublishesTricklesAndReceivesTheAnswer()
        {
            const int room = 4102;
            using (var rooms = new JanusRoomManager(this.janus.Client()))
            {
                Assert.True(rooms.CreateRoom(room, JanusRoomType.AudioMonitoring, null, null).Success);
                var proxy = new JanusRemoteRecorderProxy(this.janus.Client());
                var (connection, events) = Publish(proxy, room);

                // Among the collected events there must be the videoroom "joined" event and
                // exactly one event whose Jsep is an answer.
                Assert.Contains(events.OfType<EventMessage>(), e => e.Plugindata.Data.Value<string>("videoroom") == "joined");
                Assert.Equal(JsepTransmissionType.Answer, events.OfType<EventMessage>().Single(e => e.Jsep != null).Jsep.Type);
                var candidate = new TrickleMessage.IceCandidate("candidate:1 1 udp 2130706431 127.0.0.1 50000 typ host", 0);
                Assert.True(proxy.SendIceCandidates(connection.SessionHandle, connection.PluginHandle, new[] { candidate }).Success);

                Assert.True(proxy.Disconnect(connection.SessionHandle, connection.PluginHandle).Success);
                // After disconnecting, polling events for that session handle fails.
                Assert.False(proxy.GetEvents(connection.SessionHandle).Success);
                Assert.True(rooms.DeleteRoom(room, null).Success);
            }
        }

        /// <summary>Joins the room as publisher 1 through the proxy, sends the offer and collects events until the
        /// gateway's answer has arrived.</summary>
        private static (JanusRemoteRecorderProxy.ConnectResult, List<IJanusMessage>) Publish(JanusRemoteRecorderProxy proxy, int room)
        {
            var connection = proxy.Connect(room);
            Assert.True(connection.Success, connection.ErrorMessage);
            var offer = proxy.SendSdpOffer(connection.SessionHandle, connection.PluginHandle, AudioOffer);
            Assert.True(offer.Success, offer.ErrorMessage);

            var events = new List<IJanusMessage>();
            // At most 20 polls 100 ms apart, about 2 s in all. The loop stops as soon as an event
            // with a Jsep has been collected. It does not assert that the answer came; callers
            // that need it check for it.
            for (int i = 0; i < 20 && !events.OfType<EventMessage>().Any(e => e.Jsep != null); i++)
            {
                var result = proxy.GetEvents(connection.SessionHandle);
                Assert.True(result.Success, result.ErrorMessage);
                events.AddRange(result.Messages);
                Thread.Sleep(100);
            }
            return (connection, events);
        }
    }
}
