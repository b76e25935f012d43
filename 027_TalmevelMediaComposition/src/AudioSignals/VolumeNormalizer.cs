using Talmevel.Common;
using Talmevel.Media.Common;
using Talmevel.Media.Common.AudioSignals;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Numerics.Time;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Talmevel.Media.Composition.AudioSignals
{
    /// <summary>
    /// Turns a loudness histogram into gain anchors that pull loud passages down to a target peak
    /// and lift quiet ones, looking ahead up to the longest sliding window.
    /// </summary>
    public class VolumeNormalizer : IVolumeNormalizer
    {
        public static class Constants
        {
            public static readonly TimeSpan SubWindowDuration = TimeSpan.FromSeconds(1);
            public static readonly IReadOnlyList<TimeSpan> SlidingWindowDurations = new TimeSpan[] { TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(10) };
            /// <summary>
            /// Target peak amplitude after normalization, on the scale where maxRmsAmplitude maps
            /// to about 1.
            /// </summary>
            public static readonly double TargetPeakRms = 0.2;

            // The thresholds of MaxGain and MinGain are determined by the exponents as equivalent numbers on loudness of dB would be hard to human perception
            // The default of MaxGainDefault and MinGain are equivalent to 20 dB and -60 dB
            public static readonly double MaxGainDefault = 10.0; // The maximum gain is 10.
            // Gain representation difference in Windows and Linux caused Linux live uploaded videos to not have audio fixed. Increased the max gain to account for this difference for Linux.     
            public static readonly double MaxGainLinux = 40.0; // The maximum gain is 40.
            /// <summary>
            /// Minimum gain used only when comparing anchors in log space, keeping the logarithm
            /// finite.
            /// </summary>
            public static readonly double MinGain = 0.001;     // = 1/1000. The minimum gain is 0.001, and -60 decibels would be really silent and rather not be further reduced.

            /// <summary>
            /// Chosen per platform at every read, so the same histogram can give different maximum
            /// gains on Linux and elsewhere.
            /// </summary>
            public static double MaxGain
            {
                get
                {
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    {
                        return MaxGainLinux;
                    }
                    return MaxGainDefault;
                }
            }

        }

        /// <summary>
        /// State here is reset at the start of each CalculateGain call, including dequeTime, the
        /// sliding aggregator and the boost flag.
        /// </summary>
        protected TimeSpan dequeTime = TimeSpan.Zero;
        protected bool boostVolumeEnabled;
        protected TimeSpan digestTime = TimeSpan.Zero;
        protected SlidingWindowAggregator slidingMaxAmplitude = new SlidingWindowAggregator(VolumeNormalizer.Constants.SubWindowDuration, TimeWindowAggregationFunc.Max, VolumeNormalizer.Constants.SlidingWindowDurations, TimeWindowAggregationFunc.Max);
        protected object mutex = new object();
        protected LinkedList<AnchorRange>[] peakRmsAhead = new LinkedList<AnchorRange>[VolumeNormalizer.Constants.SlidingWindowDurations.Count];
        protected LinkedList<AnchorRange>[] peakRmsCurrent = new LinkedList<AnchorRange>[VolumeNormalizer.Constants.SlidingWindowDurations.Count];

        public List<AnchorPoint> CalculateGain(byte[] rmsAmplitudes, byte maxRmsAmplitude, TimeSpan binDuration)
        {
            ChkArg.IsNotNull(rmsAmplitudes, nameof(rmsAmplitudes));
            ChkExpect.AreEqual(peakRmsAhead.Length, peakRmsCurrent.Length, "The number of deques is inconsistent for peak RMS.");

            var outputAnchors = new List<AnchorPoint>();

            // Deques are rebuilt per call, so one instance can serve several histograms, but the
            // lock serializes them.
            lock (mutex)
            {
                for (int idx = 0; idx < peakRmsAhead.Length; idx++)
                {
                    peakRmsAhead[idx] = new LinkedList<AnchorRange>();
                    peakRmsCurrent[idx] = new LinkedList<AnchorRange>();
                }

                dequeTime = TimeSpan.Zero;
                boostVolumeEnabled = false;
                slidingMaxAmplitude = new SlidingWindowAggregator(VolumeNormalizer.Constants.SubWindowDuration, TimeWindowAggregationFunc.Max, VolumeNormalizer.Constants.SlidingWindowDurations, TimeWindowAggregationFunc.Max);

                // Starting one bin before zero makes the first digested bin sit at time zero.
                digestTime = -binDuration;

                // Adding half a step keeps every normalized value positive even for a zero byte,
                // as DigestNextRmsAmplitude requires; for example byte 0 with max 255 gives
                // 0.5/255, and byte 255 gives about 1.002.
                const double baseline = 0.5;
                double normalizer = 1.0 / maxRmsAmplitude;
                foreach (var rmsAmplitude in rmsAmplitudes)
                {
                    DigestNextRmsAmplitude((normalizer * (baseline + rmsAmplitude)), binDuration, outputAnchors);
                }

                // Flushes the anchors still held back for lookahead once the histogram ends.
                ProcessDeques(true, outputAnchors);
            }
            return outputAnchors;
        }

        protected void DigestNextRmsAmplitude(double rmsAmplitude, TimeSpan binDuration, List<AnchorPoint> outputAnchors)
        {
            ChkArg.IsTrue(rmsAmplitude > 0.0, "{0} must be positive.", nameof(rmsAmplitude));
            digestTime += binDuration;

            bool windowChanged = slidingMaxAmplitude.AddObservation(digestTime, rmsAmplitude);
            if (windowChanged)
            {
                // Runs only when a sub-window has closed, measuring the completed ones and leaving
                // the newest out.
                double[] measuredMaxAmplitudes = slidingMaxAmplitude.Measure(false);
                if (measuredMaxAmplitudes != null)
                {
                    TimeSpan tLatestWinBegin = slidingMaxAmplitude.TimeLastSubWindowBegins;
                    for (int idx = 0; idx < measuredMaxAmplitudes.Length; ++idx)
                    {
                        double measuredMaxAmp = measuredMaxAmplitudes[idx];
                        if (!double.IsNaN(measuredMaxAmp))
                        {
                            TimeSpan winDuration = VolumeNormalizer.Constants.SlidingWindowDurations[idx];
                            // The window ends where the newest sub-window begins and reaches back
                            // its own duration.
                            AnchorRange currentRange = new AnchorRange(Range.FromDuration(tLatestWinBegin - winDuration, winDuration), measuredMaxAmp);

                            // Edge case that the range begins before time 0 (beginning of a layer).
                            // If so, clear the contents of the deque (regardless of whether they were older or newer frames),
                            // shorten this frame to begin at 0, and add it to the deque.
                            if (currentRange.TimeRange.Begin <= TimeSpan.Zero)
                            {
                                // A window clipped to start at zero supersedes everything queued
                                // for this duration.
                                peakRmsAhead[idx].Clear();
                                currentRange.TimeRange.Duration += currentRange.TimeRange.Begin;
                                currentRange.TimeRange.Begin = TimeSpan.Zero;
                            }

                            peakRmsAhead[idx].AddLast(currentRange);
                        }
                    }
                    ProcessDeques(false, outputAnchors);
                }
            }
        }

        /// <summary>
        /// Returns, per duration, the current frame covering the given time, preferring the frame
        /// whose middle is nearest to that time.
        /// </summary>
        protected static AnchorRange[] PeekAndAdvanceCurrentDeques(LinkedList<AnchorRange>[] deques, TimeSpan currentDequeTime)
        {
            ChkExpect.IsNotNull(deques, nameof(deques));
            AnchorRange[] ans = new AnchorRange[deques.Length];
            for (int idx = 0; idx < deques.Length; idx++)
            {
                var deque = deques[idx];
                while (deque.First != null && deque.First.Value.TimeRange.AfterEnd < currentDequeTime)
                {
                    deque.RemoveFirst();
                }
                while (deque.First != null && deque.First.Value.TimeRange.Begin <= currentDequeTime)
                {
                    var nextFrame = deque.First.Next?.Value;
                    if (nextFrame == null || nextFrame.TimeRange.Begin > currentDequeTime)
                    {
                        break;
                    }

                    // The five-tick allowance keeps the older frame on a near tie instead of
                    // switching.
                    long currentDistToMid = Math.Max(0, Math.Abs((deque.First.Value.TimeRange.Middle - currentDequeTime).Ticks - 5));
                    long nextDistToMid = Math.Abs((nextFrame.TimeRange.Middle - currentDequeTime).Ticks);
                    if (currentDistToMid > nextDistToMid)
                    {
                        deque.RemoveFirst();
                    }
                    else
                    {
                        break;
                    }
                }
                if (deque.First != null && deque.First.Value.TimeRange.Begin <= currentDequeTime)
                {
                    ans[idx] = deque.First.Value;
                }
            }
            return ans;
        }

        protected void ProcessDeques(bool finish, List<AnchorPoint> outputAnchors)
        {
            ChkExpect.IsTrue(VolumeNormalizer.Constants.SlidingWindowDurations.Count == 3, "This function only works with 3 sliding windows.");
            // Anchors are held back until digest time is at least the longest window plus one
            // sub-window beyond them, so every lookahead window for that time is complete.
            TimeSpan winOffNextWin = slidingMaxAmplitude.MaxDuration + VolumeNormalizer.Constants.SubWindowDuration;

            while (digestTime >= dequeTime)
            {
                TimeSpan tPastDequeTime = digestTime - dequeTime;
                if (!finish && tPastDequeTime < winOffNextWin)
                {
                    break;
                }

                AnchorRange[] lookAheadList = PullFromLookaheadDeques(peakRmsAhead, dequeTime);
                PushToCurrentDeques(peakRmsCurrent, lookAheadList);

                AnchorRange[] currentList = PeekAndAdvanceCurrentDeques(peakRmsCurrent, dequeTime);

                // pick from frame 0, 1, 2 to decide; if all none of these three work, pick the first from look ahead list

                AnchorPoint currentAnchor = null;
                // The anchor sits in the middle of the one-second window starting at dequeTime,
                // for example at 3.5 s for dequeTime 3 s.
                long timeInNanos = (Util.TimeSpanToNanos(dequeTime) + (Util.TimeSpanToNanos(VolumeNormalizer.Constants.SlidingWindowDurations[0]) / 2));
                if (lookAheadList[0] != null)
                {
                    if (lookAheadList[0].Value > VolumeNormalizer.Constants.TargetPeakRms)
                    {
                        boostVolumeEnabled = false;
                        // had exceedingly loud audio content
                        // pick currentList[1] if it exists, else pick lookAheadList[0]
                        AnchorRange denomAnchor = currentList[1] ?? lookAheadList[0];
                        // Gain below one that brings the loudest nearby peak down to the target,
                        // for example a peak of 0.4 gives 0.5.
                        currentAnchor = new AnchorPoint(timeInNanos, VolumeNormalizer.Constants.TargetPeakRms / denomAnchor.Value);
                    }
                    else
                    {
                        currentAnchor = new AnchorPoint(timeInNanos, 1.0); // 100% volume until otherwise established

                        if (!boostVolumeEnabled)
                        {
                            if (lookAheadList[2] != null)
                            {
                                // Boosting starts only when the longest window ahead peaks below
                                // half the target, and stays on until a loud window turns it off.
                                boostVolumeEnabled = lookAheadList[2].Value < VolumeNormalizer.Constants.TargetPeakRms / 2.0;
                            }
                            else if (currentList[2] != null)
                            {
                                boostVolumeEnabled = currentList[2].Value < VolumeNormalizer.Constants.TargetPeakRms / 2.0;
                            }
                        }

                        if (boostVolumeEnabled)
                        {
                            if (currentList[1] != null)
                            {
                                // see if any denom anchor exists in this case; there's at least a 1 sec difference between points outside of t=0
                                currentAnchor.Value = VolumeNormalizer.Constants.TargetPeakRms / currentList[1].Value;
                            }
                            else if (currentList[0] != null)
                            {
                                // Taking the larger of the two peaks avoids lifting into an
                                // imminent louder passage.
                                currentAnchor.Value = VolumeNormalizer.Constants.TargetPeakRms / Math.Max(lookAheadList[0].Value, currentList[0].Value);
                            }
                            else
                            {
                                currentAnchor.Value = VolumeNormalizer.Constants.TargetPeakRms / lookAheadList[0].Value;
                            }
                        }
                    }
                }
                dequeTime += VolumeNormalizer.Constants.SubWindowDuration; // process 1s windows
                if (currentAnchor != null)
                {
                    // Cap boosts at the platform's maximum gain; attenuation has no floor here.
                    currentAnchor.Value = Math.Min(currentAnchor.Value, VolumeNormalizer.Constants.MaxGain);
                    outputAnchors.Add(currentAnchor);
                    // Each new anchor may make its predecessor redundant, so the list stays
                    // compressed as it grows.
                    TimeCompressTail(outputAnchors);
                }
            }
        }

        /// <summary>
        /// Moves frames that begin exactly at the deque time out of the lookahead; frames still in
        /// the future stay.
        /// </summary>
        protected static AnchorRange[] PullFromLookaheadDeques(LinkedList<AnchorRange>[] deques, TimeSpan currentDequeTime)
        {
            ChkExpect.IsNotNull(deques, nameof(deques));
            AnchorRange[] ans = new AnchorRange[deques.Length];
            for (int idx = 0; idx < deques.Length; idx++)
            {
                var deque = deques[idx];
                var frame = deque.First?.Value;
                if (frame != null)
                {
                    if (frame.TimeRange.Begin < currentDequeTime)
                    {
                        throw new InvalidOperationException("Found a lookahead frame with a time that is below the current deque time.");
                    }
                    else if (frame.TimeRange.Begin == currentDequeTime)
                    {
                        ans[idx] = frame;
                        deque.RemoveFirst();
                    }
                }
            }
            return ans;
        }

        protected static void PushToCurrentDeques(LinkedList<AnchorRange>[] deques, AnchorRange[] frames)
        {
            ChkExpect.IsNotNull(deques, nameof(deques));
            ChkExpect.IsNotNull(frames, nameof(frames));
            ChkExpect.AreEqual(deques.Length, frames.Length, "The number of frames must match the number of deques.");

            for (int idx = 0; idx < deques.Length; idx++)
            {
                var deque = deques[idx];
                ChkExpect.IsNotNull(deque, nameof(deque));
                var frame = frames[idx];
                if (frame != null)
                {
                    deque.AddLast(frame);
                }
            }
        }

        /// <summary>
        /// Removes the second-to-last anchor when linear interpolation between its neighbours
        /// reproduces its gain within about one percent.
        /// </summary>
        protected static void TimeCompressTail(List<AnchorPoint> anchors)
        {
            ChkArg.IsNotNull(anchors, nameof(anchors));

            // Don't operate on lists of fewer than 3 anchors.
            if (anchors.Count < 3)
            {
                return;
            }

            var p = anchors[anchors.Count - 3];
            var c = anchors[anchors.Count - 2];
            var n = anchors[anchors.Count - 1];

            // Enforce the minimum gain at the penultimate anchor specified, for the purposes of comparison, but not modification.
            // The change in value is computed in log space to match perception, so enforce an indistinguishable
            // nonzero minimum on the gain to avoid math errors due to the log of zero or negative numbers in IEEE floats.
            const double indistinguishableDelta = 0.01;

            var cValue = Math.Max(Constants.MinGain, c.Value);
            var linearValue = Math.Max(Constants.MinGain, AnchorPoint.InterpolateValueLinear(p, n, c.Time));

            // If the deviance from linearity is indistinguishable, remove the pentultimate anchor to compress time in the middle.
            if (Math.Abs(Math.Log(cValue) - Math.Log(linearValue)) < indistinguishableDelta)
            {
                anchors.RemoveAt(anchors.Count - 2);
            }
        }
    }
}
