using System;
using Talmevel.Data.Public.Models;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Shared;
using Talmevel.Shared.Helpers;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a caption built from an ASR event
    /// </summary>
    [DataContract]
    public class ASRCaption : IDataEvent
    {
        public CaptionConfidence Confidence { get; set; }

        /// <summary>
        /// Used to track which EventTarget a caption belongs to
        /// </summary>
        public Guid? EventTargetPublicId
        {
            get { return this.ExtendedProperties.EventTargetPublicId; }
            // A null assignment is stored as Guid.Empty, so reading back after setting null
            // returns Guid.Empty, not null.
            set { this.ExtendedProperties.EventTargetPublicId = value ?? Guid.Empty; }
        }

        /// <summary>
        /// Construct an ASRCaption from an Event
        /// </summary>
        /// <returns>ASRCaption that corresponds to the given Event</returns>
        public static ASRCaption EventToASRCaption(Event evnt)
        {
            // Time and StreamStartTime are both read with .Value, so an event missing either one
            // throws InvalidOperationException here. For example, Time 125.5 with StreamStartTime
            // 120 gives 5.5 stream-relative seconds.
            var caption = new ASRCaption
            {
                StreamRelativeSeconds = evnt.Time.Value - evnt.ExtendedProperties.StreamStartTime.Value,
                Data = evnt.Data ?? evnt.Caption,
                PublicId = evnt.PublicID,
                CreationTime = TimeHelpers.UtcSecondsToDateTime(evnt.CreationTime),
                Confidence = evnt.ExtendedProperties.Confidence,
                ExtendedProperties = new ASRCaptionExtendedProperties
                {
                    Language = evnt.ExtendedProperties.Language
                },
            };
            return caption;
        }

        /// <summary>
        /// Construct a collection of ASRCaptions from the given collection of Events.
        /// WARNING: This will silently skip over any events that are missing a Time, so the count of events could differ from ASRCaption.
        /// </summary>
        /// <returns>collection of ASRCaptions that corresponds to the given collection of Events</returns>
        public static IEnumerable<ASRCaption> EventsToASRCaptions(IEnumerable<Event> events)
        {
            // The filter covers only a missing Time. A missing StreamStartTime still throws once
            // the sequence is enumerated, and since evaluation is lazy, that error appears at the
            // caller's enumeration, not at this call.
            return events
                .Where(e => e.Time.HasValue)
                .Select(e => EventToASRCaption(e));
        }

        /// <summary>
        /// Convert to an Event
        /// </summary>
        /// <returns>An Event that corresponds to this ASRCaption with an Event Target matching the given eventTarget</returns>
        public Event ToEvent(EventTarget eventTarget)
        {
            // This is the inverse of EventToASRCaption, but it uses the target's StreamStartTime,
            // which must have a value. For example, 5.5 seconds on a target starting at 120 gives
            // Time 125.5.
            var evnt = new Event
            {
                Time = this.StreamRelativeSeconds + eventTarget.ExtendedProperties.StreamStartTime.Value,
                Data = this.Data,
                PublicID = this.PublicId,
                CreationTime = TimeHelpers.ToSeconds(this.CreationTime),
                ExtendedProperties =
                {
                    Language = eventTarget.Language2,
                    EventTargetId = eventTarget.PublicID,
                    EventTargetType = Talmevel.Data.EventTargetType.ASRCaption,
                    Confidence = this.Confidence
                }
            };
            return evnt;
        }

        /// <summary>
        /// The ASRCaption's extended properties
        /// </summary>
        [DataMember]
        private ASRCaptionExtendedProperties extendedProperties = new ASRCaptionExtendedProperties();
        public ASRCaptionExtendedProperties ExtendedProperties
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
        /// Number of seconds from the start of the stream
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
        /// Only the members marked DataMember here are serialized; EventTargetId is an int,
        /// separate from the Guid public id.
        /// </summary>
        [DataContract]
        public class ASRCaptionExtendedProperties
        {
            [DataMember]
            public ContentLanguage? Language { get; set; }

            [DataMember]
            public Guid EventTargetPublicId { get; set; }

            /// <summary>
            /// The event target id associated with this ASR caption
            /// </summary>
            [DataMember]
            public int EventTargetId { get; set; }
        }
    }
}
