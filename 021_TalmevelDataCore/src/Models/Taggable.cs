/*
 * Something that can be tagged, identified by Id and Type, with applied tags and tag names not yet
 * applied. Each constructor fills one of the two lists from its argument and sets the other to an
 * empty list, so neither starts null unless a null is passed in. DeliveryTaggable fixes Type to
 * Delivery.
 */
using Talmevel.Data.Public;
using System;
using System.Collections.Generic;

namespace Talmevel.Data.Core.Models
{
    public class Taggable : ITaggable
    {
        public static readonly int MaxTagCount = 10;

        public Guid Id { get; private set; }
        public TaggableType Type { get; private set; }

        public IEnumerable<FullyQualifiedTag> Tags { get; private set; }

        public IEnumerable<string> PendingTags { get; private set; }

        /// <summary>
        /// Chains to the tags overload with an empty list, so both Tags and PendingTags start
        /// empty.
        /// </summary>
        public Taggable(Guid id, TaggableType type)
            : this(id, type, new List<FullyQualifiedTag>())
        {
        }

        public Taggable(Guid id, TaggableType type, IEnumerable<FullyQualifiedTag> tags)
        {
            this.Id = id;
            this.Type = type;
            this.Tags = tags;
            this.PendingTags = new List<string>();
        }

        /// <summary>
        /// A literal null as the third argument is ambiguous between this overload and the tags
        /// one, so callers must pass a typed value.
        /// </summary>
        public Taggable(Guid id, TaggableType type, IEnumerable<string> pendingTags)
        {
            this.Id = id;
            this.Type = type;
            this.Tags = new List<FullyQualifiedTag>();
            this.PendingTags = pendingTags;
        }
    }

    public class DeliveryTaggable : Taggable
    {
        public DeliveryTaggable(Guid id, IEnumerable<string> pendingTags)
            : base(id, TaggableType.Delivery, pendingTags)
        {
        }

        public DeliveryTaggable(Guid id, IEnumerable<FullyQualifiedTag> tags)
            : base(id, TaggableType.Delivery, tags)
        {
        }
    }
}
