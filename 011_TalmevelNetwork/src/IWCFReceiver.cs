namespace Talmevel.Network
{
    using System.Collections.Generic;

    /// <summary>
    /// A chunk receiver in the sender's own process: the ISLReceiver operations as direct calls. The recorder's
    /// FileUploader sends to one when it is given one, and through ISLReceiver over the network otherwise.
    /// </summary>
    public interface IWCFReceiver
    {
        uint ChunkSize();

        StreamPostResponse PostDataStream(StreamDescriptor descriptor);

        StreamLocalStatus SlGetReceiverLocalStatus(string streamId);

        void SlProvideChunkResendList(string streamId, HashSet<int> chunkIndices);

        void SetSynchronizationState(string streamId, bool synchronizationNeeded);

        HashSet<int> SlGetChunksNeedingSend(string streamId);

        void SendChunk(string streamId, StreamChunk chunk);

        void SendChunkV2(string streamId, StreamChunk chunk);
    }
}
