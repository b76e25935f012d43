using System.Collections.Generic;
using Talmevel.Numerics.Long1;
using System;
using Talmevel.Common;
using Talmevel.Media.Composition.Analysis;

namespace Talmevel.Media.Composition.Data.V1
{
    /// <summary>
    /// Represents a layer of clips that should be composed together.  Clips in the same layer
    /// may not overlap in time.
    /// A layer also has a notion of a unique integer z-index.
    /// </summary>
    public class Layer
    {
        #region Constructors
        
        public Layer()
        {
            // Required by the XmlSerializer.
        }

        public Layer(int zOrder, List<Clip> clips)
        {
            ZOrder = zOrder;
            Clips = clips;
        }

        #endregion Constructors

        #region Fields

        public List<Clip> Clips;

        /// <summary>
        /// Z-order of higher values than this layer should be in front of or obscure
        /// this layer.  Z-order of lower values should be behind or obscured
        /// by this layer.
        /// </summary>
        public int ZOrder;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Returns the non-null ranges each clip reports. Timeline only checks whether this list is
        /// empty before it prunes degenerate clips.
        /// </summary>
        public List<Range> ConstrainTimeByFileSources(Dictionary<string, FileSource> fileSources, Dictionary<string, MediaDiscovery> fileDiscoveries)
        {
            var overlappingTimeRanges = new List<Range>();
            if (this.Clips != null)
            {
                foreach (var clip in this.Clips)
                {
                    var overlappingRange = clip.ConstrainTimeByFileSources(fileSources, fileDiscoveries);
                    if (overlappingRange != null)
                    {
                        overlappingTimeRanges.Add(overlappingRange);
                    }
                }
            }

            return overlappingTimeRanges;
        }

