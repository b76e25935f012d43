/*
 * Relays one local TCP connection at a time through a tunnel socket, framing raw bytes as chunks
 * headed by TalmevelChunkHeader. In Listening mode it accepts local connections on RawSocketPort
 * and announces each one with a RawConnect chunk; in Pushing mode a RawConnect chunk makes it
 * connect to loopback on that port. Each blocking socket call runs as a thread-pool work item
 * whose arguments travel in a SocketCommand, and each callback queues the next step itself.
 * Pairing state and buffers change under a lock on the pairing, while the blocking calls run
 * outside it.
 */
using Talmevel.Common;
using Talmevel.LoggerLib;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Talmevel.Network
{
    /// <summary>
    /// Carries the arguments of one queued Send or Receive to its thread-pool callback. Buffer is
    /// either a shared pairing buffer or a freshly built frame, and offset and size select the
    /// region to use.
    /// </summary>
    class SocketCommand
    {
        public SocketPairing Pairing { get; set; }
        public byte[] Buffer { get; set; }
        public int offset { get; set; }
        public int size { get; set; }
        public SocketFlags socketFlags { get; set; }
    }

    public class SocketPairing : SafeDisposable
    {
        /// <summary>
        /// Each read buffer is twice the largest packet, and receives into either buffer never
        /// reach past MaxPacketSize bytes from its start.
        /// </summary>
        private const int PacketBufferSize = 2 * TalmevelChunkHeader.MaxPacketSize;
        private const int LargeBacklog = 4096;

        /// <summary>
        /// Static, so turning it on traces every pairing in the process to the debug output.
        /// </summary>
        public static bool DeepTracingEnabled = false;

        public SocketPairing(Socket connectedSocket, int rawSocketPort, RawSocketMode rawSocketMode)
        {
            TalmevelSocket = new WrappedTCPSocket(connectedSocket);

            RawSocketPort = rawSocketPort;
            RawSocketMode = rawSocketMode;

            // Only Listening mode creates a listener; it is bound here but does not start
            // listening until Start.
            if (rawSocketMode == RawSocketMode.Listening)
            {
                //Listen for raw socket connections
                Socket rawListenSocket = new Socket(AddressFamily.InterNetwork,
                                                    SocketType.Stream,
                                                    ProtocolType.Tcp);

                RawListenSocket = new WrappedTCPSocket(rawListenSocket);

                //Bind to InAddrAny on the specified port.
                var endpoint = new IPEndPoint(IPAddress.Any, RawSocketPort);
                RawListenSocket.Bind(endpoint);

                // Reads the bound port back, so passing 0 lets the operating system choose a port
                // and RawSocketPort then holds the chosen one.
                RawSocketPort = (RawListenSocket.LocalEndPoint as IPEndPoint).Port;
            }
        }

        public RawSocketMode RawSocketMode;
        /// <summary>
        /// Moves between Closed, Listening and Connected, and decides whether raw data is relayed
        /// and whether a new accept or outbound connect may start.
        /// </summary>
        public RawSocketState RawSocketState;
        public int RawSocketPort { get; protected set; }

        /// <summary>
        /// Replaced for each local connection and set to null when that connection ends; the tunnel
        /// socket and the listener last for the pairing's whole life.
        /// </summary>
        internal WrappedTCPSocket RawSocket;
        internal WrappedTCPSocket RawListenSocket;

        internal WrappedTCPSocket TalmevelSocket;

        /// <summary>
        /// Number of buffered tunnel bytes not yet consumed. These bytes always start at index 0 of
        /// TalmevelSocketReadBuffer, and the next receive appends at this offset.
        /// </summary>
        internal int CurrentTalmevelBufferPosition = 0;
        /// <summary>
        /// Identifies the current local connection in chunk headers. It is a byte, so the Listening
        /// side's increment wraps from 255 to 0. Data and RawDisconnect chunks that carry another
        /// ID are ignored.
        /// </summary>
        internal byte ConnectionID = 0;

        internal byte[] TalmevelSocketReadBuffer = new byte[PacketBufferSize];
        /// <summary>
        /// Holds outgoing Data frames. Raw bytes land after a 4-byte gap that RelayToTunnel fills
        /// with the header, so the whole frame is sent without copying.
        /// </summary>
        internal byte[] RawSocketReadBuffer = new byte[PacketBufferSize];

        /// <summary>
        /// Each socket is closed in its own try, so one failing Close cannot leave the others open.
        /// Closing them makes any blocking Receive or Accept still pending on a pool thread throw,
        /// which ends that callback's loop.
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            lock (this)
            {
                Logger.Log(EventDefinition.TCPTunnel_CleanupDisposableObjects, RawSocketPort);

                try
                {
                    if (TalmevelSocket != null)
                    {
                        TalmevelSocket.Close();
                        TalmevelSocket = null;
                    }
                }
                catch (Exception exception)
                {
                    Logger.LogSafe(EventDefinition.TCPTunnel_TalmevelSocketClosingFailure, RawSocketPort, exception);
                }

                try
                {
                    if (RawSocket != null)
                    {
                        RawSocket.Close();
                        RawSocket = null;
                    }
                }
                catch (Exception exception)
                {
                    Logger.LogSafe(EventDefinition.TCPTunnel_RawSocketClosingFailure, RawSocketPort, exception);
                }

                try
                {
                    if (RawListenSocket != null)
                    {
                        RawListenSocket.Close();
                        RawListenSocket = null;
                    }
                }
                catch (Exception exception)
                {
                    Logger.LogSafe(EventDefinition.TCPTunnel_RawListenSocketClosingFailure, RawSocketPort, exception);
                }
            }
        }

        protected override void CleanupUnmanagedResources()
        {
        }

        /// <summary>
        /// Runs on a pool thread and blocks in Accept. On success the new connection gets a fresh
        /// read buffer and the next ID, and a RawConnect chunk carrying that ID is queued. The raw
        /// receive loop starts only after that chunk is sent, from TalmevelSocketSendCallback. On
        /// failure the state drops to Closed and another accept is queued.
        /// </summary>
        private static void RawSocketAcceptCallback(object parameter)
        {
            try
            {
                SocketPairing pairing = parameter as SocketPairing;
                if (SafeDisposable.IsDisposed(pairing)) return;

                WrappedTCPSocket newRawSocket = null;

                try
                {
                    newRawSocket = pairing.RawListenSocket.Accept();

                    lock (pairing)
                    {
                        pairing.RawSocket = newRawSocket;
                        pairing.RawSocketReadBuffer = new byte[PacketBufferSize];

                        // Example: if the last connection used ID 7, this one is announced as 8,
                        // so stray chunks still tagged 7 are dropped.
                        pairing.ConnectionID++;

                        // SendRawSocketConnect takes the same lock again, which C# Monitor locks
                        // allow on the same thread.
                        pairing.SendRawSocketConnect();

                        pairing.RawSocketState = RawSocketState.Connected;
                    }
                }
                catch (Exception)
                {
                    lock (pairing)
                    {
                        pairing.RawSocketState = RawSocketState.Closed;
                    }
                    // Called after the lock is released. It takes the lock itself and queues a new
                    // accept only because the state is now Closed and the mode is Listening.
                    pairing.ListenForRawConnection();
                }
            }
            catch (Exception exception)
            {
                Logger.Log(EventDefinition.SocketPairing_RawSocketAcceptCallback_Exception, exception);
            }
        }

        /// <summary>
        /// Blocks in ReceiveSafe outside the pairing lock, then hands the bytes to
        /// ConsumeTalmevelTunnelData under the lock. A zero-byte read (the peer's orderly close) or
        /// any exception disposes the whole pairing.
        /// </summary>
        private static void TalmevelSocketReceiveCallback(object parameter)
        {
            try
            {
                SocketCommand command = parameter as SocketCommand;

                // Work items queued before Dispose may still run; this check makes them return
                // instead of touching closed sockets.
                if (command == null || SafeDisposable.IsDisposed(command.Pairing)) return;

                bool failed = false;
                int bytesReceived = 0;

                try
                {
                    bytesReceived = command.Pairing.TalmevelSocket.ReceiveSafe(
                                        command.Buffer,
                                        command.offset,
                                        command.size,
                                        command.socketFlags);

                    lock (command.Pairing)
                    {
                        if (DeepTracingEnabled)
                            Debug.WriteLine(command.Pairing.RawSocketPort + ": " + bytesReceived + " bytes from TalmevelSocket");

                        if (bytesReceived == 0)
                        {
                            failed = true;
                        }
                        else
                        {
                            ConsumeTalmevelTunnelData(bytesReceived, command.Pairing);
                        }
                    }
                }
                catch
                {
                    failed = true;
                }

                if (failed)
                {
                    lock (command.Pairing)
                    {
                        command.Pairing.Dispose();
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Log(EventDefinition.SocketPairing_TalmevelSocketReceiveCallback_Exception, exception);
            }
        }

        /// <summary>
        /// Parses as many complete chunks as the buffer holds, starting at index 0. Control chunks
        /// are handled and removed at once. A Data chunk for the live connection is handed to
        /// RawSocketSendCallback and parsing pauses, because its payload still sits in the buffer;
        /// that callback removes the chunk and calls back here with 0 bytes to resume. When the
        /// loop ends waiting for more bytes, the next tunnel receive is queued.
        /// </summary>
        private static void ConsumeTalmevelTunnelData(int bytesReceived, SocketPairing pPairing)
        {
            if (DeepTracingEnabled)
                Debug.WriteLine(pPairing.ConnectionID + " " + DateTime.Now.TimeOfDay + " ConsumeTalmevelTunnelData");

            // bytesReceived is 0 when this is called to resume after a Data send, which re-scans
            // the bytes already held.
            pPairing.CurrentTalmevelBufferPosition += bytesReceived;

            bool beginNextTalmevelReceive = true;
            bool readingTalmevelStream = true;

            TalmevelChunkHeader nextHeader = null;

            //Is there another chunk in the stream?
            while (readingTalmevelStream)
            {
                //Assume this iteration does not require receiving more bytes
                beginNextTalmevelReceive = true;

                // Example: with 10 bytes buffered and a Data header of size 6, 6 is not more than
                // 10 minus 4, so the chunk is processed. With size 8 it waits, and the next
                // receive asks for MaxPacketSize minus 10 more bytes at offset 10.
                if (pPairing.CurrentTalmevelBufferPosition >= TalmevelChunkHeader.SerializedSize)
                {
                    nextHeader = TalmevelChunkHeader.Deserialize(pPairing.TalmevelSocketReadBuffer);
                    // A size above MaxChunkSize could never be complete within one MaxPacketSize
                    // receive window, so the stream is treated as corrupt and the pairing is
                    // disposed.
                    if (nextHeader.DataSize > TalmevelChunkHeader.MaxChunkSize)
                    {
                        //Bad data size
                        pPairing.Dispose();
                        readingTalmevelStream = false;
                        continue;
                    }

                    if (nextHeader.DataSize > (pPairing.CurrentTalmevelBufferPosition - TalmevelChunkHeader.SerializedSize))
                    {
                        //Wait for more data
                        readingTalmevelStream = false;
                    }
                    else
                    {
                        //Process the next chunk
                        beginNextTalmevelReceive = false;
                    }
                }
                else
                {
                    //Wait for more data
                    readingTalmevelStream = false;
                }

                if (!beginNextTalmevelReceive)
                {
                    switch (nextHeader.ChunkCode)
                    {
                        case TalmevelChunkCode.KeepAlive:
                            {
                                SubtractTalmevelMessage(pPairing);
                                beginNextTalmevelReceive = true;
                                break;
                            }

                        case TalmevelChunkCode.RawConnect:
                            {
                                // A RawConnect is acted on only by the Pushing side when it has no
                                // live connection; otherwise it is just removed. If the loopback
                                // connect fails, a RawDisconnect carrying the received ID tells
                                // the far side.
                                if ((pPairing.RawSocketMode == RawSocketMode.Pushing) && (pPairing.RawSocketState == RawSocketState.Closed))
                                {
                                    if (ConnectOut(pPairing, nextHeader.ConnectionID))
                                    {
                                        RawSocketBeginReceive(pPairing);
                                    }
                                    else
                                    {
                                        pPairing.SendRawSocketDisconnect();
                                    }
                                }
                                SubtractTalmevelMessage(pPairing);
                                beginNextTalmevelReceive = true;
                                break;
                            }
                        case TalmevelChunkCode.RawDisconnect:
                            {
                                // A disconnect for an older ID is ignored so it cannot close the
                                // connection that replaced it. After closing, the Listening side
                                // also re-arms its accept, while the Pushing side waits for the
                                // next RawConnect.
                                if (pPairing.ConnectionID == nextHeader.ConnectionID)
                                {
                                    if (pPairing.RawSocketMode == RawSocketMode.Pushing)
                                    {
                                        if (pPairing.RawSocketState == RawSocketState.Connected)
                                        {
                                            pPairing.RawSocket.Close();
                                            pPairing.RawSocket = null;
                                            pPairing.RawSocketState = RawSocketState.Closed;
                                        }
                                    }
                                    else
                                    {
                                        if (pPairing.RawSocketState == RawSocketState.Connected)
                                        {
                                            pPairing.RawSocket.Close();
                                            pPairing.RawSocket = null;
                                            pPairing.RawSocketState = RawSocketState.Closed;
                                            pPairing.ListenForRawConnection();
                                        }
                                    }
                                }
                                SubtractTalmevelMessage(pPairing);
                                beginNextTalmevelReceive = true;
                                break;
                            }

                        case TalmevelChunkCode.Data:
                            {
                                if (DeepTracingEnabled)
                                    Debug.WriteLine(pPairing.RawSocketPort + ": Data: " + nextHeader.DataSize + " bytes");
                                // The payload sits at offset 4 in the tunnel buffer and is sent
                                // from there without copying. The loop stops without a new receive
                                // because the chunk must stay at the start of the buffer until
                                // RawSocketSendCallback has sent and removed it.
                                if ((pPairing.RawSocketState == RawSocketState.Connected) && (nextHeader.ConnectionID == pPairing.ConnectionID))
                                {
                                    int rawSendOffset = TalmevelChunkHeader.SerializedSize;

                                    ThreadPool.QueueUserWorkItem(RawSocketSendCallback,
                                                                new SocketCommand
                                                                {
                                                                    Pairing = pPairing,
                                                                    Buffer = pPairing.TalmevelSocketReadBuffer,
                                                                    offset = rawSendOffset,
                                                                    size = nextHeader.DataSize,
                                                                    socketFlags = SocketFlags.None
                                                                });
                                    readingTalmevelStream = false;
                                }
                                else
                                {
                                    // Data for a stale ID, or arriving when no local connection is
                                    // live, is discarded.
                                    SubtractTalmevelMessage(pPairing);
                                    beginNextTalmevelReceive = true;
                                }
                                break;
                            }

                        default:
                            {
                                // An unknown chunk code means the stream cannot be framed any
                                // further, so the pairing is disposed and no receive follows.
                                Logger.Log(EventDefinition.TCPTunnel_InvalideDataPacket, nextHeader.ChunkCode);
                                pPairing.Dispose();
                                readingTalmevelStream = false;
                                break;
                            }
                    }
                }
            }

            if (beginNextTalmevelReceive)
                pPairing.TalmevelSocketBeginReceive();
        }

        /// <summary>
        /// Adopts the far side's connection ID and a fresh read buffer, then tries the IPv4
        /// loopback and, if that fails, the IPv6 loopback on RawSocketPort. Returns true with the
        /// state Connected, or false with RawSocket null and the state Closed.
        /// </summary>
        private static bool ConnectOut(SocketPairing pPairing, byte connectionID)
        {
            bool connected = false;

            pPairing.ConnectionID = connectionID;
            pPairing.RawSocketReadBuffer = new byte[PacketBufferSize];

            try
            {
                Socket socketOut = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                pPairing.RawSocket = new WrappedTCPSocket(socketOut);
                pPairing.RawSocket.Connect(IPAddress.Loopback, pPairing.RawSocketPort);

                pPairing.RawSocketState = RawSocketState.Connected;
                connected = true;
            }
            catch
            {
                pPairing.RawSocket = null;
                pPairing.RawSocketState = RawSocketState.Closed;
                connected = false;
            }

            if (!connected)
            {
                try
                {
                    Socket socketOutIPV6 = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);

                    pPairing.RawSocket = new WrappedTCPSocket(socketOutIPV6);
                    pPairing.RawSocket.Connect(IPAddress.IPv6Loopback, pPairing.RawSocketPort);

                    pPairing.RawSocketState = RawSocketState.Connected;
                    connected = true;
                }
                catch
                {
                    pPairing.RawSocket = null;
                    pPairing.RawSocketState = RawSocketState.Closed;
                    connected = false;
                }
            }

            return connected;
        }

        /// <summary>
        /// Listening mode starts the listener with a large backlog and queues the first accept;
        /// both modes then queue the first tunnel receive.
        /// </summary>
        public void Start()
        {
            if (RawSocketMode == RawSocketMode.Listening)
            {
                RawListenSocket.Listen(LargeBacklog);

                // The state must be Closed here, because ListenForRawConnection only queues an
                // accept from Closed.
                RawSocketState = RawSocketState.Closed;
                ListenForRawConnection();
            }
            TalmevelSocketBeginReceive();
        }

        /// <summary>
        /// Moving to Listening under the lock before queueing means a second call made while
        /// Listening does nothing, so repeated calls do not queue duplicate accepts.
        /// </summary>
        private void ListenForRawConnection()
        {
            lock (this)
            {
                if ((RawSocketState == RawSocketState.Closed) && (RawSocketMode == RawSocketMode.Listening))
                {
                    RawSocketState = RawSocketState.Listening;
                    ThreadPool.QueueUserWorkItem(RawSocketAcceptCallback, this);
                }
            }
        }

        /// <summary>
        /// Removes the chunk at the start of the tunnel buffer and shifts the remaining bytes down
        /// to index 0. Example: with 30 bytes buffered and a Data chunk of size 10, 14 bytes are
        /// removed, bytes 14 to 29 move to 0 to 15, and the count becomes 16. Non-Data chunks count
        /// as 4 bytes because their DataSize parses as 0.
        /// </summary>
        private static void SubtractTalmevelMessage(SocketPairing pPairing)
        {
            TalmevelChunkHeader chunkHeader =
                TalmevelChunkHeader.Deserialize(pPairing.TalmevelSocketReadBuffer);

            if (DeepTracingEnabled)
                Debug.WriteLine(chunkHeader.ChunkCode);

            int messageSize = chunkHeader.DataSize + TalmevelChunkHeader.SerializedSize;

            pPairing.CurrentTalmevelBufferPosition -= messageSize;
            if (pPairing.CurrentTalmevelBufferPosition > 0)
                Array.Copy(pPairing.TalmevelSocketReadBuffer, messageSize, pPairing.TalmevelSocketReadBuffer, 0, pPairing.CurrentTalmevelBufferPosition);
            else if (pPairing.CurrentTalmevelBufferPosition < 0)
                pPairing.Dispose();

            if (DeepTracingEnabled)
                Debug.WriteLine(pPairing.RawSocketPort + ": " + pPairing.CurrentTalmevelBufferPosition + " bytes left over");
        }

        /// <summary>
        /// Sends one frame to the tunnel, then queues the next raw receive, so the raw read buffer
        /// is not refilled while its frame is still being sent. The expected length is re-read from
        /// the header at the start of RawSocketReadBuffer. For a RawConnect frame, that buffer has
        /// just been replaced with zeros, which parse as size 0, so the expected 4 bytes match.
        /// </summary>
        private static void TalmevelSocketSendCallback(object parameter)
        {
            try
            {
                SocketCommand command = parameter as SocketCommand;

                if (command == null || SafeDisposable.IsDisposed(command.Pairing)) return;

                bool failed = false;
                int bytesSent = 0;
                try
                {
                    bytesSent = command.Pairing.TalmevelSocket.SendSafe(
                                        command.Buffer,
                                        command.offset,
                                        command.size,
                                        command.socketFlags);

                    lock (command.Pairing)
                    {
                        if (DeepTracingEnabled)
                            Debug.WriteLine(command.Pairing.RawSocketPort + ": Sent " + bytesSent + " bytes to TalmevelSocket");

                        TalmevelChunkHeader chunkHeader =
                            TalmevelChunkHeader.Deserialize(command.Pairing.RawSocketReadBuffer);
                        if (bytesSent != (chunkHeader.DataSize + TalmevelChunkHeader.SerializedSize))
                        {
                            command.Pairing.Dispose();
                        }
                        RawSocketBeginReceive(command.Pairing);
                    }
                }
                catch
                {
                    failed = true;
                }

                if (failed)
                {
                    lock (command.Pairing)
                    {
                        command.Pairing.Dispose();
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Log(EventDefinition.SocketPairing_TalmevelSocketSendCallback_Exception, exception);
            }
        }

        /// <summary>
        /// Blocks reading up to MaxChunkSize bytes from the local connection, then frames and
        /// relays them through RelayToTunnel. A zero-byte read or a socket error ends the local
        /// connection: the state returns to Closed, a Listening pairing re-arms its accept, and the
        /// far side is sent a RawDisconnect. NullReferenceException and ArgumentException end this
        /// read without that teardown.
        /// </summary>
        private static void RawSocketReceiveCallback(object parameter)
        {
            try
            {
                SocketCommand command = parameter as SocketCommand;

                if (command == null || SafeDisposable.IsDisposed(command.Pairing)) return;

                bool failed = false;
                int bytesReceived = 0;
                try
                {
                    bytesReceived = command.Pairing.RawSocket.ReceiveSafe(
                                        command.Buffer,
                                        command.offset,
                                        command.size,
                                        command.socketFlags);

                    lock (command.Pairing)
                    {
                        if (DeepTracingEnabled)
                            Debug.WriteLine(command.Pairing.RawSocketPort + ": " + bytesReceived + " bytes from RawSocket");

                        if (bytesReceived == 0)
                        {
                            failed = true;
                        }
                        else
                        {
                            RelayToTunnel(bytesReceived, command.Pairing);
                        }
                    }
                }
                catch (NullReferenceException)
                {
                    lock (command.Pairing)
                    {
                    }
                }
                catch (ArgumentException)
                {
                    lock (command.Pairing)
                    {
                    }
                }
                catch
                {
                    failed = true;
                }

                if (failed)
                {
                    lock (command.Pairing)
                    {
                        try
                        {
                            command.Pairing.RawSocket = null;
                            command.Pairing.RawSocketState = RawSocketState.Closed;
                            // Order matters: the state must already be Closed, because
                            // ListenForRawConnection only queues an accept from Closed.
                            command.Pairing.ListenForRawConnection();
                            command.Pairing.SendRawSocketDisconnect();
                        }
                        catch (Exception e)
                        {
                            command.Pairing.LogEvent(e.ToString());
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Log(EventDefinition.SocketPairing_RawSocketReceiveCallback_Exception, exception);
            }
        }

        /// <summary>
        /// Writes the Data header into the 4-byte gap left before the payload and queues the whole
        /// frame. Example: 100 bytes read become a header with DataSize 100 and a 104-byte send
        /// from offset 0. The ushort cast cannot overflow because each read is capped at
        /// MaxChunkSize, 65532.
        /// </summary>
        private static void RelayToTunnel(int bytesReceived, SocketPairing pPairing)
        {
            if (DeepTracingEnabled)
                Debug.WriteLine(pPairing.RawSocketPort + ": RelayToTunnel " + bytesReceived + " bytes");

            TalmevelChunkHeader header = new TalmevelChunkHeader()
            {
                ChunkCode = TalmevelChunkCode.Data,
                ConnectionID = pPairing.ConnectionID,
                DataSize = (ushort)bytesReceived
            };

            header.Serialize(pPairing.RawSocketReadBuffer);

            int socketSendOffset = 0;
            int socketSendSize = bytesReceived + TalmevelChunkHeader.SerializedSize;
            ThreadPool.QueueUserWorkItem(TalmevelSocketSendCallback,
                                         new SocketCommand
                                         {
                                             Buffer = pPairing.RawSocketReadBuffer,
                                             offset = socketSendOffset,
                                             size = socketSendSize,
                                             socketFlags = SocketFlags.None,
                                             Pairing = pPairing
                                         });
        }

        /// <summary>
        /// Writes one Data payload to the local connection. Whatever the outcome, it then removes
        /// that chunk from the tunnel buffer and calls ConsumeTalmevelTunnelData with 0 new bytes,
        /// either to process further buffered chunks or to queue the next tunnel receive. A send
        /// error also tears down the local connection and sends a RawDisconnect.
        /// </summary>
        private static void RawSocketSendCallback(object parameter)
        {
            SocketCommand command = parameter as SocketCommand;

            if (command == null || SafeDisposable.IsDisposed(command.Pairing)) return;

            bool failed = false;
            int bytesReceived = 0;
            try
            {
                command.Pairing.RawSocket.SendSafe(
                        command.Buffer,
                        command.offset,
                        command.size,
                        command.socketFlags);

                lock (command.Pairing)
                {
                    if (DeepTracingEnabled)
                        Debug.WriteLine(command.Pairing.RawSocketPort + ": Sent " + bytesReceived + " bytes");
                }
            }
            catch (NullReferenceException)
            {
                lock (command.Pairing)
                {
                }
            }
            catch (ArgumentException)
            {
                lock (command.Pairing)
                {
                }
            }
            catch
            {
                failed = true;
            }

            lock (command.Pairing)
            {
                // These two calls are what resume tunnel reading after a Data chunk; without them
                // the tunnel would never be read again.
                SubtractTalmevelMessage(command.Pairing);
                ConsumeTalmevelTunnelData(0, command.Pairing);

                if (failed)
                {
                    try
                    {
                        command.Pairing.RawSocket = null;
                        command.Pairing.RawSocketState = RawSocketState.Closed;
                        command.Pairing.ListenForRawConnection();
                        command.Pairing.SendRawSocketDisconnect();
                    }
                    catch (Exception e)
                    {
                        command.Pairing.LogEvent(e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Reads land at offset 4, leaving room for the header RelayToTunnel adds, and are capped
        /// at MaxChunkSize so header plus payload never exceeds MaxPacketSize. Nothing is queued
        /// unless the state is Connected.
        /// </summary>
        private static void RawSocketBeginReceive(SocketPairing pPairing)
        {
            if (DeepTracingEnabled)
                Debug.WriteLine(pPairing.RawSocketPort + ": RawSocketBeginReceive");
            if (pPairing.RawSocketState == RawSocketState.Connected)
            {
                int rawReceiveOffset = TalmevelChunkHeader.SerializedSize;
                int rawReceiveSize = TalmevelChunkHeader.MaxChunkSize;
                ThreadPool.QueueUserWorkItem(RawSocketReceiveCallback,
                                             new SocketCommand
                                             {
                                                 Buffer = pPairing.RawSocketReadBuffer,
                                                 offset = rawReceiveOffset,
                                                 size = rawReceiveSize,
                                                 socketFlags = SocketFlags.None,
                                                 Pairing = pPairing
                                             });
            }
        }

        /// <summary>
        /// Appends to the bytes already buffered: the receive starts at
        /// CurrentTalmevelBufferPosition and may fill up to MaxPacketSize. Example: with 10 bytes
        /// held, up to 65526 bytes are read at offset 10.
        /// </summary>
        public void TalmevelSocketBeginReceive()
        {
            lock (this)
            {
                if (DeepTracingEnabled)
                    Console.WriteLine(ConnectionID + " " + DateTime.Now.TimeOfDay + " TalmevelSocketBeginReceive");
                int talmevelReceiveOffset = CurrentTalmevelBufferPosition;
                int talmevelReceiveSize = TalmevelChunkHeader.MaxPacketSize - CurrentTalmevelBufferPosition;

                ThreadPool.QueueUserWorkItem(TalmevelSocketReceiveCallback,
                                             new SocketCommand
                                             {
                                                 Buffer = TalmevelSocketReadBuffer,
                                                 offset = talmevelReceiveOffset,
                                                 size = talmevelReceiveSize,
                                                 socketFlags = SocketFlags.None,
                                                 Pairing = this
                                             }
                                             );
            }
        }

        /// <summary>
        /// Builds a header-only RawConnect frame in its own 4-byte array, leaving the shared read
        /// buffers untouched. It sends the frame through TalmevelSocketSendCallback, which
        /// afterwards starts the raw receive loop.
        /// </summary>
        private void SendRawSocketConnect()
        {
            lock (this)
            {
                LogEvent("SendRawSocketConnect");

                RawSocketState = RawSocketState.Connected;

                TalmevelChunkHeader header = new TalmevelChunkHeader();
                header.ChunkCode = TalmevelChunkCode.RawConnect;
                header.ConnectionID = ConnectionID;
                header.DataSize = 0;

                byte[] buffer = new byte[TalmevelChunkHeader.SerializedSize];
                header.Serialize(buffer);

                ThreadPool.QueueUserWorkItem(TalmevelSocketSendCallback,
                                                                new SocketCommand
                                                                {
                                                                    Buffer = buffer,
                                                                    offset = 0,
                                                                    size = TalmevelChunkHeader.SerializedSize,
                                                                    socketFlags = SocketFlags.None,
                                                                    Pairing = this
                                                                }
                                                            );
            }
        }

        /// <summary>
        /// Sent through TalmevelSocketDisconnectCallback rather than the Data send callback, so no
        /// raw receive is queued after it.
        /// </summary>
        private void SendRawSocketDisconnect()
        {
            lock (this)
            {
                LogEvent("SendRawSocketDisconnect");
                TalmevelChunkHeader header = new TalmevelChunkHeader();
                header.ChunkCode = TalmevelChunkCode.RawDisconnect;
                header.ConnectionID = ConnectionID;
                header.DataSize = 0;

                byte[] buffer = new byte[TalmevelChunkHeader.SerializedSize];
                header.Serialize(buffer);

                ThreadPool.QueueUserWorkItem(TalmevelSocketDisconnectCallback,
                                                                new SocketCommand
                                                                {
                                                                    Buffer = buffer,
                                                                    offset = 0,
                                                                    size = TalmevelChunkHeader.SerializedSize,
                                                                    socketFlags = SocketFlags.None,
                                                                    Pairing = this
                                                                }
                                                            );
            }
        }

        /// <summary>
        /// Sends a RawDisconnect frame and does nothing further on success; a send error disposes
        /// the pairing.
        /// </summary>
        private static void TalmevelSocketDisconnectCallback(object parameter)
        {
            try
            {
                SocketCommand command = parameter as SocketCommand;

                if (command == null || SafeDisposable.IsDisposed(command.Pairing)) return;

                bool failed = false;
                try
                {
                    command.Pairing.TalmevelSocket.SendSafe(
                                        command.Buffer,
                                        command.offset,
                                        command.size,
                                        command.socketFlags);

                    lock (command.Pairing)
                    {
                        if (DeepTracingEnabled)
                            Debug.WriteLine(command.Pairing.RawSocketPort + ": Sent " + "disconnect" + " bytes to TalmevelSocket");
                    }
                }
                catch
                {
                    failed = true;
                }

                if (failed)
                {
                    lock (command.Pairing)
                    {
                        command.Pairing.Dispose();
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Log(EventDefinition.SocketPairing_TalmevelSocketDisconnectCallback_Exception, exception);
            }
        }

        /// <summary>
        /// Exceptions are swallowed, including any raised while reading the tunnel's remote
        /// address, so logging cannot interrupt the caller's state changes.
        /// </summary>
        private void LogEvent(string message)
        {
            try
            {
                Logger.Log(EventDefinition.TCPTunnel_LogEvent_PortConnectionId, TalmevelSocket == null ? null : (TalmevelSocket.RemoteEndPoint as IPEndPoint).Address,
                    RawSocketPort, ConnectionID);
            }
            catch { }
        }
    }
}
