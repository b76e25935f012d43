using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Data;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Models;
using Talmevel.Shared;
using Talmevel.Shared.Helpers;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a caption
    /// </summary>
    [DataContract]
    public class Caption : IDataEvent
    {
        public class CaptionTimeComparer : IComparer<Caption>
        {
            public int Compare(Caption caption1, Caption caption2)
            {
                // Nulls sort before any caption, and two nulls compare equal, so a sort never
                // throws on null entries.
                if (caption1 == null && caption2 == null)
                {
                    return 0;
                }
                
                if (caption1 == null)
                {
                    return -1;
                }
                
                if (caption2 == null)
                {
                    return 1;
                }

                // Ordering uses only StreamRelativeSeconds, so captions at the same second keep no
                // guaranteed order under an unstable sort.
                return caption1.StreamRelativeSeconds.CompareTo(caption2.StreamRelativeSeconds);
            }
        }
        
        public CaptionConfidence Confidence { get; set; }

        /// <summary>
        /// Used to track which EventTarget a caption belongs to
        /// </summary>
        public Guid? EventTargetPublicId
        {
            // This maps directly onto ExtendedProperties.EventTargetId, so setting either one
            // changes both.
            get { return this.ExtendedProperties.EventTargetId; }
            set { this.ExtendedProperties.EventTargetId = value; }
        }

        /// <summary>
        /// Expand flags made available by the Caption model.
        /// </summary>
        public static IncludeOptions ConvertIncludes(IncludeOptions includes)
        {
            // Captions offer no expand flags, so every include request maps to null.
            return null;
        }

        /// <summary>
        /// Construct a Caption from an Event
        /// </summary>
        /// <returns>Caption that corresponds to the given Event</returns>
        public static Caption EventToCaption(Event evnt)
        {
            var caption = new Caption
            {
                Data = evnt.Data ?? evnt.Caption,
                PublicId = evnt.PublicID,
                CreationTime = TimeHelpers.UtcSecondsToDateTime(evnt.CreationTime),
                Confidence = evnt.ExtendedProperties.Confidence,
                Duration = evnt.ExtendedProperties.Duration
            };

            // Set extended properties
            caption.ExtendedProperties.EventTargetId = evnt.ExtendedProperties.EventTargetId;
            // These are copied before the timing branch, so StreamStartTime is kept even when the
            // relative time comes from RelativeTime.
            caption.ExtendedProperties.EventTargetType = evnt.ExtendedProperties.EventTargetType;
            caption.ExtendedProperties.StreamId = evnt.ExtendedProperties.StreamId;
            caption.ExtendedProperties.StreamStartTime = evnt.ExtendedProperties.StreamStartTime;
            caption.ExtendedProperties.Language = evnt.ExtendedProperties.Language;

            // StreamRelativeSeconds can be calculated 2 different ways depending on what data we have in the event.
            if (evnt.ExtendedProperties.RelativeTime != null)
            {
                // The way this works is that for new captions forwarded from remote recorders, we know the relative time, so that is converted and set.
                caption.StreamRelativeSeconds = evnt.ExtendedProperties.RelativeTime.Value / (double)TimeSpan.TicksPerSecond;
            }
            else
            {
                // For legacy or manual captions, get the stream relative date from the absolute time, given there is a start time to subtract from
                if (evnt.ExtendedProperties.StreamStartTime != null && evnt.Time != null)
                {
                    // This subtracts nullable doubles; both are checked non-null just above, so
                    // the cast cannot fail. For example, Time 90 with StreamStartTime 60 gives 30.
                    caption.StreamRelativeSeconds = (double)(evnt.Time - evnt.ExtendedProperties.StreamStartTime);
                }
                else
                {
                    // Sometimes some events are ingested without the required information, but there is an absolute time.
                    caption.ExtendedProperties.AbsoluteSeconds = evnt.Time;
                }
            }
            
            return caption;
        }

        /// <summary>
        /// Construct a collection of Captions from the given collection of events that are machine captions.
        /// </summary>
        /// <returns>Collection of captions that corresponds to the given collection of events</returns>
        public static IEnumerable<Caption> MachineCaptionsToCaptions(IEnumerable<Event> machineCaptions)
        {
            // The list is materialized first so the mutations below apply to the same objects that
            // are returned; a lazy sequence would rebuild fresh, unmodified captions on each
            // enumeration.
            var captions = EventsToCaptions(machineCaptions).ToList();

            // Null out all fields on these captions that could cause conflicts until that time we delete machine captions.
            foreach (var caption in captions)
            {
                // Identity, ownership and file links are cleared, and the type is forced to
                // MachineCaptionVtt, so these captions cannot collide with stored captions by id
                // or target.
                caption.PublicId = Guid.Empty;
                caption.UserId = null;
                caption.CreationTime = null;
                caption.ExtendedProperties.EventTargetId = null;
                caption.ExtendedProperties.EventTargetType = Talmevel.Data.EventTargetType.MachineCaptionVtt;
                caption.ExtendedProperties.EventTargetInternalId = 0;
                caption.ExtendedProperties.FileId = null;
                caption.ExtendedProperties.TranscriptFilename = null;
            }

            return captions;
        }

        /// <summary>
        /// Construct a collection of Captions from the given collection of Events
        /// </summary>
        /// <returns>Collection of captions that corresponds to the given collection of Events</returns>
        public static IEnumerable<Caption> EventsToCaptions(IEnumerable<Event> events)
        {
            // This is lazy and unfiltered: each enumeration creates new Caption objects, and
            // events with no timing still convert, using AbsoluteSeconds.
            return events.Select(e => EventToCaption(e));
        }

        /// <summary>
        /// Convert to an Event
        /// </summary>
        /// <returns>An Event that corresponds to this caption</returns>
        public Event ToEvent()
        {
            var evnt = new Event
            {
                // Time can be null if caption is being edited without a timing
                Time = ExtendedProperties.StreamStartTime + StreamRelativeSeconds ?? ExtendedProperties.AbsoluteSeconds,
                Data = this.Data,
                PublicID = this.PublicId,
                CreationTime = TimeHelpers.ToSeconds(this.CreationTime),
                ExtendedProperties = new Event.EventExtendedProperties
                {
                    EventTargetId = this.ExtendedProperties.EventTargetId,
                    EventTargetType = this.ExtendedProperties.EventTargetType,
                    StreamId = this.ExtendedProperties.StreamId,
                    StreamStartTime = this.ExtendedProperties.StreamStartTime,
                    UserId = this.UserId,
                    InternalId = (int) this.Id,
                    Language = this.ExtendedProperties.Language,
                    EventTargetInternalId = this.ExtendedProperties.EventTargetInternalId,
                    Confidence = this.Confidence,
                    Duration = this.Duration
                }
            };
            
            return evnt;
        }

        /// <summary>
        /// The Caption's extended properties
        /// </summary>
        [DataMember]
        private CaptionExtendedProperties extendedProperties = new CaptionExtendedProperties();
        public CaptionExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// The Id
        /// </summary>
        [DataMember]
        private long _Id;
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// Number of seconds from the start of the video
        /// </summary>
        [DataMember]
        private double _StreamRelativeSeconds;
        public double StreamRelativeSeconds
        {
            get { return _StreamRelativeSeconds; }
            set { _StreamRelativeSeconds = value; }
        }

        /// <summary>
        /// The text value of the caption
        /// </summary>
        [DataMember]
        private string _Data;
        public string Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        /// <summary>
        /// The id of the user that created the caption 
        /// </summary>
        [DataMember]
        private Guid? _UserId;
        public Guid? UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        /// <summary>
        /// The public facing unique id of the caption
        /// </summary>
        [DataMember]
        private Guid _PublicId;
        public Guid PublicId
        {
            get { return _PublicId; }
            set { _PublicId = value; }
        }

        /// <summary>
        /// When caption was created
        /// </summary>
        [DataMember]
        private DateTime? _CreationTime;
        public DateTime? CreationTime
        {
            get
            {
                if (_CreationTime.HasValue && _CreationTime.Value.Kind == DateTimeKind.Unspecified)
                    _CreationTime = DateTime.SpecifyKind(_CreationTime.Value, DateTimeKind.Utc);
                return _CreationTime;
            }
            set
            {
                _CreationTime = value;
                if (_CreationTime.HasValue && _CreationTime.Value.Kind == DateTimeKind.Unspecified)
                    _CreationTime = DateTime.SpecifyKind(_CreationTime.Value, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Duration to display the caption in seconds (can be null for legacy data)
        /// </summary>
        [DataMember]
        private double? _Duration;
        public double? Duration
        {
            get { return _Duration; }
            set { _Duration = value; }
        }

        /// <summary>
        /// Contains the additional member variables for the caption
        /// </summary>
        [DataContract]
        public class CaptionExtendedProperties
        {
            /// <summary>
            /// The primary key of the linked stream
            /// </summary>
            [DataMember]
            public Guid? StreamId { get; set; }
            
            /// <summary>
            /// The public id of the event target this caption is linked to
            /// </summary>
            [DataMember]
            public Guid? EventTargetId { get; set; }

            /// <summary>
            /// The event target type
            /// </summary>
            [DataMember]
            public Talmevel.Data.EventTargetType EventTargetType { get; set; }

            /// <summary>
            /// The file name of the file containing the transcript data in the hosted content store
            /// </summary>
            [DataMember]
            public string TranscriptFilename { get; set; }

            /// <summary>
            /// The number of seconds from the start of the recording (0:00:00) to the start of the current stream
            ///  </summary>
            [DataMember]
            public double? StreamStartTime { get; set; }
            
            /// <summary>
            /// The number of seconds from the start of the recording (0:00:00) of the event 
            /// </summary>
            [DataMember]
            public double? AbsoluteSeconds { get; set; }

            /// <summary>
            /// The language code of the caption
            /// </summary>
            [DataMember]
            public ContentLanguage? Language { get; set; }

            /// <summary>
            /// The event target internal id associated with this caption
            /// </summary>
            [DataMember]
            public int EventTargetInternalId { get; set; }

            /// <summary>
            /// The FileId (only used for imports / exports)
            /// </summary>
            [DataMember]
            public Guid? FileId { get; set; }

            /// <summary>
            /// The SessionId of the session this caption was uploaded to (only used for imports / exports)
            /// </summary>
            [DataMember]
            public Guid? SessionId { get; set; }

            /// <summary>
            /// Whether or not the backend has already created the file or needs to create it using the data in other caption properties
            /// </summary>
            [DataMember]
            public bool FilePreCreated { get; set; }
        }
    }
}
