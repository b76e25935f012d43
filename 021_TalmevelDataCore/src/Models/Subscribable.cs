/*
 * Identifies something a user can subscribe to by Id and Type, with an optional display name and
 * counts that only the longer constructor sets. Instances also act as an IEqualityComparer, so one
 * can be passed to collections or LINQ to compare subscribables by Id and Type.
 */
using System;
using System.Collections.Generic;
using Talmevel.Data.Public;

namespace Talmevel.Data.Core.Models
{
    public class Subscribable : IEqualityComparer<Subscribable>, ISubscribable
    {
        public Guid Id { get; private set; }
        public SubscribableType Type { get; private set; }
        public string Name { get; private set; }
        public long? SubscriberCount { get; private set; }
        public long? SessionCount { get; private set; }

        public Subscribable(Guid id, SubscribableType type)
        {
            this.Id = id;
            this.Type = type;
        }

        public Subscribable(
            Guid id,
            SubscribableType type,
            string name,
            long? subscriberCount,
            long? sessionCount)
            : this(id, type)
        {
            this.Name = name;
            this.SubscriberCount = subscriberCount;
            this.SessionCount = sessionCount;
        }

        /// <summary>
        /// Both arguments must be non-null; equality needs a matching Id and a matching Type.
        /// </summary>
        public bool Equals(Subscribable x, Subscribable y)
        {
            return x.Id == y.Id && x.Type == y.Type;
        }

        /// <summary>
        /// Hashes the Id alone, so items with the same Id but different Type share a hash, which
        /// still agrees with Equals.
        /// </summary>
        public int GetHashCode(Subscribable obj)
        {
            return obj.Id.ToString().ToLower().GetHashCode();
        }
    }
}
