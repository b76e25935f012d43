using System;
using System.Runtime.Serialization;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Metadata for the DeleteUploadCore backend task.
    /// </summary>
    [Serializable]
    public class DeleteUploadCoreMetadata : BackendTaskMetadata
    {
        /// <summary>
        /// Gets or sets the public ID of the upload to delete.
        /// </summary>
        [DataMember]
        public Guid UploadPublicId { get; set; }

        /// <summary>
        /// Gets or sets the object storage path for upload files.
        /// </summary>
        [DataMember]
        public string UploadTarget { get; set; }

        /// <summary>
        /// Content store arguments that locate the files under UploadTarget.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments { get; set; }

        /// <summary>
        /// The id, path and store arguments are stored as given, with no checks.
        /// </summary>
        public DeleteUploadCoreMetadata(Guid uploadPublicId, string uploadTarget, ContentStoreArgumentsWithoutPassword contentStoreArguments)
        {
            UploadPublicId = uploadPublicId;
            UploadTarget = uploadTarget;
            ContentStoreArguments = contentStoreArguments;
        }
    }
}
