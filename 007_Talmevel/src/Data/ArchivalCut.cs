namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using Talmevel.Shared.ObjectModel.V1;


    /// <summary>
    /// A class that represents an archive entry for a Cut.
    /// </summary>
    [DataContract]
    public class ArchivalCut
    {
        /// <summary>
        /// The local Id for this cut.
        /// </summary>
        [DataMember]
        public int ID;

        /// <summary>
        /// The public Id for this cut.
        /// </summary>
        [DataMember]
        public Guid PublicID;

        /// <summary>
        /// The local Id of the delivery this cut is applied to.
        /// </summary>
        [DataMember]
        public int DeliveryID;

        /// <summary>
        /// Gets or sets the starting point of this cut.
        /// </summary>
        [DataMember]
        public double Start;

        /// <summary>
        /// Gets or sets the duration of this cut.
        /// </summary>
        [DataMember]
        public double Duration;

        /// <summary>
        /// Gets or sets the public Id of the target.
        /// </summary>
        [DataMember]
        public Guid TargetID;

        /// <summary>
        /// Gets or sets the content type of the target.
        /// </summary>
        /// <remarks>It will always be Session. This member is here to be consistent with the Transfer object.</remarks>
        [DataMember]
        public TalmevelObjectType TargetType;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalCut"/> class.
        /// </summary>
        /// <param name="id">The Id for this cut.</param>
        /// <param name="publicID">The public Id for this cut.</param>
        /// <param name="deliveryID">The local Id of the delivery of this cut.</param>
        /// <param name="start">The starting point of this cut.</param>
        /// <param name="duration">The duration of this cut.</param>
        /// <param name="targetId">The public id of the target.</param>
        /// <param name="targetType">The content type of the target.</param>
        public ArchivalCut(
            int id,
            Guid publicID,
            int deliveryID,
            double start,
            double duration,
            Guid targetId,
            TalmevelObjectType targetType)
        {
            // Loading an archive bypasses this constructor, so none of the values here are
            // validated.
            this.ID = id;
            this.PublicID = publicID;
            this.DeliveryID = deliveryID;
            // Start and Duration are doubles. A cut covers Start to Start + Duration, for example
            // 12.5 + 3.0 ends at 15.5, and neither value is range-checked.
            this.Start = start;
            this.Duration = duration;
            this.TargetID = targetId;
            // TargetType is kept in the archive even though it always holds the same value.
            // Removing it would change the contract.
            this.TargetType = targetType;
        }
    }
}
