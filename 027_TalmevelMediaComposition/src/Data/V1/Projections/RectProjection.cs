/*
 * Describes how a rectangle of a source video maps onto a destination rectangle, with an optional
 * alpha curve over time. Equality compares all three parts, while mergeability ignores alpha
 * because MergeAdjacent rebuilds it from both inputs through Tweenable.Merge. Normalize drops an
 * alpha that adds nothing and otherwise validates it, and Restrict and ShiftTime pass time edits
 * on to the alpha alone, since the rectangles carry no timing.
 */
using Newtonsoft.Json;
using Talmevel.Common;
using Talmevel.Media.Common.Data.Composition.V1;
using System;

namespace Talmevel.Media.Composition.Data.V1.Projections
{
    public class RectProjection
    {
        public RectProjection()
        {
        }
        public RectProjection(VideoRect source, VideoRect destination = null, Tweenable alpha = null)
        {
            this.Alpha = alpha;
            this.Destination = destination;
            this.Source = source;
        }
        /// <summary>
        /// A null Alpha means no alpha curve; Normalize turns an undefined or default-valued alpha
        /// into null.
        /// </summary>
        public Tweenable Alpha;
        public VideoRect Destination;
        public VideoRect Source;

        public static bool CheckEqual(RectProjection a, RectProjection b)
        {
            bool result = false;
            if (a == null && b == null)
            {
                result = true;
            }
            else if (a == null || b == null)
            {
                result = false;
            }
            else
            {
                result =
                    Tweenable.CheckEqual(a.Alpha, b.Alpha) &&
                        VideoRect.CheckEqual(a.Destination, b.Destination) &&
                        VideoRect.CheckEqual(a.Source, b.Source);
            }

            return result;
        }

        public static bool CheckMergeable(RectProjection a, RectProjection b)
        {
            bool result = false;
            if (a == null && b == null)
            {
                result = true;
            }
            else if (a == null || b == null)
            {
                result = false;
            }
            else
            {
                result =
                    VideoRect.CheckEqual(a.Destination, b.Destination) &&
                        VideoRect.CheckEqual(a.Source, b.Source);
            }

            return result;
        }

        public RectProjection Clone()
        {
            Tweenable alphaClone = this.Alpha?.Clone();
            VideoRect destinationClone = this.Destination == null ? null : this.Destination.Clone();
            return new RectProjection(this.Source == null ? null : this.Source.Clone(), destinationClone, alphaClone);
        }

        /// <summary>
        /// Both null gives null and exactly one null throws; the rectangles are copied from a only,
        /// so b's rectangles survive only when they match a's, which CheckMergeable tests.
        /// </summary>
        public static RectProjection MergeAdjacent(RectProjection a, RectProjection b, TimeRange aTime, TimeRange bTime)
        {
            RectProjection result = null;
            if (a != null && b != null)
            {
                ChkExpect.IsNotNull(aTime, nameof(aTime));
                ChkExpect.IsNotNull(bTime, nameof(bTime));
                // If both alphas are null or undefined the merged Alpha is null; otherwise a
                // missing side is filled with Constants.AlphaDefault before the curves are joined
                // over aTime and bTime.
                result =
                    new RectProjection(a.Source?.Clone(),
                                       a.Destination?.Clone(),
                                       Tweenable.Merge(a.Alpha, b.Alpha, aTime, bTime, Constants.AlphaTolerance, Constants.AlphaDefault)
                    );
            }
            else if (a != null || b != null)
            {
                throw new InvalidOperationException("The clips are not mergeable.");
            }

            return result;
        }

        public void Normalize(TimeRange timeRange)
        {
            if (this.Alpha != null)
            {
                // Undefined means no Value and fewer than two anchors; in that case, or when every
                // value lies within Constants.AlphaTolerance of the default, Alpha is cleared and
                // validation is skipped.
                if (this.Alpha.IsUndefined || this.Alpha.CheckEffectivelyEqual(Constants.AlphaDefault, Constants.AlphaTolerance))
                {
                    this.Alpha = null;
                    return;
                }
                // CheckNormal fails when both Value and Anchors are set, when there are fewer than
                // two anchors, when anchor times are not increasing, or when anchors fall outside
                // timeRange.
                if (!this.Alpha.CheckNormal(timeRange))
                {
                    throw new InvalidOperationException(
                        string.Format("There is something wrong with the definition of alpha for this clip.\nTimeRange={0}\nAlpha={1}",
                            JsonConvert.ToString(timeRange),
                            JsonConvert.ToString(this.Alpha))
                    );
                }
            }
        }

        public void Restrict(TimeRange timeRange)
        {
            this.Alpha?.Restrict(timeRange);
        }

        public void ShiftTime(long nanos)
        {
            this.Alpha?.ShiftTime(nanos);
        }

    }
}
