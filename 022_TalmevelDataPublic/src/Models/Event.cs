using System;
using Talmevel.Data.Public.Attributes;
using Talmevel.Data.Public.Keys;
using Talmevel.Shared;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Object representing event data for a session
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class Event : ModelBase<EventKey>
    {
        /// <summary>
        /// The type name for this model.
        /// </summary>
        public static readonly string ClassName = typeof(Event).Name;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Event() : base(Event.ClassName)
        { }

        /// <summary>
        /// Public ID of the session this event occurred on
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Public ID of the stream this event is for, or null if session level event
        /// </summary>
        public Guid? StreamId { get; set; }

        /// <summary>
        /// Type of event this is
        /// </summary>
        public EventType Type { get; set; }

        /// <summary>
        /// String encoded event metadata.  Format is event specific.
        /// </summary>
        public string Metadata { get; set; }

        /// <summary>
        /// Playback time of event on GMT timeline, in millieconds.  May be null if event occurred outside of a viewing session (IE directly against API)
        /// </summary>
        public long? TimelineTime { get; set; }

        /// <summary>
        /// Playback time of the event on the creation media timeline, in milliseconds.  May be null 
        /// if event occurred outside of a viewing session (IE directly against API) 
        /// </summary>
        public double? CreationTime { get; set; }
        
        /// <summary>
        /// Playback time of event relative to beginning of the stream, in millieconds.  May be null if event occurred outside of a viewing session (IE directly against API)
        /// </summary>
        public long? RelativeTime { get; set; }

        /// <summary>
        /// Playback time of event relative to the beginning of the live event's container session, in milliseconds.  May be null 
        /// if this event was not made with respect to a live event
        /// </summary>
        public long? ContainerRelativeTime { get; set; }

        /// <summary>
        /// Channel the event occurred on (IE. which stream or multipart stream level label track it occurred on)
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// Login of user who created the event, or null if done anonymously or by the system
        /// </summary>
        public ModelBase Creator { get; set; }

        /// <summary>
        /// URL of the thumbnail for this event, or null if no thumbnail is available or possible.
        /// </summary>
        public string ThumbnailUrl { get; set; }

        /// <summary>
        /// URL of the slide image for the event, if available, or null
        /// </summary>
        public string SlideUrl { get; set; }

        /// <summary>
        /// URL of the slide, if available, or null
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// Whether event has a default thumbnail or not
        /// </summary>
        public bool IsDefaultThumbnail { get; set; }

        /// <summary>
        /// Slide id of this event. If event is not an event of type Talmevel.Data.Public.EventType.SlideChange, then returns null.
        /// </summary>
        public Guid? SlideId { get; set; }

        /// <summary>
        /// Slide deck id of the event. If event is not an event of type Talmevel.Data.Public.EventType.SlideChange, then returns null.
        /// </summary>
        /// <remarks>
        /// Public function for SlideDeck is not yet fully exposed, so it should not be included in the response model. 
        /// </remarks>
        public Guid? SlideDeckId { get; set; }

        /// <summary>
        /// The Talmevel.Shared.ContentLanguage of the event if this is a Talmevel.Data.Public.EventType.Caption or 
        /// Talmevel.Data.Public.EventType.SpeechRecognition event, otherwise null.
        /// </summary>
        public ContentLanguage? Language { get; set; }

        /// <summary>
        /// Slide number of a Talmevel.Data.Public.EventType.SlideChange event if available, otherwise null.
        /// </summary>
        public int? SlideNumber { get; set; }

        /// <summary>
        /// Confidence value on the caption that was generated
        /// </summary>
        public CaptionConfidence Confidence { get; set; }

        /// <summary>
        /// Duration for an event that has a duration
        /// </summary>
        public double? Duration { get; set; }

        /// <summary>
        /// RepositoryKey for this object
        /// </summary>
        public override EventKey RepositoryKey
        {
            get
            {
                // The key exists only once Id has a value; until then it is null. It combines
                // SessionId, StreamId, Type and Id, so changing any of them produces a different
                // key.
                return this.Id.HasValue ? new EventKey(SessionId, StreamId, Type, this.Id.Value) : null;
            }
        }

        /// <summary>
        /// Returns true if the given typeName is the same as this class.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            // The comparison ignores case, and a null typeName returns false.
            return string.Equals(typeName, Event.ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns true if the given <see cref="ModelBase"/> has the same type name as this class.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            // The model must not be null, because its TypeName is read directly.
            return Event.IsTypeName(model.TypeName);
        }
    }
}
