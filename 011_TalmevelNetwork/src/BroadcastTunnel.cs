using System;
using System.Runtime.Serialization;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Where a recorder's broadcast tunnel connects (the server's tunnel endpoint) and the key it presents there.
    /// </summary>
    [DataContract]
    public class BroadcastTunnelParameters
    {
        [DataMember]
        public string Server { get; set; }

        [DataMember]
        public int Port { get; set; }

        [DataMember]
        public Guid AccessKey { get; set; }
    }
}

namespace Talmevel.Network
{
    using Talmevel.Recorder;

    /// <summary>
    /// Sends a device's live broadcast to the server. Start begins (or resumes) sending for a stream; Pause holds it.
    /// </summary>
    public interface IBroadcastSender : IDisposable
    {
        bool Started { get; }

        void Start(BroadcastTunnelParameters tunnelParameters, Guid streamId);

        void Pause();
    }

    /// <summary>
    /// The kind of message in a tunnel chunk (TalmevelChunkHeader, first byte).
    /// </summary>
    public enum TalmevelChunkCode : byte
    {
        KeepAlive = 0,
        /// <summary>A raw client connected at the listening end; the pushing end connects out.</summary>
        RawConnect = 1,
        /// <summary>The raw connection closed at the end that sends this.</summary>
        RawDisconnect = 2,
        /// <summary>Raw bytes follow the header (DataSize of them).</summary>
        Data = 3,
    }

    /// <summary>
    /// The end of the tunnel a SocketPairing is: Listening accepts raw clients on its port, Pushing connects out to
    /// the local raw port when the other end reports a connection.
    /// </summary>
    public enum RawSocketMode
    {
        Listening,
        Pushing,
    }

    public enum RawSocketState
    {
        Closed,
        Listening,
        Connected,
    }
}
