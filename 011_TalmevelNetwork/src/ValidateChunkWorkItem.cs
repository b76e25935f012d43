using System;
using Talmevel.Shared;

namespace Talmevel.Network
{
    /// <summary>
    /// A work item (data structure) that records information needed for the receiver to perform additional checks 
    /// against a chunk of data that was uploaded by a sender.
    /// Mainly used for chunk level encryption checks.
    /// </summary>
    public class ValidateChunkWorkItem
    {
        /// <summary>
        /// The stream associated with the chunk we are working with. 
        /// </summary>
        public string StreamID { get; set; }

        /// <summary>
        /// The specific chunk we are validating with this work item. 
        /// </summary>
        public StreamChunkDescriptor ChunkToValidate { get; set; }

        /// <summary> 
        /// Creates the work item. 
        /// </summary>
        /// <param name="streamID">The stream the chunk we are validating is associated with.</param>
        /// <param name="chunkToValidate">The chunk being validated in this work item.</param>
        public ValidateChunkWorkItem(string streamID, StreamChunkDescriptor chunkToValidate)
        {
            // Neither argument is checked; both are stored as given.
            StreamID = streamID;
            ChunkToValidate = chunkToValidate;
        }
      
        /// <summary>
        /// Useful for debugging various processes that involve this object. 
        /// </summary>
        public override string ToString()
        { 
            // The value under the Chunk Index label is the chunk's Offset, not an index. A null
            // ChunkToValidate makes this throw a NullReferenceException.
            return string.Format("WorkItemType: {0} FilePath: {1}, Chunk Index: {2}",
                                 GetType().Name,
                                 StreamID,
                                 ChunkToValidate.Offset);            
        }
    }
}
