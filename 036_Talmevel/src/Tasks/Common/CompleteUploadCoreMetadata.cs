using System;
using System.Runtime.Serialization;
using Talmevel.Data.Core.Models;
using Talmevel.Server.Services.UCS;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Metadata for the complete upload backend task.
    /// </summary>
    [Serializable]
    public class CompleteUploadCoreMetadata : BackendTaskMetadata
    {
        /// <summary>
        /// Gets or sets the session ID.
        /// </summary>
        [DataMember]
        public Guid SessionId { get; set; }
        /// <summary>
        /// Gets or sets the upload target public ID.
        /// </summary>
        [DataMember]
        public string UploadTarget { get; set; }
        /// <summary>
        /// Gets or sets the upload type.
        /// </summary>
        [DataMember]
        public UploadType UploadType { get; set; }
        /// <summary>
        /// Gets or sets the content store arguments to retrieve upload artifacts.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments { get; set; }

        /// <summary>
        /// Every argument is stored as given, with no null or empty checks, so a null upload target
        /// or content store arguments reaches the task unchanged.
        /// </summary>
        public CompleteUploadCoreMetadata(Guid sessionId, string uploadTarget, UploadType uploadType, ContentStoreArgumentsWithoutPassword contentStoreArguments)
        {
            SessionId = sessionId;
            UploadTarget = uploadTarget;
            UploadType = uploadType;
            ContentStoreArguments = contentStoreArguments;
        }
    }

    /// <summary>
    /// Processing result for the CompleteUploadCore backend task.
    /// </summary>
    [Serializable]
    public class CompleteUploadCoreProcessingResult : BackendTaskProcessingResult
    {
        /// <summary>
        /// Gets or sets the processed session.
        /// </summary>
        [DataMember]
        public UCSSession UcsSession { get; set; }
        /// <summary>
        /// Gets or sets the unprocessed transcript data.
        /// </summary>
        [DataMember]
        public string[] TranscriptData { get; set; }
        /// <summary>
        /// Gets or sets the unprocessed thumbnail data.
        /// </summary>
        [DataMember]
        public string ThumbnailData { get; set; }
        /// <summary>
        /// Gets or sets the PDF file data
        /// </summary>
        [DataMember]
        public (Guid outputId, string input)[] PdfFiles { get; set; }
        /// <summary>
        /// Gets or sets the upload status.
        /// </summary>
        [DataMember]
        public UploadStatus UploadStatus { get; set; }
        /// <summary>
        /// Gets or sets the content store arguments.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments { get; set; }

        /// <summary>
        /// Stores each result part as given. The arrays are kept by reference, so changes the
        /// caller makes to them later show through this object.
        /// </summary>
        public CompleteUploadCoreProcessingResult(UCSSession session, 
                                                  string[] transcriptData,
                                                  string thumbnailData,
                                                  (Guid outputId, string input)[] pdfFiles,
                                                  UploadStatus uploadStatus,
                                                  ContentStoreArgumentsWithoutPassword arguments)
        {
            // The constructor parameter is named session but fills UcsSession; the serialized
            // member name follows the property.
            UcsSession = session;
            TranscriptData = transcriptData;
            ThumbnailData = thumbnailData;
            // Each PDF entry pairs an output Guid with its input string, and the tuple element
            // names are not part of the value tuple's runtime type.
            PdfFiles = pdfFiles;
            UploadStatus = uploadStatus;
            // The result carries its own content store arguments, separate from those in the task
            // metadata.
            ContentStoreArguments = arguments;
        }
    }
}
