using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Common.Helpers;
using Talmevel.Common.Utilities;
using Talmevel.Data.Public.Models;
using Talmevel.Settings;
using Talmevel.Shared;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// A timed event attached to an event target, such as a caption, comment, chat or slide. Its
    /// ExtendedProperties carry the target, stream and session context.
    /// </summary>
    [DataContract]
    public class Event : IDataEvent
    {
        /// <summary>
        /// Types stored in the event table. The read set also includes Annotation, so annotations
        /// are read but FilterToEventTableTypes excludes them.
        /// </summary>
        public static readonly Talmevel.Data.EventTargetType[] EventRepositoryTypes = { Talmevel.Data.EventTargetType.Chat, Talmevel.Data.EventTargetType.Comment, Talmevel.Data.EventTargetType.SlideImage, Talmevel.Data.EventTargetType.TeletypeText };
        public static readonly Talmevel.Data.EventTargetType[] EventRepositoryReadTypes = { Talmevel.Data.EventTargetType.Chat, Talmevel.Data.EventTargetType.Comment, Talmevel.Data.EventTargetType.SlideImage, Talmevel.Data.EventTargetType.TeletypeText, Talmevel.Data.EventTargetType.Annotation };

        #region IDataEvent

        /// <summary>
        /// Alias that satisfies IDataEvent; it reads and writes the same field as PublicID.
        /// </summary>
        public Guid PublicId
        {
            get
            {
                return this.PublicID;
            }
            set
            {
                this.PublicID = value;
            }
        }

        public Guid? EventTargetPublicId
        {
            get { return this.ExtendedProperties.EventTargetId; }
            set { this.ExtendedProperties.EventTargetId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Populate an Event's ExtendedProperties with information from an eventTarget.
        ///  Does not save these details, or modify its fields.
        /// </summary>
        /// <param name="eventTarget"></param>
        public void PopulateFromEventTarget(EventTarget eventTarget)
        {
            // The target's fields overwrite any existing values, including nulls. The caller must
            // pass a non-null target with non-null ExtendedProperties.
            this.ExtendedProperties.EventTargetId = eventTarget.PublicID;
            this.ExtendedProperties.EventTargetInternalId = eventTarget.ExtendedProperties.InternalId;
            this.ExtendedProperties.EventTargetType = eventTarget.ExtendedProperties.EventTargetType;
            this.ExtendedProperties.StreamId = eventTarget.ExtendedProperties.StreamPublicId;
            this.ExtendedProperties.StreamStartTime = eventTarget.ExtendedProperties.StreamStartTime;
            this.ExtendedProperties.SessionId = eventTarget.ExtendedProperties.SessionPublicId;
            this.ExtendedProperties.SessionStartTime = eventTarget.ExtendedProperties.SessionStartTime;
            this.ExtendedProperties.DeliveryId = eventTarget.ExtendedProperties.DeliveryPublicId;
            this.ExtendedProperties.ContentStore = eventTarget.ExtendedProperties.ContentStore;

            // If this is a "thumbnail" target, this target may not explicitly denote the last video it was
            // uploaded with, in which case we want to use find the EventFileId and use that.
            // This wouldn't be able to handle an event target that was created in the database, but this flow occurs
            // during an upload, wherein the first thumbnail target is always created by StartEvent.aspx
            if (!this.ExtendedProperties.EventFileId.HasValue)
            {
                // An EventFileId that is already set is kept; the target's FileId is used only
                // when none is set.
                this.ExtendedProperties.EventFileId = eventTarget.FileId;
            }
            
            if (this.ExtendedProperties.EventTargetType == Talmevel.Data.EventTargetType.Thumbnail)
            {
                this.ExtendedProperties.IsDefaultThumbnail = true;
            }
        }

        /// <summary>
        ///  Gets the start of relative (container, then session) time of this event.
        /// </summary>
        /// <returns>TimeSpan of relative time or null if there is not enough data to compute this.</returns>
        public TimeSpan? GetRelativeStart()
        {
            // Stream-relative time takes precedence whenever a StreamId exists. If the stream has
            // no start time, the result is null and session time is not tried. For example,
            // Time=130 with StreamStartTime=100 gives 30 seconds.
            TimeSpan? relativeStart = null;

            if (this.Time != null)
            {
                if (this.ExtendedProperties.StreamId != null)
                {
                    if (this.ExtendedProperties.StreamStartTime != null)
                    {
                        relativeStart = TimeSpan.FromSeconds((double)this.Time - (double)this.ExtendedProperties.StreamStartTime);
                    }
                }
                else if (this.ExtendedProperties.SessionStartTime != null)
                {
                    relativeStart = TimeSpan.FromSeconds((double)this.Time - (double)this.ExtendedProperties.SessionStartTime);
                }
            }

            return relativeStart;
        }

        /// <summary>
        /// Determines if the event type is a displayable transcript type.
        /// </summary>
        public bool IsDisplayableTranscriptType
        {
            get
            {
                return this.ExtendedProperties.EventTargetType == Talmevel.Data.EventTargetType.Asr || this.ExtendedProperties.EventTargetType == Talmevel.Data.EventTargetType.ClosedCaption;
            }
        }
        #endregion

        #region Member Fields

        [DataMember]
        private Event.EventExtendedProperties extendedProperties = new EventExtendedProperties();
        [DataMember]
        private double? _time = null;
        [DataMember]
        private string _caption;
        [DataMember]
        private string _data;
        [DataMember]
        private Guid? _userID = null;
        [DataMember]
        private string _originID = null;
        [DataMember]
        private int? _sequenceNumber = null;
        [DataMember]
        private string _Url;
        
        [DataMember]
        private Guid _PublicID;
        [DataMember]
        private double? _CreationTime;
        [DataMember]
        private bool? _CreatedDuringWebcast;
        [DataMember]
        private bool? _HiddenFromViewer;

        #endregion

        #region Members

        public EventExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        /// <summary>
        /// The time associated with the event, it will be relative to the whole stream
        /// This value will be null if the event is associated with a Session
        /// </summary>
        public double? Time
        {
            get { return this._time; }
            set { this._time = value; }
        }

        /// <summary>
        /// The user visible caption
        /// </summary>
        public string Caption
        {
            get { return this._caption; }
            set { this._caption = value; }
        }

        /// <summary>
        /// This is a string that holds any extra data that is needed to drive the event.
        /// Some examples:
        ///    For loadPlugin events, this string contains the plugin filename.
        ///    For HotSpot events, this string contains the URL the hostspot should point to.
        ///    For chat events, this string contains the chat message data.
        ///    For comment events, this string contains the comment message data.
        /// </summary>
        public string Data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        public Guid? UserID
        {
            get { return this._userID; }
            set { this._userID = value; }
        }

        public string OriginID
        {
            get { return this._originID; }
            set { this._originID = value; }
        }

        public int? SequenceNumber
        {
            get { return this._sequenceNumber; }
            set { this._sequenceNumber = value; }
        }

        public string Url
        {
            get { return this._Url; }
            set { this._Url = value; }
        }

        public Guid PublicID
        {
            get { return this._PublicID; }
            set { this._PublicID = value; }
        }

        public double? CreationTime
        {
            get { return this._CreationTime; }
            set { this._CreationTime = value; }
        }

        public bool? CreatedDuringWebcast
        {
            get { return this._CreatedDuringWebcast; }
            set { this._CreatedDuringWebcast = value; }
        }

        public bool? HiddenFromViewer
        {
            get { return this._HiddenFromViewer; }
            set { this._HiddenFromViewer = value; }
        }

        /// <summary>
        /// If the event is a thumbnail event, not a caption event
        /// </summary>
        /// <returns></returns>
        public bool IsThumbnailEvent()
        {
            // An event with a Url counts as a caption or slide, not a thumbnail, even when its
            // type provides thumbnails.
            return string.IsNullOrEmpty(this.Url) && this.extendedProperties.EventTargetType.ProvidesThumbnails();
        }

        /// <summary>
        /// Remove similar transcript events, ex: removes Event B from the following because its "90% similar" to Event A - Event A  (1.0 priority)
        ///   |----- Event A -------|---- Event B + ---| 
        /// Returns the events that were kept.
        /// </summary>
        public static List<T> RemoveSimilarEvents<T>(List<T> events, double minimumDifferenceForInclusion, StreamWriter debugWriter) where T : IDataEvent
        {
            // Compares each event only with the most recently kept one, not with its immediate
            // predecessor, so a run of near-duplicates collapses to its first member. The first
            // event is always kept, and an empty list returns empty. The order of the input
            // determines the result, and Data must not be null.
            List<T> filteredEvents = new List<T>();

            if (events.Count > 0)
            {
                T ourEvent = events[0];
                filteredEvents.Add(ourEvent);
                string leftText = ourEvent.Data.RemoveNonWordCharsAndShortStrings(SettingsProvider<Talmevel.Common.Settings>.Default.RemoveSimilarEventsMinimumStringLength);
                for (int i = 1; i < events.Count; i++)
                {
                    T rightEvent = events[i];
                    string rightText = rightEvent.Data.RemoveNonWordCharsAndShortStrings(SettingsProvider<Talmevel.Common.Settings>.Default.RemoveSimilarEventsMinimumStringLength);
                    double difference;
                    // Difference is a fraction of the string. An event is kept only when
                    // difference is strictly greater than the threshold. For example, with a
                    // threshold of 0.1, a difference of 0.1 is dropped and 0.12 is kept.
                    int distance = StringHelpers.LevenshteinDistance(leftText, rightText, true, out difference);

                    if (debugWriter != null)
                    {
                        // Locks the writer so that callers running in parallel do not interleave
                        // their three lines.
                        lock (debugWriter)
                        {
                            debugWriter.WriteLine(leftText);
                            debugWriter.WriteLine(rightText);
                            debugWriter.WriteLine(String.Format("{0}, {1}% {2}", distance, difference * 100.0, (difference > minimumDifferenceForInclusion ? String.Empty : "[REMOVED]")));
                        }
                    }

                    if (difference > minimumDifferenceForInclusion)
                    {
                        ourEvent = rightEvent;
                        filteredEvents.Add(ourEvent);
                        leftText = rightText;
                    }
                }
            }

            return filteredEvents;
        }

        /// <summary>
        /// Gets events of a certain EventTargetType
        /// </summary>
        public static IEnumerable<Event> FilterByType(IEnumerable<Event> events, Talmevel.Data.EventTargetType type)
        {
            // Lazy; the result is evaluated again on each enumeration.
            return events.Where(e => e.ExtendedProperties.EventTargetType == type);
        }

        /// <summary>
        /// Gets events of a set of EventTargetTypes
        /// </summary>
        public static IEnumerable<Event> FilterByTypes(IEnumerable<Event> events, IEnumerable<Talmevel.Data.EventTargetType> types)
        {
            return events.Where(e => types.Contains(e.ExtendedProperties.EventTargetType));
        }

        /// <summary>
        /// Gets the set of Events that would be in the current "Event table".  We
        ///  have added a few new types of events that these should be sanctioned from.
        /// </summary>
        public static IEnumerable<Event> FilterToEventTableTypes(IEnumerable<Event> events)
        {
            return events.Where(e => EventRepositoryTypes.Contains(e.ExtendedProperties.EventTargetType));
        }

        #endregion

        /// <summary>
        /// Each option occupies its own bit, so options may be combined with bitwise OR.
        /// </summary>
        [Flags]
        public enum IncludeOptions
        {
            None = 0,
            DeliveryId = 1,
            IsDefaultThumbnail = 2,
            SessionInformation = 16,
            UserInformation = 4,
            StreamInformation = 32,
            ContainerRelativeTime = 64,
            EventTargetTypeShortName = 128,
            SessionId = 8
        }

        [DataContract]
        public class EventExtendedProperties
        {
            [DataMember]
            public Talmevel.Data.EventTargetType EventTargetType { get; set; }
            [DataMember]
            public string EventTargetTypeShortName { get; set; }
            [DataMember]
            public Guid? UserId { get; set; }
            [DataMember]
            public string UserKey { get; set; }
            [DataMember]
            public string UserDisplayName { get; set; }
            [DataMember]
            public Guid? DeliveryId { get; set; }
            [DataMember]
            public Guid? StreamId { get; set; }
            [DataMember]
            public long? RelativeTime { get; set; }
            [DataMember]
            public long? ContainerRelativeTime { get; set; }
            [DataMember]
            public long InternalId { get; set; }
            [DataMember]
            public Guid? SessionId { get; set; }
            [DataMember]
            public Guid? EventTargetId { get; set; }
            [DataMember]
            public int? EventTargetInternalId { get; set; }
            [DataMember]
            public string ThumbnailUrl { get; set; }
            [DataMember]
            public string SlideUrl { get; set; }
            [DataMember]
            public double? StreamStartTime { get; set; }
            [DataMember]
            public double? SessionStartTime { get; set; }
            [DataMember]
            public bool IsDefaultThumbnail { get; set; }
            [DataMember]
            public Guid? SlideDeckId { get; set; }
            [DataMember]
            public Guid? SlideId { get; set; }
            [DataMember]
            public Guid? EventFileId { get; set; }
            [DataMember]
            public ContentStore ContentStore { get; set; }
            [DataMember]
            public bool? IsContextReady { get; set; }
            [DataMember]
            public ContentLanguage? Language { get; set; }
            [DataMember]
            public Guid? SlideEventTargetId { get; set; }
            [DataMember]
            public bool? IsModerated { get; set; }
            [DataMember]
            public Guid? TopLevelCommentUserId { get; set; }
            [DataMember]
            public LifeCycleState? LifeCycleState { get; set; }
            [DataMember]
            public IEnumerable<Guid> CommentModerators { get; set; }
            [DataMember]
            public CaptionConfidence Confidence { get; set; }
            [DataMember]
            public double? Duration { get; set; }
        }
    }
}
