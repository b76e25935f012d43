using Talmevel.Common;
using Talmevel.Numerics.Double1;
using Talmevel.Numerics.Double2;
using System;
using System.Collections.Generic;

namespace Talmevel.Media.Common.Data.Composition.V1
{
    /// <summary>
    /// Envelopes the volume of audio segments, and dictates fades and so forth.
    /// </summary>
    public class AnchorPoint : IComparable<AnchorPoint>, IComparable<Int64>
    {
        // -- FIELDS ---------------------------

        public long Time;
        public double Value;

        // -- CONSTRUCTORS ---------------------------

        public AnchorPoint()
        {
        }

        public AnchorPoint(long time, double value)
        {
            Time = time;
            Value = value;
        }

        // -- METHODS ---------------------------

        public static bool CheckEqual(AnchorPoint a, AnchorPoint b)
        {
            if (a == null && b == null)
            {
                return true;
            }
            if (a == null || b == null)
            {
                return false;
            }
            bool result;
            result = (a.Time == b.Time);
            result = result && Util.CheckEqual(a.Value, b.Value);
            return result;
        }

        /// <summary>
        /// Lists are equal only when they have the same length and matching points in the same
        /// order.
        /// </summary>
        public static bool CheckEqual(List<AnchorPoint> a, List<AnchorPoint> b)
        {
            if (a == null && b == null)
            {
                return true;
            }
            if (a == null || b == null)
            {
                return false;
            }
            if (a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
                if (!CheckEqual(a[i], b[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when any time is not strictly greater than the one before it, so duplicate
        /// times count as a violation. Lists with fewer than two points never violate.
        /// </summary>
        public static bool CheckViolatesTimeIncreasing(List<AnchorPoint> points)
        {
            ChkExpect.IsNotNull(points, "points");
            bool result = false;
            if (points.Count >= 2)
            {
                AnchorPoint previous = null;
                foreach (AnchorPoint ap in points)
                {
                    if (previous != null && previous.Time >= ap.Time)
                    {
                        result = true;
                        break;
                    }
                    previous = ap;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null for a null input. A null element throws when it is cloned.
        /// </summary>
        public static List<AnchorPoint> CloneList(IEnumerable<AnchorPoint> list)
        {
            if (list == null)
            {
                return null;
            }
            List<AnchorPoint> result = new List<AnchorPoint>();
            foreach (AnchorPoint ap in list)
            {
                result.Add(ap.Clone());
            }
            return result;
        }

        public AnchorPoint Clone()
        {
            return new AnchorPoint(Time, Value);
        }

        /// <summary>
        /// Compares by time only, and a null point sorts first. Two points with the same time but
        /// different values compare as equal.
        /// </summary>
        public int CompareTo(AnchorPoint that)
        {
            if (that == null)
            {
                return 1;
            }
            else
            {
                return CompareTo(that.Time);
            }
        }

        public int CompareTo(Int64 time)
        {
            if (Time < time)
            {
                return -1;
            }
            else if (Time > time)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Performs linear interpolation on the interval specified by the anchor points to calculate the value of the interpolation function at the time point specified.
        /// The anchor points must be ordered in ascending order with ap0.Time &lt; ap1.Time.
        /// The time point is required to fall within the range specified by ap0.Time and ap1.Time; therefore, 0 &lt;= (timePoint - ap0.Time) &lt;= (ap1.Time - ap0.Time).
        /// </summary>
        /// <param name="ap0">The anchor point from which the interpolation is to commence.</param>
        /// <param name="ap1">The anchor point at which the interpolation is to conclude.</param>
        /// <param name="time">The time at which a value to be calculated from the linear interpolation function.</param>
        /// <returns>The value of the linear interpolation function at the specified time point.</returns>
        public static double InterpolateValueLinear(AnchorPoint ap0, AnchorPoint ap1, Int64 time)
        {
            ChkArg.IsNotNull(ap0, "ap0");
            ChkArg.IsNotNull(ap1, "ap1");
            ChkExpect.IsTrue(ap0.Time < ap1.Time, "The first anchor point must be earlier (in time) compared to the second anchor point.");
            ChkExpect.IsTrue(time >= ap0.Time && time <= ap1.Time, "The time point to be interpolated must be within the range of the anchor points.");

            // Example: points at 0 and 100 with values 0 and 1, at time 25, give 0.25.
            double weight1 = (double)(time - ap0.Time) / (ap1.Time - ap0.Time);
            double weight0 = 1.0 - weight1;
            return (weight0 * ap0.Value) + (weight1 * ap1.Value);
        }

        /// <summary>
        /// Returns a point with the time and value of this AnchorPoint.
        /// </summary>
        /// <returns>A point representing this AnchorPoint using time and value.</returns>
        public Point ToPoint()
        {
            return new Point(Time, Value);
        }
    }
}
