/*
 * Carries optional recorder and session Guids and two plain DateTime bounds, which hold no UTC
 * offset.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class RecorderScheduleEntryFilter
    {
        public Guid? RecorderId { get; set; }

        public Guid? SessionId { get; set; }

        public DateTime? StartTimeAfter { get; set; }

        public DateTime? EndTimeAfter { get; set; }
    }
}
