/*
 * Contracts for delivery reference changes: creation names the referenced delivery by public id
 * and carries cuts, while an update addresses an existing reference by its own public id.
 */
using System;


namespace Talmevel.Data.Core.Models.Changes
{
    #region data change interfaces
    public interface IDeliveryReferenceCreate
    {
        Guid ReferencedDeliveryPublicId { get; set; }

        double Start { get; set; }

        int? Order { get; set; }

        DeliveryReferenceCreateCut[] Cuts { get; set; }
    }

    public interface IDeliveryReferenceUpdate
    {
        Guid PublicId { get; set; }

        double Start { get; set; }

        int? Order { get; set; }
    }
    #endregion
}
