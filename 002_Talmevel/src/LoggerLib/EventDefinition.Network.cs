/*
 * Declares the network transport's log events, ids 11001 to 11031 in declaration order, as static
 * EventDefinition fields that pair an id, a message with numbered placeholders and a Severity.
 * Entries 11001 to 11008 cover reading, checking and writing the chunks of a stream. Entries 11009
 * to 11020 cover sending streams and the sender's driver thread, and 11021 to 11031 cover the
 * tunnel's sockets. Where an entry is generic, its type arguments match its placeholders one for
 * one and in order; the other entries leave their values untyped. The next free id is 11032.
 */
using Talmevel.Shared.Logging;

namespace Talmevel.LoggerLib
{
    /// <summary>
    /// Events of the recorder's network transport (011): chunked upload (TransferHelper, the senders), the broadcast
    /// tunnel (SocketPairing).
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// This is the only typed entry before 11007, with a single string for the stream in {0};
        /// unlike the chunk entries below, it gives no offset or length.
        /// </summary>
        public static readonly EventDefinition<string> TransferHelper_TooManyChunkFailures =
            new EventDefinition<string>(11001, "Chunk failures of stream {0} are no longer logged: too many.", Severity.Warning);

        /// <summary>
        /// Entries 11002, 11004, 11005 and 11006 put the stream, object, offset and length in {0}
        /// to {3}, in that order, and any further values follow from {4}.
        /// </summary>
        public static readonly EventDefinition TransferHelper_DefaultChunkAcquirer_UnhandledException =
            new EventDefinition(11002, "Reading the chunk of stream {0} (object {1}) at {2}, {3} bytes failed.", Severity.Error);

        /// <summary>
        /// Entry 11003 breaks that order: its finalized flag sits in {2}, which moves the offset to
        /// {3}, the chunk length to {4} and the file length to {5}.
        /// </summary>
        public static readonly EventDefinition TransferHelper_DefaultChunkAcquirer_UnableToAcquireChunk =
            new EventDefinition(11003, "Stream {0} (object {1}, finalized {2}) has no data at {3} for a chunk of {4} bytes; the file holds {5} bytes.", Severity.Warning);

        /// <summary>
        /// This entry has seven values: after the shared four, {4} is the file length, {5} the
        /// bytes read and {6} the bytes expected, so a short read shows {5} smaller than {6}.
        /// </summary>
        public static readonly EventDefinition TransferHelper_DefaultChunkAcquirer_UnexpectedReadLength =
            new EventDefinition(11004, "Reading the chunk of stream {0} (object {1}) at {2}, {3} bytes from a file of {4} bytes gave {5} bytes where {6} were expected.", Severity.Warning);

        /// <summary>
        /// {4} and {5} hold the expected and the found hash; 11006 below has no hash values because
        /// the chunk could not be read.
        /// </summary>
        public static readonly EventDefinition TransferHelper_DefaultChunkValidator_HashMismatch =
            new EventDefinition(11005, "The chunk of stream {0} (object {1}) at {2}, {3} bytes does not match its hash: expected {4}, found {5}.", Severity.Warning);

        public static readonly EventDefinition TransferHelper_DefaultChunkValidator_NullChunk =
            new EventDefinition(11006, "The chunk of stream {0} (object {1}) at {2}, {3} bytes could not be read to validate it.", Severity.Warning);

        /// <summary>
        /// The entry is typed string, ulong, string, giving the stream, the offset and where the
        /// chunk was written.
        /// </summary>
        public static readonly EventDefinition<string, ulong, string> TransferHelper_ChunkCommiter_Exception =
            new EventDefinition<string, ulong, string>(11007, "Writing the chunk of stream {0} at {1} to {2} failed.", Severity.Error);

        public static readonly EventDefinition TransferHelper_StreamLengthDelegate_Exception =
            new EventDefinition(11008, "Reading the length of a stream failed.", Severity.Error);

        /// <summary>
        /// Entries 11009, 11011, 11012 and 11013 share the types Guid, ulong and bool for the
        /// stream id, the byte count and the finalized flag; 11010 keeps the first two and drops
        /// the flag.
        /// </summary>
        public static readonly EventDefinition<System.Guid, ulong, bool> Sender_StartSending =
            new EventDefinition<System.Guid, ulong, bool>(11009, "Sending stream {0} ({1} bytes, finalized: {2}).", Severity.Info);

        public static readonly EventDefinition<System.Guid, ulong> Sender_FinalizeLength =
            new EventDefinition<System.Guid, ulong>(11010, "Stream {0} was finalized at {1} bytes.", Severity.Info);

        public static readonly EventDefinition<System.Guid, ulong, bool> Sender_StopSending =
            new EventDefinition<System.Guid, ulong, bool>(11011, "Stopped sending stream {0} ({1} bytes, finalized: {2}).", Severity.Info);

