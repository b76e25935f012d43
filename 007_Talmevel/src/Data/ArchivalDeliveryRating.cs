namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System;
    using System.ServiceModel;
    using System.Runtime.Serialization;


    /// <summary>
    /// A class that represents an archive entry for a DeliveryRating.
    /// </summary>
    [DataContract]
    public class ArchivalDeliveryRating
    {
        /// <summary>
        /// The local Id for this delivery rating.
        /// </summary>
        [DataMember]
        public int ID;

        /// <summary>
        /// Gets or sets the local Id of the delivery being rated.
        /// </summary>
        [DataMember]
        public int DeliveryID;

        /// <summary>
        /// Gets or sets the public Id of the user who did the rating.
        /// </summary>
        [DataMember]
        public Guid UserID;

        /// <summary>
        /// Gets or sets the value of the rating.
        /// </summary>
        [DataMember]
        public double Rating;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalDeliveryRating"/> class.
        /// </summary>
        /// <param name="id">The local Id of this delivery rating.</param>
        /// <param name="deliveryId">The local Id of the delivery being rated.</param>
        /// <param name="userId">The public Id of the user who did the rating.</param>
        /// <param name="rating">The value of the rating.</param>
        public ArchivalDeliveryRating(
            int id,
            int deliveryId,
            Guid userId,
            double rating)
        {
            // Loading an archive bypasses this constructor. The Rating value is stored as given
            // and has no range enforced.
            this.ID = id;
            this.DeliveryID = deliveryId;
            // UserID is a public Id, while DeliveryID is a local Id. The two are resolved
            // differently on restore.
            this.UserID = userId;
            this.Rating = rating;
        }
    }
}
