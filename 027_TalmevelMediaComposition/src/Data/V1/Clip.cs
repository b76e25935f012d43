using System;
using System.Collections.Generic;
using System.Linq;
using Talmevel.Media.Composition.Analysis;
using Talmevel.Media.Composition.Data.V1.Projections;
using Talmevel.Numerics.Long1;
using UHint = System.UInt32;
using UTime = System.UInt64;

namespace Talmevel.Media.Composition.Data.V1
{
    /// <summary>
    /// A clip is a "ray" of frames within a composition.  The clip runs between a upper left corner and a lower right corner,
    /// which are specified by the RectProjection.  The ray is defined by some set of source frames (file S).  The time range within
    /// the source (timeRangeS) PROJECTS TO the time range of the composition (timeRangeC), so that any frame in S at frame T in
    /// timeRangeS will be projected along the ray as many frames as necessary to span the timeframe timeRangeC.  If the source
    /// time range spans multiple frame timecodes, the destination time range will have the same number of frames.  If the source
    /// time range has a single frame, all destination frames will show that frame (i.e. "clone" it).
    /// </summary>
    public class Clip
    {
        public RectProjection RectProjection;
        public string SourceId;
        public TimeProjection TimeProjection;
        public VolumeProjection VolumeProjection;

        public Clip()
        {                                    
        }

        public Clip(string sourceId, RectProjection rectProjection, TimeProjection timeProjection, VolumeProjection
            volumeProjection = null)
        {
            SourceId = sourceId;
            RectProjection = rectProjection;
            TimeProjection = timeProjection;
            VolumeProjection = volumeProjection;
        }

        /// <summary>
        /// For a set of clips, determine whether any of their destination time ranges overlap.  This checks to see if any two clips (even if 
        /// they are adjacent to each other in the sequence) overlap, but hierarchical structures solve this by placing overlapping content 
        /// in the same shot, so it's reasonable to require non-overlap in a flat list.
        /// </summary>
        /// <param name="clips"></param>
        /// <returns></returns>
        public static bool CheckForTemporalOverlap(IEnumerable<Clip> clips)
        {
            // Only neighbours in list order are compared, so the check finds overlaps only when
            // the clips are sorted by destination begin time. Any clip lacking a destination range
            // is passed over, and its neighbours on either side are not compared with each other.
            bool result = false;

            Clip previous = null;
            foreach (var next in clips)
            {
                if (previous != null && previous.TimeProjection != null && previous.TimeProjection.Destination != null
                    && next.TimeProjection != null && next.TimeProjection.Destination != null)
                {
                    result = Range.SegmentsOverlap(previous.TimeProjection.Destination.Begin,
                        previous.TimeProjection.Destination.End, next.TimeProjection.Destination.Begin,
                        next.TimeProjection.Destination.End);
                    if (result)
                    {
                        break;
                    }
                }

                previous = next;
            }
            
            return result;
        }

