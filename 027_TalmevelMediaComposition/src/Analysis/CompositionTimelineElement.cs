/*
 * Turns one timeline element into composition clips on a shared nanosecond timeline, where Begin
 * and End are inclusive bounds and each element starts one tick after the one before it. From is
 * the entry point: it splits the element's secondary streams into slide streams and ordered
 * secondary videos, and it fixes Begin and End from the segments or, when there are no segments,
 * from the media durations. It also precomputes each secondary video's source ranges.
 * PrimaryAudioClips, PrimaryVideoClips, SecondaryVideoClips and SlideClips read that state and map
 * source times onto the element's destination span, packing segments back to back. TileViewables
 * and ViewablePair call those builders again on each call and arrange the clips into layers, or
 * into a major and minor pair for a layout. UseCompositionTimelineMathV2 switches how the files'
 * relative start and end times enter each offset.
 */
using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.Common.Encoding;
using Talmevel.Media.Composition.AudioSignals;
using Talmevel.Media.Composition.Comparison;
using Talmevel.Media.Composition.Comparers;
using Talmevel.Media.Composition.Data.V1;
using Talmevel.Media.Composition.Data.V1.Projections;
using Talmevel.Media.Composition.Misc;
using Talmevel.Media.Ffmpeg.MediaDetector;
using Talmevel.Media.MediaDetection;
using Talmevel.Numerics.Double1;
using Talmevel.Numerics.Int2;
using Talmevel.Shared.Locations;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared.Slides;
using Talmevel.Shared.Types;
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MathUtil = Talmevel.Numerics.Time.Util;
using static Talmevel.Numerics.Time.Util;
using LongRange = Talmevel.Numerics.Long1.Range;

namespace Talmevel.Media.Composition.Analysis
{
    /// <summary>
    /// Instances are meant to come from From; the constructor alone leaves Begin, End and the media
    /// lists unset.
    /// </summary>
    public class CompositionTimelineElement
    {
        /// <summary>
        /// First timeline tick of the element, inclusive; From sets it to the prior element's End +
        /// 1, or to 0 for the first element.
        /// </summary>
        public long Begin;
        /// <summary>
        /// Both ends count: Begin 0 and End 9,999 give a duration of 10,000 ticks.
        /// </summary>
        public long Duration { get { return End - Begin + 1; } }
        /// <summary>
        /// Inclusive last tick. Int64.MinValue marks it as unset until From computes it, so
        /// Duration has no meaning before then.
        /// </summary>
        public long End = Int64.MinValue;
        /// <summary>
        /// When null, PrimaryAudioClips skips volume normalization entirely.
        /// </summary>
        public AudioGainCache AudioGainCache { get; protected set; }
        public TimelineElement TimelineElement;
        public List<MediaFile> PrimaryAudio;
        /// <summary>
        /// Each segment's start and end in seconds, scaled by 1e9 wherever they become ticks. It
        /// stays null when the element has no segments, and SlideClips then falls back to one
        /// whole-element range.
        /// </summary>
        public List<Range> PrimarySegmentRanges;
        public List<MediaFile> PrimaryVideo;
        /// <summary>
        /// Keyed by the secondary stream's PublicID with CompositionSecondaryVideo values, inserted
        /// in RelativeStart order so OrderedSecondaries can rely on insertion order; slide streams
        /// are kept out of it.
        /// </summary>
        public OrderedDictionary SecondaryVideos;
        /// <summary>
        /// Secondary streams flagged ContainsSlides; SlideClips turns their slide events into
        /// still-image clips.
        /// </summary>
        public List<SecondaryVideoStream> Slides;
        private IMediaEngine mediaEngine;

        public bool UseCompositionTimelineMathV2 { get; protected set; }
        /// <summary>
        /// Probes image files for their dimensions, both for the audio-only placeholder and for
        /// every slide image.
        /// </summary>
        private Talmevel.Media.Ffmpeg.MediaDetector.ShowStreams ShowStreamsDriver
        {
            get;
        }

        /// <summary>
        /// Only stores the inputs; timing and media selection happen in From.
        /// </summary>
        public CompositionTimelineElement(TimelineElement timelineElement, IMediaEngine mediaEngine, bool useCompositionTimelineMathV2, AudioGainCache audioGainCache)
        {
            this.TimelineElement = timelineElement;
            this.mediaEngine = mediaEngine;
            this.UseCompositionTimelineMathV2 = useCompositionTimelineMathV2;
            this.AudioGainCache = audioGainCache;
            this.ShowStreamsDriver = new ShowStreams(Talmevel.Common.Media.FfmpegConfig.Default);
        }

        /// <summary>
        /// Covers the whole element from Begin to End inclusive; ViewablePair uses it when a layout
        /// has nothing visual to show.
        /// </summary>
        public Clip AudioOnlyImageClip()
        {
            TimeRange timeRange = new TimeRange(Begin, End);
            return AudioOnlyImageClip(timeRange);
        }

