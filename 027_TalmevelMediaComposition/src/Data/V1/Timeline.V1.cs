/*
 * Holds a composition as a canvas size, a duration in nanoseconds, z-ordered layers of clips and
 * the file inputs those clips name by id, and edits it in place. The editing passes (trimming to
 * real source extents, crossfading neighbours, fading out at the end, covering late-starting media
 * with a still first frame) resolve clip ids through a dictionary built by FileSource.IndexById
 * over Sources. Several passes finish by renumbering z-orders from list order. The PTS workaround
 * needs layers already in non-decreasing z-order and sets each input's PtsBegin, which crossfading
 * later reads. The check methods report problems without changing anything.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using Talmevel.Common;
using Talmevel.Common.Utilities;
using Talmevel.Media.Composition.Analysis;
using Talmevel.Numerics.Long1;
using Talmevel.Log.Operation;
using Talmevel.Media.Common.Encoding;
using Talmevel.Media.Common.Thumbnailing;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.Composition.Data.V1.Projections;
using Talmevel.Media.MediaDetection;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Platform;
using Talmevel.Settings;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Storage.Scratch;
using System.Threading;
using TimeUtil = Talmevel.Numerics.Time.Util;

namespace Talmevel.Media.Composition.Data.V1
{
    /// <summary>
    /// Describes a timeline.
    /// </summary>
    [XmlRoot]
    public class Timeline
    {
        #region Fields

        /// <summary>
        /// The canvas size, in pixels.
        /// </summary>
        public VideoSize CanvasSize;

        /// <summary>
        /// The proverbial duration, in nanoseconds.
        /// </summary>
        public long Duration;

        /// <summary>
        /// A list of timeline layers.  This list must be ordered so
        /// that the z-orders are non-decreasing. However, multiple
        /// layers may have equal z-order; the final placement of objects
        /// with equal z-order is undefined.
        /// </summary>
        /// <remarks>
        /// The XML Schema generator does not support exposing this property
        /// as a read-only property.
        /// </remarks>
        public List<Layer> Layers;

        /// <summary>
        /// A list of the timeline's media sources.
        /// </summary>
        public List<FileSource> Sources;

        #endregion Fields

        #region Constructors
        
        /// <summary>
        /// Parameterless constructor that's required by the XmlSerializer.
        /// </summary>
        public Timeline()
        {
            // Required by the XmlSerializer.
        }

        /// <summary>
        /// Starts with empty Layers and Sources lists, which methods that enumerate them without a
        /// null check depend on.
        /// </summary>
        public Timeline(VideoSize canvasSize, long duration)
        {
            this.CanvasSize = canvasSize;
            this.Duration = duration;
            this.Layers = new List<Layer>();
            this.Sources = new List<FileSource>();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Sets each layer's z-order to its list index.
        /// </summary>
        public void AssignZOrderByListOrder()
        {
            if (this.Layers == null)
            {
                return;
            }

            // Indices are distinct and increasing, so afterwards CheckLayerOrderMatchesZOrder
            // holds; inserted layers with placeholder z-orders such as -1 or int.MinValue get real
            // values here.
            for (int i = 0; i < this.Layers.Count; ++i)
            {
                this.Layers[i].ZOrder = i;
            }
        }

        /// <summary>
        /// Fades out the last visual clip of each layer that ends exactly at the timeline's end,
        /// lengthening it by backfadeDuration and padding the timeline, and returns whether any
        /// clip changed. Every layer needs at least one clip, and each visual clip that reaches the
        /// end needs a discovery with a known duration, images included.
        /// </summary>
        public bool BackfadeIfAppropriate(Dictionary<string, MediaDiscovery> fileDiscoveries, long backfadeDuration)
        {
            bool hasChanged = false;
            // Captured before the loop: once one layer is extended Duration grows, but later
            // layers are still compared against the original end.
            var timelineDuration = this.Duration;
            // Padded length is the old duration plus the fade plus the configured trailing
            // blackness; it is assigned rather than added, so several extended layers still give
            // one padding.
            var timelineDurationWithPadding = this.Duration + backfadeDuration + TimeUtil.TimeSpanToNanos(SettingsProvider<Properties.Settings>.Default.TrailingBlackness);
            foreach (Layer layer in this.Layers)
            {
                Clip clip = layer.Clips.LastOrDefault();
                ChkExpect.IsNotNull(clip, "An empty timeline layer was encountered.");

                // Only handle visual clips.
                if (clip.IsVideoOnly || clip.IsImage)
                {
                    if (Constants.AudioOnlySourceId != clip.SourceId)
                    {
                        // Does the clip end at the end of the overall timeline?
                        if (clip.TimeProjection.Destination.End + 1 == timelineDuration)
                        {
                            // Destination End is inclusive, so a clip ending at Duration - 1
                            // reaches the end; the discovery is looked up before the source test,
                            // so a missing entry throws even for a clip without a source range.
                            MediaDiscovery discovery = null;
                            if (!fileDiscoveries.TryGetValue(clip.SourceId, out discovery))
                            {
                                throw new InvalidOperationException("Failed to find media discovery info for clip with source with id " + clip.SourceId + ".");
                            }

                            // Used next to require enough unused source after the clip: with media
                            // 10000 long, a source end of 7999 and a 2000 fade, 10000 - 1 - 7999 =
                            // 2000 passes and the source end moves to 9999, the last available
                            // time; a source end of 8000 leaves the clip unchanged.
                            long? clipDuration = discovery.Duration();
                            if (clipDuration == null)
                            {
                                throw new InvalidOperationException("Failed to find duration for clip with source with id " + clip.SourceId + ".");
                            }

                            // Check that the clip has no source frames to consume, or
                            // enough frames beyond its end to be extended.
                            if (clip.TimeProjection.Source == null ||
                                clipDuration - 1 - clip.TimeProjection.Source.End >= backfadeDuration)
                            {
                                // Go!
                                this.Duration = timelineDurationWithPadding;

                                // Extend the clip.
                                clip.TimeProjection.Destination.End += backfadeDuration;
                                // Clips without a source range only have their destination
                                // lengthened.
                                if (clip.TimeProjection.Source != null)
                                {
                                    // Only the video component has a consumable source.
                                    clip.TimeProjection.Source.End += backfadeDuration;
                                }

                                // Set the fade-out.
                                ChkExpect.IsNotNull(clip.RectProjection, "{0}.{1}", "clip", "RectProjection");
                                // Three alpha cases: none gives a plain 1-to-0 ramp over the added
                                // span; a time-varying curve keeps its shape up to the fade start
                                // and then ramps from its value there to 0; a constant value, or
                                // 1.0 when it has none, is held until the fade start and then
                                // ramps to 0. E.g. an end of 9999 extended by 1000 fades from 9999
                                // to 10999.
                                if (clip.RectProjection.Alpha == null)
                                {
                                    clip.RectProjection.Alpha = new Tweenable(
                                        clip.TimeProjection.Destination.End - backfadeDuration, 1.0,
                                        clip.TimeProjection.Destination.End, 0.0);
                                }
                                else if (clip.RectProjection.Alpha.VariesOverTime)
                                {
                                    ChkExpect.IsNotNull(clip.RectProjection.Alpha.Anchors, "Expected anchor points to be defined.");
                                    // The curve is sampled before Restrict changes it, so the new
                                    // ramp starts from the opacity the clip had at that instant.
                                    double fadeStart = clip.RectProjection.Alpha.Evaluate(clip.TimeProjection.Destination.End - backfadeDuration);
                                    // Restricted to the span ending one nanosecond before the fade
                                    // start, so the two anchors added next lie after it in time.
                                    clip.RectProjection.Alpha.Restrict(new TimeRange(clip.TimeProjection.Destination.Begin, clip.TimeProjection.Destination.End - backfadeDuration - 1));
                                    clip.RectProjection.Alpha.Anchors.Add(new AnchorPoint(clip.TimeProjection.Destination.End - backfadeDuration, fadeStart));
                                    clip.RectProjection.Alpha.Anchors.Add(new AnchorPoint(clip.TimeProjection.Destination.End, 0.0));
                                }
                                else
                                {
                                    double alpha = clip.RectProjection.Alpha.Value ?? 1.0;
                                    clip.RectProjection.Alpha = new Tweenable(
                                        clip.TimeProjection.Destination.Begin, alpha,
                                        clip.TimeProjection.Destination.End - backfadeDuration, alpha,
                                        clip.TimeProjection.Destination.End, 0.0);
                                }

                                hasChanged = true;
                            }
                        }
                    }
                }
            }

            return hasChanged;
        }

        /// <summary>
        /// Counts the number invalid time projections in the timeline.
        /// </summary>
        /// <remarks>
        /// Returns 0 if none are found.
        /// </remarks>
        public int CheckForInvalidTimeProjections()
        {
            // Each clip counts at most once, for the first failing test: missing projection,
            // missing destination, end before begin, or a source whose inclusive duration (End -
            // Begin + 1) differs from the destination's; e.g. source [0, 99] against destination
            // [10, 108] counts, 100 against 99. Layers and each layer's Clips must be non-null.
            int invalidCount = 0;
            foreach (Layer layer in this.Layers)
            {
                foreach (Clip clip in layer.Clips)
                {
                    if (clip.TimeProjection == null)
                    {
                        ++invalidCount;
                    }
                    else if (clip.TimeProjection.Destination == null)
                    {
                        ++invalidCount;
                    }
                    else if (clip.TimeProjection.Destination.End < clip.TimeProjection.Destination.Begin)
                    {
                        ++invalidCount;
                    }
                    else if (clip.TimeProjection.Source != null && clip.TimeProjection.Source.Duration != clip.TimeProjection.Destination.Duration)
                    {
                        ++invalidCount;
                    }
                }
            }

            return invalidCount;
        }

        public bool CheckForTemporalOverlap()
        {
            var hasOverlap = false;
            if (Layers != null)
            {
                foreach (var layer in Layers)
                {
                    if (layer.Clips != null)
                    {
                        // Each layer is tested on its own because only clips sharing a layer may
                        // not overlap; the loop stops at the first overlapping layer, so a true
                        // result is not overwritten.
                        hasOverlap = Clip.CheckForTemporalOverlap(layer.Clips);
                        if (hasOverlap)
                        {
                            break;
                        }
                    }
                }
            }

            return hasOverlap;
        }

        public bool CheckLayerOrderMatchesZOrder()
        {
            if (this.Layers == null)
            {
                return true;
            }

            // Starting below any real z-order lets the first layer pass; equal neighbours pass and
            // only a decrease fails, e.g. 0, 0, 2 is accepted and 0, 2, 1 is rejected.
            int zOrderCheck = int.MinValue;
            foreach (var layer in this.Layers)
            {
                if (layer.ZOrder < zOrderCheck)
                {
                    return false;
                }

                zOrderCheck = layer.ZOrder;
            }

            return true;
        }
        
        /// <summary>
        /// Trims clips to what their sources contain, drops what is left empty, then moves the
        /// whole timeline so its earliest clip starts at zero and sets Duration from the covered
        /// span.
        /// </summary>
        public void ConstrainTimeByFileSources(Dictionary<string, MediaDiscovery> fileDiscoveries)
        {
            if (this.Layers != null)
            {
                var fileSources = FileSource.IndexById(this.Sources);

                var overlappingTimeRanges = new List<Range>();
                foreach (var layer in this.Layers)
                {
                    // Each layer returns the ranges its clips reported from
                    // Clip.ConstrainTimeByFileSources; the clean-up below runs only when at least
                    // one range came back.
                    overlappingTimeRanges.AddRange(layer.ConstrainTimeByFileSources(fileSources, fileDiscoveries));
                }

                if (overlappingTimeRanges.Count > 0)
                {
                    // Delete empty layer members.
                    for (int o = this.Layers.Count - 1; o >= 0; --o)
                    {
                        // Walks backwards so RemoveAt does not shift indices still to be visited;
                        // layers with null Clips are removed outright.
                        var layer = this.Layers[o];
                        if (layer.Clips == null)
                        {
                            this.Layers.RemoveAt(o);
                        }
                        else
                        {
                            for (int i = layer.Clips.Count - 1; i >= 0; --i)
                            {
                                var clip = layer.Clips[i];
                                // A destination whose end is at or before its begin counts as
                                // empty, so clips one instant long are dropped as well.
                                if (clip.TimeProjection.Destination.End <= clip.TimeProjection.Destination.Begin)
                                {
                                    layer.Clips.RemoveAt(i);
                                }
                            }

                            if (layer.Clips.Count == 0)
                            {
                                this.Layers.RemoveAt(o);
                            }
                        }
                    }
                }

                // Gathers the begin and end of every remaining clip's destination across all
                // layers.
                var newOverlappingTimeRange = new Range();
                foreach (var layer in this.Layers)
                {
                    foreach (var clip in layer.Clips)
                    {
                        newOverlappingTimeRange.Include(clip.TimeProjection.Destination.Begin);
                        newOverlappingTimeRange.Include(clip.TimeProjection.Destination.End);
                    }
                }

                if (newOverlappingTimeRange.IsDefined())
                {
                    // Shift times back to zero.
                    foreach (var layer in this.Layers)
                    {
                        foreach (var clip in layer.Clips)
                        {
                            // Only destination times and the rect and volume animations move;
                            // source ranges stay as they are. E.g. with an earliest begin of 500,
                            // a clip at [500, 1499] becomes [0, 999].
                            clip.TimeProjection.Destination.Begin -= newOverlappingTimeRange.Min;
                            clip.TimeProjection.Destination.End -= newOverlappingTimeRange.Min;
                            if (clip.RectProjection != null)
                            {
                                clip.RectProjection.ShiftTime(-newOverlappingTimeRange.Min);
                            }
                            if (clip.VolumeProjection != null)
                            {
                                clip.VolumeProjection.ShiftTime(-newOverlappingTimeRange.Min);
                            }
                        }
                    }

                    newOverlappingTimeRange.Max -= newOverlappingTimeRange.Min;
                    newOverlappingTimeRange.Min = 0;
                    // Duration is taken from the range after it has been moved to start at zero.
                    this.Duration = newOverlappingTimeRange.Span;
                }
                else
                {
                    // With no clip times gathered, the timeline is set to zero length.
                    this.Duration = 0;
                }
            }
        }

        /// <summary>
        /// Crossfades all clips that are adjacent in time in each layer, gluing a continuation
        /// of the next clip in time right after each clip, slightly.
        /// </summary>
        public bool CrossfadeAllAdjacentVisualClipsByLayer(Dictionary<string, MediaDiscovery> fileDiscoveries, long crossfadeDuration, bool onlySameFileSource)
        {
            bool hasCrossfaded = false;
            var fileSources = FileSource.IndexById(this.Sources);

            for (int i = 0; i < this.Layers.Count; ++i)
            {
                // Process one layer at a time.
                var layer = this.Layers[i];
                // Layer.CrossfadeAllAdjacentVisualClips returns null when a layer has nothing to
                // crossfade, otherwise replacement layers; this.Duration is passed so lengthened
                // clips are pulled back inside the timeline.
                var crossfadedLayers = layer.CrossfadeAllAdjacentVisualClips(fileDiscoveries, fileSources, crossfadeDuration, this.Duration, onlySameFileSource);
                if (crossfadedLayers != null)
                {
                    hasCrossfaded = true;

                    // Replace the old layer with the crossfaded layers.
                    this.Layers.RemoveAt(i--);
                    // RemoveAt(i--) followed by Insert(i += 1) puts the new layers where the old
                    // one was and leaves i on the last of them, so they are not processed again.
                    // E.g. layers A, B, C with B replaced by B1, B2: after removal i is 0, inserts
                    // go to 1 and 2, giving A, B1, B2, C, and the next pass handles C.
                    foreach (Layer crossfadedLayer in crossfadedLayers)
                    {
                        this.Layers.Insert(i += 1, crossfadedLayer);
                    }
                }
            }

            if (hasCrossfaded)
            {
                // The replacement layers carry z-order -1, so z-orders are renumbered from list
                // position.
                this.AssignZOrderByListOrder();
            }

            return hasCrossfaded;
        }

        /// <summary>
        /// Removes each empty layer.
        /// </summary>
        /// <remarks>
        /// The order of layers must be preserved; do not sort the layers.
        /// </remarks>
        public void RemoveEmptyLayers()
        {
            if (this.Layers == null)
            {
                return;
            }

            // Iterates from the end so removal by index leaves unvisited indices valid; kept
            // layers keep their relative order.
            for (int i = this.Layers.Count - 1; i >= 0; --i)
            {
                var layer = this.Layers[i];
                if (layer.Clips == null ||
                    layer.Clips.Count == 0)
                {
                    // Remove empty layer by index.
                    this.Layers.RemoveAt(i);
                }
            }
        }

        public void ShiftTime(long shift)
        {
            if (this.Layers != null)
            {
                foreach (var layer in this.Layers)
                {
                    layer.ShiftTime(shift);
                }
            }
        }

        /// <summary>
        /// Ensures that the media starts at time zero.
        /// </summary>
        public void StartAtZero()
        {
            var range = this.TimeRange();
            if (range != null &&
                range.Min != 0)
            {
                // Shifts by minus the earliest time, e.g. a timeline starting at 500 moves back by
                // 500; an empty timeline or one already at zero is left alone.
                this.ShiftTime(-range.Min);
            }
        }

        public Range TimeRange()
        {
            Range timeRange = null;
            if (this.Layers != null)
            {
                foreach (var layer in this.Layers)
                {
                    var layerRange = layer.TimeRange();
                    if (layerRange != null)
                    {
                        if (timeRange == null)
                        {
                            // The first non-null layer range is the object the later Include calls
                            // widen; null comes back when no layer has a range.
                            timeRange = layerRange;
                        }
                        else
                        {
                            timeRange.Include(layerRange.Min);
                            timeRange.Include(layerRange.Max);
                        }
                    }
                }
            }

            return timeRange;
        }

        /// <summary>
        /// Compensates for media whose first timestamps are later than zero, by showing
        /// the first video frame as a still image until the video starts, and by trimming
        /// clips to the media's first timestamps.
        /// </summary>
        public void WorkaroundNonzeroPtsBegin(ScratchSpace scratchSpace, IMediaEngine mediaEngine, Dictionary<string, Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile> mediaFiles)
        {
            ChkArg.IsNotNull(mediaEngine, "mediaEngine");
            ChkArg.IsNotNull(mediaFiles, "mediaFiles");
            ChkExpect.IsNotNull(this.Layers, "Layers");
            ChkExpect.IsNotNull(this.Sources, "Sources");
            // Sorted order is required because each first-frame layer is inserted directly below
            // the layer of the clip it covers.
            ChkExpect.IsTrue(this.CheckLayerOrderMatchesZOrder(), "Layers are not sorted in order of non-decreasing z-order.");

            // Prepare a dictionary to initialize each source's PtsBegin.
            var fileSources = FileSource.IndexById(this.Sources);
            for (int i = 0; i < this.Layers.Count; ++i)
            {
                Layer layer = this.Layers[i];
                ChkExpect.IsNotNull(layer.Clips, "{0}.{1}", "layer", "Clips");

                for (int j = 0; j < layer.Clips.Count; ++j)
                {
                    Clip clip = layer.Clips[j];
                    // Clips with neither audio nor video are left unchanged.
                    bool hasAudio = clip.HasAudio;
                    bool hasVideo = clip.HasVideo;
                    if (hasAudio || hasVideo)
                    {
                        Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile mediaFile = null;

                        FileSource fileSource = null;
                        if (!fileSources.TryGetValue(clip.SourceId, out fileSource))
                        {
                            throw new InvalidOperationException("A clip referenced an undefined file source " + StringUtil.Enquote(clip.SourceId) + ".");
                        }

                        // Detection results are cached by file name in the caller's dictionary, so
                        // a file is analysed once for all callers sharing that dictionary.
                        if (!mediaFiles.TryGetValue(fileSource.FileName, out mediaFile))
                        {
                            mediaFile = mediaEngine.MediaDetector.DetectMediaFile(fileSource.FileName, null, MediaDetectionOptions.Standard, new CancellationToken());
                            mediaFiles[fileSource.FileName] = mediaFile;
                        }

                        ChkExpect.IsNotNull(mediaFile, "mediaFile");

                        ChkExpect.IsNotNull(clip.TimeProjection, "{0}.{1} for the file {2}", "clip", "TimeProjection", fileSource.FileName);
                        ChkExpect.IsNotNull(clip.TimeProjection.Source, "{0}.{1}.{2} for the file {3}", "clip", "TimeProjection", "Source", fileSource.FileName);
                        ChkExpect.IsNotNull(clip.TimeProjection.Destination, "{0}.{1}.{2} for the file {3}", "clip", "TimeProjection", "Destination", fileSource.FileName);

                        // PtsBegin is recomputed for every clip and stored on the shared input;
                        // starting at long.MaxValue makes the audio Math.Min below yield the audio
                        // start alone when the clip has no video.
                        fileSource.PtsBegin = long.MaxValue;

                        if (hasVideo)
                        {
                            ChkExpect.IsNotNullOrEmpty(mediaFile.VideoContents, "{0}.{1} for the file {2}", "mediaFile", "VideoContents", fileSource.FileName);
                            fileSource.PtsBegin = TimeUtil.TimeSpanToNanos(mediaFile.VideoContents[0].RelativeStart);

                            // The clip asks for video before the first frame exists, so a still of
                            // that frame covers the gap.
                            if (clip.TimeProjection.Source.Begin < fileSource.PtsBegin)
                            {
                                FileSource videoFirstFrameFileSource;
                                string videoFirstFrameFileSourceId = Constants.ThumbSourceIdFirstFramePrefix + "_" + fileSource.Id;
                                // The still input is created once per source id and reused by
                                // later clips from the same file.
                                if (!fileSources.TryGetValue(videoFirstFrameFileSourceId, out videoFirstFrameFileSource))
                                {
                                    // Scratch space hygiene - files that are inside scratch space will
                                    // be forcibly deleted by FFMPEG Session Writer because FindInputs()
                                    // sees them as FFMPEG Generator temporary files.
                                    string videoFirstFrameFileName = PathUtil.FolderContainsPath(scratchSpace.Path, fileSource.FileName, StringComparison.Ordinal) ?
                                        fileSource.FileName + "." + Constants.ThumbSourceIdFirstFramePrefix + ".png" :
                                        Path.Combine(scratchSpace.Path, Constants.ThumbSourceIdFirstFramePrefix, Path.GetFileName(fileSource.FileName) + "." + Constants.ThumbSourceIdFirstFramePrefix + ".png");
                                    // Inside scratch space the PNG sits next to the video;
                                    // otherwise it goes to a subfolder of scratch space named with
                                    // the prefix.
                                    videoFirstFrameFileSource = new FileSource(videoFirstFrameFileSourceId, videoFirstFrameFileName);

                                    // Registering in both the lookup and Sources lets later clips
                                    // resolve the new id and keeps it among the timeline's inputs.
                                    fileSources[videoFirstFrameFileSource.Id] = videoFirstFrameFileSource;
                                    this.Sources.Add(videoFirstFrameFileSource);

                                    // Captures the frame at time zero as PNG, sized to the clip's
                                    // source rectangle with matte resizing.
                                    mediaEngine.Thumbnailer.CreateThumbnail(new CancellationToken(), null,
                                        new Thumbnail(videoFirstFrameFileSource.FileName, TimeSpan.Zero), fileSource.FileName, new ImageEncoderProperties(ImageType.Png, 1.0), 
                                        clip.RectProjection.Source.Size().ToNumericSize(), ResizeMode.Matte);
                                }

                                // The still has no source range and covers destination [Begin,
                                // Begin + PtsBegin - 1]; with Begin 0 and PtsBegin 40000000 it
                                // spans [0, 39999999], ending just before where a clip whose
                                // source began at zero will start after trimming.
                                Clip firstFrameClip = new Clip(
                                    videoFirstFrameFileSource.Id,
                                    new RectProjection(clip.RectProjection.Source.Clone(), clip.RectProjection.Destination.Clone(), null),
                                    new TimeProjection(
                                        null,
                                        new TimeRange(clip.TimeProjection.Destination.Begin, clip.TimeProjection.Destination.Begin + fileSource.PtsBegin - 1)),
                                    null);
                                Layer firstFrameLayer = new Layer(int.MinValue, new List<Clip>() { firstFrameClip });
                                // Inserted before the current layer so it sits beneath it; i++
                                // keeps i on the current layer, which moved up one index. Its
                                // int.MinValue z-order is replaced at the end.
                                this.Layers.Insert(i++, firstFrameLayer);
                            }
                        }
                        if (hasAudio)
                        {
                            ChkExpect.IsNotNullOrEmpty(mediaFile.AudioContents, "{0}.{1} for the file {2}", "mediaFile", "AudioContents", fileSource.FileName);
                            // With audio the earlier of the audio and video starts is used, so the
                            // still test above used the video start alone while the trimming below
                            // uses the combined value.
                            fileSource.PtsBegin = Math.Min(fileSource.PtsBegin, TimeUtil.TimeSpanToNanos(mediaFile.AudioContents[0].RelativeStart));
                        }

                        // A clip whose whole source lies before the first timestamp is dropped,
                        // and j-- revisits the index that now holds the next clip.
                        if (clip.TimeProjection.Source.End < fileSource.PtsBegin)
                        {
                            // Clip was entirely in the first frame.
                            layer.Clips.RemoveAt(j--);
                        }
                        else if (clip.TimeProjection.Source.Begin < fileSource.PtsBegin)
                        {
                            // There's some footage after the frames with no PTS, and it must be extended.
                            var timeShift = fileSource.PtsBegin - clip.TimeProjection.Source.Begin;
                            // The destination begin moves by the same amount as the source begin,
                            // keeping both durations equal; e.g. a source beginning at 0 with
                            // PtsBegin 40000000 gives timeShift 40000000 on both.
                            clip.TimeProjection.Destination.Begin += timeShift;
                            clip.TimeProjection.Source.Begin = fileSource.PtsBegin;
                        }
                    }
                }
            }

            // Cleanup in case layers are now empty.
            this.RemoveEmptyLayers();
            // Empty layers go first, then renumbering gives the inserted int.MinValue layers list
            // positions, which makes the sortedness check that follows pass.
            this.AssignZOrderByListOrder();
            ChkExpect.IsTrue(this.CheckLayerOrderMatchesZOrder(), "Layers are not sorted in order of non-decreasing z-order.");
        }

        #endregion Methods
    }
}
