/*
 * Keeps one outbound tunnel alive for a broadcast stream. A timer repeatedly inspects the current
 * SocketPairing, disposes it when it has been idle too long or when sending is paused, and, while
 * started, replaces a disposed pairing. Each replacement opens a TCP connection to the configured
 * server, sends a ConnectionPreamble with the stream ID and access key, and wraps the socket in a
 * Pushing SocketPairing whose raw side connects to the local RelayPort. Start and Pause toggle a
 * manual-reset event that both Started and the inspector read.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using Talmevel.Common;
using Talmevel.Common.SafeTimer;
using Talmevel.Network.Properties;
using Talmevel.Recorder;

namespace Talmevel.Network
{
    using Settings = Talmevel.Network.Properties.Settings;

    public class WMSBroadcastSender : SafeDisposable, IBroadcastSender
    {
        public int RelayPort { get; private set; }

        private SocketPairing _socketPairing;
        protected SafeTimer _tunnelInspector;
        protected DateTime _lastTunnelActivity;

        private Guid _streamId;
        protected BroadcastTunnelParameters _tunnelParameters;

        private EventWaitHandle _shovelingAllowed = new EventWaitHandle(false, EventResetMode.ManualReset);

        public WMSBroadcastSender()
        {
            // The relay port is reserved here and given back to PortAllocator in
            // CleanupDisposableObjects.
            RelayPort = PortAllocator.Find();
        }


        public bool Started
        {
            get
            {
                return _shovelingAllowed.WaitOne(0);
            }
        }

        public void Start(BroadcastTunnelParameters tunnelParameters, Guid streamId)
        {
            // Only the first non-null parameters are kept, and only one timer is created. A later
            // Start(p2, id2) after Pause just resumes with the original parameters and stream ID.
            if (tunnelParameters != null && _tunnelParameters == null)
            {
                _tunnelParameters = tunnelParameters;
                _streamId = streamId;

                _tunnelInspector = new SafeTimer(InspectBroadcastTunnel, Settings.Default.BroadcastTunnelHeartbeat);
            }

            if (tunnelParameters != null)
            {
                _shovelingAllowed.Set();
            }
        }

        public void Pause()
        {
            _shovelingAllowed.Reset();
        }

        protected void InspectBroadcastTunnel()
        {
            bool reconnect = false;

            lock (this)
            {
                if (IsDisposed(_socketPairing))
                {
                    reconnect = true;
                }
                else
                {
                    // Any raw state other than Closed counts as activity, so the idle timeout
                    // measures how long the pairing has gone without a local connection.
                    if (_socketPairing.RawSocketState != RawSocketState.Closed)
                    {
                        _lastTunnelActivity = DateTime.UtcNow;
                    }

                    if (DateTime.UtcNow - _lastTunnelActivity > Settings.Default.BroadcastTunnelIdleTimeout ||
                        !_shovelingAllowed.WaitOne(0))
                    {
                        _socketPairing.Dispose();
                        reconnect = true;
                    }
                }
            }

            // When paused, the old pairing is disposed above but no new one is made. Reconnect
            // runs outside the lock so a slow connect does not block CleanupDisposableObjects or
            // other holders of the lock.
            if (reconnect && this.Started)
            {
                Socket socketOut = Reconnect();

                lock (this)
                {
                    _socketPairing = new SocketPairing(socketOut, RelayPort, RawSocketMode.Pushing);
                    _socketPairing.Start();
                    _lastTunnelActivity = DateTime.UtcNow;
                }
            }
        }

        private Socket Reconnect()
        {
            Socket result = new Socket(AddressFamily.InterNetwork,
                                       SocketType.Stream,
                                       ProtocolType.Tcp);

            result.Connect(_tunnelParameters.Server, _tunnelParameters.Port);

            ConnectionPreamble connectionPreamble = new ConnectionPreamble
            {
                StreamID = _streamId,
                AccessKey = _tunnelParameters.AccessKey
            };

            result.Send(connectionPreamble.Serialize());
            return result;
        }

        protected override void CleanupDisposableObjects()
        {
            lock (this)
            {
                if (_tunnelInspector != null)
                {
                    _tunnelInspector.Dispose();
                    _tunnelInspector = null;
                }
                if (_socketPairing != null)
                {
                    _socketPairing.Dispose();
                    _socketPairing = null;
                }
                PortAllocator.Release(RelayPort);
            }
        }

        protected override void CleanupUnmanagedResources()
        {
        }
    }
}
