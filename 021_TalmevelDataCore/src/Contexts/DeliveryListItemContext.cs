/*
 * Holds a delivery list id, set once in the constructor and read-only afterwards.
 */
using System;

namespace Talmevel.Data.Core.Contexts
{
    public class DeliveryListItemContext
    {
        public DeliveryListItemContext(Guid deliveryListId)
        {
            this.DeliveryListId = deliveryListId;
        }

        public Guid DeliveryListId { get; private set; }
    }
}
