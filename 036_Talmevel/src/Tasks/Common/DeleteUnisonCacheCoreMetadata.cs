using System;
using System.Runtime.Serialization;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Carries metadata for the Delete Unison Cache Backend Task.
    /// </summary>
    [Serializable]
    public class DeleteUnisonCacheCoreMetadata : BackendTaskMetadata
    {
        /// <summary>
        /// Gets or sets the public id of the session to purge.
        /// </summary>
        [DataMember]
        public Guid SessionPublicId { get; set; }

        /// <summary>
        /// Gets or sets the public id of the stream to purge.
        /// </summary>
        [DataMember]
        public Guid StreamPublicId { get; set; }

        /// <summary>
        /// Gets or sets the content store arguments.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments { get; set; }

        /// <summary>
        /// The session and stream ids together pick the cache to purge, and both are stored as
        /// given.
        /// </summary>
        public DeleteUnisonCacheCoreMetadata(Guid sessionPublicId, Guid streamPublicId, ContentStoreArgumentsWithoutPassword contentStoreArguments)
        {
            SessionPublicId = sessionPublicId;
            StreamPublicId = streamPublicId;
            ContentStoreArguments = contentStoreArguments;
        }
    }
}
