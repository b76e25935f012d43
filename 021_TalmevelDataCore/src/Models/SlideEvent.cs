using Talmevel.Data.Public.Models;
using Talmevel.Data.Public;
using Talmevel.Data.Core.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Talmevel.Shared.Helpers;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Slide event
    /// </summary>
    [DataContract]
    public class SlideEvent
    {
        /// <summary>
        /// Extended properties for search document
        /// </summary>
        [DataContract]
        public class SlideEventExtendedProperties
        {
            #region Properties

            /// <summary>
            /// Gets or sets slide ID.
            /// </summary>
            /// <value>Slide ID.</value>
            [DataMember]
            public Guid? SlideId { get; set; }

            /// <summary>
            /// Gets or sets user ID.
            /// </summary>
            /// <value>User ID.</value>
            [DataMember]
            public Guid? UserId { get; set; }

            /// <summary>
            /// Gets or sets the ID of the event target.
            /// </summary>
            /// <value>The ID of the event target.</value>
            [DataMember]
            public Guid? EventTargetId { get; set; }

            /// <summary>
            /// Gets or sets the ID of the slide deck containing this event.
            /// </summary>
            /// <value>The ID of the slide deck.</value>
            [DataMember]
            public Guid? SlideDeckId { get; set; }

            /// <summary>
            /// Gets or sets the session ID.
            /// </summary>
            /// <value>The session ID.</value>
            [DataMember]
            public Guid? SessionId { get; set; }

            /// <summary>
            /// Gets or sets the ID of the delivery.
            /// </summary>
            /// <value>The ID of the delivery.</value>
            [DataMember]
            public Guid? DeliveryId { get; set; }

            /// <summary>
            /// Gets or sets the internal ID.
            /// </summary>
            /// <value>The internal ID.</value>
            [DataMember]
            public long InternalId { get; set; }

            /// <summary>
            /// Gets or sets internal id of the event target.
            /// </summary>
            /// <value>The event target internalId.</value>
            [DataMember]
            public int EventTargetInternalId { get; set; }

            /// <summary>
            /// Gets or sets URL of the slide image.
            /// </summary>
            /// <value>URL of the slide image.</value>
            [DataMember]
            public string SlideUrl { get; set; }

            /// <summary>
            /// Gets or sets URL of the slide thumbnail image.
            /// </summary>
            /// <value>URL of the teumbnail image.</value>
            [DataMember]
            public string ThumbnailUrl { get; set; }

            /// <summary>
            /// Gets or sets user key. In the sense of @userKey@.eduPersonPrincipalName
            /// </summary>
            /// <value>User key.</value>
            [DataMember]
            public string UserKey { get; set; }

            /// <summary>
            /// Gets or sets user display name
            /// </summary>
            /// <value>User user display name</value>
            [DataMember]
            public string UserDisplayName { get; set; }

            /// <summary>
            /// Gets or sets start time of the session containing the slide event.
            /// </summary>
            /// <value>Start time of the session containing the slide event.</value>
            [DataMember]
            public double? SessionStartTime { get; set; }

            /// <summary>
            /// Whether or not this Event represents the default powerpoint thumbnail.
            /// </summary>
            /// <value>Whether this event has the default thumbnail</value>
            [DataMember]
            public bool IsDefaultThumbnail { get; set; }
            #endregion

            #region Constructors 

            /// <summary>
            /// Initializes a new instance of the SlideEventExtendedProperties class.
            /// </summary>
            public SlideEventExtendedProperties()
            {
            }
            #endregion
        }

        #region Properties

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        public SlideEventExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        // Disable code analysis warnings about decorating variables as DataMember attribute  
        #pragma warning disable 1591
        /// <summary>
        /// Gets or sets the ID of this slide event.
        /// </summary>
        /// <value>The ID of this slide event.</value>
        public long Id { get { return _Id; } set { _Id = value; } }
        /// <summary>
        /// Private fields carry the DataMember attributes, so the field names form the serialized
        /// contract and renaming them breaks existing payloads.
        /// </summary>
        [DataMember] private long _Id;

        /// <summary>
        /// Gets or sets a time from the beginning of a session.
        /// </summary>
        /// <value>A time from the beginning of a session.</value>
        public double? AbsoluteSeconds { get { return _AbsoluteSeconds; } set { _AbsoluteSeconds = value; } }
        [DataMember] private double? _AbsoluteSeconds;

        /// <summary>
        /// Gets or sets title of this slide event.
        /// </summary>
        /// <value>Title of this slide event.</value>
        public string Title { get { return _Title; } set { _Title = value; } }
        [DataMember] private string _Title;

        /// <summary>
        /// Gets or sets content of this slide event.
        /// </summary>
        /// <value>Content of this slide event.</value>
        public string Content { get { return _Content; } set { _Content = value; } }
        [DataMember] private string _Content;

        /// <summary>
        /// Gets or sets ID of user who created this slide event.
        /// </summary>
        /// <value>ID of user who created this slide event.</value>
        public Guid? UserId { get { return _UserId; } set { _UserId = value; } }
        [DataMember] private Guid? _UserId;

        /// <summary>
        /// Gets or sets slide number of this slide event.
        /// </summary>
        /// <value>Slide number of this slide event.</value>
        public int SlideNumber { get { return _SlideNumber; } set { _SlideNumber = value; } }
        [DataMember] private int _SlideNumber;

        /// <summary>
        /// Gets or sets URL related to this slide event.
        /// </summary>
        /// <value>URL related to this slide event.</value>
        public string Url { get { return _Url; } set { _Url = value; } }
        [DataMember] private string _Url;

        /// <summary>
        /// Gets or sets the ID of this slide event.
        /// </summary>
        /// <value>The ID of this slide event.</value>
        public Guid PublicId { get { return _PublicId; } set { _PublicId = value; } }
        [DataMember] private Guid _PublicId;

        /// <summary>
        /// Gets or sets the UTC UTC creation time of the slide event.
        /// </summary>
        public DateTime? CreationTime 
        { 
            get 
            {
                // A null creation time stays null; only a present value has its kind checked.
                if (this._CreationTime != null)
                {
                    if (this._CreationTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        // Unspecified kind is relabelled as UTC without shifting the clock value,
                        // so round-tripped values keep their wall-clock ticks.
                        this._CreationTime = DateTime.SpecifyKind(this._CreationTime.Value, DateTimeKind.Utc);
                    }
                }
                return _CreationTime; 
            } 
            set 
            {
                this._CreationTime = value;
                if (this._CreationTime != null)
                {
                    // Same normalization as the getter, so the stored field is UTC-kind from
                    // assignment onward unless the value was given as Local.
                    if (this._CreationTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        this._CreationTime = DateTime.SpecifyKind(this._CreationTime.Value, DateTimeKind.Utc);
                    }
                }
            }
        }
        [DataMember] private DateTime? _CreationTime;

        #endregion

        #region Properties
        /// <summary>
        /// Converts an Event instance to SlideEvent
        /// </summary>
        /// <param name="evnt"> The event to convert</param>
        /// <returns> The converted SlideEvent instance</returns>
        public static SlideEvent EventToSlideEvent(Event evnt)
        { 
            // SlideNumber falls back to -1 when the event has no sequence number. ToEvent writes
            // that -1 back as a real sequence number rather than null, so a round trip turns a
            // missing number into -1.
            SlideEvent slideEvent = new SlideEvent
            {
                AbsoluteSeconds = evnt.Time,
                Title = evnt.Caption,
                Content = evnt.Data,
                SlideNumber = evnt.SequenceNumber ?? -1,
                Url = evnt.Url,
                PublicId = evnt.PublicID,
                CreationTime = TimeHelpers.UtcSecondsToDateTime(evnt.CreationTime),
            };
            
            // Only these extended fields are copied from the event. InternalId and
            // EventTargetInternalId are left at their defaults, so a round trip through ToEvent
            // loses them.
            slideEvent.ExtendedProperties.EventTargetId = evnt.ExtendedProperties.EventTargetId;
            slideEvent.ExtendedProperties.SessionId = evnt.ExtendedProperties.SessionId;
            slideEvent.ExtendedProperties.SessionStartTime = evnt.ExtendedProperties.SessionStartTime;
            slideEvent.ExtendedProperties.SlideUrl = evnt.ExtendedProperties.SlideUrl;
            slideEvent.ExtendedProperties.ThumbnailUrl = evnt.ExtendedProperties.ThumbnailUrl;
            slideEvent.ExtendedProperties.UserKey = evnt.ExtendedProperties.UserKey;
            slideEvent.ExtendedProperties.UserDisplayName = evnt.ExtendedProperties.UserDisplayName;
            slideEvent.ExtendedProperties.SlideId = evnt.ExtendedProperties.SlideId;
            slideEvent.ExtendedProperties.SlideDeckId = evnt.ExtendedProperties.SlideDeckId;
            slideEvent.ExtendedProperties.DeliveryId = evnt.ExtendedProperties.DeliveryId;
            slideEvent.ExtendedProperties.UserId = evnt.ExtendedProperties.UserId;
            slideEvent.ExtendedProperties.IsDefaultThumbnail = evnt.ExtendedProperties.IsDefaultThumbnail;
            return slideEvent;
        }

        /// <summary>
        /// Converts an IEnumerable of Events into an IEnumerable of SlideEvents
        /// </summary>
        /// <param name="events">The IEnumerable of Events</param>
        /// <returns>The IEnumerable of SlideEvents</returns>
        public static IEnumerable<SlideEvent> EventsToSlideEvents(IEnumerable<Event> events)
        {
            // The conversion is deferred: each enumeration of the result converts again and yields
            // new SlideEvent instances. A null event in the sequence throws only when that item is
            // reached.
            return (from e in events select EventToSlideEvent(e));
        }

        /// <summary>
        /// Converts public include options to core ones
        /// </summary>
        /// <param name="includes">public include options</param>
        /// <returns>core include options</returns>
        public static Talmevel.Data.Public.IncludeOptions ConvertIncludes(Talmevel.Data.Public.IncludeOptions includes)
        {
            // Event-level UserInformation maps to slide UserInformation, and SessionInformation
            // maps to SessionStartTime. The combined case is checked first because the
            // single-option branches below would otherwise catch it and drop the other flag.
            if (includes.SpecifiesOption(Event.IncludeOptions.UserInformation) && includes.SpecifiesOption(Event.IncludeOptions.SessionInformation))
            {
                return Talmevel.Data.Public.IncludeOptions.Create(SlideEvent.IncludeOptions.UserInformation, SlideEvent.IncludeOptions.SessionStartTime);
            }
            else if (includes.SpecifiesOption(Event.IncludeOptions.UserInformation))
            {
                return Talmevel.Data.Public.IncludeOptions.Create(SlideEvent.IncludeOptions.UserInformation);
            }
            else if (includes.SpecifiesOption(Event.IncludeOptions.SessionInformation))
            {
                return Talmevel.Data.Public.IncludeOptions.Create(SlideEvent.IncludeOptions.SessionStartTime);
            }

            // Neither option requested gives an explicit None rather than an empty set.
            return Talmevel.Data.Public.IncludeOptions.Create(SlideEvent.IncludeOptions.None);
        }

        /// <summary>
        /// Converts a slide event to Event
        /// </summary>
        /// <returns>Event</returns>
        public Event ToEvent()
        {
            // The target type is always fixed to PowerPoint here, whatever event this slide event
            // came from.
            Event evnt = new Event()
                {
                    Time = this.AbsoluteSeconds,
                    Caption = this.Title,
                    Data = this.Content,
                    SequenceNumber = this.SlideNumber,
                    Url = this.Url,
                    PublicID = this.PublicId,
                    CreationTime = this.CreationTime.ToSeconds(),
                    ExtendedProperties = new Event.EventExtendedProperties()
                    {
                        EventTargetId = this.ExtendedProperties.EventTargetId,
                        EventTargetType = Talmevel.Data.EventTargetType.PowerPoint,
                        EventTargetTypeShortName = "PowerPoint",
                        SlideId = this.ExtendedProperties.SlideId,
                        SlideDeckId = this.ExtendedProperties.SlideDeckId,
                        UserId = this.ExtendedProperties.UserId,
                        SessionId = this.ExtendedProperties.SessionId,
                        DeliveryId = this.ExtendedProperties.DeliveryId,
                        SessionStartTime = this.ExtendedProperties.SessionStartTime,
                        SlideUrl = this.ExtendedProperties.SlideUrl,
                        ThumbnailUrl = this.ExtendedProperties.ThumbnailUrl,
                        UserKey = this.ExtendedProperties.UserKey,
                        UserDisplayName = this.ExtendedProperties.UserDisplayName,
                        InternalId = (int)this.ExtendedProperties.InternalId,
                        EventTargetInternalId = this.ExtendedProperties.EventTargetInternalId
                    }
                };
            // InternalId is a long narrowed with an unchecked cast to int; values above
            // int.MaxValue wrap, so 2147483648 becomes -2147483648.
            return evnt;
        }
        #endregion

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        [DataMember]
        private SlideEventExtendedProperties extendedProperties = new SlideEventExtendedProperties();

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the SlideEvent class.
        /// </summary>
        public SlideEvent()
        {
        }
        #endregion

        #region Nested Type: IncludeOptions
        /// <summary>
        /// Flags for fields to be included in the resulting objects
        /// </summary>
        [Flags]
        public enum IncludeOptions
        {
            /// <summary>
            /// Flags enum: values must stay distinct powers of two so combinations such as 3 (both)
            /// decode unambiguously.
            /// </summary>
            None = 0,
            UserInformation = 1,
            SessionStartTime = 2
        }
        #endregion
    }
}
