/*
 * Tracks the maximum of a time-stamped stream over several trailing window lengths at once.
 * Observations are bucketed into fixed sub-windows aligned to multiples of the sub-window
 * duration. Each sub-window is a TimeWindowAggregator held in a linked list, and a sub-window is
 * dropped once it falls beyond the longest window. Measure walks the sub-windows from newest to
 * oldest and widens its answer one duration at a time. Observation times must not decrease, and
 * Max is the only accepted sliding function.
 */
using Talmevel.Common;
using Talmevel.Media.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Media.Composition.AudioSignals
{
    public class SlidingWindowAggregator
    {
        // The aggregation functions supported for the sliding window.
        private static HashSet<TimeWindowAggregationFunc> SlidingWindowFuncsSupported = new HashSet<TimeWindowAggregationFunc>() { TimeWindowAggregationFunc.Max };

        protected TimeSpan[] durations;

        public IReadOnlyList<TimeSpan> Durations { get { return durations; } }
        public TimeSpan MaxDuration { get { return durations[durations.Length - 1]; } }
        public TimeWindowAggregationFunc SlidingWindowFunc { get; protected set; }
        public TimeSpan SubWindowDuration { get; protected set; }
        public TimeWindowAggregationFunc SubWindowFunc { get; protected set; }
        public TimeSpan TimeLastSubWindowBegins { get { return subWindows.Last?.Value.TimeRange.Begin ?? TimeSpan.MinValue; } }
        public TimeSpan TimeOfLastObservation { get; protected set; } = TimeSpan.MinValue;

        protected LinkedList<TimeWindowAggregator> subWindows = new LinkedList<TimeWindowAggregator>(); // The last value in the linked list is the newest sub-window.

        public SlidingWindowAggregator(TimeSpan subWindowDuration, TimeWindowAggregationFunc subWindowFunc, IReadOnlyList<TimeSpan> slidingWindowDurations, TimeWindowAggregationFunc slidingWindowFunc)
        {
            ChkArg.IsTrue(subWindowDuration > TimeSpan.Zero, "The sub-window duration must be positive.");
            ChkArg.IsNotNullOrEmpty(slidingWindowDurations, nameof(slidingWindowDurations));
            ChkArg.IsTrue(SlidingWindowFuncsSupported.Contains(slidingWindowFunc), "{0}.{1} is not supported for the sliding window.", nameof(TimeWindowAggregationFunc), slidingWindowFunc);

            // Subtracting one tick turns the strict check below into windowDuration >=
            // subWindowDuration.
            TimeSpan minWinDuration = subWindowDuration - TimeSpan.FromTicks(1);
            foreach (var windowDuration in slidingWindowDurations)
            {
                ChkExpect.IsTrue(windowDuration > minWinDuration, "All sliding-window durations must not be less than the sub-window duration, and sliding window durations must be listed in ascending order.");
            }

            SubWindowDuration = subWindowDuration;
            SubWindowFunc = subWindowFunc;
            this.durations = slidingWindowDurations.ToArray();
            SlidingWindowFunc = slidingWindowFunc;
        }

        public bool AddObservation(TimeSpan time, double value)
        {
            ChkArg.IsTrue(time >= TimeOfLastObservation, "Observations must be reported monotonically with respect to time.");

            bool windowChanged = false;
            TimeWindowAggregator currentWindow = subWindows.Last?.Value;
            if (currentWindow != null && !currentWindow.TimeRange.Contains(time))
            {
                currentWindow = null;
            }
            
            if (currentWindow == null)
            {
                windowChanged = true;
                // Aligns the new sub-window to a multiple of SubWindowDuration; with 1 s
                // sub-windows, time 3.4 s gives a begin of 3.0 s. No sub-windows are created for
                // gaps without observations.
                long lowestBitsToMask = time.Ticks % SubWindowDuration.Ticks;
                TimeSpan windowBegin = TimeSpan.FromTicks(time.Ticks - lowestBitsToMask);

                currentWindow = new TimeWindowAggregator(SubWindowFunc, windowBegin, SubWindowDuration);
                subWindows.AddLast(currentWindow);

                // Keeps sub-windows that begin at or after the newest begin minus MaxDuration;
                // with a begin of 12 s and a MaxDuration of 10 s, those from 2 s onward stay.
                TimeSpan farthestPossibleWindowBegin = currentWindow.TimeRange.Begin - MaxDuration;
                while (subWindows.First.Value.TimeRange.Begin < farthestPossibleWindowBegin)
                {
                    subWindows.RemoveFirst();
                }
            }

            currentWindow.AddObservation(value);
            TimeOfLastObservation = time;

            // True when this observation opened a new sub-window, which means the previous one is
            // complete.
            return windowChanged;
        }

        /// <summary>
        /// For each duration, takes the max of the sub-windows that begin within that duration
        /// before the end. When includeLastSubWindow is false, the still-filling newest sub-window
        /// is skipped and the end moves to its begin. Returns null when no sub-window qualifies.
        /// </summary>
        public double[] Measure(bool includeLastSubWindow)
        {
            if (subWindows.Count == 0)
            {
                return null;
            }

            if (!includeLastSubWindow && subWindows.Count == 1)
            {
                return null;
            }

            double[] results = Enumerable.Repeat(double.NaN, durations.Length).ToArray();

            LinkedListNode<TimeWindowAggregator> currentSubWindow = subWindows.Last;
            TimeSpan end = includeLastSubWindow ? currentSubWindow.Value.TimeRange.AfterEnd : currentSubWindow.Value.TimeRange.Begin;
            if (!includeLastSubWindow)
            {
                currentSubWindow = currentSubWindow.Previous;
            }

            int idxDuration = 0;
            // Walks backward in time. When a sub-window begins before the current duration's
            // start, the next duration first inherits the max so far, since a longer window
            // contains the shorter one.
            for (TimeSpan durationBegin = end - durations[0]; currentSubWindow != null; currentSubWindow = currentSubWindow.Previous)
            {
                while (currentSubWindow.Value.TimeRange.Begin < durationBegin)
                {
                    if (++idxDuration == durations.Length)
                    {
                        break;
                    }
                    else
                    {
                        results[idxDuration] = results[idxDuration - 1];
                    }

                    // Example with durations of 1, 5 and 10 s and an end of 12 s: the 1 s slot
                    // takes the sub-window beginning at 11 s, and the 5 s slot takes those
                    // beginning at 7 s or later.
                    durationBegin = end - durations[idxDuration];
                }
                if (idxDuration == durations.Length)
                {
                    break;
                }

                if (SlidingWindowFunc == TimeWindowAggregationFunc.Max)
                {
                    if (double.IsNaN(results[idxDuration]) || results[idxDuration] < currentSubWindow.Value.Value)
                    {
                        results[idxDuration] = currentSubWindow.Value.Value;
                    }
                }
                else
                {
                    throw new NotImplementedException(string.Format("{0}.{1}", nameof(TimeWindowAggregationFunc), SlidingWindowFunc));
                }
            }

            // Durations longer than the available history copy the widest result, so they may
            // cover less time than requested.
            for (; ++idxDuration < results.Length;)
            {
                results[idxDuration] = results[idxDuration - 1];
            }

            // NaN is copied forward, so NaN in the last slot means that every slot is NaN.
            if (double.IsNaN(results.Last()))
            {
                results = null;
            }

            return results;
        }
    }
}
