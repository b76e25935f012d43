/*
 * Holds three optional criteria: a Guid, a finalized flag, and an age threshold given as a
 * TimeSpan duration rather than a point in time.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class RTMPStreamFilter
    {
        public Guid? IsAttachedToDelivery { get; set; }
        public bool? IsFinalized { get; set; }
        public TimeSpan? LastUpdateOlderThan { get; set; }

        public RTMPStreamFilter() { }
    }
}
