/*
 * Hands out a new VolumeNormalizer on each call. That normalizer resets its own state at every
 * CalculateGain call and holds a lock during it.
 */
using Talmevel.Common;
using Talmevel.Media.Common;
using Talmevel.Media.Common.AudioSignals;
using Talmevel.Media.Common.Data.Composition.V1;

namespace Talmevel.Media.Composition.AudioSignals
{
    public class VolumeNormalizerFactory : IVolumeNormalizerFactory
    {
        public IVolumeNormalizer CreateVolumeNormalizer()
        {
            return new VolumeNormalizer();
        }
    }
}
