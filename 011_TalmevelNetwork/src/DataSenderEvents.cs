using System;
using System.Linq;
using System.ServiceModel;

using Talmevel.Network.WcfLib;
using Talmevel.Shared;

namespace Talmevel.Network
{
    /// <summary>
    /// various states that a data sender can be in.
    /// </summary>
    public enum DataSenderEventCondition
    {
        /// <summary>
        /// The event is being raised because the CDataSender has successfully synced it's file to the DataReceiver.
        /// </summary>
        Success = 0,
        /// <summary>
        /// The event is being raised because the CDataSender has encountered a permanent error in sending it's file to the DataReceiver.
        /// </summary>
        Failure,
        /// <summary>
        /// The event is being raised because the CDataSender has stopped sending, because it was interrupted.
        /// </summary>
        Stopped
    };

    /// <summary>
    /// Represents the current state of the CDataSender.
    /// Note that this class should be readonly. Probably not a good idea to modify.
    /// </summary>
    public struct DataSenderState
    {
        /// <summary>
        /// GetFileInfo on the local file.
        /// </summary>
        public StreamDescriptor File;

        /// <summary>
        /// The number of bytes that have been sent to the file server (take into account re-syncs, apparently).
        /// </summary>
        public ulong BytesSent;

        /// <summary>
        /// The number of bytes that have been sent to the file server and validated (essentially the actual size of the current file on the file server).
        /// </summary>
        public ulong BytesValidated;

        /// <summary>
        /// Whether or not the CDataSender has finished it's work (file successfully synced).
        /// </summary>
        public bool Complete;

        /// <summary>
        /// if nonnull, then the error the DataSender encountered while processing the last request (or null if no error).
        /// </summary>
        public Exception Fault;

        /// <summary>
        /// Whether or not the CDataSender is sending currently.
        /// </summary>
        public bool IsSending;
    };

    /// <summary>
    /// A function that is used to acquire chunks to be synced to the DataReceiver.
    /// </summary>
    /// <param name="streamDescriptor">source file to acquire the chunk from.</param>
    /// <param name="chunkDescriptor">information about the chunk to acquire.</param>
    /// <returns>the chunk described by chunkDescriptor</returns>
    public delegate StreamChunk AcquireChunkDelegate( StreamDescriptor streamDescriptor, StreamChunkDescriptor chunkDescriptor );

    /// <summary>
    /// A function that is used to validate chunks on the DataReceiver's machine
    /// </summary>
    /// <param name="streamDescriptor">file to validate.</param>
    /// <param name="chunkDescriptor">information about the chunk to validate.</param>
    /// <returns>true if valid</returns>
    public delegate bool ChunkValidator( StreamDescriptor streamDescriptor, StreamChunkDescriptor chunkDescriptor );

    /// <summary>
    /// A function that is used to sync chunks to the DataReceiver's file.
    /// </summary>
    /// <param name="streamDescriptor">target file to sync the chunk to.</param>
    /// <param name="chunkToCommit">the chunk to commit to the remote stream.</param>
    /// <returns>true to indicate success.</returns>
    public delegate bool ChunkCommiter( StreamDescriptor streamDescriptor, StreamChunk chunkToCommit );

    /// <summary>
    /// A delegate that returns a StreamLocalStatus for a StreamDescriptor 
    /// </summary>
    /// <param name="TheStream">Stream Descriptor of the stream we want status</param>
    /// <returns>Stream status from local file info</returns>
    public delegate StreamLocalStatus StreamLocalStatusGetter( StreamDescriptor TheStream );

    /// <summary>
    /// A function that may be used to determine the stream length on webcast.
    /// </summary>
    /// <param name="streamDescriptor">target file to examine </param>
    /// <returns>the expected length preferrably (whether or not it's currently)</returns>
    public delegate ulong GetCurrentStreamLengthDelegate( StreamDescriptor streamDescriptor );

    /// <summary>
    /// the EventArgs associated with the DataSenderEventHandler.
    /// </summary>
    public partial class DataSenderEventArgs : System.EventArgs
    {
        /// <summary>
        /// the reason why the current sync operation ended (or DataSenderEventCondition.Success whenever a partial chunk was successfully sent).
        /// </summary>
        public DataSenderEventCondition EventCondition;

        /// <summary>
        /// Internal, so only this assembly raises sender events.
        /// </summary>
        internal DataSenderEventArgs( DataSenderEventCondition cEventCondition )
        {
            // Success may also be reported for a partial chunk, not only for a finished file.
            EventCondition = cEventCondition;
        }
    }

    /// <summary>
    /// Event handler for a DataSenderEvent.
    /// </summary>
    public delegate void DataSenderEventHandler(object sender, DataSenderEventArgs e);

    /// <summary>
    /// the EventArgs associated with the ResponseTypeChangedEventHandler.
    /// </summary>
    public partial class ResponseTypeChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// the new ResponseType of the CDataSender.
        /// </summary>
        public ResponseType NewResponse;

        /// <summary>
        /// Carries both the new response type and the response that preceded it, so handlers can
        /// compare the two.
        /// </summary>
        internal ResponseTypeChangedEventArgs(ResponseType responseType, Talmevel.Network.WcfLib.IResponse previousResponse)
        {
            NewResponse = responseType;
            PreviousResponse = previousResponse;
        }

        /// <summary>
        /// the previous response of the CDataSender.
        /// </summary>
        public IResponse PreviousResponse{ get; }
    }

    /// <summary>
    /// Event handler for a ResponseTypeChangedEvent.
    /// </summary>
    public delegate void ResponseTypeChangedEventHandler(object sender, ResponseTypeChangedEventArgs e);
}
