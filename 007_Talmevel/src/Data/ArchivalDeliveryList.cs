namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System;
    using System.ServiceModel;
    using System.Runtime.Serialization;

    using Talmevel.Data.Core.Models;


    /// <summary>
    /// A class that represents an archive entry for a Delivery List.
    /// </summary>
    [DataContract]
    public class ArchivalDeliveryList
    {
        /// <summary>
        /// Gets or sets the Id for this delivery list.
        /// </summary>
        [DataMember]
        public Guid DeliveryListId { get; set; }

        /// <summary>
        /// Gets or sets the items for thsi delivery list.
        /// </summary>
        [DataMember]
        public ArchivalDeliveryListItem[] DeliveryListItems { get; set; }

        /// <summary>
        /// Gets or sets the Name of this delivery list.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Type of this delivery list.
        /// </summary>
        [DataMember]
        public DeliveryListType BuiltInType { get; set; }

        /// <summary>
        /// Gets or sets the Id for the creator of this delivery list.
        /// </summary>
        [DataMember]
        public Guid CreatedBy { get; set; }

        /// <summary>
        /// Gets or sets the creation date for this delivery list.
        /// </summary>
        [DataMember]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the update date for this delivery list.
        /// </summary>
        [DataMember]
        public DateTime UpdateDate { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalDeliveryList"/> class.
        /// </summary>
        /// <param name="deliveryListId">The Id for this delivery list.</param>
        /// <param name="deliveryListItems">The list of items for this delivery list.</param>
        /// <param name="name">The user-provided name for this delivery list.</param>
        /// <param name="builtInType">The built-in type for this delivery list.</param>
        /// <param name="createdBy">The id of the user who created this delivery list.</param>
        /// <param name="creationDate">The creation date of this delivery list.</param>
        /// <param name="updateDate">The update date of this delivery list.</param>
        public ArchivalDeliveryList(
            Guid deliveryListId,
            ArchivalDeliveryListItem[] deliveryListItems,
            string name,
            DeliveryListType builtInType,
            Guid createdBy,
            DateTime creationDate,
            DateTime updateDate)
        {
            // The serializer does not run this constructor when loading an archive, so nothing set
            // or checked here applies to loaded records. New members must tolerate being absent
            // from older archives rather than relying on a value assigned in this constructor.
            this.DeliveryListId = deliveryListId;
            // The array is stored by reference, so later changes to the caller's array show up in
            // this record. A null array is kept as null and is serialized that way.
            this.DeliveryListItems = deliveryListItems;
            this.Name = name;
            // BuiltInType is serialized as an enum member name. Renaming or removing a
            // DeliveryListType member would break loading of archives that contain it.
            this.BuiltInType = builtInType;
            this.CreatedBy = createdBy;
            // CreationDate and UpdateDate are stored as passed, DateTimeKind included. No ordering
            // between them is enforced here.
            this.CreationDate = creationDate;
            this.UpdateDate = updateDate;
        }
    }
}
