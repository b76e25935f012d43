using System;
using System.Linq;
using Talmevel.Data.Public;
using Talmevel.Log.Application;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Helper static class for extending EventType
    /// </summary>
    public static class EventTypeExtensions
    {
        /// <summary>
        /// Returns the target type of the event for generating thumbnails and usable in EventTargetID
        /// </summary>
        public static EventTargetType[] ToEventTargetType(this EventType eventType)
        {
            // Some event types map to more than one target type. ToEventType maps each of those
            // targets back to the same event type, so the two switches must be kept in step.
            switch (eventType)
            {
                case EventType.Bookmark:
                    return new[] { EventTargetType.Bookmark };
                case EventType.Label:
                    // Labels can be attached at session level or stream level, so both target
                    // types are returned.
                    return new[] { EventTargetType.SessionLabel, EventTargetType.StreamLabel };
                case EventType.Note:
                    return new[] { EventTargetType.Note };
                case EventType.SlideChange:
                    return new[] { EventTargetType.Slide };
                case EventType.Caption:
                    // Both caption target kinds come back to Caption in ToEventType.
                    return new[] { EventTargetType.StreamCaption, EventTargetType.WebVTTCaptionEntry };
                case EventType.Comment:
                    return new[] { EventTargetType.Comment };
                case EventType.SpeechRecognition:
                    return new[] { EventTargetType.SpeechRecognition };
                case EventType.OcrRecognition:
                    return new[] { EventTargetType.OcrRecognition };
                case EventType.OcrTableOfContents:
                    return new[] { EventTargetType.OcrTableOfContents };
                case EventType.CandidateOcrTableOfContents:
                    return new[] { EventTargetType.CandidateOcrTableOfContents };
                case EventType.DefaultThumbnail:
                    return new[] { EventTargetType.DefaultThumbnail };
                case EventType.AudioDescription:
                    return new[] { EventTargetType.AudioDescription };
                default:
                    // The type name and its numeric value are logged before throwing, so an enum
                    // value added without a case here can be traced.
                    ApplicationLogger.LogSafe(
                        EventDefinition.ToEventTargetType_UnknownEventType,
                        eventType.ToString(),
                        (int)eventType);

                    throw new ArgumentException(string.Format("Unknown EventType {0}", eventType));
            }
        }

        /// <summary>
        /// Performs a many-to-one conversion from event target to event type.
        /// </summary>
        public static EventType? ToEventType(this EventTargetType eventTargetType)
        {
            // This is the reverse of ToEventTargetType. Several targets collapse onto one event
            // type, so a round trip can lose which target was meant.
            switch (eventTargetType)
            {
                case EventTargetType.Bookmark:
                    return EventType.Bookmark;
                case EventTargetType.Comment:
                    return EventType.Comment;
                case EventTargetType.Note:
                    return EventType.Note;
                case EventTargetType.SessionLabel:
                case EventTargetType.StreamLabel:
                    return EventType.Label;
                case EventTargetType.Slide:
                    return EventType.SlideChange;
                case EventTargetType.StreamCaption:
                case EventTargetType.WebVTTCaptionEntry:
                    return EventType.Caption;
                case EventTargetType.SpeechRecognition:
                    return EventType.SpeechRecognition;
                case EventTargetType.OcrRecognition:
                    return EventType.OcrRecognition;
                case EventTargetType.OcrTableOfContents:
                    return EventType.OcrTableOfContents;
                case EventTargetType.CandidateOcrTableOfContents:
                    return EventType.CandidateOcrTableOfContents;
                case EventTargetType.DefaultThumbnail:
                    return EventType.DefaultThumbnail;
                case EventTargetType.AudioDescription:
                    return EventType.AudioDescription;
                // Unmapped targets give null instead of throwing, so callers must check for it.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns an array containing the single EventType converted from the given EventTargetType,
        /// or null if the type is unrecognized.
        /// </summary>
        public static EventType[] ToEventTypeArray(this EventTargetType eventTargetType)
        {
            var eventType = eventTargetType.ToEventType();
            // An unrecognised target yields null, not an empty array.
            return eventType != null ? new[] { eventType.Value } : null;
        }

        /// <summary>
        /// Returns an array containing EventTypes converted from the given EventTargetTypes,
        /// skipping over unrecognized EventTargetTypes, or null if no given type is recognized.
        /// </summary>
        public static EventType[] ToEventTypeArray(this System.Collections.Generic.IEnumerable<EventTargetType> eventTargetTypes)
        {
            // A null sequence is treated as empty. Unrecognised targets are dropped, so {Note,
            // unmapped} gives {Note}.
            var eventTypes =
                (eventTargetTypes != null)
                ? eventTargetTypes
                    .Select(eventTargetType => eventTargetType.ToEventType())
                    .Where(eventType => eventType != null)
                    .Select(eventType => eventType.Value)
                    .ToArray()
                : new EventType[0];

            // An empty result becomes null, so callers never receive a zero-length array.
            return eventTypes.Any() ? eventTypes : null;
        }

        /// <summary>
        /// Returns true if this type has a relative time, so it needs to specify the stream ID
        /// </summary>
        public static bool RequiresStream(this EventType eventType)
        {
            // These types carry a time relative to a stream, so an event of these types needs a
            // StreamId.
            switch (eventType)
            {
                case EventType.Label:
                case EventType.Caption:
                case EventType.SpeechRecognition:
                case EventType.OcrRecognition:
                case EventType.OcrTableOfContents:
                case EventType.CandidateOcrTableOfContents:
                case EventType.AudioDescription:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true if this type is allowed to have a StreamID value in the external database
        /// </summary>
        public static bool CanHaveStream(this EventType eventType)
        {
            // DefaultThumbnail may carry a stream without requiring one. Every type that requires
            // a stream may also have one.
            return eventType.RequiresStream() || eventType == EventType.DefaultThumbnail;
        }

        /// <summary>
        /// Returns true if the given event type requires a Slide Deck ID.
        /// </summary>
        public static bool RequiresSlideDeck(this EventType eventType)
        {
            // Only SlideChange needs a slide deck id.
            return eventType == EventType.SlideChange;
        }
    }
}
