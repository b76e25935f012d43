namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using Talmevel.Shared.ObjectModel.V1.Projects;


    /// <summary>
    /// A class that represents an archive entry for a DeliveryReference.
    /// </summary>
    [DataContract]
    public class ArchivalDeliveryReference
    {
        /// <summary>
        /// The local Id for this delivery reference.
        /// </summary>
        /// <remarks>This is settable so that the archive can define its own set of IDs and then point everything to them</remarks>
        [DataMember]
        public int ID;

        /// <summary>
        /// The public Id for this delivery reference.
        /// </summary>
        [DataMember]
        public Guid PublicID;

        /// <summary>
        /// The starting time of the reference.
        /// </summary>
        [DataMember]
        public double Start;

        /// <summary>
        /// The local Id of the delivery of this reference.
        /// </summary>
        [DataMember]
        public int DeliveryID;

        /// <summary>
        /// The local Id of the referenced object.
        /// </summary>
        [DataMember]
        public int ReferenceID;

        /// <summary>
        /// The object type of the referenced object.
        /// </summary>
        [DataMember]
        public ProjectReferenceType ReferenceType;

        /// <summary>
        /// The display order of the reference in the list of references of the delivery.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? Order;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalDeliveryReference"/> class.
        /// </summary>
        /// <param name="id">The local Id for this delivery reference.</param>
        /// <param name="publicId">The public Id for this delivery reference.</param>
        /// <param name="start">The starting time of the reference.</param>
        /// <param name="deliveryId">The local Id of the delivery of this reference.</param>
        /// <param name="referenceId">The local Id of the referenced objected.</param>
        /// <param name="referenceType">The object type of the referenced object.</param>
        /// <param name="order">The display order of the reference in the list of references of the delivery.</param>
        public ArchivalDeliveryReference(
            int id,
            Guid publicId,
            double start,
            int deliveryId,
            int referenceId,
            ProjectReferenceType referenceType,
            int? order)
        {
            // ID is a public field so that an archive can renumber references and repoint
            // DeliveryID and ReferenceID at its own IDs.
            this.ID = id;
            this.PublicID = publicId;
            this.Start = start;
            this.DeliveryID = deliveryId;
            // How ReferenceID is interpreted depends on ReferenceType. The two must be kept
            // consistent when IDs are remapped.
            this.ReferenceID = referenceId;
            this.ReferenceType = referenceType;
            // Order is optional on the wire. Older archives load it as null, so consumers need a
            // fallback ordering.
            this.Order = order;
        }
    }
}