        /// <summary>
        /// Determines whether a clip can be inserted into a list of clips without violating the 
        /// "no temporal overlap" constraint.  Returns the index within the sequence where it fits.
        /// </summary>
        /// <param name="clips"></param>
        /// <param name="maybeInsertable"></param>
        /// <returns></returns>
        public static int CheckInsertable(IEnumerable<Clip> clips, Clip maybeInsertable, UTime timeTolerance = 0)
        {
            // The candidate must have a destination range, since every comparison below depends on
            // it.
            if ((maybeInsertable == null) || (maybeInsertable.TimeProjection == null)
                || (maybeInsertable.TimeProjection.Destination == null))
            {
                throw new System.InvalidOperationException(
                    "maybeInsertable must be a clip with a valid time projection.");
            }

            var nClips = clips.Count();
            // An empty list accepts any clip at the front. The same check also keeps previousDest
            // from being null at the last step.
            if (nClips == 0)
            {
                return 0;
            }

            long tolerance = (long)timeTolerance;
            TimeRange maybeInsertableDest = maybeInsertable.TimeProjection.Destination;
            TimeRange previousDest = null;

            int nextIndex = -1;
            foreach (var next in clips)
            {
                nextIndex++;
                
                if (next == null 
                    || next.TimeProjection == null
                    || next.TimeProjection.Destination == null)
                {
                    throw new System.InvalidOperationException(
                        "All clips in list must have a valid time projections.");
                }
                var nextDest = next.TimeProjection.Destination;

                // The tolerance widens the gap only on the following clip's side. For example,
                // with tolerance 100, a clip ending at 1050 still fits in front of one that begins
                // at 1000.
                if (maybeInsertableDest.End < nextDest.Begin + tolerance)
                {
                    // The candidate must begin strictly after the previous clip ends; no tolerance
                    // applies on this side.
                    if (previousDest == null || previousDest.End < maybeInsertableDest.Begin)
                    {
                        return nextIndex;
                    }
                }
                previousDest = nextDest;
            }

                        
            // Here the tolerance counts only when the candidate goes last. A return of -1 means no
            // gap in the layer is wide enough.
            if (previousDest.End - tolerance < maybeInsertableDest.Begin)
                return nClips;
            return -1;
        }

