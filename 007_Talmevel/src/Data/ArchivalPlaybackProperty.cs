namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties;


    /// <summary>
    /// A class that represents an archive entry for a PlaybackProperty.
    /// </summary>
    [DataContract]
    public class ArchivalPlaybackProperty
    {
        /// <summary>
        /// The local Id for this PlaybackProperty.
        /// </summary>
        [DataMember]
        public int ID;

        /// <summary>
        /// The public Id for this PlaybackProperty.
        /// </summary>
        [DataMember]
        public Guid PublicID;

        /// <summary>
        /// The starting point of this PlaybackProperty.
        /// </summary>
        [DataMember]
        public double Start;

        /// <summary>
        /// The duration of this PlaybackProperty.
        /// </summary>
        [DataMember]
        public double Duration;

        /// <summary>
        /// The local Id of the delivery of this PlaybackProperty.
        /// </summary>
        [DataMember]
        public int DeliveryID;

        /// <summary>
        /// Gets or sets the X-coordinate of the Pan & Scan offset.
        /// </summary>
        [DataMember]
        public double? ViewportCoordinateX;

        /// <summary>
        /// Gets or sets the Y-coordinate of the Pan & Scan offset.
        /// </summary>
        [DataMember]
        public double? ViewportCoordinateY;

        /// <summary>
        /// Gets or sets the width of the Viewport.
        /// </summary>
        [DataMember]
        public double? ViewportWidth;

        /// <summary>
        /// Gets or sets the height of the Viewport.
        /// </summary>
        [DataMember]
        public double? ViewportHeight;

        /// <summary>
        /// Gets or sets the order/index to play the stream within the delivery.
        /// </summary>
        [DataMember]
        public int? Order;

        /// <summary>
        /// Gets or sets the PlayerLocation of the stream in the player.
        /// </summary>
        [DataMember]
        public PlayerLocation? PlayerLocation;

        /// <summary>
        /// Gets or sets the local Id of the stream relevant to this PlaybackProperty.
        /// </summary>
        [DataMember]
        public int StreamID;

        /// <summary>
        /// Gets or sets the volume of the stream.
        /// </summary>
        [DataMember]
        public double? Volume;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalPlaybackProperty"/> class.
        /// </summary>
        /// <param name="id">The local Id of this PlaybackProperty.</param>
        /// <param name="publicId">The public Id of this PlaybackProperty.</param>
        /// <param name="start">The starting point of this PlaybackProperty.</param>
        /// <param name="duration">The duration of this PlaybackProperty.</param>
        /// <param name="deliveryId">The local Id of the delivery of this PlaybackProperty.</param>
        /// <param name="viewportCoordinateX">The X-coordinate of the Pan & Scan offset.</param>
        /// <param name="viewportCoordinateY">The Y-coordinate of the Pan & Scan offset.</param>
        /// <param name="viewportWidth">The width of the Viewport.</param>
        /// <param name="viewportHeight">The height of the Viewport.</param>
        /// <param name="order">The order/index to play the stream within the delivery.</param>
        /// <param name="playerLocation">The PlayerLocation of the stream in the player.</param>
        /// <param name="streamID">The local Id of the stream relevant to this PlaybackProperty.</param>
        /// <param name="volume">The volume of the stream.</param>
        public ArchivalPlaybackProperty(
            int id,
            Guid publicId,
            double start,
            double duration,
            int deliveryId,
            double? viewportCoordinateX,
            double? viewportCoordinateY,
            double? viewportWidth,
            double? viewportHeight,
            int? order,
            PlayerLocation? playerLocation,
            int streamID,
            double? volume)
        {
            // Loading an archive bypasses this constructor. All the viewport, order, location and
            // volume members may be null.
            this.ID = id;
            this.PublicID = publicId;
            this.Start = start;
            // The property applies from Start to Start + Duration, for example 0 + 60 covers the
            // first minute. Nothing here validates either value.
            this.Duration = duration;
            this.DeliveryID = deliveryId;
            // The four viewport values are set independently. A partial set, such as X without
            // Width, is accepted.
            this.ViewportCoordinateX = viewportCoordinateX;
            this.ViewportCoordinateY = viewportCoordinateY;
            this.ViewportWidth = viewportWidth;
            this.ViewportHeight = viewportHeight;
            // Order is the play order within the delivery and is not checked for uniqueness across
            // properties.
            this.Order = order;
            this.PlayerLocation = playerLocation;
            // StreamID is a local Id, like DeliveryID. Both must be remapped together on restore.
            this.StreamID = streamID;
            // A null Volume is kept as null rather than turned into a default level.
            this.Volume = volume;
        }
    }
}
