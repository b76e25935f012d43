using System;
using System.Collections.Generic;

namespace Talmevel.Shared
{
    /// <summary>
    /// Estimates when a job will finish from progress reports; all times are UTC and every mutation
    /// happens under a lock on this instance.
    /// </summary>
    public class CountdownTimer
    {
        private DateTime startTime;

        private TimeSpan actualElapsedTime;
        private DateTime actualEndTime;

        private TimeSpan projectedDuration;
        private DateTime projectedEndTime;


        private class Point
        {
            public TimeSpan ElapsedTime;
            public double PercentComplete;
        }
        /// <summary>
        /// Every progress report past the first ten is kept, so the list grows for the life of a
        /// run until Start clears it.
        /// </summary>
        private List<Point> samples = new List<Point>();

        // At least this many samples must be obtained before we start using linear regression.
        // Ie. we will linearly extrapolate using the first sample.  This helps puts us within the right
        // scale of the estimate.  There is a correlation with finding the slope later on.
        private const int minSampleCount = 10;


        public CountdownTimer()
        {
            Start();
        }

        // Restarts the countdown timer.
        public void Start()
        {
            lock (this)
            {
                // Start resets both end times to MinValue, which GetTimeSinceLastEstimate treats
                // as "no estimate yet".
                startTime = DateTime.UtcNow;
                actualElapsedTime = TimeSpan.Zero;
                actualEndTime = DateTime.MinValue;
                projectedDuration = TimeSpan.Zero;
                projectedEndTime = DateTime.MinValue;
                samples.Clear();
            }
        }

        public void Stop()
        {
            lock (this)
            {
                actualEndTime = DateTime.UtcNow;
                actualElapsedTime = actualEndTime - startTime;
                // Once stopped, the projection collapses to the real duration, so
                // ProjectedRemainingTime becomes zero.
                projectedDuration = actualElapsedTime;
                projectedEndTime = actualEndTime;
            }
        }

        /* Estimate the timespan it took to get to this point will be the total time for the job to finish. */
        public void EstimateTimeRemaining(double percentComplete)
        {
            lock (this)
            {
                // actualEndTime is overwritten on every estimate, so it holds the time of the
                // latest report and not only the stop time.
                actualEndTime = DateTime.UtcNow;
                actualElapsedTime = actualEndTime - startTime;

                // Normalize values 
                if (percentComplete < 0.0)
                {
                    percentComplete = 0.0;
                }
                else if (percentComplete > 100.0)
                {
                    percentComplete = 100.0;
                }

                // A zero elapsed time would give a zero duration in the extrapolation, so the end
                // is pushed to MaxValue instead.
                if (TimeSpan.Zero == actualElapsedTime)
                {
                    // No elapsed time.  unable to estimate, just make up a large number.
                    // Seems that this only starts with the "Start" method.

                    projectedEndTime = DateTime.MaxValue;
                    return;
                }
                else if (percentComplete == 0.0)
                {
                    // no work done. So can't estimate
                    projectedEndTime = DateTime.MaxValue;
                    return;
                }
                else if (samples.Count < minSampleCount)
                {
                    // Not enough sample points for regression.  Use linear extrapolation.

                    projectedDuration = TimeSpan.FromMilliseconds(100.0 * actualElapsedTime.TotalMilliseconds / percentComplete);
                    // Only reports with nonzero progress and elapsed time reach the sample list,
                    // so the regression never sees a 0% point.
                    samples.Add(new Point() { ElapsedTime = actualElapsedTime, PercentComplete = percentComplete });
                }
                else
                {
                    // Use least-squares linear regression.

                    // In this case, X = elapsed time (milliseconds)
                    // Y is the percentage completed.

                    samples.Add(new Point() { ElapsedTime = actualElapsedTime, PercentComplete = percentComplete });
                    
                    // T is elapsed milliseconds (x) and E is percent complete (y); the sums feed
                    // the least-squares slope.
                    double Tsum = 0.0;
                    double T2sum = 0.0;
                    double Esum = 0.0;
                    double TEsum = 0.0;

                    // We want to do the regression using the last N samples.
                    // Its possible that there were more than N samples passed in to this routine
                    // before the ETA was recalculated.
                    for (int i = samples.Count - minSampleCount; i < samples.Count; ++i)
                    {
                        Point p = samples[i];
                        Tsum += p.ElapsedTime.TotalMilliseconds;
                        T2sum += p.ElapsedTime.TotalMilliseconds * p.ElapsedTime.TotalMilliseconds;
                        Esum += p.PercentComplete;
                        TEsum += p.ElapsedTime.TotalMilliseconds * p.PercentComplete;
                    }

                    // The window is always exactly minSampleCount points, so n is fixed rather
                    // than samples.Count.
                    double n = (double) minSampleCount;
                    double Tavg = Tsum / n;
                    double Eavg = Esum / n;

                    // If all ten samples share one elapsed time the denominator is zero; a flat
                    // progress line gives a slope of zero, or near zero after rounding. These yield
                    // a NaN projection or one too large for a date, so no estimate is made.
                    double slope = (TEsum - Tsum * Esum / n) / (T2sum - Tsum * Tsum / n);

                    // intercept = yavg - slope * xavg
                    double intercept = Eavg - (slope * Tavg);

                    // extrapolate to 100 percent, solve for that X.
                    double projected100 = (100.0 - intercept) / slope;
                    if (double.IsNaN(projected100) || Math.Abs(projected100) >= (DateTime.MaxValue - startTime).TotalMilliseconds)
                    {
                        projectedEndTime = DateTime.MaxValue;
                        return;
                    }

                    // Example: slope 0.01 %/ms and intercept 5 give (100 - 5) / 0.01 = 9500 ms
                    // total.
                    projectedDuration = TimeSpan.FromMilliseconds(projected100);
                }

                // A negative slope or intercept above 100 can project a negative duration; clamp
                // so the end time is not before the start.
                if (projectedDuration.TotalSeconds < 0.0)
                {
                    projectedDuration = TimeSpan.Zero;
                }

                projectedEndTime = startTime + projectedDuration;
            }
        }