        /// <summary>
        /// Builds a still-image clip: the rectangle is the placeholder image's probed size, and the
        /// time projection has only a destination and no source range.
        /// </summary>
        public Clip AudioOnlyImageClip(TimeRange timeRange)
        {
            string source = CompositionUtil.AudioOnlyImageFile;
            Size size = CompositionUtil.AudioOnlyImageSize(ShowStreamsDriver);
            RectProjection rectProjection = new RectProjection(new VideoRect(0, 0, size.Width, size.Height));
            TimeProjection timeProjection = new TimeProjection(null, timeRange.Clone());
            return new Clip(source, rectProjection, timeProjection);
        }

        /// <summary>
        /// Builds an element placed right after priorElement and fills in its media and timing,
        /// choosing primary audio and video files by the element's StreamPublicID. Throws
        /// InvalidOperationException when there are neither segments nor primary files, because End
        /// would then have nothing to come from.
        /// </summary>
        public static CompositionTimelineElement From(TimelineElement timelineElement, CompositionTimelineElement priorElement, IEnumerable<MediaFile> mediaFiles, IMediaEngine mediaEngine, bool useCompositionTimelineMathV2, AudioGainCache audioGainCache)
        {
            CompositionTimelineElement element = new CompositionTimelineElement(timelineElement, mediaEngine, useCompositionTimelineMathV2, audioGainCache);

            // Elements tile the timeline with no gap or overlap: a prior End of 9,999 gives Begin
            // 10,000.
            element.Begin = (priorElement == null ? 0 : priorElement.End + 1);
            element.PrimaryAudio = EncoderTaskUtil.SelectAudioFiles(timelineElement.StreamPublicID, mediaFiles);
            element.PrimaryVideo = EncoderTaskUtil.SelectVideoFiles(timelineElement.StreamPublicID, mediaFiles);
            element.Slides = new List<SecondaryVideoStream>();
            element.SecondaryVideos = new OrderedDictionary();

            if (timelineElement.SecondaryStreams != null)
            {
                List<SecondaryVideoStream> secondaryStreams = new List<SecondaryVideoStream>();
                foreach (SecondaryVideoStream secondaryStream in timelineElement.SecondaryStreams)
                {
                    // Slide streams and ordinary secondary videos take different paths: slides
                    // become image clips in SlideClips, and the rest get file ranges below.
                    if (secondaryStream.ContainsSlides == true)
                    {
                        element.Slides.Add(secondaryStream);
                    }
                    else
                    {
                        secondaryStreams.Add(secondaryStream);
                    }
                }

                // Sorting before insertion fixes the OrderedDictionary order that
                // OrderedSecondaries and SecondaryVideoClips later walk. A duplicate PublicID
                // makes OrderedDictionary.Add throw ArgumentException.
                secondaryStreams.Sort(RelativeStartComparer.Instance);
                foreach (SecondaryVideoStream secondaryStream in secondaryStreams)
                {
                    List<MediaFile> secondaryVideos = EncoderTaskUtil.SelectVideoFiles(secondaryStream.PublicID, mediaFiles);
                    // Ranges is left null here; whichever timing branch below runs fills it in.
                    CompositionSecondaryVideo compositionSecondaryVideo = new CompositionSecondaryVideo()
                    {
                        MediaFiles = secondaryVideos,
                        SecondaryVideoStream = secondaryStream,
                        Ranges = null
                    };

                    element.SecondaryVideos.Add(secondaryStream.PublicID, compositionSecondaryVideo);
                }
            }

            // Without segments the element spans whole primary files; with segments its length is
            // the sum of the segment lengths.
            if (timelineElement.Segments == null || timelineElement.Segments.Length == 0)
            {
                if (element.PrimaryAudio.Count == 0 && element.PrimaryVideo.Count == 0)
                {
                    throw new InvalidOperationException("The timeline element defines no timeline segments and no media files.");
                }

                // Starts at 0 so that, if no file has content, End ends up equal to Begin after
                // the shift below.
                element.End = 0;
                // Only the first video file with any content counts. V2 uses the content's
                // RelativeEnd and the older math uses its Duration; subtracting 1 turns either
                // into an inclusive last tick.
                foreach (MediaFile mediaFile in element.PrimaryVideo)
                {
                    VideoFileContent videoFileContent = mediaFile.VideoContents.FirstOrDefault();
                    if (videoFileContent != null)
                    {
                        element.End = (useCompositionTimelineMathV2 ? videoFileContent.RelativeEnd.TimeSpanToNanos() - 1 : videoFileContent.Duration.TimeSpanToNanos() - 1);
                        break;
                    }
                }

                // The first audio file with content can lengthen End. With the older math, a 10 s
                // video gives End 9,999,999,999; a 12 s audio then gives Max(9,999,999,999,
                // 12,000,000,000) - 1 = 11,999,999,999.
                foreach (MediaFile mediaFile in element.PrimaryAudio)
                {
                    AudioFileContent audioFileContent = mediaFile.AudioContents.FirstOrDefault();
                    if (audioFileContent != null)
                    {
                        element.End = useCompositionTimelineMathV2 ? Math.Max(element.End, audioFileContent.RelativeEnd.TimeSpanToNanos()) - 1 : Math.Max(element.End, audioFileContent.Duration.TimeSpanToNanos()) - 1;
                        break;
                    }
                }

                // Up to here End was relative to the element; this shifts it onto the shared
                // timeline.
                element.End += element.Begin;

                // Gives each secondary one source range as long as the element, shifted so that
                // source time lines up with where the secondary starts within the element.
                foreach (CompositionSecondaryVideo secondaryStream in element.SecondaryVideos.Values.Cast<CompositionSecondaryVideo>())
                {
                    // RelativeStart is in seconds, so 2.5 gives an offset of -2,500,000,000.
                    // SecondaryVideoClips maps this negative Min to Begin, so source 0 of the
                    // secondary lands 2.5 s into the element.
                    long offset = -((long)(0.5 + 1000000000 * secondaryStream.SecondaryVideoStream.RelativeStart));
                    if (!useCompositionTimelineMathV2)
                    {
                        var fileVideoContent = secondaryStream.SecondaryVideoStream.FileVideo.VideoContents[0];
                        offset += Math.Min(0, fileVideoContent.RelativeStart.TimeSpanToNanos());
                    }
                    LongRange range = new LongRange(offset, 0);
                    // Continuing the example with Begin 0 and End 9,999,999,999, the range runs
                    // from -2,500,000,000 to 7,499,999,999.
                    range.Max = range.Min + element.End - element.Begin;
                    secondaryStream.Ranges = new List<LongRange>() { range };
                }
            }
            else
            {
                // Segments are kept as seconds-valued Ranges so that later code can sum and step
                // over them.
                element.PrimarySegmentRanges = new List<Range>();
                foreach (DeprecatedSegment segment in timelineElement.Segments)
                {
                    element.PrimarySegmentRanges.Add(new Range(segment.Start, segment.End));
                }

                // Segments 0–4 s and 10–12 s sum to 6 s, so End = Begin + 6,000,000,000 - 1; the
                // gap between the segments is left out of the element.
                element.End = element.Begin + (long)(0.5 + 1000000000 * element.PrimarySegmentRanges.Sum(delegate(Range range) { return range.Magnitude; })) - 1;

                // Uses the same offset as the no-segment branch, but each segment gives its own
                // source range on the secondary.
                foreach (CompositionSecondaryVideo secondaryStream in element.SecondaryVideos.Values.Cast<CompositionSecondaryVideo>())
                {
                    long offset = -((long)(0.5 + 1000000000 * secondaryStream.SecondaryVideoStream.RelativeStart));
                    if (!useCompositionTimelineMathV2)
                    {
                        var fileVideoContent = secondaryStream.SecondaryVideoStream.FileVideo.VideoContents[0];
                        offset += Math.Min(0, fileVideoContent.RelativeStart.TimeSpanToNanos());
                    }

                    secondaryStream.Ranges = new List<LongRange>();
                    foreach (Range range1 in element.PrimarySegmentRanges)
                    {
                        // A segment of 10–12 s with an offset of -2,500,000,000 gives
                        // 7,500,000,000 to 9,499,999,999.
                        LongRange range2 = new LongRange((long)(0.5 + 1000000000 * range1.Min) + offset, (long)(0.5 + 1000000000 * range1.Max) - 1 + offset);
                        // Ranges with a Span of 0 or less are dropped, so a secondary can end up
                        // with fewer ranges than segments, or with none, and SecondaryVideoClips
                        // rejects the second case.
                        if (range2.Span > 0)
                        {
                            secondaryStream.Ranges.Add(range2);
                        }
                    }
                }
            }

            return element;
        }

