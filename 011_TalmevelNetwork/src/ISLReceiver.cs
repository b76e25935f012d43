namespace Talmevel.Network
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// What the receiver asks of a sender after a stream is posted. SendChunks, Validating, Complete and TryAgainLater
    /// are the answers CQueueDataSenderExecutive reads; SingleAck, CumulativeAck, StreamComplete, Again and Decline those
    /// of the recorder's newer FileUploader.
    /// </summary>
    public enum StreamPostResponseType
    {
        /// <summary>The receiver needs chunks: ask which, then send them.</summary>
        SendChunks,
        /// <summary>The receiver is checking chunks it has; chunks it still needs may be sent meanwhile.</summary>
        Validating,
        /// <summary>The receiver holds the whole stream.</summary>
        Complete,
        /// <summary>The receiver can't take the stream now.</summary>
        TryAgainLater,
        SingleAck,
        CumulativeAck,
        StreamComplete,
        Again,
        Decline,
    }

    /// <summary>
    /// The receiver's view of a stream: the descriptor it keeps and the chunks it has committed, keyed by offset.
    /// </summary>
    [DataContract]
    public class StreamLocalStatus
    {
        [DataMember]
        public StreamDescriptor Descriptor;

        [DataMember]
        public Dictionary<ulong, StreamChunkDescriptor> CommitedChunks;
    }

    /// <summary>
    /// The chunked-upload receiver of the server. A sender posts a stream's descriptor, asks which chunks the receiver
    /// needs and sends them; a finalized stream whose chunks are all committed is complete. Calls are made as Begin/End
    /// pairs; a receiver refuses a bad stream or chunk with a fault carrying an ArgumentException.
    /// </summary>
    [ServiceContract]
    public interface ISLReceiver
    {
        /// <summary>The chunk size the receiver prefers.</summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginChunkSize(AsyncCallback callback, object state);
        uint EndChunkSize(IAsyncResult result);

        /// <summary>Posts the stream as the sender knows it; the answer says what to do next.</summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ArgumentException))]
        IAsyncResult BeginPostDataStream(StreamDescriptor descriptor, AsyncCallback callback, object state);
        StreamPostResponse EndPostDataStream(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ArgumentException))]
        IAsyncResult BeginSlGetReceiverLocalStatus(string streamId, AsyncCallback callback, object state);
        StreamLocalStatus EndSlGetReceiverLocalStatus(IAsyncResult result);

        /// <summary>Chunk indices whose local data changed since the receiver committed them.</summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ArgumentException))]
        IAsyncResult BeginSlProvideChunkResendList(string streamId, HashSet<int> chunkIndices, AsyncCallback callback, object state);
        void EndSlProvideChunkResendList(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ArgumentException))]
        IAsyncResult BeginSetSynchronizationState(string streamId, bool synchronizationNeeded, AsyncCallback callback, object state);
        void EndSetSynchronizationState(IAsyncResult result);

        /// <summary>Chunk indices the receiver still needs.</summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ArgumentException))]
        IAsyncResult BeginSlGetChunksNeedingSend(string streamId, AsyncCallback callback, object state);
        HashSet<int> EndSlGetChunksNeedingSend(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ArgumentException))]
        IAsyncResult BeginSendChunk(string streamId, StreamChunk chunk, AsyncCallback callback, object state);
        void EndSendChunk(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ArgumentException))]
        IAsyncResult BeginSendChunkV2(string streamId, StreamChunk chunk, AsyncCallback callback, object state);
        void EndSendChunkV2(IAsyncResult result);
    }
}