        /// <summary>
        /// Determine whether a list of layers (a layer is a ray of clips that have no temporal overlap) can be merged without anything ending up with 
        /// temporal overlap.  This uses a fast, but approximate, algorithm that ASSUMES that a valid layering is possible (and determines whether
        /// that would be the case) without actually producing the layers.  It is preferred because the determination can be made more quickly, because
        /// it uses less memory, and doesn't require restructuring the timeline if the layers can all be merged.
        /// </summary>
        /// <param name="clips"></param>
        /// <param name="maybeMergeable"></param>
        /// <returns></returns>
        public static bool CheckLayersMergeable(IEnumerable<Clip> clips, 
            List<Clip> maybeMergeable, UTime timeTolerance = 0)
        {
            if (maybeMergeable == null)
            {
                throw new System.ArgumentNullException(nameof(maybeMergeable));
            }

            // Each clip is tested alone against the original layer, not against the layer with
            // earlier candidates added. Two candidates that overlap each other can therefore both
            // pass this check.
            foreach (Clip maybeMergeableClip in maybeMergeable)
            {
                if (CheckInsertable(clips, maybeMergeableClip, timeTolerance) < 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determine if two clips can be merged.  This assumes that they are adjacent to one another, but doesn't check to emnsure that, so you should verify that 
        /// they are not the same clip and that they don't overlap in time before calling this.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool CheckMergeable(Clip a, Clip b, UTime timeTolerance)
        {
            bool result = false;
            if (a != null && b != null)
            {
                // Merging requires the same source, rectangle projections that can be merged, and
                // time projections adjacent to each other within the tolerance; a null on either
                // side means the clips cannot be merged.
                result = a.SourceId == b.SourceId && RectProjection.CheckMergeable(a.RectProjection, b.RectProjection) &&
                         TimeProjection.CheckAdjacent(a.TimeProjection, b.TimeProjection, timeTolerance);
            }
            return result;
        }
        /// <summary>
        /// Clone this clip.
        /// </summary>
        /// <returns></returns>
        public Clip Clone()
        {
            return new Clip
            {
                RectProjection = ((RectProjection == null) ? null : RectProjection.Clone()),
                SourceId = SourceId,
                TimeProjection = ((TimeProjection == null) ? null : TimeProjection.Clone()),
                VolumeProjection = ((VolumeProjection == null) ? null : VolumeProjection.Clone())
            };

        }

        /// <summary>
        /// Clone a list of clips.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static List<Clip> Clone(IEnumerable<Clip> input)
        {
            // A null input gives null rather than an empty list. A null element inside the list
            // throws.
            List<Clip> result = null;
            if (input != null)
            {
                result = new List<Clip>();
                foreach (Clip clip in input)
                {
                    result.Add(clip.Clone());
                }
            }

            return result;
        }
        /// <summary>
        /// Shorten or otherwise mutate the duration of a single clip to match a file or stream.
        /// 
        /// This function must be careful:  For an audio/video file, if the source file is shorter in duration than the composition contains, the right side of the clip's "time
        /// projection" ray should be restricted so we don't encode garbage at the end, but its better to terminate encoding of the file (although this is not perfect) than to 
        /// require a retry.
        /// </summary>
        /// <param name="fileSources"></param>
        /// <param name="fileDiscoveries"></param>
        /// <returns></returns>
        public Range ConstrainTimeByFileSources(Dictionary<string, FileSource> fileSources, Dictionary<string, MediaDiscovery> fileDiscoveries)
        {
            Range fileTimeRange = null;

            // Still images have no source time to cap, so they are returned unchanged with a null
            // range.
            if (!IsImage)
            {
                MediaDiscovery fileDiscovery = null;
                long fileDuration = -1;
                if (!fileDiscoveries.TryGetValue(SourceId, out fileDiscovery))
                {
                    if (fileSources.TryGetValue(SourceId, out FileSource source))
                    {
                        fileDiscovery = source.Discover();
                        if (fileDiscovery != null)
                        {
                            // The discovery is cached in the dictionary the caller passed in, so
                            // later clips from the same source do not have to discover it again.
                            fileDiscoveries.Add(SourceId, fileDiscovery);
                        }
                    }
                }
                if (fileDiscovery != null)
                {
                    var resultCode = fileDiscovery.Result();

                    if (!resultCode.HasValue)
                    {
                        // Uh-oh, this wasn't a valid media file.
                        throw new Exception("Unable to parse discovery result for " + SourceId + ".");
                    }
                    if (resultCode.Value != Discovery.DiscovererResultCode.Ok)
                    {
                        // Uh-oh, this wasn't a valid media file.
                        throw new Exception($"The discovery result was {resultCode} for {SourceId}.");
                    }

                    var duration = fileDiscovery.Duration();

                    // A missing duration becomes -1, which falls into the failure check below, the
                    // same as a source that could not be found.
                    fileDuration = duration ?? -1;

                   
                }
                // If the ffprobe fails for any reason, then we just want to exit the media composition process.
                
                if (fileDuration < 0)
                {
                    throw new Exception("The duration could not be determined for file " + SourceId + ".");
                }

                // We can't have a source limit that extends past the end by even a single nanosecond in gstreamer
                // With Unified Discovery and the way we read bitrates, the cap and duration can be needed to be reduced by
                // up to 5ms (if not more) due to bitrates being read in at nanosecond precision while video media is at frame+ms precision.
                if (TimeProjection.Source.End > fileDuration)
                {
                    // The last allowed source tick is the duration minus one, because a source
                    // range may not reach past the end of the file by even one tick. For example,
                    // with a duration of 1000 and a source end of 1200, the new end is 999 and 201
                    // ticks are cut.
                    var fileEnd = fileDuration - 1;
                    var dupedTime = TimeProjection.Source.End - fileEnd;
                    TimeProjection.Source.End = fileEnd;
                    // The same number of ticks is taken from the end of the destination, so the
                    // source and destination durations stay equal. The returned range is the
                    // destination span that was cut, running from one past the new end through the
                    // old end.
                    fileTimeRange = new Range(TimeProjection.Destination.End - dupedTime, TimeProjection.Destination.End);
                    TimeProjection.Destination.End = fileTimeRange.Min;
                    ++fileTimeRange.Min;
                    RectProjection?.Restrict(TimeProjection.Destination);
                    VolumeProjection?.Restrict(TimeProjection.Destination);
                }
            }
            return fileTimeRange;
        }

        public static void EliminateNegativeSourceTimes(IList<Clip> clips)
        {
            for (int i = 0; i < clips.Count; ++i)
            {
                var clip = clips[i];
                if (clip.TimeProjection.Source != null && clip.TimeProjection.Source.Begin < 0L)
                {                                        
                    // When the source range both begins and ends before zero, it holds nothing the
                    // file can supply, so the clip is dropped. The index is stepped back so that
                    // the next clip is not skipped.
                    if (clip.TimeProjection.Source.End < 0L)
                    {
                        // So the whole clip is pointing to an area before the beginning of the source file
                        // Remove it.
                        clips.RemoveAt(i--);
                    }
                    else
                    {
                        // The destination begin moves forward by the same amount the source begin
                        // is raised to zero. For example, a source begin of -40 moves the
                        // destination begin forward by 40.
                        clip.TimeProjection.Destination.Begin -= clip.TimeProjection.Source.Begin;
                        clip.TimeProjection.Source.Begin = 0L;
                    }
                }
            }
        }

        public bool HasAudio
        {
            get { return TimeProjection != null && TimeProjection.Destination != null && TimeProjection.Source != null && VolumeProjection != null; }
        }

        public bool HasVideo
        {
            get { return RectProjection != null && RectProjection.Destination != null && RectProjection.Source !=null && TimeProjection != null
                    && TimeProjection.Destination != null && TimeProjection.Source != null; }
        }

        public bool IsAudioOnly
        {
            get { return RectProjection == null && TimeProjection != null && TimeProjection.Destination != null && TimeProjection.Source != null 
                    && VolumeProjection != null; }
        }

        public bool IsImage
        {
            // An image has a rectangle projection and a destination time, but no source time and
            // no volume projection.
            get { return RectProjection != null && RectProjection.Destination != null && RectProjection.Source !=null && TimeProjection != null && TimeProjection.Destination != null
                    && TimeProjection.Source == null && VolumeProjection == null; }
        }

        public bool IsVideoOnly
        {
            get { return RectProjection != null && RectProjection.Destination != null && RectProjection.Source !=null && TimeProjection != null &&
                    TimeProjection.Destination != null && TimeProjection.Source != null && VolumeProjection == null;  }
        }


        /// <summary>
        /// For a list of clips, place them into collections such that no clip from the same recording overlaps in time.
        /// 
        /// The algorithm puts things where they don't overlap, and tries to put adjacent clips in the same layer.  This should 
        /// provided "concurrency" when possible.
        /// </summary>
        /// <param name="clips"></param>
        /// <returns></returns>
        public static List<List<Clip>> Layer(IEnumerable<Clip> clips, ulong timeTolerance = 0)
        {
            List<List<Clip>> result = new List<List<Clip>>();
            int count = clips.Count();

            if (count == 0)
            {
                return result;
            }
            else if (count == 1)
            {
                result.Add(new List<Clip> { clips.First() });
                return result;
            }

            // This is a little tricky:  The result will produce more layers than necessary because it does not optimize
            // for minimal concurrency.  A second pass will eliminate layers that should be combined.
            var sourceIdToResultListIndex = new Dictionary<string, int>();
            foreach (var clip in clips)
            {
                int resultIndex = 0;
                if (!sourceIdToResultListIndex.TryGetValue(clip.SourceId, out resultIndex))
                {
                    // This is the first clip for the source file
                    resultIndex = result.Count;
                    result.Add(new List<Clip> { clip });
                    sourceIdToResultListIndex[clip.SourceId] = resultIndex;
                }
                else
                {
                    // This is a subsequent clip from a particular file
                    List<Clip> layer = result[resultIndex];
                    int insertionIndex = CheckInsertable(layer, clip, timeTolerance);
                    if (insertionIndex < 0)
                    {
                        // The clip couldn't be placed in any of the existing layers
                        layer = new List<Clip> { clip };
                        result.Add(layer);
                    }
                    else
                    {
                        layer.Insert(insertionIndex, clip);
                    }
                }
            }

            // result has been constructed where every layer has no temporal overlap, but the layers are greedily constructed
            // rather than optimally costructed.
            bool optimize = true;
            // The merging passes repeat until one full pass merges nothing, because each merge can
            // make new merges possible. Only later layers are folded into earlier ones, which
            // keeps the earlier layer order.
            while (optimize)
            {
                optimize = false;
                // Do a pairwise analysis.  If outer layer can merge with any inner layer, nest with it
                // and remove the outer layer.
                for (int outerLayerIndex = 0; outerLayerIndex < result.Count - 1; ++outerLayerIndex)
                {
                    List<Clip> outerLayer = result[outerLayerIndex];
                    for (int innerLayerIndex = outerLayerIndex + 1; innerLayerIndex < result.Count; ++innerLayerIndex)
                    {
                        List<Clip> innerLayer = result[innerLayerIndex];
                        if (CheckLayersMergeable(outerLayer, innerLayer, timeTolerance))
                        {
                            MergeLayers(outerLayer, innerLayer, timeTolerance);
                            // The index is stepped back so that the layer which moved into this
                            // slot is also checked.
                            result.RemoveAt(innerLayerIndex--);
                            optimize = true;
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Merge the list of clips with the destination clips in their respective indeces.  Both clips must have time projections.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        public static Clip MergeAdjacent(Clip a, Clip b)
        {
            Clip result = null;

            if (a != null && b != null)
            {
                // Both clips must have time projections, because their destination ranges are used
                // to merge the rectangle and volume projections. The merged clip takes the source
                // id of the first clip.
                result = new Clip(
                    a.SourceId,
                    RectProjection.MergeAdjacent(a.RectProjection, b.RectProjection, a.TimeProjection.Destination, b.TimeProjection.Destination),
                    TimeProjection.MergeAdjacent(a.TimeProjection, b.TimeProjection),
                    VolumeProjection.MergeAdjacent(a.VolumeProjection, b.VolumeProjection, a.TimeProjection.Destination, b.TimeProjection.Destination)
                    );

                if (result.RectProjection != null)
                {
                    result.RectProjection.Restrict(result.TimeProjection.Destination);
                    result.RectProjection.Normalize(result.TimeProjection.Destination);
                }

                result.VolumeProjection?.Restrict(result.TimeProjection.Destination);
            }

            return result;
        }

        /// <summary>
        /// Merges the source layer into the destination layer.
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="source"></param>
        public static void MergeLayers(IList<Clip> destination, IEnumerable<Clip> source, ulong timeTolerance = 0)
        {
            if (source == null)
            {
                throw new System.ArgumentNullException(nameof(source));
            }

            foreach (Clip clip in source)
            {
                // The clips are inserted one at a time, so each clip is checked against the layer
                // as it now stands. If a clip fails, any clips already inserted remain in the
                // destination.
                int insertionIndex = CheckInsertable(destination, clip, timeTolerance);
                if (insertionIndex < 0)
                {
                    throw new System.InvalidOperationException("The layers are not mergeable.");
                }
                destination.Insert(insertionIndex, clip);
            }
        }

        /// <summary>
        /// Change the time extents of a clip by the specified number of ticks (nanoseconds).
        /// </summary>
        /// <param name="nanos"></param>
        public void ShiftTime(long nanos)
        {
            // Only the destination time moves; the source time is left as it is. The rectangle and
            // volume projections move by the same amount so their keyframes stay lined up.
            if (TimeProjection != null && TimeProjection.Destination != null)
            {
                TimeProjection.Destination.Begin += nanos;
                TimeProjection.Destination.End += nanos;
            }
            RectProjection?.ShiftTime(nanos);
            VolumeProjection?.ShiftTime(nanos);
        }

        /// <summary>
        /// Merge adjacent clips resulting in as simple of a clip list as possible.
        /// </summary>
        /// <param name="inputClips"></param>
        /// <param name="timeTolerance"></param>
        /// <returns></returns>
        public static List<Clip> Simplify(IList<Clip> inputClips, UTime timeTolerance)
        {
            List<Clip> result = new List<Clip>();

            Clip runningClip = null;
            for (int nextIndex = 0; nextIndex < inputClips.Count; ++nextIndex)
            {
                var next = inputClips[nextIndex];
                if (runningClip == null)
                {
                    // The running clip is always a clone or a newly merged clip, so the input
                    // clips are never changed.
                    runningClip = next.Clone();
                }
                else if (
                        CheckMergeable(runningClip, next, timeTolerance))
                {
                    runningClip = MergeAdjacent(runningClip, next);
                }
                else
                {
                    result.Add(runningClip);
                    runningClip = next.Clone();
                }
            }
            if (runningClip != null)
            {
                result.Add(runningClip);
            }

            return result;
        }

        /// <summary>
        /// Split this clip into two clips.  The first clip goes from the beginning to the specified tick.  The
        /// second clip goes from the specified tick to the end.  If the specified tick isn't inside the clip
        /// then the first entry is an unchanged copy and the second entry is null.  Its up to you to handle that in the clip list.
        /// </summary>
        /// <param name="tick"></param>
        /// <returns></returns>
        public Tuple<Clip, Clip> Split(long tick)
        {
            Clip Clip1 = null;
            Clip Clip2 = null;

            Clip1 = this.Clone();

            if (this.TimeProjection != null && this.TimeProjection.Destination != null
                && this.TimeProjection.Destination.Begin < tick
                && this.TimeProjection.Destination.End > tick)
            {
                // We make the cut
                Clip2 = this.Clone();

                // Destination ranges include both ends. The first part ends one tick before the
                // cut, and the second part starts at the cut.
                Clip1.TimeProjection.Destination.End = tick - 1;
                Clip2.TimeProjection.Destination.Begin = tick;

                // If there's a source, then we have to divvy it up.
                if (this.TimeProjection.Source != null)
                {
                    // Arithmetic errors here introduce subtle problems in timing. (a problem with gst_timestamp composer)
                    // Now we do arithmetic our own way and set the times to exactly what we computed.

                    long sourceD = this.TimeProjection.Source.Duration;
                    long destinationD = this.TimeProjection.Destination.Duration;
                    long clip1Source = Clip1.TimeProjection.Destination.Duration;

                    if (destinationD != sourceD)
                    {
                        // When the source and destination durations differ, the first part's
                        // source length is scaled by their ratio and rounded to the nearest tick.
                        // For example, a destination of 100, a source of 50 and a first part of 40
                        // give a source length of 20.
                        clip1Source = (long)((0.5 + (((double) clip1Source) * sourceD / destinationD)));
                    }
                    // The two source parts touch without a gap, so the second part begins one tick
                    // after the first ends.
                    Clip1.TimeProjection.Source.End = Clip1.TimeProjection.Source.Begin + clip1Source - 1L;
                    Clip2.TimeProjection.Source.Begin = Clip1.TimeProjection.Source.End + 1L;
                }

                // Each part's rectangle and volume projections are cut back to its own destination
                // range.
                Clip1.RectProjection?.Restrict(Clip1.TimeProjection.Destination);
                Clip1.VolumeProjection?.Restrict(Clip1.TimeProjection.Destination);
                Clip2.RectProjection?.Restrict(Clip2.TimeProjection.Destination);
                Clip2.VolumeProjection?.Restrict(Clip2.TimeProjection.Destination);
            }

            return new Tuple<Clip, Clip>(Clip1, Clip2);
        }

        /// <summary>
        /// Given a of time points corresponding to the beginnings of slide changes, split each clip
        /// so that the "break point" becomes an actual breaking point.
        /// </summary>
        /// <param name="clips"></param>
        /// <param name="ticks"></param>
        /// <returns></returns>
        public static List<Clip> Split(IList<Clip> clips, long[] ticks)
        {
            List<Clip> result = null;

            if (clips != null)
            {
                // Clone, so that what we modify does not affect the provided list.
                result = Clip.Clone(clips);

                if (ticks != null && ticks.Length > 0 && clips.Count > 0)
                {
                    int ix = 0;
                    long currentTick = ticks[ix];
                    for (int i=0; i < result.Count; ++i)
                    {
                        Clip clip = result[i];
                        // The cut points must be sorted in ascending order. Any cut at or before
                        // the clip's begin is passed over, so each clip is cut at most once, at
                        // the first point inside it.
                        while (ix < ticks.Length && currentTick <= clip.TimeProjection.Destination.Begin)
                        {
                            // Inspect next tick, which may result in a split down-wind.
                            ++ix;
                            if (ix < ticks.Length)
                            {
                                currentTick = ticks[ix];
                            }
                        }

                        if (ix < ticks.Length && currentTick > clip.TimeProjection.Destination.Begin && currentTick < clip.TimeProjection.Destination.End)
                        {
                            Tuple<Clip, Clip> splitClips = clip.Split(currentTick);
                            if (splitClips != null && splitClips.Item1 != null)
                            {
                                result[i] = splitClips.Item1; // remember, we cloned at the head of the function.
                                if (splitClips.Item2 != null)
                                {
                                    // The second part is placed right after the first, so it is
                                    // visited next and may be cut again by a later point.
                                    result.Insert(i+1, splitClips.Item2);
                                }
                            }
                            else
                            {
                                throw new System.ApplicationException("This should never happen.  Something is wrong.");
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Given a collection of layers (hopefully each being a subset of a cohesive timeline), move back clips so that items that 
        /// "almost" connect actually connect.
        /// </summary>
        /// <param name="clips"></param>
        /// <param name="timeTolerance"></param>
        /// <returns></returns>
        public static void TightenClipTimes(IList<Clip> clips, UTime timeTolerance = 100)
        {
            if (clips.Count < 2)
            {
                return; // nothing to tighten
            }

            // Only gaps or overlaps whose size is within this tolerance are closed. Bigger gaps
            // are left as they are, but they still move by all the earlier adjustments.
            long lowGoalPosts = (long)timeTolerance;
            
            long cumulativeAdjustment = 0;

            Clip prevClip = clips[0];

            if (prevClip.TimeProjection == null || prevClip.TimeProjection.Destination == null)
            {
                throw new System.NotImplementedException("The first clip was missing a time projection.");
            }

            for (int nextIndex = 1; nextIndex < clips.Count; ++nextIndex )
            {
                var nextClip = clips[nextIndex];
                if (nextClip.TimeProjection == null || nextClip.TimeProjection.Destination == null)
                {
                    throw new System.NotImplementedException($"Clip {nextIndex} was missing a time projection.");
                }

                // The adjustments so far are applied first, so each gap is measured against the
                // previous clip in its new position.
                nextClip.TimeProjection.Destination.Begin += cumulativeAdjustment;
                nextClip.TimeProjection.Destination.End += cumulativeAdjustment;

                // This is the shift that makes the next clip begin exactly one tick after the
                // previous clip ends. For example, a previous end of 999 and a next begin of 1003
                // give a shift of -3.
                long prevCorrection = 1 + prevClip.TimeProjection.Destination.End - nextClip.TimeProjection.Destination.Begin;
                if ( Math.Abs(prevCorrection) <= lowGoalPosts)
                {
                    cumulativeAdjustment += prevCorrection;
                    nextClip.TimeProjection.Destination.Begin += prevCorrection;
                    nextClip.TimeProjection.Destination.End += prevCorrection;
                }

                // The adjustment is applied to the rectangle and volume projections only after it
                // is final. The destination range itself was shifted above.
                nextClip.RectProjection?.ShiftTime(cumulativeAdjustment);
                nextClip.VolumeProjection?.ShiftTime(cumulativeAdjustment);

                prevClip = nextClip;
            }
        }

        /// <summary>
        /// Retrieve the time range of the clip.
        /// </summary>
        /// <returns></returns>
        public Range TimeRange()
        {
            Range result = null;
            if ( TimeProjection != null && TimeProjection.Destination != null)
            {
                result = new Range(TimeProjection.Destination.Begin, TimeProjection.Destination.End);
            }
            return result;
        }

    }        
}
