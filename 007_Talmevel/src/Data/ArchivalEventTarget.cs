namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using Talmevel.Data;
    using Talmevel.Data.Core.Models;
    using Talmevel.Shared;


    /// <summary>
    /// A class that represents an archive entry for an EventTarget.
    /// </summary>
    [DataContract]
    public class ArchivalEventTarget
    {
        /// <summary>
        /// Gets or sets the LifeCycle State of this EventTarget.
        /// </summary>
        [DataMember]
        public LifeCycleState LifeCycleState;

        /// <summary>
        /// Gets or sets the ID of this event target.
        /// </summary>
        [DataMember]
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the TargetType of this EventTarget.
        /// </summary>
        [DataMember]
        public EventTargetType EventTargetType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this EventTarget has been processed.
        /// </summary>
        [DataMember]
        public bool IsProcessed { get; set; }

        /// <summary>
        /// Gets or sets the file name for this EventTarget.
        /// </summary>
        [DataMember]
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the stream Id for this event target.
        /// </summary>
        [DataMember]
        public int StreamID { get; set; }

        /// <summary>
        /// Gets or sets the session Id for this event target.
        /// </summary>
        [DataMember]
        public int SessionID { get; set; }

        /// <summary>
        /// Gets or sets the public id for this event target.
        /// </summary>
        [DataMember]
        public Guid PublicID { get; set; }

        /// <summary>
        /// Gets or sets the creator user id for this event target.
        /// </summary>
        [DataMember]
        public Guid? CreatorUserId { get; set; }

        /// <summary>
        /// Gets or sets the FileID for this EventTarget.
        /// </summary>
        [DataMember]
        public Guid? FileId { get; set; }

        /// <summary>
        /// Gets or sets the CommentThreads associated with this EventTarget.
        /// </summary>
        [DataMember]
        public List<ArchivalCommentThread> CommentThreads { get; set; }

        /// <summary>
        /// Gets or sets the Events associated with this EventTarget.
        /// </summary>
        [DataMember]
        public List<ArchivalEvent> Events { get; set; }

        /// <summary>
        /// Gets or sets the Events created for all delivery thumbnails associated
        /// with this EventTarget.
        /// </summary>
        [DataMember]
        public List<ArchivalDeliveryThumbnail> DeliveryThumbnails { get; set; }

        /// <summary>
        /// Gets or sets the caption language for this eventTarget.
        /// </summary>
        [DataMember(IsRequired = false, Order = 2)]
        public string Language { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail interval for this eventTarget.
        /// </summary>
        [DataMember(IsRequired = false, Order = 2)]
        public double? ThumbnailInterval { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this event target is captioning ready.
        /// </summary>
        [DataMember(IsRequired = false, Order = 3)]
        public bool? CaptionReady { get; set; }

        /// <summary>
        /// Gets or sets the caption language for this eventTarget.
        /// </summary>
        [DataMember(IsRequired = false, Order = 3)]
        public ContentLanguage? Language2 { get; set; }

        /// <summary>
        /// Gets or sets the slide deck associated with this event target, if any.
        /// </summary>
        [DataMember(IsRequired = false, Order = 4)]
        public ArchivalSlideDeck SlideDeck { get; set; }

        /// <summary>
        /// Gets or sets the public ID of the original EventTarget if this was COPIED from another EventTarget
        /// </summary>
        [DataMember]
        public Guid? CopiedFromEventTargetPublicId { get; set; }

        /// <summary>
        /// Gets or sets a value stating whether or not the files for this event have been copied. Only relevant for event targets copied from existing sources
        /// </summary>
        [DataMember]
        public bool? FilesCopied { get; set; }

        /// <summary>
        /// Gets or sets the eventCount for this event target
        /// </summary>
        [DataMember]
        public int? EventCount { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalEventTarget"/> class.
        /// </summary>
        /// <param name="id">The Id for the event target.</param>
        /// <param name="eventTargetType">The type of this event target.</param>
        /// <param name="isProcessed">A flag indicating whether this event target has been already processed.</param>
        /// <param name="fileName">The stored filename of this event target.</param>
        /// <param name="fileId">The Id of the file associated with this event target, if any.</param>
        /// <param name="streamId">The Id for the associated Stream.</param>
        /// <param name="sessionId">The Id for the associated session.</param>
        /// <param name="publicId">The public id of this event target.</param>
        /// <param name="creatorUserId">The user id of the creator of this event target.</param>
        /// <param name="commentThreads">The list of comment threads associated with this event target.</param>
        /// <param name="events">The list of events associated with this event target.</param>
        /// <param name="language">The language of the transcriptions for this event target.</param>
        /// <param name="thumbnailInterval">The thumbnail interval for this event target.</param>
        /// <param name="captionReady">Indicates whether this event target is ready for captioning.</param>
        /// <param name="language2">The language of the event target.</param>
        /// <param name="slideDeck">The slide deck associated with this event target, if any.</param>
        /// <param name="lifeCycleState">The lifecycle state of this event target.</param>
        public ArchivalEventTarget(
            int id,
            EventTargetType eventTargetType,
            bool isProcessed,
            string fileName,
            Guid? fileId,
            int streamId,
            int sessionId,
            Guid publicId,
            Guid? creatorUserId,
            List<ArchivalCommentThread> commentThreads,
            List<ArchivalEvent> events,
            string language,
            double? thumbnailInterval,
            bool? captionReady,
            ContentLanguage? language2,
            ArchivalSlideDeck slideDeck,
            LifeCycleState lifeCycleState,
            Guid? copiedFromEventTargetPublicId,
            bool? filesCopied,
            int? eventCount)
        {
            // Loading an archive bypasses this constructor. Members added later, such as
            // EventCount, stay null when an older archive lacks them.
            this.ID = id;
            this.EventTargetType = eventTargetType;
            this.IsProcessed = isProcessed;
            this.FileName = fileName;
            // FileId and FileName are set independently. Either one may be null without the other
            // being null.
            this.FileId = fileId;
            this.StreamID = streamId;
            this.SessionID = sessionId;
            this.PublicID = publicId;
            this.CreatorUserId = creatorUserId;
            // CommentThreads and Events are stored by reference, and null is kept as null.
            // DeliveryThumbnails is never set here, so it stays null on records built with this
            // constructor unless it is assigned afterwards.
            this.CommentThreads = commentThreads;
            this.Events = events;
            // Language (string) and Language2 (ContentLanguage?) both hold a caption language and
            // are set independently. This constructor does not reconcile them.
            this.Language = language;
            // ThumbnailInterval is null when it is absent from an older archive. Consumers must
            // treat null as unknown rather than zero.
            this.ThumbnailInterval = thumbnailInterval;
            this.CaptionReady = captionReady;
            // Language2 is a nullable enum. An archive that holds a ContentLanguage name the
            // running code does not define will fail to load.
            this.Language2 = language2;
            // SlideDeck may be null for event targets that have no deck.
            this.SlideDeck = slideDeck;
            this.LifeCycleState = lifeCycleState;
            this.CopiedFromEventTargetPublicId = copiedFromEventTargetPublicId;
            this.FilesCopied = filesCopied;
            // EventCount is stored as given and is not derived from Events. It can disagree with
            // Events.Count, or be set while Events is null.
            this.EventCount = eventCount;
        }
    }
}
