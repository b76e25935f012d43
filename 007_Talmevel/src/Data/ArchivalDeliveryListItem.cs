namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System;
    using System.ServiceModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// A class that represents an archive entry for a Delivery List Item.
    /// </summary>
    [DataContract]
    public class ArchivalDeliveryListItem
    {
        /// <summary>
        /// Gets or sets the stored position of this item.
        /// </summary>
        [DataMember]
        public int ItemIndex { get; set; }

        /// <summary>
        /// Gets or sets the Id for the delivery associated with this item.
        /// </summary>
        [DataMember]
        public Guid DeliveryId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalDeliveryListItem"/> class.
        /// </summary>
        /// <param name="itemIndex">The stored position for this item.</param>
        /// <param name="deliveryId">The Id for the delivery associated with this item.</param>
        public ArchivalDeliveryListItem(int itemIndex, Guid deliveryId)
        {
            // ItemIndex is stored exactly as given and is not checked against the other items.
            // Gaps, duplicates and negative values all survive a round trip, so any consumer that
            // orders by it must handle them.
            this.ItemIndex = itemIndex;
            // DeliveryId is not checked here. Guid.Empty is accepted like any other value.
            this.DeliveryId = deliveryId;
        }
    }
}
