/*
 * Carries the collection of subscribable types to select for subscription queries.
 */
using Talmevel.Data.Public.Models;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Filters
{
    public class SubscriptionFilter
    {
        public IEnumerable<SubscribableType> SubscriptionTypes { get; set; }
    }
}
