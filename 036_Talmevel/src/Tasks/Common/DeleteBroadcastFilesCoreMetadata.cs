/*
 * Serializable metadata naming the streams whose broadcast files the delete task targets, plus the
 * content store arguments used to reach them.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Metadata for the delete broadcast files backend task.
    /// </summary>
    [Serializable]
    public class DeleteBroadcastFilesCoreMetadata : BackendTaskMetadata
    {
        [DataMember]
        public Guid[] StreamPublicIds { get; set; }

        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments { get; set; }

        /// <summary>
        /// Stores both arguments as given, with no null or empty check on the stream ID array.
        /// </summary>
        public DeleteBroadcastFilesCoreMetadata(Guid[] streamPublicIds, ContentStoreArgumentsWithoutPassword contentStoreArguments)
        {
            StreamPublicIds = streamPublicIds;
            ContentStoreArguments = contentStoreArguments;
        }
    }
}
