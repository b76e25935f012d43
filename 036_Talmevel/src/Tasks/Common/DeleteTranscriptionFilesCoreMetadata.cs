using System;
using System.Runtime.Serialization;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Metadata for the DeleteTranscriptionFilesCore backend task.
    /// </summary>
    [Serializable]
    public class DeleteTranscriptionFilesCoreMetadata : BackendTaskMetadata
    {
        /// <summary>
        /// Gets or sets the transcription request public ID.
        /// </summary>
        [DataMember]
        public Guid TranscriptionRequestId { get; set; }
        /// <summary>
        /// Gets or sets the content store association.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments { get; set; }

        /// <summary>
        /// The transcription request id and the store location are stored without validation.
        /// </summary>
        public DeleteTranscriptionFilesCoreMetadata(Guid transcriptionRequestId, ContentStoreArgumentsWithoutPassword contentStoreArguments)
        {
            TranscriptionRequestId = transcriptionRequestId;
            ContentStoreArguments = contentStoreArguments;
        }
    }
}
