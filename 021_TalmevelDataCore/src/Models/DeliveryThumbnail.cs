/*
 * Holds a serializable thumbnail record and turns it into an Event through ToEvent. The private
 * fields carry the DataMember attributes, so the data contract serializes the fields, and the
 * public properties only wrap them. ToEvent reads both the flat fields and the nested
 * DeliveryThumbnailExtendedProperties, so that nested object must be non-null when ToEvent is
 * called.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class DeliveryThumbnail
    {
        /// <summary>
        /// Integer key of the event target. ToEvent copies it to EventTargetInternalId, and takes
        /// the Guid form from ExtendedProperties.EventTargetPublicId.
        /// </summary>
        [DataMember]
        private int _EventTargetId;
        [DataMember]
        private double _Time;
        [DataMember]
        private string _Username;
        [DataMember]
        private int _SequenceNumber;
        [DataMember]
        private Guid _PublicId;
        [DataMember]
        private double _CreationTime;
        /// <summary>
        /// Serialized with the record but not read by ToEvent.
        /// </summary>
        [DataMember]
        private long? _SlideEventId;

        /// <summary>
        /// Create an Event from a DeliveryThumbnail.  Excludes any fields that
        ///  could be safely or reasonably gotten out of a thumbnail event.
        /// </summary>
        public Event ToEvent()
        {
            // Builds a new Event on each call. The Event is always hidden from viewers, flagged as
            // the default thumbnail and typed Thumbnail. UserKey drops the first nine characters
            // of Username when Username is non-empty, longer than nine characters and not the
            // literal userSetThumbnailTime. Otherwise Username passes through unchanged, including
            // null. For example, a 12-character username yields its last 3 characters, and a
            // 9-character one is kept whole. The int InternalId widens into the Event's long
            // InternalId.
            return new Event
            {
                PublicID = PublicId,
                Time = Time,
                SequenceNumber = SequenceNumber,
                CreationTime = CreationTime,
                HiddenFromViewer = true,
                ExtendedProperties = new Event.EventExtendedProperties
                {
                    EventTargetType = Talmevel.Data.EventTargetType.Thumbnail,
                    StreamId = ExtendedProperties.StreamPublicId,
                    InternalId = ExtendedProperties.InternalId,
                    EventTargetId = ExtendedProperties.EventTargetPublicId,
                    EventTargetInternalId = EventTargetId,
                    StreamStartTime = ExtendedProperties.StreamStartTime,
                    SessionStartTime = ExtendedProperties.SessionStartTime,
                    IsDefaultThumbnail = true,
                    SlideEventTargetId = ExtendedProperties.SlideEventTargetPublicId,
                    UserKey = !string.IsNullOrEmpty(Username) && Username != "userSetThumbnailTime" && Username.Length > 9 ? Username.Substring(9) : Username 
                }
            };
        }

        /// <summary>
        /// The initializer gives a newly constructed instance a non-null object. The setter accepts
        /// any value, including null, which ToEvent would then dereference.
        /// </summary>
        [DataMember]
        private DeliveryThumbnailExtendedProperties extendedProperties = new DeliveryThumbnailExtendedProperties();
        public DeliveryThumbnailExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        public int EventTargetId
        {
            get { return _EventTargetId; }
            set { _EventTargetId = value; }
        }
        public double Time
        {
            get { return _Time; }
            set { _Time = value; }
        }
        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }
        public int SequenceNumber
        {
            get { return _SequenceNumber; }
            set { _SequenceNumber = value; }
        }
        public Guid PublicId
        {
            get { return _PublicId; }
            set { _PublicId = value; }
        }
        public double CreationTime
        {
            get { return _CreationTime; }
            set { _CreationTime = value; }
        }
        public long? SlideEventId
        {
            get { return _SlideEventId; }
            set { _SlideEventId = value; }
        }

        /// <summary>
        /// Holds the identifiers and start times that ToEvent copies into the Event.
        /// SlideEventPublicId is serialized but not read there.
        /// </summary>
        [DataContract]
        public class DeliveryThumbnailExtendedProperties
        {
            [DataMember]
            public int InternalId { get; set; }
            [DataMember]
            public Guid? EventTargetPublicId { get; set; }
            [DataMember]
            public Guid? SlideEventPublicId { get; set; }
            [DataMember]
            public Guid? StreamPublicId { get; set; }
            [DataMember]
            public double? StreamStartTime { get; set; }
            [DataMember]
            public double? SessionStartTime { get; set; }
            [DataMember]
            public Guid? SlideEventTargetPublicId { get; set; }            
        }
    }
}
