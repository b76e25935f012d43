using System;

namespace Talmevel.Network
{
    //
    // Summary:
    //     Used in streaming, this describes (part of) a stream.
    [System.Runtime.Serialization.DataContract]
    public sealed class StreamChunkDescriptor
    {
        //
        // Summary:
        //     Stream Offset of the chunk
        [System.Runtime.Serialization.DataMember]
        public ulong Offset;
        //
        // Summary:
        //     Stream Length of the chunk
        [System.Runtime.Serialization.DataMember]
        public uint Length;
        //
        // Summary:
        //     SHA-2 hash of the chunk -- used as sanity check
        [System.Runtime.Serialization.DataMember]
        public byte[] ChunkHash;

        //
        // Summary:
        //     Convenience method.
        //
        // Returns:
        //     The offset of the following chunk
        public ulong NextOffset()
        {
            // Example: offset 1000 with length 500 gives 1500; the sum is not checked for
            // overflow.
            return Offset + (ulong)this.Length;
        }

        public object Clone()
        {
            StreamChunkDescriptor obj = (StreamChunkDescriptor)this.MemberwiseClone();
            // The hash array is copied so the clone never shares it; a null ChunkHash throws here.
            obj.ChunkHash = (byte[])this.ChunkHash.Clone();
            return obj;
        }
    }

    //
    // Summary:
    //     Used in streaming, this holds the data for part of a stream.
    [System.Runtime.Serialization.DataContract]
    public sealed class StreamChunk
    {
        //
        // Summary:
        //     The descriptor of this chunk.
        [System.Runtime.Serialization.DataMember]
        public StreamChunkDescriptor ChunkDescriptor;
        //
        // Summary:
        //     When sending over a message it holds the entire chunk. When receiving a message it holds
        //     the entire chunk.
        [System.Runtime.Serialization.DataMember]
        public byte[] TheData;
        //
        // Summary:
        //     A lookup Guid that the DEV server requires
        [Obsolete()]        
        [System.Runtime.Serialization.DataMember]
        public Guid SecurityGuid;

        public StreamChunk() { }

        /// <summary>
        /// The buffer is sized to ChunkSize and the descriptor starts with zero offset and length.
        /// </summary>
        public StreamChunk(int ChunkSize)
        {
            this.ChunkDescriptor = new StreamChunkDescriptor();
            this.TheData = new byte[ChunkSize];
        }
    }

    //
    // Summary:
    //     Used in streaming, this holds all the general stream properties, without holding
    //     the data.
    [System.Runtime.Serialization.DataContract]
    public class StreamDescriptor
    {
        //
        // Summary:
        //     The ObjectID of the Stream.  This ObjectID can be found in the database.
        [System.Runtime.Serialization.DataMember]
        public Guid ObjectID;
        //
        // Summary:
        //     The ID of the Stream, a string that can be used by the programmer to refer to
        //     the stream.
        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        public string ID;
        //
        // Summary:
        //     The Length of the entire stream, represented in Bytes.
        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        public ulong Length;
        //
        // Summary:
        //     True if no more changes are expected. True may also be set by the server.
        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        public bool Finalized;
        //
        // Summary:
        //     The prefered chunk size as communicated by the server. Use this for sending and
        //     receiving blobs in an optimal fashion. Also other requests are allowed.
        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        public uint ChunkSize;
        //
        // Summary:
        //     A lookup Guid that the DEV server requires
        [Obsolete()]
        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        public Guid SecurityGuid;
        //
        // Summary:
        //     True if the file can be replaced.
        [System.Runtime.Serialization.DataMember]
        public bool Replaceable;
        //
        // Summary:
        //     Modification time on the server.
        [System.Runtime.Serialization.DataMember]
        public DateTime ModificationTime;

        [System.Runtime.Serialization.DataMember]
        public SessionFileType? SessionFileType;

        /// <summary>
        /// Object row ID, used for images for faster downloading from the DB
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int? ObjectRowID;

        /// <summary>
        /// The content store arguments - specifies where this file is currently stored
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Talmevel.Storage.ContentStore.Common.ContentStoreArgumentsWithoutPassword ContentStoreArguments;

        /// <summary>
        /// Only the chunk that ends exactly at Length of a finalized stream counts as final.
        /// </summary>
        public bool IsFinalChunk(StreamChunkDescriptor chunkDescriptor)
        {
            return chunkDescriptor.NextOffset() == Length && Finalized;
        }

        public int OffsetToChunkIndex(ulong uOffset)
        {
            // A zero chunk size returns 0 instead of dividing by zero.
            if (ChunkSize <= 0) return 0;
            // Example: offset 2500 with chunk size 1000 is index 2; large offsets can overflow the
            // int cast.
            return (int)(uOffset / ChunkSize);
        }

        public ulong ChunkIndexToOffset(int iChunk)
        {
            // Negative indexes are treated as 0.
            return (ulong)Math.Max(iChunk, 0) * ChunkSize;
        }

        public ulong RoundUpToChunkOffset(ulong uOffset)
        {
            if (ChunkSize <= 0) return 0;

            // Example: 2500 with size 1000 becomes 3000; 3000 stays 3000 because of the outer
            // modulo.
            return uOffset + (ChunkSize - (uOffset % ChunkSize)) % ChunkSize;
        }

        public int ChunkCount
        {
            get
            {
                // A finalized stream counts a partial last chunk, so length 2500 with size 1000
                // gives 3; an unfinalized one counts only full chunks, giving 2.
                if (Finalized)
                {
                    return OffsetToChunkIndex(RoundUpToChunkOffset(Length));
                }
                else
                {
                    return OffsetToChunkIndex(Length);
                }
            }
        }

        public object Clone()
        {
            // SecurityGuid, SessionFileType and ObjectRowID are not copied, and
            // ContentStoreArguments is shared by reference.
            StreamDescriptor obj = new StreamDescriptor();
            obj.ObjectID = ObjectID;
            obj.Finalized = Finalized;
            // string.Copy throws when ID is null.
            obj.ID = string.Copy(ID);
            obj.Length = Length;
            obj.ChunkSize = ChunkSize;
            obj.ModificationTime = ModificationTime;
            obj.Replaceable = Replaceable;
            obj.ContentStoreArguments = ContentStoreArguments;

            return obj;
        }
    }
}
