namespace Talmevel.Recorder.Upload
{
    using Talmevel.Data.Public.Models.UploadAPI;
    using System;

    /// <summary>
    /// Represents a single uploadable chunk
    /// </summary>
    public class TalmevelFileUploadChunk : ICloneable
    {
        /// <summary>
        /// The state of this chunk - whether it has been added to the content store yet
        /// </summary>
        public TalmevelFileUploadChunkState State { get; set; }

        /// <summary>
        /// The signed url for this chunk
        /// </summary>
        public UploadPartSignedUrl SignedUrl { get; set; }

        /// <summary>
        /// The size of this chunk
        /// </summary>
        public long ChunkSizeInBytes { get; set; }

        /// <summary>
        /// The etag that ContentStore has assigned to this chunk
        /// </summary>
        public string ETag { get; set; }

        /// <summary>
        /// The index of this chunk. Indices are indexed starting from 1.
        /// </summary>
        public uint Index { get; set; }

        /// <inheritdoc/>
        public object Clone()
        {
            // SignedUrl is cloned so the copy and the original do not share the URL object. A null
            // URL stays null.
            return new TalmevelFileUploadChunk
            {
                State = State,
                SignedUrl = (UploadPartSignedUrl)SignedUrl?.Clone(),
                ChunkSizeInBytes = ChunkSizeInBytes,
                ETag = ETag,
                Index = Index
            };
        }

        /// <summary>
        /// Sets this chunk back to its default state (without evicting it from the chunk collection)
        /// </summary>
        public void Reset()
        {
            // Index and ChunkSizeInBytes are kept so the same byte range can be uploaded again.
            State = TalmevelFileUploadChunkState.NewChunk;
            ETag = null;
            SignedUrl = null;
        }
    }
}