        /// <summary>
        /// Converts a count to a percentage; 250 of 1000 gives 25.0. totalCount must be positive to
        /// avoid division by zero.
        /// </summary>
        public void EstimateTimeRemaining(long currentCount, long totalCount)
        {
            if (currentCount < 0)
            {
                throw new ArgumentOutOfRangeException("currentCount < 0");
            }

            if (totalCount <= 0)
            {
                throw new ArgumentOutOfRangeException("totalCount < 0");
            }

            if (currentCount > totalCount)
            {
                throw new ArgumentOutOfRangeException("currentCount > totalCount");
            }

            EstimateTimeRemaining(100.0 * (double)currentCount / (double)totalCount);
        }


        public DateTime StartTime
        {
            get
            {
                return startTime;
            }
        }

        public TimeSpan ActualElapsedTime
        {
            get
            {
                return actualElapsedTime;
            }
        }

        /* Corresponds to the point in time when the job was stopped */
        public DateTime ActualEndTime
        {
            get
            {
                return actualEndTime;
            }
        }

        public TimeSpan ProjectedDuration
        {
            get
            {
                return projectedDuration;
            }
        }

        // This is the projected time that the entire duration of the operation will complete.
        public DateTime ProjectedEndTime
        {
            get
            {
                return projectedEndTime;
            }
        }

        public TimeSpan ProjectedRemainingTime
        {
            get
            {
                // Negative if the job has run longer than projected.
                return projectedDuration - actualElapsedTime;
            }
        }

        /**
         * Get the time since the last estimate to find out if we are making progress.
         */
        public TimeSpan GetTimeSinceLastEstimate()
        {
            lock (this)
            {
                TimeSpan timeSinceLastEstimate = TimeSpan.Zero;

                // If ActualEndTime is not set, then we want to send the time since the start.
                if (this.actualEndTime == DateTime.MinValue)
                {
                    timeSinceLastEstimate = DateTime.UtcNow - this.startTime;
                }
                else
                {
                    // Measured from the last estimate or stop, both of which set actualEndTime.
                    timeSinceLastEstimate = DateTime.UtcNow - this.actualEndTime;
                }

                return timeSinceLastEstimate;
            }
        }
    }
}
