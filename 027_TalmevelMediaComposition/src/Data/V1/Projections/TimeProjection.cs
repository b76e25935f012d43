/*
 * Maps a source time range onto a destination time range, whose durations may differ when playback
 * speed changes. CheckAdjacent and MergeAdjacent join consecutive projections, trimming the merged
 * ranges to a common duration. TransformSourceToDestination walks sorted anchors once, keeps the
 * neighbours just outside the source range, scales each time through the private single-point
 * overload, and clips the first and last points to the destination range by interpolation.
 */
using Talmevel.Common;
using Talmevel.Media.Common.Data.Composition.V1;
using System.Collections.Generic;

namespace Talmevel.Media.Composition.Data.V1.Projections
{
    public class TimeProjection
    {
        public TimeProjection()
        {
        }
        public TimeProjection(TimeRange source, TimeRange destination)
        {
            this.Destination = destination;
            this.Source = source;
        }
        public TimeRange Destination;
        public TimeRange Source;

        public static bool CheckAdjacent(TimeProjection a, TimeProjection b, ulong tolerance)
        {
            bool result = false;
            if (a != null && b != null)
            {
                // The comparisons group as (a.Destination == null) == (b.Destination == null), so
                // both projections must have the same fields null; a field null on both counts as
                // adjacent.
                if (a.Destination == null == (b.Destination == null) && a.Source == null == (b.Source == null))
                {
                    result =
                        (a.Destination == null || TimeRange.CheckAdjacent(a.Destination, b.Destination, tolerance)) &&
                            (a.Source == null || TimeRange.CheckAdjacent(a.Source, b.Source, tolerance));
                }
            }

            return result;
        }

        public static bool CheckEqual(TimeProjection a, TimeProjection b)
        {
            if (a == null && b == null)
            {
                return true;
            }
            if (a == null || b == null)
            {
                return false;
            }

            return
                TimeRange.CheckEqual(a.Destination, b.Destination) &&
                    TimeRange.CheckEqual(a.Source, b.Source);
        }

        public TimeProjection Clone()
        {
            TimeRange destinationClone = this.Destination == null ? null : this.Destination.Clone();
            return new TimeProjection(this.Source == null ? null : this.Source.Clone(), destinationClone);
        }

