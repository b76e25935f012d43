using System;

namespace Talmevel.Media.Composition
{
    /// <summary>
    /// The scale of an audio histogram file (FfmpegEncoder.CreateAudioHistogram writes one, AudioGainCache reads it): one
    /// byte per bin, the bin's RMS amplitude with full scale at AudioHistogramMaxRmsAmplitude.
    /// </summary>
    public static class MediaConstants
    {
        public static readonly byte AudioHistogramMaxRmsAmplitude = 255;

        public static readonly TimeSpan AudioHistogramBinDuration = TimeSpan.FromMilliseconds(100);
    }
}
