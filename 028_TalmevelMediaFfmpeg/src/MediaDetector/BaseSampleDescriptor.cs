using System;
using System.Collections.Generic;
using System.Linq;

using Talmevel.Log.Application;
using Talmevel.Numerics.Float1;


namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    public abstract class BaseSampleDescriptor : ISampleDescriptor
    {
        public abstract bool IsVideo { get; }
        public abstract bool IsAudio { get; }
        public abstract bool IsKeyFrame { get; }

        public abstract int StreamIndex { get; set; }
        public abstract long PacketPts { get; set; }
        public abstract float PacketPtsSeconds { get; set; }
        public abstract long PacketDts { get; set; }
        public abstract float PacketDtsSeconds { get; set; }
        public abstract long PacketDuration { get; set; }
        public abstract float PacketDurationSeconds { get; set; }
        public abstract long PacketSizeInBytes { get; set; }

        protected BaseSampleDescriptor()
        {
        }

        /// <summary>
        /// Get the largest gap between packets of the chosen type.
        /// </summary>
        /// <param name="sampleDescriptors">The samples from the same file.</param>
        /// <param name="isVideo">If we're checking video streams or audio streams.</param>
        public static TimeSpan? GetLargestPacketGap(IEnumerable<ISampleDescriptor> sampleDescriptors, bool isVideo)
        {
            // Any() enumerates the source once and the query below enumerates it again, so a lazy
            // source is evaluated twice.
            if (sampleDescriptors is null || !sampleDescriptors.Any())
                return null;

            // Sorting is by raw PacketPts but gaps use PacketPtsSeconds; both must come from the
            // same time base.
            var packets = from p in sampleDescriptors.OrderBy(p => p.PacketPts)
                          where p.IsVideo == isVideo
                          select p;


            float? previousPts = null;
            // Starting at zero means a single packet, or none of the chosen type, gives a gap of
            // zero, not null.
            float maxGapInSeconds = 0.0f;
            foreach (var packet in packets)
            {
                if (previousPts != null)
                {
                    var gapBetweenFrames = packet.PacketPtsSeconds - previousPts;
                    if (gapBetweenFrames > maxGapInSeconds)
                        maxGapInSeconds = (float)gapBetweenFrames;
                }

                previousPts = packet.PacketPtsSeconds;
            }

            return TimeSpan.FromSeconds(maxGapInSeconds);
        }
        

        /// <summary>
        /// Get the largest gap between two keyframes on the video stream.
        /// </summary>
        /// <param name="sampleDescriptors">The samples from the same file.</param>
        public static TimeSpan? GetLargestVideoKeyframeGap(TimeSpan streamDuration, IEnumerable<ISampleDescriptor> sampleDescriptors)
        {
            if (sampleDescriptors is null || !sampleDescriptors.Any())
                return null;

            // We want to iterate over each "frame" that is a video keyframe.
            var packets = from p in sampleDescriptors.OrderBy(p => p.PacketPts)
                          where p.IsVideo == true
                          where p.IsKeyFrame == true
                          select p;


            float? previousPacketPts = null;
            // Stays null when no gap is ever measured; the ending gap below usually fills it in.
            float? maxGapInSeconds = null;
            foreach (var packet in packets)
            {
                if (previousPacketPts != null)
                {
                    var gapBetweenPackets = packet.PacketPtsSeconds - previousPacketPts;
                    if (gapBetweenPackets > maxGapInSeconds.GetValueOrDefault())
                        maxGapInSeconds = (float)gapBetweenPackets;
                }

                previousPacketPts = packet.PacketPtsSeconds;
            }

            // We break after the last keyframe on the stream, we want to include the ending gap.
            if (previousPacketPts != null)
            {
                // The trailing gap runs from the last keyframe to streamDuration. Example:
                // keyframes at 0 and 4 s in a 10 s stream give 6 s.
                var gapBetweenPackets = (float)streamDuration.TotalSeconds - previousPacketPts;
                if (gapBetweenPackets > maxGapInSeconds.GetValueOrDefault())
                    maxGapInSeconds = (float)gapBetweenPackets;
            }

            // Null only when there are no video keyframes at all.
            if (maxGapInSeconds is null)
                return null;

            return TimeSpan.FromSeconds((float)maxGapInSeconds);
        }

        public static double? EstimateIntendedFramerate(IEnumerable<ISampleDescriptor> sampleDescriptors, string filePath)
        {
            float[] cdf = TabulateFrameIntervalCdf(sampleDescriptors);
            if (cdf == null || cdf.Length == 0)
                return null;

            // The reciprocal of the quantile interval is the rate. Example: an interval of 0.0333
            // s gives about 30 fps.
            double intendedFramerate = 1 / TabulatedDistribution.InverseCumulative(cdf, Settings.Default.EstimationQuantileForIntendedFramerate);
            // A zero interval from duplicate timestamps gives infinity, and that is rejected here
            // rather than returned.
            if (double.IsNaN(intendedFramerate) || double.IsInfinity(intendedFramerate) || intendedFramerate <= 0)
            {
                ApplicationLogger.LogSafe(EventDefinition.MediaDetector_IntendedFramerateWasNonsense, intendedFramerate, filePath ?? "[null]");
                return null;
            }

            return intendedFramerate;
        }

        public static IEnumerable<ISampleDescriptor> SelectStreamDescriptors(IEnumerable<ISampleDescriptor> sampleDescriptors, int streamIndex)
        {
            // A null input gives an empty sequence, never null.
            return sampleDescriptors == null
                ? Enumerable.Empty<ISampleDescriptor>()
                : sampleDescriptors.Where(x => x.StreamIndex == streamIndex);
        }

        /// <summary>
        /// Tabulates the individual frame intervals of the given videoSampleDescriptors, sorts them into ascending order.
        /// Needs at least two sample descriptors in the collection to return an array of frame interval data.
        /// </summary>
        /// <param name="sampleDescriptors">IEnumerable collection of sampleDriptors that represent a video file</param>
        /// <returns> 
        /// Null if the input sample descriptors doesn't have at least 2 sample descriptors.
        /// Otherwise, it returns a sorted array of floats that represent the time between each frame.
        /// </returns>
        /// <example>
        /// If a sample file had 3 frames with 2 frame intervals that are both 0.0335, then we it will return:
        /// {0.0335, 0.0335}
        /// </example>
        public static float[] TabulateFrameIntervalCdf(IEnumerable<ISampleDescriptor> sampleDescriptors)
        {
            // Needs at least two samples to form one interval; Count() runs through the source
            // once more.
            if (sampleDescriptors == null || sampleDescriptors.Count() <= 1)
                return null;

            // Order all the frames in chronologically increasing order.
            IOrderedEnumerable<ISampleDescriptor> orderedSampleDescriptors = sampleDescriptors.OrderBy(x => x.PacketPtsSeconds);

            // n samples give exactly n-1 intervals, so the index never runs past the end.
            var intervals = new float[orderedSampleDescriptors.Count() - 1];
            ISampleDescriptor previousSampleDescriptor = null;
            int index = 0;

            foreach (ISampleDescriptor sampleDescriptor in orderedSampleDescriptors)
            {
                // We have a last frame of reference, so this is not the first frame.
                if (previousSampleDescriptor != null)
                {
                    // Samples with equal timestamps give zero intervals, which sort to the front
                    // of the array.
                    var interval = sampleDescriptor.PacketPtsSeconds - previousSampleDescriptor.PacketPtsSeconds;
                    intervals[index++] = interval;
                }
                previousSampleDescriptor = sampleDescriptor;
            }

            // We need a sorted array to establish our CDF.
            Array.Sort(intervals);

            return intervals;
        }
    }
}