        public static TimeProjection MergeAdjacent(TimeProjection a, TimeProjection b)
        {
            TimeProjection result = null;
            if (a != null && b != null)
            {
                // Each range is joined by TimeRange.MergeAdjacent and the durations are then
                // trimmed: with a source duration of 120 and a destination duration of 100 the
                // difference is 20 and Source.End moves back 20, while with 90 against 100 the
                // difference is -10 and Destination.End moves back 10.
                result = new TimeProjection(TimeRange.MergeAdjacent(a.Source, b.Source), TimeRange.MergeAdjacent(a.Destination, b.Destination));
                // Since the Source could be longer or shorter depending on how much the speed was changed...
                if (result.Source != null && result.Destination != null)
                {
                    long sourceDuration = result.Source.Duration;
                    long destinationDuration = result.Destination.Duration;
                    if (destinationDuration != sourceDuration)
                    {
                        long difference = sourceDuration - destinationDuration;
                        if (difference > 0)
                        {
                            result.Source.End -= difference;
                        }
                        else
                        {
                            result.Destination.End += difference;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Offsets the time from Source.Begin, scales it by the destination-to-source duration
        /// ratio, adds 0.5 before the cast to round non-negative offsets, and adds
        /// Destination.Begin; the value is kept. With Source beginning at 1000 over 2000 and
        /// Destination beginning at 0 over 1000, a point at 2000 gives 1000, then 500, landing at
        /// 500.
        /// </summary>
        AnchorPoint TransformSourceToDestination(AnchorPoint source)
        {
            if (source == null)
            {
                return null;
            }

            long relativeTime = source.Time - this.Source.Begin;
            long sourceDuration = this.Source.Duration;
            long destinationDuration = this.Destination.Duration;
            if (sourceDuration != destinationDuration)
            {
                relativeTime = (long)(0.5 + (double)destinationDuration / sourceDuration * relativeTime);
            }
            AnchorPoint result = new AnchorPoint(
                this.Destination.Begin + relativeTime,
                source.Value
            );

            return result;
        }

        /// <summary>
        /// Expects source anchors sorted by increasing time. Builds new anchor points and edits
        /// only those copies, so the input is not changed; if every point lies after Source.End the
        /// list is empty.
        /// </summary>
        public List<AnchorPoint> TransformSourceToDestination(IReadOnlyList<AnchorPoint> source)
        {
            ChkExpect.IsNotNull(this.Source, $"this.{nameof(this.Source)}");
            ChkExpect.IsNotNull(this.Destination, $"this.{nameof(this.Destination)}");
            if (source == null)
            {
                return null;
            }

            List<AnchorPoint> destination = new List<AnchorPoint>();
            AnchorPoint prev = null;
            // This must be sequential...
            foreach (AnchorPoint point in source)
            {
                // Do perform interpolation at the beginning.
                if (destination.Count == 0)
                {
                    // When the first point past Source.Begin arrives, the point before it is added
                    // first, so the start of the range lies between two output points and can be
                    // interpolated; a point exactly at Source.Begin needs no predecessor.
                    if (point.Time > this.Source.Begin)
                    {
                        if (prev != null)
                        {
                            destination.Add(this.TransformSourceToDestination(prev));
                        }
                    }
                }

                prev = point;

                if (point.Time >= this.Source.Begin && point.Time <= this.Source.End)
                {
                    destination.Add(this.TransformSourceToDestination(point));
                    if (point.Time == this.Source.End)
                    {
                        break;
                    }
                }
                else if (point.Time > this.Source.End)
                {
                    // If the last points is beyond this.Source.End, then interpolate the last point.
                    if (destination.Count > 0)
                    {
                        // Added only when something came before, so a source range lying entirely
                        // between two anchors still yields both of them.
                        destination.Add(this.TransformSourceToDestination(point));
                    }
                    break;
                }
            }

            if (destination.Count > 0)
            {
                // A single point becomes a constant: its time moves to Destination.Begin and a
                // copy with the same value is placed at Destination.End.
                if (destination.Count == 1)
                {
                    AnchorPoint only = destination[0];
                    only.Time = this.Destination.Begin;
                    destination.Add(new AnchorPoint(this.Destination.End, only.Value));
                }
                else
                {
                    // Cut off at beginning and end.
                    AnchorPoint point0 = destination[0];
                    AnchorPoint point1 = destination[1];
                    // The first point lies before Destination.Begin only when it is the
                    // predecessor kept from before Source.Begin; it is moved onto
                    // Destination.Begin with its value interpolated toward the second point, which
                    // must lie strictly inside.
                    if (point0.Time < this.Destination.Begin)
                    {
                        ChkExpect.IsTrue(point1.Time > this.Destination.Begin, "The second anchor point must be inside the destination time range.");
                        point0.Value = AnchorPoint.InterpolateValueLinear(point0, point1, this.Destination.Begin);
                        point0.Time = this.Destination.Begin;
                    }

                    // Cut off at beginning and end.
                    point0 = destination[destination.Count - 2];
                    point1 = destination[destination.Count - 1];
                    // Likewise the point kept from past Source.End is pulled back to
                    // Destination.End with an interpolated value.
                    if (point1.Time > this.Destination.End)
                    {
                        ChkExpect.IsTrue(point0.Time < this.Destination.End, "The second to last anchor point must be inside the destination time range.");
                        point1.Value = AnchorPoint.InterpolateValueLinear(point0, point1, this.Destination.End);
                        point1.Time = this.Destination.End;
                    }
                }
            }
            return destination;
        }

    }
}