        /// <summary>
        /// Make new layers by cross-fading each of this layer's pairs of visual clips that are
        /// adjacent in time, if such pairs exist.
        /// </summary>
        public List<Layer> CrossfadeAllAdjacentVisualClips(Dictionary<string, MediaDiscovery> fileDiscoveries, Dictionary<string, FileSource> fileSources, long crossfadeDuration, long timelineDuration, bool onlySameFileSource)
        {
            // Fewer than two clips cannot form a pair. A null result, not an empty list, means
            // "leave this layer alone".
            if (Clips == null || Clips.Count < 2)
            {
                return null;
            }

            // Each crossfade is split between the two clips. For example, 500 becomes 250 of extra
            // tail on the earlier clip and 250 of extra head on the later one. Odd durations lose
            // 1 to integer division.
            long crossfadeHalf = crossfadeDuration / 2;


            int numCrossfades = 0;

            // New layers get z-order -1 as a placeholder. The timeline renumbers them afterwards
            // through AssignZOrderByListOrder.
            Layer mainLayer = new Layer(-1, new List<Clip>());
            List<Layer> aggregatedLayers = new List<Layer>()
            {
                mainLayer
            };

            Clip lastVisualClip = null;
            // Initialized to false to avoid "use of unassigned local" compile warning.
            bool lastClipIsVisual = false;
            // Initialized to -1 to avoid possible "use of unassigned local" compile warning.
            long lastClipDuration = -1;
            foreach (var clip in this.Clips)
            {
                // The clip is cloned so that the original layer stays untouched. The clones are
                // what get extended.
                var currentClip = clip.Clone();
                long currentClipDuration = 0;
                
                bool isVisual = false;

                if (clip.IsVideoOnly)
                {
                    MediaDiscovery discovery;
                    if (!fileDiscoveries.TryGetValue(currentClip.SourceId, out discovery))
                    {
                        throw new InvalidOperationException("There was no discovery for a video clip with source id \"" + currentClip.SourceId + "\".");
                    }

                    long? currentClipDurationN = discovery.Duration();
                    // A null duration is mapped to -1 so that a single check below rejects it.
                    currentClipDuration = currentClipDurationN == null ? -1 : (long)currentClipDurationN;
                    if (currentClipDuration == -1)
                    {
                        throw new InvalidOperationException("Failed to determine duration for video source id \"" + currentClip.SourceId + "\".");
                    }

                    isVisual = true;
                }
                else if (currentClip.IsImage)
                {
                    isVisual = true;
                }

                // Clips are emitted one iteration late, so the previous clip can still have its
                // tail lengthened before it is stored.
                if (lastVisualClip != null)
                {
                    // Always add the last visual clip to the main layer.
                    mainLayer.Clips.Add(lastVisualClip);
                    // The "+ 1" comes from inclusive ends. A clip ending at 999 is adjacent to one
                    // beginning at 1000, and overlapping pairs also qualify.
                    if (isVisual && lastClipIsVisual && lastVisualClip.TimeProjection.Destination.End + 1 >= currentClip.TimeProjection.Destination.Begin)
                    {
                        if (!onlySameFileSource || lastVisualClip.SourceId == currentClip.SourceId)
                        {
                            ++numCrossfades;
                            // Each crossfade starts a new layer, so the two overlapping clips
                            // never share a layer. Clips in a layer must not overlap.
                            mainLayer = new Layer(-1, new List<Clip>());
                            aggregatedLayers.Add(mainLayer);

                            // Construct some stuff used below for fudging the timing
                            ChkExpect.IsNotNull(currentClip.SourceId, "{0}.{1}", "currentClip", "SourceId");
                            FileSource fileSource = null;
                            if (!fileSources.TryGetValue(currentClip.SourceId, out fileSource))
                            {
                                throw new InvalidOperationException("The timeline did not have file source with id \"" + currentClip.SourceId + "\".");
                            }

                            // We need to sneak in a few more frames.
                            long lastAddedDuration = crossfadeHalf;
                            // For video, the tail extension is capped by the frames left in the
                            // file. For example, with a duration of 10000 and a source end of
                            // 9899, the limit is 10000-9899-1=100.
                            if (lastVisualClip.IsVideoOnly)
                            {
                                // The clip has known frames, so we should watch the frame count
                                // to avoid duplicating frames.

                                lastAddedDuration = Math.Min(lastAddedDuration, lastClipDuration - lastVisualClip.TimeProjection.Source.End - 1);
                                // Time dilation by rate mismatch is okay for a end-to-end
                                // fade, but not okay for a fade to black. So in the general
                                // case we should find a time shift that shifts source and
                                // destination by the same amount.
                                lastVisualClip.TimeProjection.Source.End += lastAddedDuration;
                            }
                            // Images have no source range to consume, so only their destination
                            // end moves.
                            lastVisualClip.TimeProjection.Destination.End += lastAddedDuration;

                            // Check for overshoot of timeline duration, and push back
                            // by the overshoot amount.
                            if (lastVisualClip.TimeProjection.Destination.End >= timelineDuration)
                            {
                                // The shift trims the end back to timelineDuration - 1, the last
                                // valid inclusive time.
                                long timeShift = lastVisualClip.TimeProjection.Destination.End - timelineDuration + 1;

                                lastVisualClip.TimeProjection.Destination.End -= timeShift;

                                lastAddedDuration -= timeShift;

                                // The source end is reduced even for images, whose extension never
                                // touched it.
                                lastVisualClip.TimeProjection.Source.End -= timeShift;
                            }

                            long addedDuration = crossfadeHalf;
                            if (currentClip.IsVideoOnly)
                            {
                                // The head extension cannot reach before PtsBegin, and it is
                                // clamped at 0 when the clip already starts there.
                                addedDuration = Math.Max(0, Math.Min(addedDuration, currentClip.TimeProjection.Source.Begin - fileSource.PtsBegin));
                                currentClip.TimeProjection.Source.Begin -= addedDuration;
                            }

                            currentClip.TimeProjection.Destination.Begin -= addedDuration;
                            // Going below zero is undone: the source begins later by the same
                            // amount and the added duration shrinks.
                            if (currentClip.TimeProjection.Destination.Begin < 0)
                            {
                                currentClip.TimeProjection.Source.Begin -= currentClip.TimeProjection.Destination.Begin;
                                addedDuration += currentClip.TimeProjection.Destination.Begin;
                                currentClip.TimeProjection.Destination.Begin = 0;
                            }

                            // The fade spans both extensions. For example, 250 + 250 gives a 500
                            // ns fade-in of the later clip from alpha 0 to 1, over the earlier
                            // clip in the layer below.
                            long fadeDuration = addedDuration + lastAddedDuration;
                            if (fadeDuration > 0)
                            {
                                currentClip.RectProjection.Alpha = new Tweenable(currentClip.TimeProjection.Destination.Begin, 0.0, currentClip.TimeProjection.Destination.Begin + fadeDuration, 1.0);
                            }

                        }
                    }
                }

                // Preparation for next iteration
                lastVisualClip = currentClip;
                lastClipIsVisual = isVisual;
                lastClipDuration = currentClipDuration;
            }

            // Flushes the final clip held back by the one-iteration delay.
            mainLayer.Clips.Add(lastVisualClip);

            // When no pair qualified, null is returned so that the caller keeps the original
            // layer.
            if (numCrossfades == 0)
            {
                aggregatedLayers = null;
            }

            return aggregatedLayers;
        }
        
        public void ShiftTime(long shift)
        {
            if (Clips != null)
            {
                foreach (var clip in Clips)
                {
                    clip.ShiftTime(shift);
                }
            }
        }

        public Range TimeRange()
        {
            Range timeRange = null;
            if (Clips != null)
            {
                foreach (var clip in Clips)
                {
                    var clipRange = clip.TimeRange();
                    if (clipRange != null)
                    {
                        if (timeRange == null)
                        {
                            timeRange = clipRange;
                        }
                        else
                        {
                            // Widens the first clip's range in place, so that Range object is
                            // modified.
                            timeRange.Include(clipRange.Min);
                            timeRange.Include(clipRange.Max);
                        }
                    }
                }
            }

            return timeRange;
        }

        #endregion Methods
    }
}
