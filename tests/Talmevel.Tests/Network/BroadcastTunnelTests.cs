/*
 * Checks that a broadcast sender opens a tunnel to a server, identifies itself with a fixed-size
 * preamble, and then relays bytes both ways between the encoder on its relay port and a raw client
 * at the server's end. Loopback listeners on system-chosen ports stand in for the tunnel server
 * and the encoder, and a SocketPairing in listening mode plays the server's end of the tunnel.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Talmevel.Network;
using Talmevel.Recorder;
using Stream = System.IO.Stream;
using Xunit;

namespace Talmevel.Tests.Network
{
    public class BroadcastTunnelTests
    {
        /// <summary>
        /// Loops until exactly count bytes arrive, since a stream read can return fewer; a
        /// zero-byte read means the peer closed and fails the test.
        /// </summary>
        private static byte[] Read(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int got = stream.Read(buffer, read, count - read);
                Assert.True(got > 0, "the connection closed");
                read += got;
            }
            return buffer;
        }

        [Fact]
        public void WMSBroadcastSender_TunnelsTheEncodersRelayPortToTheServersListeningEnd_BothWays()
        {
            var streamId = Guid.NewGuid();
            var accessKey = Guid.NewGuid();
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
            // the sender is started.
            var tunnelServer = new TcpListener(IPAddress.Loopback, 0);
            tunnelServer.Start();
            using (var sender = new WMSBroadcastSender())
            {
                // The encoder's network sink listens on the relay port the sender allocated.
                var encoder = new TcpListener(IPAddress.Loopback, sender.RelayPort);
                encoder.Start();
                try
                {
                    // Start gets the server address, the tunnel port and the access key, plus the
                    // stream id the preamble must carry.
                    sender.Start(new BroadcastTunnelParameters { Server = "127.0.0.1", Port = ((IPEndPoint)tunnelServer.LocalEndpoint).Port, AccessKey = accessKey }, streamId);

                    Task<Socket> tunnel = tunnelServer.AcceptSocketAsync();
                    // The 10-second waits turn a hang into a failure with a message.
                    Assert.True(tunnel.Wait(TimeSpan.FromSeconds(10)), "the sender did not open the tunnel");
                    // Reads exactly the preamble's serialized size before the socket goes to the
                    // pairing, so the relayed data that follows starts at a clean boundary.
                    var preamble = ConnectionPreamble.Deserialize(Read(new NetworkStream(tunnel.Result), ConnectionPreamble.SerializedSize));
                    Assert.Equal(streamId, preamble.StreamID);
                    Assert.Equal(accessKey, preamble.AccessKey);

                    // The server's end of the tunnel takes raw clients (the media server) on a port of its own.
                    using (var serverEnd = new SocketPairing(tunnel.Result, 0, RawSocketMode.Listening))
                    {
                        serverEnd.Start();
                        using (var mediaServer = new TcpClient("127.0.0.1", serverEnd.RawSocketPort))
                        {
                            Task<TcpClient> encoderConnection = encoder.AcceptTcpClientAsync();
                            Assert.True(encoderConnection.Wait(TimeSpan.FromSeconds(10)), "the sender did not connect to the encoder");
                            using (var encoderSide = encoderConnection.Result)
                            {
                                // The 10-second receive timeouts make a stalled relay fail inside
                                // the Read helper instead of blocking forever.
                                mediaServer.ReceiveTimeout = encoderSide.ReceiveTimeout = 10000;
                                byte[] stream = Encoding.ASCII.GetBytes("ASF header and packets");
                                encoderSide.GetStream().Write(stream, 0, stream.Length);
                                // Encoder-to-server direction.
                                Assert.Equal(stream, Read(mediaServer.GetStream(), stream.Length));

                                byte[] request = Encoding.ASCII.GetBytes("GET /stream");
                                mediaServer.GetStream().Write(request, 0, request.Length);
                                // Server-to-encoder direction over the same tunnel.
                                Assert.Equal(request, Read(encoderSide.GetStream(), request.Length));
                            }
                        }
                    }
                }
                finally
                {
                    // Stopped in finally so both listeners release their ports whether or not an
                    // assertion failed.
                    encoder.Stop();
                    tunnelServer.Stop();
                }
            }
        }
    }
}
