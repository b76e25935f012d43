/*
 * Represents a value that is either a constant, held in Value, or a piecewise-linear curve over
 * time, held in Anchors as points sorted by time. Evaluate reads the curve at a time, CheckNormal
 * and IsUndefined tell whether the definition is usable, and Merge joins the curves of two
 * consecutive time ranges into one anchor list, cutting them apart at the midpoint when the ranges
 * overlap. Restrict trims a curve to a time range and adds interpolated anchors where it was cut,
 * which Merge relies on, and ShiftTime moves all anchors by the same offset.
 */
using Newtonsoft.Json;
using Talmevel.Common;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Numerics.Double1;
using Talmevel.Numerics.Double2;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Media.Composition.Data.V1
{
    public class Tweenable
    {
        public Tweenable()
        {
        }
        public Tweenable(double value)
        {
            this.Value = value;
        }
        public Tweenable(List<AnchorPoint> anchors)
        {
            this.Anchors = anchors;
        }
        /// <summary>
        /// Takes alternating time and value arguments, such as (0L, 1.0, 1000L, 0.5) for two
        /// anchors; each time must be boxed as a long and each value as a double, since unboxing an
        /// int literal such as 0 into long throws InvalidCastException.
        /// </summary>
        public Tweenable(params object[] list)
        {
            // This is helpful since object[] params can be created implicitly 
            // using anonoymous lists, whereas using List<object> requires explicit syntax.
            ChkExpect.IsTrue(list != null && list.Length >= 2 && list.Length % 2 == 0, "Expected an even number of args, at least 2.");
            this.Anchors = new List<AnchorPoint>(list.Length / 2);
            for (int i = 0; i < list.Length; i += 2)
            {
                AnchorPoint point = new AnchorPoint((long)list[i], (double)list[i + 1]);
                this.Anchors.Add(point);
            }
        }
        /// <summary>
        /// CheckNormal rejects having both Anchors and Value set; where both are set, Evaluate uses
        /// Value while CheckEffectivelyEqual and Restrict use Anchors.
        /// </summary>
        public List<AnchorPoint> Anchors;
        public Double? Value;


        /// <summary>
        /// Anchors take precedence: every anchor must be within tolerance, so an empty list passes;
        /// with neither Value nor Anchors the result is false.
        /// </summary>
        public bool CheckEffectivelyEqual(double value, double tolerance)
        {
            bool result = false;
            if (this.Anchors != null)
            {
                result = true;
                foreach (AnchorPoint anchor in this.Anchors)
                {
                    if (!Util.CheckEqual(anchor.Value, value, tolerance))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else if (this.Value != null)
            {
                result = Util.CheckEqual(this.Value.Value, value, tolerance);
            }

            return result;
        }

        /// <summary>
        /// Value is compared exactly, not with a tolerance, and two null Values count as equal;
        /// anchors go through AnchorPoint.CheckEqual.
        /// </summary>
        public static bool CheckEqual(Tweenable a, Tweenable b)
        {
            // Determine if they're both null
            if (a == null && b == null)
            {
                return true;
            }
            // Determine if one's null
            if (a == null || b == null)
            {
                return false;
            }
            // Check integrity of values.
            if (a.Value != b.Value)
            {
                return false;
            }
            if (!AnchorPoint.CheckEqual(a.Anchors, b.Anchors))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A Tweenable with neither Value nor Anchors passes, as does a constant; a null timeRange
        /// skips the bounds check on the first and last anchor times.
        /// </summary>
        public bool CheckNormal(TimeRange timeRange)
        {
            if (this.Value != null && this.Anchors != null)
            {
                return false;
            }
            if (this.Anchors != null)
            {
                if (this.Anchors.Count <= 1)
                {
                    return false;
                }
                if (AnchorPoint.CheckViolatesTimeIncreasing(this.Anchors))
                {
                    return false;
                }
                if (timeRange != null)
                {
                    if (this.Anchors[0].Time < timeRange.Begin)
                    {
                        return false;
                    }
                    if (this.Anchors[this.Anchors.Count - 1].Time > timeRange.End)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Deep copy: the anchor list and each anchor are new objects, so edits to the clone, such
        /// as ShiftTime, leave the original intact.
        /// </summary>
        public Tweenable Clone()
        {
            Tweenable clone = new Tweenable();
            clone.Value = this.Value;
            if (this.Anchors != null)
            {
                clone.Anchors = new List<AnchorPoint>();
                foreach (AnchorPoint anchor in this.Anchors)
                {
                    clone.Anchors.Add(anchor?.Clone());
                }
            }
            return clone;
        }

        public double Evaluate(long time)
        {
            if (this.Value != null)
            {
                return this.Value.Value;
            }
            else if (this.Anchors != null && this.Anchors.Count > 1)
            {
                AnchorPoint point0 = this.Anchors[0];
                AnchorPoint pointN = this.Anchors[this.Anchors.Count - 1];
                // Before the first anchor the result is Constants.AlphaDefault rather than the
                // first anchor's value, while after the last anchor the last value holds.
                if (time < point0.Time)
                {
                    return Constants.AlphaDefault;
                }
                if (time > pointN.Time)
                {
                    return pointN.Value;
                }
                // BinarySearch needs the anchors sorted under AnchorPoint's default ordering; an
                // exact hit returns that anchor's value.
                int foundIndex = this.Anchors.BinarySearch(new AnchorPoint(time, 0.0));
                if (foundIndex >= 0)
                {
                    return this.Anchors[foundIndex].Value;
                }
                // On a miss, ~foundIndex is the first larger element, which is at least 1 because
                // the time is not before the first anchor, so the time falls between anchors
                // foundIndex - 1 and foundIndex.
                foundIndex = ~foundIndex; // bitwise logical NOT
                point0 = this.Anchors[foundIndex - 1];
                pointN = this.Anchors[foundIndex];
                // For anchors at 0 with value 2 and at 100 with value 4, time 25 gives proportion
                // 0.25 and result 0.25 * 4 + 0.75 * 2 = 2.5.
                double proportion = (double)(time - point0.Time) / (pointN.Time - point0.Time);
                double result = proportion * pointN.Value + (1.0 - proportion) * point0.Value;
                return result;
            }
            return Double.NaN;
        }

        // Determine if this instance is undefined.
        [IgnoreDataMember]
        public bool IsUndefined { get { return this.Value == null && (this.Anchors == null || this.Anchors.Count < 2); } }


        /// <summary>
        /// Both inputs must be defined. Two constants that Util.CheckEqual judges equal within
        /// tolerance merge into their average, so 2.0 and 2.05 become 2.025; otherwise the result
        /// is a new anchor list holding a's part followed by b's part.
        /// </summary>
        public static Tweenable Merge(Tweenable a, Tweenable b, TimeRange aTime, TimeRange bTime, double tolerance)
        {
            ChkArg.IsNotNull(a, nameof(a));
            ChkArg.IsFalse(a.IsUndefined, $"{nameof(a)}.{nameof(a.IsUndefined)}");
            ChkArg.IsNotNull(b, nameof(b));
            ChkArg.IsFalse(b.IsUndefined, $"{nameof(b)}.{nameof(b.IsUndefined)}");
            ChkArg.IsNotNull(aTime, nameof(aTime));
            ChkArg.IsNotNull(bTime, nameof(bTime));
            // Are these two constants able to be considered the same?
            Tweenable result = null;
            if (a.Value != null && b.Value != null && Util.CheckEqual(a.Value.Value, b.Value.Value, tolerance))
            {
                result = new Tweenable((a.Value.Value + b.Value.Value) / 2.0);
            }
            else
            {
                result = new Tweenable(new List<AnchorPoint>());

                // When the ranges touch or overlap, copies of both curves and ranges are cut at
                // the midpoint so no time appears in both halves: aTime 0..100 and bTime 100..200
                // give overlapHalf 100, aTime ending at 100 and bTime beginning at 101. Working on
                // copies leaves the caller's objects unchanged.
                if (aTime.End >= bTime.Begin)
                {
                    a = a.Clone();
                    b = b.Clone();
                    aTime = aTime.Clone();
                    bTime = bTime.Clone();

                    // Force them not to overlap by truncating aTime.End and bTime.Begin.
                    long overlapHalf = (aTime.End + bTime.Begin) / 2;
                    aTime.End = overlapHalf;
                    bTime.Begin = overlapHalf + 1;

                    // This prevents duplicate anchor points at the new overlap between ranges.
                    a.Restrict(aTime);
                    b.Restrict(bTime);
                }

                if (a.Value != null)
                {
                    // A constant becomes two anchors at the ends of its range, so it can sit in
                    // the same anchor list as a curve.
                    result.Anchors.Add(new AnchorPoint(aTime.Begin, a.Value.Value));
                    result.Anchors.Add(new AnchorPoint(aTime.End, a.Value.Value));
                }
                else
                {
                    foreach (AnchorPoint aAnchor in a.Anchors)
                    {
                        // Adding a sanity check in the middle of merging, since it's important they're valid.
                        if (aAnchor.Time < aTime.Begin || aAnchor.Time > aTime.End)
                        {
                            // Anchors must already lie inside their range, either from the caller
                            // or from the Restrict above, or the merge stops here.
                            throw new InvalidOperationException("Anchor points are not within expected time range.");
                        }
                        result.Anchors.Add(aAnchor.Clone());
                    }
                }

                if (b.Value != null)
                {
                    // Since a's part ends at or before aTime.End, which is below bTime.Begin once
                    // any overlap is cut, the combined list stays in increasing time order when
                    // each part is.
                    result.Anchors.Add(new AnchorPoint(bTime.Begin, b.Value.Value));
                    result.Anchors.Add(new AnchorPoint(bTime.End, b.Value.Value));
                }
                else
                {
                    foreach (AnchorPoint bAnchor in b.Anchors)
                    {
                        // Adding a sanity check in the middle of merging, since it's important they're valid.
                        if (bAnchor.Time < bTime.Begin || bAnchor.Time > bTime.End)
                        {
                            throw new InvalidOperationException("Anchor points are not within expected time range.");
                        }
                        result.Anchors.Add(bAnchor.Clone());
                    }
                }
            }

            return result;
        }

        // Account for the case in which either could be undefined, returning another that is undefined if both are undefined.
        public static Tweenable Merge(Tweenable a, Tweenable b, TimeRange aTime, TimeRange bTime, double tolerance, double defaultValue)
        {
            // If exactly one side is null or undefined it becomes a flat defaultValue over its own
            // range, so the other side's curve is joined to a constant segment.
            if ((a == null || a.IsUndefined) && (b == null || b.IsUndefined))
            {
                return null;
            }
            // If either is undefined, then it should take on the default value here which is NOT the same as the original clip's default.
            if (a == null || a.IsUndefined)
            {
                a = new Tweenable(defaultValue);
            }
            if (b == null || b.IsUndefined)
            {
                b = new Tweenable(defaultValue);
            }
            return Merge(a, b, aTime, bTime, tolerance);
        }

        /// <summary>
        /// Keeps the anchors within timeRange as clones and, where neighbours were dropped, adds
        /// anchors at Begin and End on the line through the anchors on either side of the cut. For
        /// anchors (0, 0), (100, 10) and (200, 20) restricted to 50..150, only (100, 10) is kept,
        /// (50, 5) is inserted and (150, 15) appended.
        /// </summary>
        public void Restrict(TimeRange timeRange)
        {
            if (this.Anchors != null)
            {
                int index0 = 0;
                for (int i = 0; i < this.Anchors.Count; i++)
                {
                    // The idea here is continue until it's first greater than or equal to timeRange.Begin.
                    if (this.Anchors[i].Time >= timeRange.Begin)
                    {
                        break;
                    }
                    index0 = i + 1;
                }
                // If clip has been trimmed off the cutting room floor...
                if (index0 >= this.Anchors.Count)
                {
                    // Every anchor lies before Begin, so the curve turns into a constant holding
                    // the last anchor's value.
                    this.Value = this.Anchors[this.Anchors.Count - 1].Value;
                    this.Anchors = null;
                    return;
                }
                int indexN = this.Anchors.Count - 1;
                for (int i = this.Anchors.Count - 1; i >= 0; i--)
                {
                    // Basically, continue until it's first less than or equal to timeRange.End.
                    if (this.Anchors[i].Time <= timeRange.End)
                    {
                        break;
                    }
                    indexN = i - 1;
                }
                // Every anchor lies after End: Anchors is cleared and Value is left as it was.
                if (indexN <= -1)
                {
                    this.Anchors = null;
                    return;
                }

                List<AnchorPoint> anchors = this.Anchors;
                this.Anchors = new List<AnchorPoint>();
                for (int i = index0; i <= indexN; i++)
                {
                    this.Anchors.Add(anchors[i].Clone());
                }
                // An interpolated start is added only when an anchor was dropped before Begin and
                // the first kept anchor is strictly after it; an anchor exactly on Begin needs
                // none, and the end below is handled the same way.
                if (index0 > 0)
                {
                    AnchorPoint proxy = anchors[index0];
                    if (proxy.Time > timeRange.Begin)
                    {
                        Point point0 = anchors[index0 - 1].ToPoint();
                        Point pointN = proxy.ToPoint();
                        Line line = Line.FromPoints(point0, pointN);
                        double solveY = line.SolveY(timeRange.Begin);
                        AnchorPoint anchor = new AnchorPoint(timeRange.Begin, solveY);
                        this.Anchors.Insert(0, anchor);
                    }
                }
                if (indexN < anchors.Count - 1)
                {
                    AnchorPoint proxy = anchors[indexN];
                    if (proxy.Time < timeRange.End)
                    {
                        Point point0 = proxy.ToPoint();
                        Point pointN = anchors[indexN + 1].ToPoint();
                        Line line = Line.FromPoints(point0, pointN);
                        double solveY = line.SolveY(timeRange.End);
                        AnchorPoint anchor = new AnchorPoint(timeRange.End, solveY);
                        this.Anchors.Add(anchor);
                    }
                }
            }
        }

        /// <summary>
        /// Moves every anchor in place by nanos; a constant Value has no time and is unaffected.
        /// </summary>
        public void ShiftTime(long nanos)
        {
            if (this.Anchors != null)
            {
                foreach (AnchorPoint anchor in this.Anchors)
                {
                    anchor.Time += nanos;
                }
            }
        }

        /// <summary>
        /// True for any anchor list of two or more, even if all values are equal; Value is not
        /// consulted.
        /// </summary>
        [IgnoreDataMember]
        public bool VariesOverTime { get { return this.Anchors != null && this.Anchors.Count >= 2; } }
    }
}
