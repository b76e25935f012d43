/*
 * Exposes three static helpers of BaseSampleDescriptor as extension methods on ISampleDescriptor
 * sequences. Each method passes its arguments straight through and returns the helper's result
 * unchanged, so behaviour lives entirely in BaseSampleDescriptor.
 */
using System;
using System.Collections.Generic;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    /// <summary>
    /// BaseSampleDescriptor's list helpers in the extension form the media detectors call them in.
    /// </summary>
    public static class SampleDescriptorExtensions
    {
        public static TimeSpan? GetLargestPacketGap(this IEnumerable<ISampleDescriptor> sampleDescriptors, bool isVideo)
            => BaseSampleDescriptor.GetLargestPacketGap(sampleDescriptors, isVideo);

        public static double? EstimateIntendedFramerate(this IEnumerable<ISampleDescriptor> sampleDescriptors, string filePath)
            => BaseSampleDescriptor.EstimateIntendedFramerate(sampleDescriptors, filePath);

        public static IEnumerable<ISampleDescriptor> SelectStreamDescriptors(this IEnumerable<ISampleDescriptor> sampleDescriptors, int streamIndex)
            => BaseSampleDescriptor.SelectStreamDescriptors(sampleDescriptors, streamIndex);
    }
}