        /// <summary>
        /// Maps the primary audio onto the element. Without segments, one clip covers Begin to End;
        /// with segments, one clip per segment is packed back to back. For each span, only the
        /// first file in PrimaryAudio that has audio content is used. When normalization is
        /// requested and a gain cache exists, each clip's volume projection is then rebuilt from
        /// the file's audio histogram.
        /// </summary>
        public List<Clip> PrimaryAudioClips()
        {
            List<Clip> result = new List<Clip>();
            if (this.PrimaryAudio != null)
            {
                if (this.TimelineElement.Segments == null || this.TimelineElement.Segments.Length == 0)
                {
                    foreach (MediaFile mediaFile in this.PrimaryAudio)
                    {
                        AudioFileContent audioFileContent = null;
                        if (mediaFile != null && mediaFile.AudioContents != null && mediaFile.AudioContents.Count > 0)
                        {
                            audioFileContent = mediaFile.AudioContents.First();
                        }

                        if (audioFileContent != null)
                        {
                            TimeRange destination = new TimeRange(this.Begin, this.End);

                            // V2 reads the file from its start. The older math skips past a
                            // negative RelativeStart, so -1.5 s gives a source begin of
                            // 1,500,000,000.
                            TimeRange source = new TimeRange(UseCompositionTimelineMathV2 ? 0 : Math.Max(0, -audioFileContent.RelativeStart.TimeSpanToNanos()), 0);
                            source.End = source.Begin + destination.End - destination.Begin;

                            // The break keeps a single clip; later files are tried only when
                            // earlier ones lack audio content or the span is empty.
                            if (destination.Duration > 0)
                            {
                                Clip clip = new Clip(mediaFile.Location, null, new TimeProjection(source, destination), VolumeProjection.Unchanged());
                                result.Add(clip);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Holds a running destination offset per segment StreamPublicID, so each
                    // segment starts where the previous segment of the same stream ended.
                    Dictionary<Guid, long> offsets = new Dictionary<Guid, long>();
                    foreach (DeprecatedSegment segment in this.TimelineElement.Segments)
                    {
                        foreach (MediaFile mediaFile in this.PrimaryAudio)
                        {
                            AudioFileContent audioFileContent = null;
                            if (mediaFile != null && mediaFile.AudioContents != null && mediaFile.AudioContents.Count > 0)
                            {
                                audioFileContent = mediaFile.AudioContents.First();
                            }

                            if (audioFileContent != null)
                            {
                                long offset = 0;
                                offsets.TryGetValue(segment.StreamPublicID, out offset);

                                // Segment times are in seconds, and magnitude reduces to rounded
                                // End minus rounded Start; a segment of 3.0–5.5 s gives start
                                // 3,000,000,000 and magnitude 2,500,000,000.
                                long start = (long)(0.5 + segment.Start * 1000000000);
                                long magnitude = (long)(0.5 + segment.End * 1000000000) - 1 - start + 1;

                                // With offset 0, that segment lands on Begin to Begin +
                                // 2,499,999,999, and the next segment of the same stream begins at
                                // Begin + 2,500,000,000.
                                TimeRange destination = new TimeRange(this.Begin + offset, 0);
                                destination.End = destination.Begin + magnitude - 1;

                                // V2 uses the segment start as the file position directly. The
                                // older math adds back a negative RelativeStart, so -1 s turns a
                                // source begin of 3,000,000,000 into 4,000,000,000.
                                TimeRange source = new TimeRange(UseCompositionTimelineMathV2 ? start : start - Math.Min(0, audioFileContent.RelativeStart.TimeSpanToNanos()), 0);
                                source.End = source.Begin + magnitude - 1;

                                // An empty or inverted segment adds no clip, leaves the offset
                                // unchanged, and lets the next file be tried for the same segment.
                                if (magnitude > 0)
                                {
                                    Clip clip = new Clip(mediaFile.Location, null, new TimeProjection(source, destination), VolumeProjection.Unchanged());
                                    result.Add(clip);

                                    offset += magnitude;
                                    offsets[segment.StreamPublicID] = offset;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Normalization runs per clip, keyed by a histogram file stored in the same directory
            // as the clip's source file and named from the element's StreamPublicID.
            if (AudioGainCache != null && TimelineElement.NormalizeVolume)
            {
                foreach (Clip clip in result)
                {
                    string histogramPath = FileLocations.HistogramFilename(TimelineElement.StreamPublicID);
                    histogramPath = Path.Combine(Path.GetDirectoryName(clip.SourceId), histogramPath);
                    // A missing histogram is generated first by running the media engine on the
                    // matching PrimaryAudio file. This step sits outside the try, so its failures
                    // reach the caller instead of falling back.
                    if (!File.Exists(histogramPath))
                    {
                        var histogramOutputConfig = new AudioHistogramOutputConfig(histogramPath);

                        var mediaInput = new MediaInputConfig(PrimaryAudio.FirstOrDefault(x => x.Location == clip.SourceId));
                        ChkExpect.IsNotNull(mediaInput.File, $"{nameof(mediaInput)}.{nameof(mediaInput.File)} was null.  Failed to find {nameof(MediaFile)} for file: {clip.SourceId}");

                        mediaEngine.ConvertToCanonical(mediaInput, new[] { histogramOutputConfig }, MediaDetectionOptions.Standard, new ProgressNode(), new System.Threading.CancellationToken());
                    }
                    try
                    {
                        // Any failure while fetching the gain map or building the projection is
                        // logged, and the clip keeps unchanged volume, so normalization never
                        // stops clip building.
                        List<Talmevel.Media.Common.Data.Composition.V1.AnchorPoint> gainMap = this.AudioGainCache.Fetch(histogramPath, MediaConstants.AudioHistogramMaxRmsAmplitude, MediaConstants.AudioHistogramBinDuration);
                        clip.VolumeProjection = Talmevel.Media.Composition.Data.V1.Projections.VolumeProjection.Create(clip.TimeProjection, gainMap, clip.SourceId);
                    }
                    catch (Exception e)
                    {
                        ApplicationLogger.LogSafe(EventDefinition.MediaComposition_VolumeNormalizerFailed, clip.SourceId, e);
                        clip.VolumeProjection = VolumeProjection.Unchanged();
                    }
                }
            }


            return result;
        }

        /// <summary>
        /// Uses the same timing as PrimaryAudioClips, but a file qualifies only when its first
        /// video content has both Width and Height; these become the clip's source rectangle. No
        /// volume step follows.
        /// </summary>
        public List<Clip> PrimaryVideoClips()
        {
            List<Clip> result = new List<Clip>();
            if (this.PrimaryVideo != null)
            {
                if (this.TimelineElement.Segments == null || this.TimelineElement.Segments.Length == 0)
                {
                    foreach (MediaFile mediaFile in this.PrimaryVideo)
                    {
                        VideoFileContent videoFileContent = null;
                        if (mediaFile.VideoContents != null)
                        {
                            videoFileContent = mediaFile.VideoContents.First();
                        }

                        if (videoFileContent != null)
                        {
                            if (videoFileContent.Height != null)
                            {
                                if (videoFileContent.Width != null)
                                {
                                    TimeRange destination = new TimeRange(this.Begin, this.End);

                                    TimeRange source = new TimeRange(UseCompositionTimelineMathV2 ? 0 : Math.Max(0, -videoFileContent.RelativeStart.TimeSpanToNanos()), 0);
                                    source.End = source.Begin + destination.End - destination.Begin;

                                    if (destination.Duration > 0)
                                    {
                                        RectProjection rectProjection = new RectProjection(new VideoRect(0, 0, (int)videoFileContent.Width, (int)videoFileContent.Height));
                                        Clip clip = new Clip(mediaFile.Location, rectProjection, new TimeProjection(source, destination));
                                        result.Add(clip);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Packs segments back to back per stream exactly as PrimaryAudioClips does, so
                    // audio and video get the same destination ranges whenever both find a file
                    // for every segment.
                    Dictionary<Guid, long> offsets = new Dictionary<Guid, long>();
                    foreach (DeprecatedSegment segment in this.TimelineElement.Segments)
                    {
                        foreach (MediaFile mediaFile in this.PrimaryVideo)
                        {
                            VideoFileContent videoFileContent = null;
                            if (mediaFile.VideoContents != null)
                            {
                                videoFileContent = mediaFile.VideoContents.First();
                            }

                            if (videoFileContent != null)
                            {
                                if (videoFileContent.Height != null)
                                {
                                    if (videoFileContent.Width != null)
                                    {
                                        long offset = 0;
                                        offsets.TryGetValue(segment.StreamPublicID, out offset);

                                        long start = (long)(0.5 + segment.Start * 1000000000);
                                        long magnitude = (long)(0.5 + segment.End * 1000000000) - 1 - start + 1;

                                        TimeRange destination = new TimeRange(this.Begin + offset, 0);
                                        destination.End = destination.Begin + magnitude - 1;

                                        // The source start follows the same V2 or older rule as
                                        // audio, using the video content's RelativeStart.
                                        TimeRange source = new TimeRange(UseCompositionTimelineMathV2 ? start : start - Math.Min(0, videoFileContent.RelativeStart.TimeSpanToNanos()), 0);
                                        source.End = source.Begin + magnitude - 1;

                                        if (magnitude > 0)
                                        {
                                            RectProjection rectProjection = new RectProjection(new VideoRect(0, 0, (int)videoFileContent.Width, (int)videoFileContent.Height));
                                            Clip clip = new Clip(mediaFile.Location, rectProjection, new TimeProjection(source, destination));
                                            result.Add(clip);

                                            offset += magnitude;
                                            offsets[segment.StreamPublicID] = offset;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the non-null secondary videos in dictionary order, which From set by
        /// RelativeStart; a null SecondaryVideos gives an empty list.
        /// </summary>
        public List<CompositionSecondaryVideo> OrderedSecondaries()
        {
            List<CompositionSecondaryVideo> result = new List<CompositionSecondaryVideo>();
            if (SecondaryVideos != null)
            {
                result.AddRange(SecondaryVideos.Values.Cast<CompositionSecondaryVideo>().Where(o => o != null));
            }

            return result;
        }

        /// <summary>
        /// Stretches each clip to end one tick before the next one begins, closing the gaps between
        /// slides; clips at 0 and 5,000 make the first end at 4,999. A clip whose Begin is then at
        /// or after its End is removed, and the index steps back so the loop continues with the
        /// right neighbour. The last clip's End is left unchanged.
        /// </summary>
        private void RemoveSlideGaps(List<Clip> slideClips)
        {
            if (slideClips != null)
            {
                Clip previous = null;
                for (int i = 0; i < slideClips.Count; ++i)
                {
                    Clip clip = slideClips[i];
                    if (previous != null)
                    {
                        previous.TimeProjection.Destination.End = clip.TimeProjection.Destination.Begin - 1;
                        if (previous.TimeProjection.Destination.Begin >= previous.TimeProjection.Destination.End)
                        {
                            slideClips.RemoveAt(i - 1);
                            i--;
                        }
                    }

                    previous = clip;
                }
            }
        }

        /// <summary>
        /// Lays each secondary's source ranges end to end on the element's timeline, starting again
        /// at Begin for every secondary. Throws InvalidOperationException when a secondary has no
        /// files or no ranges.
        /// </summary>
        public List<Clip> SecondaryVideoClips()
        {
            List<Clip> result = new List<Clip>();

            List<CompositionSecondaryVideo> secondaryVideos = OrderedSecondaries();
            for (int j = 0; j < secondaryVideos.Count; j++)
            {
                CompositionSecondaryVideo secondaryVideo = secondaryVideos[j];
                if (secondaryVideo.MediaFiles == null || secondaryVideo.MediaFiles.Count == 0)
                {
                    throw new InvalidOperationException("The CompositionSecondaryVideo had no media files.");
                }
                if (secondaryVideo.Ranges == null || secondaryVideo.Ranges.Count == 0)
                {
                    throw new InvalidOperationException("The CompositionSecondaryVideo had no ranges.");
                }

                // Holds the last destination tick used so far; starting at Begin - 1 makes the
                // first clip begin at Begin.
                long timelineOffset = Begin - 1;
                foreach (LongRange range in secondaryVideo.Ranges)
                {
                    // For each range, only the first file with a sized video content is used. If
                    // no file qualifies, the range adds no clip and timelineOffset does not
                    // advance, so later ranges move earlier.
                    foreach (MediaFile mediaFile in secondaryVideo.MediaFiles)
                    {
                        if (mediaFile.VideoContents != null && mediaFile.VideoContents.Count > 0)
                        {
                            VideoFileContent videoFileContent = mediaFile.VideoContents.First();
                            if (videoFileContent.Height != null)
                            {
                                if (videoFileContent.Width != null)
                                {
                                    Clip clip;
                                    {
                                        long destBegin = timelineOffset + 1;
                                        // A range of -2,500,000,000 to 7,499,999,999 with Begin 0
                                        // gives a destination of 0 to 9,999,999,999, and the next
                                        // range starts at 10,000,000,000.
                                        timelineOffset = destBegin + (range.Max - range.Min);
                                        string source = mediaFile.Location;
                                        RectProjection rectProjection = new RectProjection(new VideoRect(0, 0, (int)videoFileContent.Width, (int)videoFileContent.Height));
                                        TimeRange destTimeRange = new TimeRange(destBegin, timelineOffset);
                                        TimeProjection timeProjection = new TimeProjection(new TimeRange(range.Min, range.Max), destTimeRange);
                                        clip = new Clip(source, rectProjection, timeProjection);
                                    }
                                    result.Add(clip);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Turns slide events into still-image clips, with one group per primary segment or one for
        /// the whole element, and each group fills exactly its span on the element timeline. A
        /// clip's start comes from its event time, its end from the next clip's start, and its
        /// source rectangle from the probed image size.
        /// </summary>
        public List<Clip> SlideClips()
        {
            List<Clip> result = new List<Clip>();
            if (Slides == null || Slides.Count == 0)
            {
                return result;
            }

            List<Range> ranges = this.PrimarySegmentRanges;
            if (ranges == null || ranges.Count == 0)
            {
                // Without segments, a single range starting at 0 stands in for the whole element,
                // with End - Begin converted back from ticks to seconds.
                ranges = new List<Range>() { new Range(0, 1e-9 * (End - Begin) - 0.25) };
            }

            double aggregateOffset = 0;
            foreach (Range range in ranges)
            {
                List<Clip> rangeClips = new List<Clip>();

                // Groups are laid end to end, each starting after the summed magnitudes of the
                // earlier ranges; segments 0–4 s and 10–12 s give groups at Begin and at Begin +
                // 4,000,000,000.
                long slidesStart = Begin + (long)(0.5 + 1e9 * aggregateOffset);
                long slidesEnd = slidesStart + (long)(0.5 + 1e9 * range.Magnitude) - 1;

                aggregateOffset += range.Magnitude;

                Clip leftmost = null;
                foreach (SecondaryVideoStream slides in this.Slides)
                {
                    if (slides.ContainsSlides == false || slides.RelativeSlideEvents == null || slides.RelativeSlideEvents.Length == 0)
                    {
                        throw new InvalidOperationException("Invalid slideshow segment.");
                    }

                    // Array.Sort works in place, so the stream's own event array is reordered by
                    // time and the loop below visits events in ascending order.
                    Array.Sort(slides.RelativeSlideEvents, delegate (SlideEvent a, SlideEvent b) { return a.Time.CompareTo(b.Time); });

                    foreach (SlideEvent slideEvent in slides.RelativeSlideEvents)
                    {
                        double time = slideEvent.Time;
                        // Events at or after the range end belong to later ranges or to none.
                        if (time < range.Max)
                        {
                            string source = Path.Combine(slides.Filename, String.Format("slide{0}.jpg", slideEvent.SequenceNumber));
                            // Sequence number 0 is kept only when its image file exists; other
                            // numbers are kept regardless and are checked by the size probe below.
                            if (slideEvent.SequenceNumber != 0 || File.Exists(source))
                            {
                                // The event time goes through StepIntegral, and the result is
                                // scaled to ticks and added to slidesStart. End stays
                                // long.MinValue until the chaining loop below sets it.
                                Clip clip = new Clip(source, new Talmevel.Media.Composition.Data.V1.Projections.RectProjection(),
                                    new TimeProjection(null, new TimeRange(slidesStart + (long)(0.5 + 1e9 * range.StepIntegral(time)), long.MinValue)));

                                // An event before the range start is not added directly. The last
                                // such event seen becomes the one slide shown from the range
                                // start, because events are in ascending time within a stream.
                                if (time < range.Min)
                                {
                                    leftmost = clip;
                                }
                                else
                                {
                                    rangeClips.Add(clip);
                                }
                            }
                        }
                    }
                }

                // PresentationTimeComparer orders the in-range clips, and the carried-over clip
                // goes first so the range opens with that slide already on screen.
                rangeClips.Sort(PresentationTimeComparer.Instance);
                if (leftmost != null)
                {
                    rangeClips.Insert(0, leftmost);
                }

                // leftmost is reused from here as the previously chained clip.
                leftmost = null;
                foreach (Clip clip in rangeClips)
                {
                    if (leftmost == null)
                    {
                        // The first clip is pulled back to slidesStart so the group has no gap at
                        // its start.
                        clip.TimeProjection.Destination.Begin = slidesStart;
                    }
                    else
                    {
                        // Each earlier clip ends one tick before the next begins, the same rule
                        // RemoveSlideGaps applies.
                        leftmost.TimeProjection.Destination.End = clip.TimeProjection.Destination.Begin - 1;
                    }

                    Size size = null;
                    try
                    {
                        // Any probe failure, including a missing file or a file that is not an
                        // image, is rethrown wrapped with the file name.
                        ChkExpect.FileExists(clip.SourceId, "{0}.{1}", "clip", "SourceId");
                        var resultDescriptor = ShowStreamsDriver.Execute(clip.SourceId);
                        ChkExpect.IsTrue(resultDescriptor.HasImage, "The file does not appear to be an image: {0}", clip.SourceId);
                        ChkExpect.IsNotNullOrEmpty(resultDescriptor.ImageStreamDescriptors, "Failed to recover an image description from the image: {0}", clip.SourceId);
                        var imageInfo = resultDescriptor.ImageStreamDescriptors.First();
                        ChkExpect.IsNotNull(imageInfo, nameof(imageInfo));
                        size = new Size(imageInfo.Width, imageInfo.Height);
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Error getting size of image file:  " + clip.SourceId, e);
                    }

                    if (size == null)
                    {
                        throw new Exception("Error getting size of image file:  " + clip.SourceId);
                    }

                    clip.RectProjection.Source = new VideoRect(0, 0, size.Width, size.Height);
                    leftmost = clip;
                }

                if (leftmost != null)
                {
                    // The last clip runs to the range end, so the group covers slidesStart through
                    // slidesEnd.
                    leftmost.TimeProjection.Destination.End = slidesEnd;
                }

                // Drops a first clip left with no length, as happens when the next clip also
                // begins at slidesStart and the first one's End falls to slidesStart - 1.
                if (rangeClips.Count > 0 && rangeClips[0].TimeProjection.Destination.End <= slidesStart)
                {
                    rangeClips.RemoveAt(0);
                }

                result.AddRange(rangeClips);
            }
            return result;
        }

        /// <summary>
        /// Collects the PublicIDs of the slide streams; the ContainsSlides check repeats the filter
        /// From applies when filling Slides.
        /// </summary>
        public HashSet<Guid> SlideEventTargetIds()
        {
            HashSet<Guid> result = new HashSet<Guid>();
            if (Slides != null)
            {
                foreach (SecondaryVideoStream slides in this.Slides)
                {
                    if (slides.ContainsSlides == true)
                    {
                        result.Add(slides.PublicID);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns layers in this order: primary video, then secondaries split into layers by
        /// Clip.Layer, then slides. Empty groups are left out, and slides are dropped when
        /// secondaries exist unless includeSlideshowIfSecondariesExist is true. Each call rebuilds
        /// every clip list, including the slide image probes.
        /// </summary>
        public List<List<Clip>> TileViewables(bool includeSlideshowIfSecondariesExist)
        {
            List<List<Clip>> result = new List<List<Clip>>();

            List<Clip> primaryVideoClips = this.PrimaryVideoClips();
            List<Clip> secondaryVideoClips = this.SecondaryVideoClips();
            List<Clip> slideClips = this.SlideClips();

            bool secondariesExist = secondaryVideoClips != null && secondaryVideoClips.Count > 0;

            if (primaryVideoClips != null && primaryVideoClips.Count > 0)
            {
                result.Add(primaryVideoClips);
            }

            if (secondariesExist)
            {
                List<List<Clip>> layeredSecondaries = Clip.Layer(secondaryVideoClips, 50);
                result.AddRange(layeredSecondaries);
            }

            if ((!secondariesExist || includeSlideshowIfSecondariesExist) && slideClips != null && slideClips.Count > 0)
            {
                result.Add(slideClips);
            }

            return result;
        }

        /// <summary>
        /// Chooses which clips fill the major and minor areas for a layout. Minor is a list only
        /// for the two podcast layouts that have both areas and stays null for the rest. Branches
        /// with no visual clips fall back to the audio-only image, and unknown layout types throw.
        /// </summary>
        public ViewablePair ViewablePair(CompositionLayoutType compositionLayoutType)
        {
            ViewablePair viewablePair = new ViewablePair(new List<Clip>(), null);

            List<Clip> primaryVideoClips = this.PrimaryVideoClips();
            List<Clip> slideClips = this.SlideClips();
            List<Clip> secondaryVideoClips = this.SecondaryVideoClips();

            List<List<Clip>> sortedSecondaryVideos = null;
            if (secondaryVideoClips != null)
            {
                // The secondary clips are passed to Clip.Layer in reverse of SecondaryVideoClips'
                // order, and only layer 0 is used below.
                secondaryVideoClips.Reverse();
                sortedSecondaryVideos = Clip.Layer(secondaryVideoClips);
            }

            if (compositionLayoutType == CompositionLayoutType.PictureInPicturePodcast ||
                compositionLayoutType == CompositionLayoutType.SideBySidePodcast)
            {
                viewablePair.Minor = new List<Clip>();

                // When there is secondary video, it takes the major area and the whole primary
                // video goes to the minor area.
                if (sortedSecondaryVideos != null && sortedSecondaryVideos.Count > 0)
                {
                    viewablePair.Major.AddRange(sortedSecondaryVideos[0]);
                    viewablePair.Minor.AddRange(primaryVideoClips);
                }
                else if (slideClips != null && slideClips.Count > 0)
                {
                    // With slides but no primary video, the gaps between slides are closed and the
                    // slides alone fill Major.
                    if (primaryVideoClips.Count == 0)
                    {
                        this.RemoveSlideGaps(slideClips);
                        viewablePair.Major.AddRange(slideClips);
                    }
                    else
                    {
                        // Change times are the starts of every slide after the first: slides
                        // starting at 0, 5,000 and 9,000 give {5,000, 9,000}, which Clip.Split
                        // applies to the primary clips so the chunks can line up with the slides.
                        long[] slideChangeTimes = new long[slideClips.Count - 1];
                        for (int j = 1; j < slideClips.Count; j++)
                        {
                            slideChangeTimes[j - 1] = slideClips[j].TimeProjection.Destination.Begin;
                        }

                        List<Clip> chunks = Clip.Split(primaryVideoClips, slideChangeTimes);

                        int primaryChunksIndex = 0;
                        int slideStreamIndex = 0;

                        // This merges the chunks and slides by destination start. Where both start
                        // at the same time, the slide goes to Major and the chunk to Minor. The
                        // loop runs until both lists run out, so leftover items are still added.
                        while (primaryChunksIndex < chunks.Count || slideStreamIndex < slideClips.Count)
                        {
                            Clip slide = null;

                            if (slideStreamIndex < slideClips.Count)
                            {
                                slide = slideClips[slideStreamIndex];
                            }

                            Clip primaryClip = null;

                            if (primaryChunksIndex < chunks.Count)
                            {
                                primaryClip = chunks[primaryChunksIndex];
                            }

                            if (slide == null && primaryClip == null)
                            {
                                throw new ApplicationException("This should never happen.  Something is wrong.");
                            }

                            // A chunk that starts before the next slide has no slide beside it and
                            // fills Major itself.
                            if (slide == null || (primaryClip != null && slide.TimeProjection.Destination.Begin > primaryClip.TimeProjection.Destination.Begin))
                            {
                                viewablePair.Major.Add(primaryClip);
                                primaryChunksIndex++;
                            }
                            else if (primaryClip == null || primaryClip.TimeProjection.Destination.Begin > slide.TimeProjection.Destination.Begin)
                            {
                                viewablePair.Major.Add(slide);
                                slideStreamIndex++;
                            }
                            else
                            {
                                viewablePair.Major.Add(slide);
                                slideStreamIndex++;

                                viewablePair.Minor.Add(primaryClip);
                                primaryChunksIndex++;
                            }
                        }
                    }
                }
                else if (primaryVideoClips.Count > 0)
                {
                    viewablePair.Major.AddRange(primaryVideoClips);
                }
                else
                {
                    Clip image = this.AudioOnlyImageClip();
                    viewablePair.Major.Add(image);
                }
            }
            else if (compositionLayoutType == CompositionLayoutType.PrimaryViewer)
            {
                // PrimaryViewer shows only the primary video or the placeholder, never secondaries
                // or slides.
                if (primaryVideoClips.Count > 0)
                {
                    viewablePair.Major.AddRange(primaryVideoClips);
                }
                else
                {
                    Clip image = this.AudioOnlyImageClip();
                    viewablePair.Major.Add(image);
                }
            }
            else if (compositionLayoutType == CompositionLayoutType.PrimaryPodcast)
            {
                // The priority here is primary video, then secondaries, then slides, then the
                // placeholder image.
                if (primaryVideoClips.Count > 0)
                {
                    viewablePair.Major.AddRange(primaryVideoClips);
                }
                else if (sortedSecondaryVideos != null && sortedSecondaryVideos.Count > 0)
                {
                    viewablePair.Major.AddRange(sortedSecondaryVideos[0]);
                }
                else if (slideClips != null && slideClips.Count > 0)
                {
                    viewablePair.Major.AddRange(slideClips);
                }
                else
                {
                    Clip image = this.AudioOnlyImageClip();
                    viewablePair.Major.Add(image);
                }
            }
            else if (compositionLayoutType == CompositionLayoutType.SecondaryOnlyPodcast)
            {
                // Same chain as PrimaryPodcast, with primary video moved to last.
                if (sortedSecondaryVideos != null && sortedSecondaryVideos.Count > 0)
                {
                    viewablePair.Major.AddRange(sortedSecondaryVideos[0]);
                }
                else if (slideClips != null && slideClips.Count > 0)
                {
                    viewablePair.Major.AddRange(slideClips);
                }
                else if (primaryVideoClips.Count > 0)
                {
                    viewablePair.Major.AddRange(primaryVideoClips);
                }
                else
                {
                    Clip image = this.AudioOnlyImageClip();
                    viewablePair.Major.Add(image);
                }
            }
            else
            {
                throw new Exception(String.Format("This operation is not supported for composition type \"{0}\".", compositionLayoutType));
            }

            return viewablePair;
        }
    }
}
