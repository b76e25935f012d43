/*
 * Ignores the amplitude values and returns flat unity gain: two anchors of 1.0, at time zero and
 * at the bin duration times the bin count in nanoseconds. For example, 100 bins of 10 ms end at
 * 1e9.
 */
using Talmevel.Common;
using Talmevel.Media.Common;
using Talmevel.Media.Common.AudioSignals;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Numerics.Time;
using System;
using System.Collections.Generic;

namespace Talmevel.Media.Composition.AudioSignals
{
    public class DummyVolumeNormalizer : IVolumeNormalizer
    {
        public List<AnchorPoint> CalculateGain(byte[] rmsAmplitudes, byte maxRmsAmplitude, TimeSpan binDuration)
        {
            return new List<AnchorPoint>() { new AnchorPoint(0, 1.0), new AnchorPoint(Util.TimeSpanToNanos(binDuration) * rmsAmplitudes.Length, 1.0) };
        }
    }
}
