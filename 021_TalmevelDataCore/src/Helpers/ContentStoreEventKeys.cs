/*
 * Carries the ids that address one content store event; the key resolver reads the session id,
 * target public id, target type and file id from it.
 */
using Talmevel.Common;
using System;

namespace Talmevel.Data.Core.Helpers
{
    public class ContentStoreEventKeys
    {
        public int EventTargetId { get; set; }

        public Guid EventTargetPublicId { get; set; }

        public EventTargetType EventTargetType { get; set; }

        public Guid? EventTargetFileId { get; set; }

        public Guid StreamPublicId { get; set; }

        public Guid SessionPublicId { get; set; }

        public int ContentStoreId { get; set; }
    }
}