        public static readonly EventDefinition<System.Guid, ulong, bool> Sender_OnFailure =
            new EventDefinition<System.Guid, ulong, bool>(11012, "Sending stream {0} ({1} bytes, finalized: {2}) failed.", Severity.Error);

        public static readonly EventDefinition<System.Guid, ulong, bool> Sender_OnSuccess =
            new EventDefinition<System.Guid, ulong, bool>(11013, "Stream {0} ({1} bytes, finalized: {2}) was sent.", Severity.Info);

        /// <summary>
        /// Entries 11014, 11015 and 11017 take no values and are Errors; 11016 is the Warning for a
        /// driver failure that came before any stream was taken.
        /// </summary>
        public static readonly EventDefinition Sender_ConsumerInvokeEvent_Exception =
            new EventDefinition(11014, "A handler of a sender event threw an exception.", Severity.Error);

        public static readonly EventDefinition Sender_ConsumerCallbackEvent_Exception =
            new EventDefinition(11015, "Ending the call of a sender event handler threw an exception.", Severity.Error);

        public static readonly EventDefinition Sender_CQueueDataSenderExecutive_DriverStart =
            new EventDefinition(11016, "The sender's driver thread failed before it took a stream.", Severity.Warning);

        public static readonly EventDefinition Sender_Thread_Exception =
            new EventDefinition(11017, "The sender's driver thread failed.", Severity.Error);

        /// <summary>
        /// Entries 11018 to 11020 cover a batch of files and leave their values untyped: three for
        /// 11018, two for 11019 and one for 11020.
        /// </summary>
        public static readonly EventDefinition Sender_BatchSender_CreatingBatchSender =
            new EventDefinition(11018, "Sending a batch of files to {0}: local root {1}, receiver root {2}.", Severity.Info);

        public static readonly EventDefinition Sender_BatchSender_SendingSourceFile =
            new EventDefinition(11019, "Sending {0} as stream {1}.", Severity.Info);

        public static readonly EventDefinition Sender_BatchSender_OnSendEnded =
            new EventDefinition(11020, "Stream {0} was sent.", Severity.Info);

        /// <summary>
        /// Entry 11021 takes the port untyped at Info, while 11022 to 11024 type it as an int and
        /// are Warnings.
        /// </summary>
        public static readonly EventDefinition TCPTunnel_CleanupDisposableObjects =
            new EventDefinition(11021, "Closing the tunnel of port {0}.", Severity.Info);

        public static readonly EventDefinition<int> TCPTunnel_TalmevelSocketClosingFailure =
            new EventDefinition<int>(11022, "Closing the tunnel socket of port {0} failed.", Severity.Warning);

        public static readonly EventDefinition<int> TCPTunnel_RawSocketClosingFailure =
            new EventDefinition<int>(11023, "Closing the raw socket of port {0} failed.", Severity.Warning);

        public static readonly EventDefinition<int> TCPTunnel_RawListenSocketClosingFailure =
            new EventDefinition<int>(11024, "Closing the raw listening socket of port {0} failed.", Severity.Warning);

        /// <summary>
        /// The unknown packet code goes in {0}; 11026, just after, logs the source, port and
        /// connection at Info.
        /// </summary>
        public static readonly EventDefinition TCPTunnel_InvalideDataPacket =
            new EventDefinition(11025, "The tunnel got a packet of unknown code {0}; closing it.", Severity.Warning);

        public static readonly EventDefinition TCPTunnel_LogEvent_PortConnectionId =
            new EventDefinition(11026, "Tunnel from {0}, port {1}, connection {2}.", Severity.Info);

        /// <summary>
        /// Entries 11027 to 11031 take no values and are all Errors, one for each socket callback.
        /// </summary>
        public static readonly EventDefinition SocketPairing_RawSocketAcceptCallback_Exception =
            new EventDefinition(11027, "Accepting a raw connection on the tunnel failed.", Severity.Error);

        public static readonly EventDefinition SocketPairing_TalmevelSocketReceiveCallback_Exception =
            new EventDefinition(11028, "Receiving from the tunnel socket failed.", Severity.Error);

        public static readonly EventDefinition SocketPairing_TalmevelSocketSendCallback_Exception =
            new EventDefinition(11029, "Sending to the tunnel socket failed.", Severity.Error);

        public static readonly EventDefinition SocketPairing_RawSocketReceiveCallback_Exception =
            new EventDefinition(11030, "Receiving from the raw socket failed.", Severity.Error);

        public static readonly EventDefinition SocketPairing_TalmevelSocketDisconnectCallback_Exception =
            new EventDefinition(11031, "Sending a disconnect through the tunnel failed.", Severity.Error);
    }
}
