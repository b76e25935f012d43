/*
 * Holds a gain curve for an audio clip, either a constant or anchor points in destination time.
 * Create carries a source file's gain anchors through a TimeProjection, MergeAdjacent joins the
 * gains of two consecutive clips with the audio gain tolerance and default, and Muted and
 * Unchanged give constant gains of 0 and 1.
 */
using Talmevel.Common;
using Talmevel.Media.Common.Data.Composition.V1;
using System;
using System.Collections.Generic;

namespace Talmevel.Media.Composition.Data.V1.Projections
{
    public class VolumeProjection
    {
        public Tweenable Gain;

        public static bool CheckEqual(VolumeProjection a, VolumeProjection b)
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
                result = Tweenable.CheckEqual(a.Gain, b.Gain);
            }

            return result;
        }

        public static VolumeProjection Create(TimeProjection clipTime, IReadOnlyList<AnchorPoint> sourceGain, string sourceFile)
        {
            ChkArg.IsNotNull(clipTime, nameof(clipTime));
            ChkArg.IsNotNull(clipTime.Source, $"{nameof(clipTime)}.{nameof(clipTime.Source)}");
            ChkArg.IsNotNull(clipTime.Destination, $"{nameof(clipTime)}.{nameof(clipTime.Destination)}");
            ChkArg.IsNotNull(sourceGain, nameof(sourceGain));
            ChkArg.IsNotNullOrWhiteSpace(sourceFile, nameof(sourceFile));
            VolumeProjection volume = new VolumeProjection(new Tweenable(clipTime.TransformSourceToDestination(sourceGain)));
            // Sanitize some results.
            if (volume.Gain.Anchors.Count == 0)
            {
                // The gain list comes back empty when no anchor reaches the source range: if every
                // anchor lies before Source.Begin the clip takes the last anchor's value as a
                // constant gain, and if every anchor lies after Source.End the method throws.
                AnchorPoint source = sourceGain[sourceGain.Count - 1];
                if (source.Time <= clipTime.Source.Begin)
                {
                    volume = new VolumeProjection(source.Value);
                }
                else
                {
                    throw new InvalidOperationException($"Failed to extract audio gain for segment {clipTime.Source} of {sourceFile}.");
                }
            }

            return volume;
        }

        /// <summary>
        /// Returns null only when both are null; otherwise a missing or undefined gain is treated
        /// as Constants.AudioGainDefault, and the result's Gain is null when neither gain is
        /// defined.
        /// </summary>
        public static VolumeProjection MergeAdjacent(VolumeProjection a, VolumeProjection b, TimeRange aTime, TimeRange bTime)
        {
            if (a == null && b == null)
            {
                return null;
            }

            return
                new VolumeProjection(Tweenable.Merge(a?.Gain, b?.Gain, aTime, bTime, Constants.AudioGainTolerance, Constants.AudioGainDefault));
        }

        public VolumeProjection()
        {
        }
        public VolumeProjection(double gain)
        {
            this.Gain = new Tweenable(gain);
        }
        public VolumeProjection(Tweenable gain)
        {
            this.Gain = gain;
        }

        public VolumeProjection Clone()
        {
            return new VolumeProjection(this.Gain?.Clone());
        }

        public static VolumeProjection Muted()
        {
            return new VolumeProjection(0.0);
        }

        public static VolumeProjection Unchanged()
        {
            return new VolumeProjection(1.0);
        }

        /// <summary>
        /// Restrict and ShiftTime only touch anchors, so a constant gain passes through unchanged
        /// and a null Gain is skipped.
        /// </summary>
        public void Restrict(TimeRange timeRange)
        {
            this.Gain?.Restrict(timeRange);
        }

        public void ShiftTime(long nanos)
        {
            this.Gain?.ShiftTime(nanos);
        }

    }
}
