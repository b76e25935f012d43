using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Shared.Helpers;
using Talmevel.Shared;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class is the PDO which stores OCR Output Data.
    /// </summary>
    /// <remarks>
    ///         Last Modified - 03/9/2015
    /// </remarks>
    [DataContract]
    public class OCROutput : IDataEvent
    {
        /// <summary>
        /// Initialized so that EventTargetPublicId and the conversions can read ExtendedProperties
        /// without a null check.
        /// </summary>
        [DataMember]
        private OCROutputExtendedProperties extendedProperties = new OCROutputExtendedProperties();

        /// <summary>
        /// The public ID of the targeted object
        /// </summary>
        public Guid? EventTargetPublicId
        {
            get { return ExtendedProperties.EventTargetPublicId; }
            // Setting null stores Guid.Empty, so the getter never returns null afterwards and
            // returns Guid.Empty instead.
            set { ExtendedProperties.EventTargetPublicId = value ?? Guid.Empty; }
        }

        /// <summary>
        /// Convert from Event to OCROutput
        /// </summary>
        /// <param name="evnt">Event object</param>
        /// <returns>Converted OCROutput</returns>
        public static OCROutput EventToOCROutput(Event evnt)
        {
            OCROutput ocrOutput = new OCROutput();
            // Both Time and StreamStartTime must be set or .Value throws; for example, 130.5 -
            // 100.0 gives 30.5 seconds into the stream.
            ocrOutput.StreamRelativeSeconds = evnt.Time.Value - evnt.ExtendedProperties.StreamStartTime.Value;
            // Falls back to Caption when Data is null.
            ocrOutput.Data = evnt.Data ?? evnt.Caption;
            ocrOutput.PublicId = evnt.PublicID;
            ocrOutput.CreationTime = TimeHelpers.UtcSecondsToDateTime(evnt.CreationTime);
            // A null flag on the event becomes false here, so the result is never null.
            ocrOutput.ExtendedProperties.IsContextReady = (evnt.ExtendedProperties.IsContextReady.HasValue == true) ? evnt.ExtendedProperties.IsContextReady.Value : false;
            // The same value is copied into both the top-level field and the extended properties,
            // keeping the two in agreement.
            ocrOutput.IsContextReady = ocrOutput.ExtendedProperties.IsContextReady;
            ocrOutput.ExtendedProperties.Language = evnt.ExtendedProperties.Language;

            return ocrOutput;
        }

        /// <summary>
        /// Convert Events to OCROutput
        /// </summary>
        /// <param name="events">Events object</param>
        /// <returns>Converted OCROutput(s)</returns>
        public static IEnumerable<OCROutput> EventsToOcrOutput(IEnumerable<Event> events)
        {
            // Events without a Time are skipped, but StreamStartTime is not checked, so an event
            // missing it still throws inside the conversion.
            return events.Where(e => e.Time.HasValue).Select(e => EventToOCROutput(e));
        }

        /// <summary>
        /// Converts this OCR Output into an Event
        /// </summary>
        /// <param name="eventTarget">target object, contains extended properties</param>
        /// <returns></returns>
        public Event ToEvent(EventTarget eventTarget)
        {
            // This is the reverse of EventToOCROutput: 30.5 seconds with a stream start of 100.0
            // gives Time 130.5. The target must have StreamStartTime set.
            Event evnt = new Event
            {
                Time = this.StreamRelativeSeconds + eventTarget.ExtendedProperties.StreamStartTime.Value,
                Data = this.Data,
                PublicID = this.PublicId,
                CreationTime = TimeHelpers.ToSeconds(this.CreationTime),
                ExtendedProperties =
                {
                    EventTargetId = eventTarget.PublicID,
                    EventTargetType = Talmevel.Data.EventTargetType.Session, //ocr events use the session type because we still want to corrolate on session id so it counts the same as other events
                    IsContextReady = this.IsContextReady,
                    Language = eventTarget.Language2,
                },
            };

            return evnt;
        }

        /// <summary>
        /// Extended Properties of the object.
        /// </summary>
        public OCROutputExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// The ID of the object.
        /// </summary>
        public Int64 Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// The time, in seconds from the start of the session targeted by the OCROutput.
        /// Stored in double precision.
        /// </summary>
        public Double StreamRelativeSeconds
        {
            get { return _StreamRelativeSeconds; }
            set { _StreamRelativeSeconds = value; }
        }

        /// <summary>
        /// The data of the OCR Output.
        /// </summary>
        public String Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        /// <summary>
        /// The public ID of the OCR Output.
        /// </summary>
        public Guid PublicId
        {
            get { return _PublicId; }
            set { _PublicId = value; }
        }

        /// <summary>
        /// The creation time for this OCR output, treated as UTC when no kind is specified.
        /// </summary>
        public DateTime? CreationTime
        {
            // An Unspecified kind is treated as UTC and stored as UTC on the first read, so the
            // getter can change the field.
            get {
                if (_CreationTime.HasValue && _CreationTime.Value.Kind == System.DateTimeKind.Unspecified)
                {
                    _CreationTime = DateTime.SpecifyKind(_CreationTime.Value, DateTimeKind.Utc);
                }

                return _CreationTime;
            }
            set {
                _CreationTime = value;

                // Local and Utc kinds are kept as they are; only Unspecified is relabelled as UTC,
                // with no shift in the clock value.
                if (_CreationTime.HasValue && _CreationTime.Value.Kind == System.DateTimeKind.Unspecified)
                {
                    _CreationTime = DateTime.SpecifyKind(_CreationTime.Value, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// Is the context you need to understand this OCR result ready.
        /// </summary>
        public bool? IsContextReady
        {
            get { return _IsContextReady; }
            set { _IsContextReady = value; }
        }

        /// <summary>
        /// Only the DataMember fields are serialized; the properties above are not.
        /// </summary>
        [DataMember]
        private Int64 _Id;

        [DataMember]
        private Double _StreamRelativeSeconds;

        [DataMember]
        private String _Data;

        [DataMember]
        private Guid _PublicId;

        [DataMember]
        private DateTime? _CreationTime;

        [DataMember]
        private bool? _IsContextReady;
        
        /// <summary>
        /// All members here are serialized, and EventTargetPublicId defaults to Guid.Empty when it
        /// is never set.
        /// </summary>
        [DataContract]
        public class OCROutputExtendedProperties
        {
            /// <summary>
            /// Is the context you need to understand this OCR result ready.
            /// </summary>
            [DataMember]
            public bool? IsContextReady { get; set; }

            /// <summary>
            /// The detected language of this OCR output
            /// </summary>
            [DataMember]
            public ContentLanguage? Language { get; set; }

            /// <summary>
            /// The ID of targeted object
            /// </summary>
            [DataMember]
            public Guid EventTargetPublicId { get; set; }

            /// <summary>
            /// The ID of thte targeted object as an integer, needed for bulk writes (where the path is looked up for us in SQL)
            /// </summary>
            [DataMember]
            public int EventTargetId { get; set; }
        }
    }
}
