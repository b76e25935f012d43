namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using Talmevel.Data;
    using Talmevel.Data.Core.Models;
    using Talmevel.Shared;
    using Talmevel.Shared.Helpers;

    /// <summary>
    /// A class that represents an archive entry for a delivery thumbnail event (something that is created during a recording).
    /// </summary>
    [DataContract]
    public class ArchivalDeliveryThumbnail
    {
        /// <summary>
        /// The event target this thumbnail was created on.
        /// </summary>
        [DataMember]
        public Guid EventTargetPublicId;

        /// <summary>
        /// The public id of the slide event which contains the thumbnail slide image.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid? SlideEventPublicId;

        /// <summary>
        /// Gets or sets the time for this thumbnail event.
        /// </summary>
        [DataMember]
        public double Time { get; set; }

        /// <summary>
        /// Gets or sets the username for this thumbnail event.
        /// </summary>
        [DataMember]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the sequence number for this thumbnail event.
        /// </summary>
        [DataMember]
        public int SequenceNumber { get; set; }

        /// <summary>
        /// Gets or sets the public id for this thumbnail event.
        /// </summary>
        [DataMember]
        public Guid PublicId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalDeliveryThumbnail"/> class.
        /// </summary>
        /// <param name="eventTargetPublicId">The public id of the event target this thumbnail is for.</param>
        /// <param name="time">The timestamp of this thumbnail event.</param>
        /// <param name="username">The username for this delivery thumbnail.</param>
        /// <param name="sequenceNumber">The sequence number for this delivery thumbnail.</param>
        /// <param name="publicId">The public id for this delivery thumbnail.</param>
        /// <param name="slideEventPublicId">The public id of the slide event for this delivery thumbnail (empty if no corresponding slide event).</param>
        public ArchivalDeliveryThumbnail(
            Guid eventTargetPublicId,
            double time,
            string username,
            int sequenceNumber,
            Guid publicId,
            Guid? slideEventPublicId)
        {
            // Loading an archive bypasses this constructor. Only thumbnails built in code go
            // through the XmlEncode below, while loaded ones keep their stored text.
            this.EventTargetPublicId = eventTargetPublicId;
            this.Time = time;
            // Username is stored already XML-encoded, and the serializer escapes it again on
            // write. Readers get the encoded form back and must decode it themselves. Assigning
            // Username directly skips this encoding step.
            this.Username = XmlHelpers.XmlEncode(username);
            this.SequenceNumber = sequenceNumber;
            this.PublicId = publicId;
            // SlideEventPublicId is null when there is no slide event, and also when an older
            // archive lacks the element.
            this.SlideEventPublicId = slideEventPublicId;
        }
    }
}
