/*
 * Folds doubles observed in one fixed time range into a single aggregate, either the maximum or
 * the arithmetic mean. SlidingWindowAggregator keeps one of these per sub-window. AddObservation
 * throws for any other aggregation function.
 */
using Talmevel.Common;
using Talmevel.Media.Common;
using Talmevel.Numerics.Time;
using System;
using System.Linq;

namespace Talmevel.Media.Composition.AudioSignals
{
    public class TimeWindowAggregator
    {
        /// <summary>
        /// Holds the running maximum for Max, or the running sum for ArithmeticMean; the sum is
        /// divided by NumObservations only when Value is read.
        /// </summary>
        protected double aggValue;

        public TimeWindowAggregationFunc AggregationFunc { get; protected set; }
        public Range TimeRange { get; protected set; }
        public int NumObservations { get; protected set; } = 0;

        public double Value
        {
            get
            {
                double ans = double.NaN;
                // With no observations Value is NaN, which SlidingWindowAggregator checks for.
                if (NumObservations > 0)
                {
                    if (AggregationFunc == TimeWindowAggregationFunc.Max)
                    {
                        ans = aggValue;
                    }
                    else if (AggregationFunc == TimeWindowAggregationFunc.ArithmeticMean)
                    {
                        // The mean: the stored sum divided by the number of observations.
                        ans = aggValue / NumObservations;
                    }
                    else
                    {
                        throw new NotImplementedException(string.Format("{0}.{1}", nameof(TimeWindowAggregationFunc), AggregationFunc));
                    }
                }
                return ans;
            }
        }

        public TimeWindowAggregator(TimeWindowAggregationFunc func, TimeSpan begin, TimeSpan duration)
        {
            AggregationFunc = func;
            TimeRange = Range.FromDuration(begin, duration);
        }

        public void AddObservation(double value)
        {
            if (AggregationFunc == TimeWindowAggregationFunc.Max)
            {
                // The first observation seeds the maximum, because the initial zero would
                // otherwise beat all-negative inputs.
                if (NumObservations == 0)
                {
                    aggValue = value;
                }
                else if (aggValue < value)
                {
                    aggValue = value;
                }
            }
            else if (AggregationFunc == TimeWindowAggregationFunc.ArithmeticMean)
            {
                aggValue += value;
            }
            else
            {
                throw new NotImplementedException(string.Format("{0}.{1}", nameof(TimeWindowAggregationFunc), AggregationFunc));
            }

            ++NumObservations;
        }
    }
}
