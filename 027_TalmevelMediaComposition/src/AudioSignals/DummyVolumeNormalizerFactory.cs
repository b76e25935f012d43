/*
 * Hands out a new DummyVolumeNormalizer on each call, so a consumer such as AudioGainCache gets
 * flat unity gain.
 */
using Talmevel.Common;
using Talmevel.Media.Common;
using Talmevel.Media.Common.AudioSignals;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Numerics.Time;

namespace Talmevel.Media.Composition.AudioSignals
{
    public class DummyVolumeNormalizerFactory : IVolumeNormalizerFactory
    {
        public IVolumeNormalizer CreateVolumeNormalizer()
        {
            return new DummyVolumeNormalizer();
        }
    }
}
