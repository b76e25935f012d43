namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using Talmevel.Shared.Helpers;
    using Talmevel.Shared.ObjectModel.V1;

    /// <summary>
    /// A class that represents an archive entry for an event (something that occurs during a recording).
    /// </summary>
    [DataContract]
    public class ArchivalEvent
    {
        /// <summary>
        /// Gets or sets the Id for the event on the server.
        /// May be 0 if the event from the service backup is used to populated the local database 
        /// (we don't need these Ids there, only on the source and restore servers). Remove if/when we have a lookup table for the local database.
        /// </summary>
        [DataMember]
        public long ID;

        /// <summary>
        /// Gets or sets the Id of the event target this event was created for.
        /// May be null if the event from the service backup is used to populated the local database
        /// (we don't need these Ids there, only on the source and restore servers). Remove if/when we have a lookup table for the local database.
        /// </summary>
        [DataMember]
        public int? EventTargetID;

        /// <summary>
        /// Gets or sets the public id of the slide associated with this event.
        /// May be null in instances where the event is associated with a delivery thumbnail without the corresponding slide, which is an obsolete pattern.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid? SlidePublicId;

        /// <summary>
        /// Gets or sets the Time of this event.
        /// </summary>
        [DataMember]
        public double? Time { get; set; }

        /// <summary>
        /// Gets or sets a caption for this event, if any.
        /// </summary>
        [DataMember]
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets the Data for this event, if any.
        /// </summary>
        [DataMember]
        public string Data { get; set; }

        /// <summary>
        /// Gets or sets the User ID for this event, if any.
        /// </summary>
        [DataMember]
        public Guid? UserID { get; set; }

        /// <summary>
        /// Gets or sets the Origin ID for this event, if any.
        /// </summary>
        [DataMember]
        public string OriginID { get; set; }

        /// <summary>
        /// Gets or sets the SequenceNumber for this event, if any.
        /// </summary>
        [DataMember]
        public int? SequenceNumber { get; set; }

        /// <summary>
        /// Gets or sets the Url for this session, if any.
        /// </summary>
        [DataMember]
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the Public ID for this event, if any.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid? PublicID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this event was created during a webcast.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? CreatedDuringWebcast { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalEvent"/> class.
        /// </summary>
        /// <param name="id">The Id for this event.</param>
        /// <param name="eventTargetId">The EventTargetId for this event.</param>
        /// <param name="time">The time for this event.</param>
        /// <param name="caption">The caption of this event.</param>
        /// <param name="data">The data of this event.</param>
        /// <param name="userId">The user ID associated with this event.</param>
        /// <param name="originId">The origin ID for this event.</param>
        /// <param name="sequenceNumber">The sequence number for this event.</param>
        /// <param name="url">The url for this event.</param>
        /// <param name="publicId">The public Id for this event.</param>
        /// <param name="createdDuringWebcast">A flag indicating whether this event was created during a webcast.</param>
        /// <param name="slidePublicId">The public id of the slide associated with this event.</param>
        public ArchivalEvent(
            long id,
            int? eventTargetId,
            double? time,
            string caption,
            string data,
            Guid? userId,
            string originId,
            int? sequenceNumber,
            string url,
            Guid? publicId,
            bool? createdDuringWebcast,
            Guid? slidePublicId)
        {
            // ID is a long, not an int. Zero is a legitimate value for events that carry no server
            // Id.
            this.ID = id;
            // EventTargetID is nullable for the same reason as ID. When an event is nested under
            // an ArchivalEventTarget, the parent is known from the nesting, not from this value.
            this.EventTargetID = eventTargetId;
            // Time is nullable, and a null here is kept as null rather than turned into zero.
            this.Time = time;
            this.Caption = caption;
            // Data is stored verbatim. Unlike ArchivalDeliveryThumbnail.Username, it is not
            // XML-encoded, and the serializer itself escapes it on write.
            this.Data = data;
            this.UserID = userId;
            this.OriginID = originId;
            this.SequenceNumber = sequenceNumber;
            this.Url = url;
            // PublicID is optional on the wire and null for events from older archives. Code that
            // matches events by public Id must allow for that.
            this.PublicID = publicId;
            this.CreatedDuringWebcast = createdDuringWebcast;
            // SlidePublicId is null when the event has no slide, for example when a delivery
            // thumbnail has no corresponding slide. Absence from an older archive also yields
            // null.
            this.SlidePublicId = slidePublicId;
        }
    }
}
