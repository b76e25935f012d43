/*
 * One timeline element: its order, its offset within a stream and its length; StreamId may be
 * null.
 */
using System;

namespace Talmevel.Data.Core.Models
{
    public class TranscriptionDeliveryTimeline
    {
        public Guid? StreamId { get; set; }

        public int Sequence { get; set; }

        public TimeSpan StreamOffsetTime { get; set; }

        public TimeSpan ElementLength { get; set; }
    }
}
