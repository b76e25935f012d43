using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Common;
using Talmevel.Server.Services.UCS;
using Talmevel.Shared;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Server.Services;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Processing result for the MediaImport backend task.
    /// </summary>
    [Serializable]
    public class MediaImportCoreProcessingResult : BackendTaskProcessingResult
    {
        /// <summary>
        /// Filled only by SetUcsRecorderData. It stays null until that method is called.
        /// </summary>
        [DataMember]
        public string[] BroadcastAssociations { get; set; }

        [DataMember]
        public TrustedProviderRecorderInfo TrustedRecorder { get; set; }

        /// <summary>
        /// Gets or sets the duration of the media.
        /// </summary>
        [DataMember]
        public TimeSpan MediaDuration { get; set; }
        /// <summary>
        /// Gets or sets the paths of the media files.
        /// </summary>
        [DataMember]
        public IEnumerable<MediaFile> MediaFiles { get; set; }
        /// <summary>
        /// Gets or sets the GUIDs of the event for thumbnails.
        /// </summary>
        [DataMember]
        public Guid? ThumbnailEventPublicId { get; set; }
        /// <summary>
        /// Gets or sets the time interval for thumbnails.
        ///  </summary>
        [DataMember]
        public TimeSpan? ThumbnailInterval { get; set; }
        /// <summary>
        /// Gets or sets the info necessary to resolve URLs to FILE objects for thumbnails.
        /// </summary>
        [DataMember]
        public IEnumerable<UnisonThumbnail> SecondaryStreamThumbnails { get; set; }
        /// <summary>
        /// Gets or sets the metadata tag that identifies the creator.
        /// </summary>
        [DataMember]
        public string MediaFileTag { get; set; }
        /// <summary>
        /// Gets or sets the type of the primary media.
        /// </summary>
        [DataMember]
        public MediaFileType CanonicalMediaType { get; set; }
        /// <summary>
        /// Gets or sets the alternative viewer media.
        /// </summary>
        [DataMember]
        public MediaFileType? ViewerMediaType { get; set; }
        /// <summary>
        /// Gets or sets the alternative editor media.
        /// </summary>
        [DataMember]
        public MediaFileType? EditorMediaType { get; set; }
        /// <summary>
        /// Gets or sets boolean indicating whether media was fast-pathed.
        /// </summary>
        [DataMember]
        public bool WasFastPathed { get; set; }
        /// <summary>
        /// Gets or sets the file size of the imported media.
        /// </summary>
        [DataMember]
        public long? FileSize { get; set; }

        /// <summary>
        /// Gets a value indicating whether the media has thumbnails.
        /// </summary>
        public bool HasThumbnails { get { return this.ThumbnailEventPublicId.HasValue; } }

        /// <summary>
        /// Parameterless constructor kept for deserializers. It skips every check in the full
        /// constructor.
        /// </summary>
        [Obsolete("Required for JSON deserialization. Use the init values ctor instead.")]
        public MediaImportCoreProcessingResult()
        {
        }
        /// <summary>
        /// Validates and stores the import results. It throws if the tag is missing or unknown, or
        /// if there are no media files.
        /// </summary>
        public MediaImportCoreProcessingResult(
            TimeSpan mediaDuration, 
            IEnumerable<MediaFile> mediaFiles,
            Guid? thumbnailEventPublicId,
            TimeSpan? thumbnailInterval, 
            IEnumerable<UnisonThumbnail> secondaryStreamThumbnails,
            string mediaFileTag,
            long fileSize, 
            MediaFileType canonicalFileType, 
            MediaFileType? viewerFileType,  
            MediaFileType? editorFileType,
            bool wasFastPathed)
        {
            // This comparison is case-sensitive, while the check further down ignores case. A
            // lowercase audio tag therefore still needs a thumbnail event id when thumbnails are
            // present.
            if (mediaFileTag != "AUDIO")
            {
                // A thumbnail event id is required only if there is a thumbnail interval or at
                // least one secondary thumbnail.
                if (thumbnailInterval != null || (secondaryStreamThumbnails != null && secondaryStreamThumbnails.Any()))
                {
                    ChkArg.IsNotNullOrGuidEmpty(thumbnailEventPublicId, nameof(thumbnailEventPublicId));
                }
            }

            // This runs after the AUDIO comparison above, which does not fail on a null tag.
            ChkArg.IsNotNullOrWhiteSpace(mediaFileTag, nameof(mediaFileTag));
            // The only accepted tags are AUDIO, OBJECT and DV, compared without regard to case.
            ChkArg.IsTrue(
                mediaFileTag.Equals("AUDIO", StringComparison.InvariantCultureIgnoreCase) ||
                mediaFileTag.Equals("OBJECT", StringComparison.InvariantCultureIgnoreCase) ||
                mediaFileTag.Equals("DV", StringComparison.InvariantCultureIgnoreCase), "Unexpected value for tag (" + mediaFileTag + ")");

            ChkArg.IsNotNullOrEmpty(mediaFiles, nameof(mediaFiles));

            MediaDuration = mediaDuration;
            MediaFiles = mediaFiles;
            ThumbnailEventPublicId = thumbnailEventPublicId;
            ThumbnailInterval = thumbnailInterval;
            SecondaryStreamThumbnails = secondaryStreamThumbnails;
            MediaFileTag = mediaFileTag;
            // The long parameter is widened to the nullable FileSize, so this constructor never
            // leaves it null.
            FileSize = fileSize;
            CanonicalMediaType = canonicalFileType;
            ViewerMediaType = viewerFileType;
            EditorMediaType = editorFileType;
            WasFastPathed = wasFastPathed;
        }

        /// <summary>
        /// Sets the recorder data after construction. A null list leaves BroadcastAssociations null
        /// rather than empty.
        /// </summary>
        public void SetUcsRecorderData(TrustedProviderRecorderInfo trustedRecorderInfo, List<string> broadcastAssociations)
        {
            this.TrustedRecorder = trustedRecorderInfo;
            // The list is copied to an array, so later changes to the list do not show here.
            this.BroadcastAssociations = broadcastAssociations?.ToArray();
        }
    }
}
