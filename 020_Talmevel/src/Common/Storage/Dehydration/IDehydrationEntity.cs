/*
 * Identifies an entity by affiliation, content store, internal id and public Guid, and yields its
 * data as objects.
 */
using System;
using System.Collections.Generic;

namespace Talmevel.Common.Storage.Dehydration
{
    public interface IDehydrationEntity
    {
        int AffiliationId { get; }
        int ContentStoreId { get; }
        int EntityId { get; }
        Guid EntityPublicId { get; }
        IEnumerable<object> ToSerializable();
    }
}
