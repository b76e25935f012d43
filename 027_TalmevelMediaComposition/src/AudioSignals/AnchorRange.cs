/*
 * Pairs a time range with one double value, so a span of time can carry a single measured number.
 */
using Talmevel.Common;
using Talmevel.Numerics.Time;
using System;

namespace Talmevel.Media.Composition.AudioSignals
{
    public class AnchorRange
    {
        public Range TimeRange;
        public double Value;

        public AnchorRange(Range timeRange, double value)
        {
            TimeRange = timeRange;
            Value = value;
        }
    }
}
