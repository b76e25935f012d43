/*
 * Contract for an item with a settable public Guid and read-only access details.
 */
using System;

namespace Talmevel.Data.Core.Models
{
    public interface IAccess
    {
        Guid PublicId { get; set; }
        IAccessItemInformation ExtendedProperties { get; }
    }
}
