/*
 * Contracts for turning per-bin RMS amplitudes, their peak and the bin length into gain anchor
 * points, plus a factory that creates such normalizers.
 */
using System;
using System.Collections.Generic;
using Talmevel.Media.Common.Data.Composition.V1;

namespace Talmevel.Media.Common.AudioSignals
{
    public interface IVolumeNormalizer
    {
        List<AnchorPoint> CalculateGain(byte[] rmsAmplitudes, byte maxRmsAmplitude, TimeSpan binDuration);
    }

    public interface IVolumeNormalizerFactory
    {
        IVolumeNormalizer CreateVolumeNormalizer();
    }
}
