namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using Talmevel.Data.Core.Models;
    using Talmevel.Shared;


    /// <summary>
    /// A class that represents an archive entry for a stream on a session.
    /// </summary>
    [DataContract]
    public class ArchivalStream
    {
        /// <summary>
        /// Gets or sets the lifecycle state data for this stream.
        /// </summary>
        [DataMember]
        public LifeCycleState LifeCycleState;

        /// <summary>
        /// Gets or sets the ID of this stream.
        /// </summary>
        [DataMember]
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the Id of this session.
        /// </summary>
        [DataMember]
        public int SessionID { get; set; }

        /// <summary>
        /// Gets or sets the StreamType of this stream.
        /// </summary>
        [DataMember]
        public StreamType StreamType { get; set; }

        /// <summary>
        /// Gets or sets the Id of the user involved with this stream.
        /// </summary>
        [DataMember]
        public Guid? UserID { get; set; }

        /// <summary>
        /// Gets or sets the starting point (in seconds) for this stream.
        /// </summary>
        [DataMember]
        public double StartTime { get; set; }

        /// <summary>
        /// Gets or sets the ending point (in seconds) for this stream.
        /// </summary>
        [DataMember]
        public double EndTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this stream is virtually saved.
        /// </summary>
        [DataMember]
        public bool IsVirtual { get; set; }

        /// <summary>
        /// Gets or sets a value representing the stream's tag.
        /// </summary>
        [DataMember]
        public string Tag { get; set; }

        /// <summary>
        /// Gets or sets the public stream GUID.
        /// </summary>
        [DataMember]
        public Guid PublicID { get; set; }

        /// <summary>
        /// Gets or sets the upstream connection type that was used to import this stream.
        /// </summary>
        [DataMember]
        public Talmevel.Data.Core.Models.BroadcastType BroadcastType { get; set; }

        /// <summary>
        /// Gets or sets the ID of the RecorderInfo for this stream (if any).
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? RecorderInfoId { get; set; }

        /// <summary>
        /// Gets or sets the MediaFiles of the stream.
        /// </summary>
        [DataMember]
        public List<ArchivalMediaFile> MediaFiles { get; set; }

        /// <summary>
        /// Gets or sets the Media VR type of the archived stream.
        /// </summary>
        [DataMember]
        public MediaVRType MediaVRType { get; set; }

        /// <summary>
        /// Gets or sets the MediaFile type of the source media files.
        /// </summary>
        [DataMember]
        public MediaFileType SourceMediaFileType { get; set; }

        /// <summary>
        /// Gets or sets the MediaFile type of the viewer media files (if any).
        /// </summary>
        [DataMember(IsRequired = false)]
        public MediaFileType? ViewerMediaFileType { get; set; }

        /// <summary>
        /// Gets or sets the MediaFile type of the editor media files (if any).
        /// </summary>
        [DataMember(IsRequired = false)]
        public MediaFileType? EditMediaFileType { get; set; }

        /// <summary>
        /// Gets or sets the edit media file of the streamif any)
        /// Deprecated (along with the archival member). Only populates, never used for copy operations.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Obsolete("Member has been fully deprecated. Do not use.", true)]
        public MediaFileType? EditMediaFileTypeLegacy { get; set; }

        /// <summary>
        /// Gets or sets a value stating whether or not the lower bitrate was purged. Only relevant for Unison Recorder
        /// </summary>
        [DataMember]
        public bool LowerBitratePurged { get; set; }

        /// <summary>
        /// Gets or sets the public ID of the original stream if the stream was COPIED from another source.
        /// </summary>
        [DataMember]
        public Guid? CopiedFromStreamPublicId { get; set; }

        /// <summary>
        /// Gets or sets a value stating whether or not the files for this stream have been copied. Only relevant for streams copied from existing sources
        /// </summary>
        [DataMember]
        public bool? FilesCopied { get; set; }

        /// <summary>
        /// Gets or sets a value stating whether or not the cached files on Unison were deleted. Only relevant for Unison Recorder
        /// </summary>
        [DataMember]
        public bool? UnisonCacheDeleted { get; set; }

        /// <summary>
        /// Gets or sets a value stating whether or not the normalize volume flag was set on the stream
        /// </summary>
        [DataMember]
        public bool? NormalizeVolume { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalStream"/> class.
        /// </summary>
        /// <param name="id">The Id for the stream.</param>
        /// <param name="sessionID">The session Id for the stream.</param>
        /// <param name="streamType">The type of stream.</param>
        /// <param name="userId">The user id for the stream, if any.</param>
        /// <param name="startTime">The starting point for the file.</param>
        /// <param name="endTime">The ending point for the file.</param>
        /// <param name="tag">The stream's tag.</param>
        /// <param name="publicId">The public stream GUID.</param>
        /// <param name="broadcastType">The upstream connection type that was used to import this stream.</param>
        /// <param name="recorderInfoId">The ID of the RecorderInfo for this stream, an if any.</param>
        /// <param name="mediaFiles">The list of media files for this stream.</param>
        /// <param name="mediaVRType">The VR type of the stream.</param>
        /// <param name="sourceMediaFileType">The encoding type of the source media files.</param>
        /// <param name="viewerMediaFileType">The encoding type of the viewer media files.</param>
        /// <param name="editMediaFileType">The encoding type of the edit media files.</param>
        /// <param name="lifeCycleState">The lifecycle state of the stream.</param>
        /// <param name="lowerBitratePurged">When true, indicates that the lower bitrate stream has been purged.Only relevant for Unison Recorder</param>
        public ArchivalStream(
            int id,
            int sessionID,
            StreamType streamType,
            Guid? userId,
            double startTime,
            double endTime,
            string tag,
            Guid publicId,
            BroadcastType broadcastType,
            int? recorderInfoId,
            List<ArchivalMediaFile> mediaFiles,
            MediaVRType mediaVRType,
            MediaFileType sourceMediaFileType,
            MediaFileType? viewerMediaFileType,
            MediaFileType? editMediaFileType,
            LifeCycleState lifeCycleState,
            bool lowerBitratePurged,
            Guid? copiedFromStreamPublicId,
            bool? filesCopied,
            bool? unisonCacheDeleted,
            bool? normalizeVolume)
        {
            // Loading an archive bypasses this constructor, so members added later stay at their
            // type defaults when an older archive lacks them. The exception is EditMediaFileType,
            // which BeforeDeserialization presets.
            this.ID = id;
            this.SessionID = sessionID;
            this.StreamType = streamType;
            this.UserID = userId;
            // StartTime and EndTime are seconds held as doubles. Nothing here requires StartTime
            // to be at or before EndTime.
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.Tag = tag;
            this.PublicID = publicId;
            this.BroadcastType = broadcastType;
            // RecorderInfoId is optional on the wire and null when absent. It refers to an
            // ArchivalRecorderInfo ID, which is not resolved here.
            this.RecorderInfoId = recorderInfoId;
            // The list is kept by reference, not copied. Null is kept as null.
            this.MediaFiles = mediaFiles;
            this.MediaVRType = mediaVRType;
            this.SourceMediaFileType = sourceMediaFileType;
            this.ViewerMediaFileType = viewerMediaFileType;
            // A null passed here is kept as null. Only records that are deserialized without this
            // element get the WebM default from BeforeDeserialization.
            this.EditMediaFileType = editMediaFileType;
            // LifeCycleState is a public field, not a property. It is still a data member, and its
            // name is part of the archive contract.
            this.LifeCycleState = lifeCycleState;
            // This is a plain bool, so it reads as false when an older archive lacks the element.
            // Nullable members such as FilesCopied and UnisonCacheDeleted read as null instead.
            this.LowerBitratePurged = lowerBitratePurged;
            this.CopiedFromStreamPublicId = copiedFromStreamPublicId;
            this.FilesCopied = filesCopied;
            this.UnisonCacheDeleted = unisonCacheDeleted;
            this.NormalizeVolume = normalizeVolume;
        }

        /// <summary>
        /// Provide a default for EditMediaFileType if it was not present during deserialization.
        /// </summary>
        /// <remarks>Backwards compatability.</remarks>
        /// <param name="ctx"></param>
        [OnDeserializing]
        private void BeforeDeserialization(StreamingContext ctx)
        {
            // OnDeserializing runs before any member is read. This value therefore survives only
            // when the archive has no EditMediaFileType element, and an element that is present
            // overwrites it, including an explicit nil that sets null.
            this.EditMediaFileType = MediaFileType.WebM; // The original default.  
            // This is using the [DataMember(IsRequired = false)] version of the setter.
        }
    }
}
