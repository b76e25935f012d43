using System;
using System.Runtime.Serialization;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Metadata for the delete encodings backend task.
    /// </summary>
    /// <remarks>
    /// This backend task should only be used when the encoding stream
    /// and any associated tables are no longer needed and should be
    /// cleaned up after ensuring migration.
    /// </remarks>
    [Serializable]
    public class DeleteEncodingsCoreMetadata : BackendTaskMetadata
    {
        /// <summary>
        /// Gets or sets the public ID of the session to delete.
        /// </summary>
        [DataMember]
        public Guid SessionPublicId { get; set; }

        /// <summary>
        /// Gets or sets the public ID of the delivery to delete.
        /// </summary>
        [DataMember]
        public Guid DeliveryPublicId { get; set; }

        /// <summary>
        /// Gets or sets the ID of the encoding stream's media file to delete.
        /// </summary>
        [DataMember]
        public Guid EncodingFileId { get; set; }

        /// <summary>
        /// Gets or sets the safe to delete flag from the encoding.
        /// </summary>
        [DataMember]
        public bool SafeToDelete { get; set; }

        /// <summary>
        /// Gets or sets the content store arguments.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments { get; set; }

        /// <summary>
        /// All identifiers are stored as given, with no check for Guid.Empty.
        /// </summary>
        public DeleteEncodingsCoreMetadata(Guid sessionPublicId, Guid deliveryPublicId, Guid encodingFileId, bool safeToDelete, ContentStoreArgumentsWithoutPassword contentStoreArguments)
        {
            SessionPublicId = sessionPublicId;
            DeliveryPublicId = deliveryPublicId;
            EncodingFileId = encodingFileId;
            // SafeToDelete is passed in from the encoding rather than worked out here, so the task
            // relies on the caller to set it correctly.
            SafeToDelete = safeToDelete;
            // Content store arguments point at the store that holds the encoding file named by
            // EncodingFileId.
            ContentStoreArguments = contentStoreArguments;
        }
    }
}
