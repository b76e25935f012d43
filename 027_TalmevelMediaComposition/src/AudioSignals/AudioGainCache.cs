/*
 * Turns a histogram file of byte RMS amplitudes into gain anchor points, using a volume normalizer
 * from the injected factory, and memoizes the result per standardized file path. Fetch checks the
 * cache, computes on a miss, and then may store the result. The dictionary is locked only around
 * each read and each write, not around the computation. Two threads that miss on the same path at
 * once may both compute, and the later write replaces the earlier.
 */
using Talmevel.Common;
using Talmevel.Media.Common;
using Talmevel.Media.Common.AudioSignals;
using Talmevel.Media.Common.Data.Composition.V1;
using System;
using System.Collections.Generic;
using System.IO;
using Talmevel.Numerics.Time;

namespace Talmevel.Media.Composition.AudioSignals
{
    public class AudioGainCache
    {
        /// <summary>
        /// Keyed only by the standardized path. Entries ignore maxRmsAmplitude and binDuration, so
        /// a hit returns whatever those values were when the entry was stored.
        /// </summary>
        protected Dictionary<string, List<AnchorPoint>> innerCache = new Dictionary<string, List<AnchorPoint>>();

        public static List<AnchorPoint> AudioGainFromHistogram(IVolumeNormalizer volumeNormalizer, string histogramFile, byte maxRmsAmplitude, TimeSpan binDuration)
        {
            ChkArg.IsNotNull(volumeNormalizer, nameof(volumeNormalizer));
            ChkArg.FileExists(histogramFile);
            // The whole file is read into memory, one byte per amplitude bin.
            byte[] rmsAmplitudes = File.ReadAllBytes(histogramFile);
            return volumeNormalizer.CalculateGain(rmsAmplitudes, maxRmsAmplitude, binDuration);
        }

        public IVolumeNormalizerFactory VolumeNormalizerFactory { get; protected set; }

        public AudioGainCache(IVolumeNormalizerFactory volumeNormalizerFactory)
        {
            ChkArg.IsNotNull(volumeNormalizerFactory, nameof(volumeNormalizerFactory));
            VolumeNormalizerFactory = volumeNormalizerFactory;
        }

        /// <summary>
        /// Both reads from and writes to the cache.
        /// </summary>
        public List<AnchorPoint> Fetch(string histogramFile, byte maxRmsAmplitude, TimeSpan binDuration)
        {
            return Fetch(histogramFile, maxRmsAmplitude, binDuration, true, true);
        }

        public List<AnchorPoint> Fetch(string histogramFile, byte maxRmsAmplitude, TimeSpan binDuration, bool pushToCache, bool pullFromCache)
        {
            List<AnchorPoint> anchors = null;

            // Only the cache key uses the standardized path; the raw path is still the one read
            // from disk.
            string standardFilePath = Talmevel.Common.Helpers.PathHelpers.StandardizePath(histogramFile);
            bool isCached = false;

            if (pullFromCache)
            {
                lock (innerCache)
                {
                    isCached = innerCache.TryGetValue(standardFilePath, out anchors);
                }
            }

            if (!isCached)
            {
                // Asks the factory for a new normalizer on every miss.
                anchors = AudioGainFromHistogram(VolumeNormalizerFactory.CreateVolumeNormalizer(), histogramFile, maxRmsAmplitude, binDuration);
                if (pushToCache)
                {
                    lock (innerCache)
                    {
                        innerCache[standardFilePath] = anchors;
                    }
                }
            }

            return anchors;
        }
    }
}
