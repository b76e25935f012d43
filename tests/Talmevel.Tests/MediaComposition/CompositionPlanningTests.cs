/*
 * Builds composition jobs for podcast encodes from detected test media and checks the planned
 * encodings, containers, layers and clip projections. The native compositor is not run for these
 * checks. The first test lays out a tiled podcast of a primary, a video-only secondary and two
 * slide images. It then round-trips the job through XML and shows that the engine's full podcast
 * path fails at media discovery. The second test checks that the primary viewer canvas ignores an
 * entry with no video size. The third shows that empty task metadata leads to a max bitrate of
 * twice the bitrate.
 */
using System;
using System.IO;
using System.Linq;
using Talmevel.Common.Media;
using Talmevel.Media;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.Composition;
using Talmevel.Media.Composition.Analysis;
using Talmevel.Media.Composition.AudioSignals;
using Talmevel.Media.Composition.Data.V1;
using Talmevel.Media.Composition.Data.V1.Projections;
using Talmevel.Media.Thumbnailing;
using Talmevel.Server.Services;
using Talmevel.Shared;
using Talmevel.Shared.Slides;
using Talmevel.Storage.Scratch;
using Talmevel.Tasks.Common;
using Talmevel.Tests.Media;
using Xunit;

namespace Talmevel.Tests.MediaComposition
{
    public class CompositionPlanningTests
    {
        [Fact]
        public void TiledPodcast_OfAPrimaryWithASecondaryAndSlides_HasATileEach_AndItsJobXmlRoundTrips()
        {
            var folder = TestMedia.NewFolder();
            // The primary and secondary IDs become their file names, ID.AUDIO.mp4 and
            // ID.SCREEN.mp4, while the slides ID only labels a folder.
            Guid primaryId = Guid.NewGuid(), secondaryId = Guid.NewGuid(), slidesId = Guid.NewGuid();
            File.Copy(TestMedia.AudioVideo, Path.Combine(folder, $"{primaryId}.AUDIO.mp4"));
            // Drops the audio and copies the video, so the secondary is a video-only copy of the
            // same 160x120 pattern.
            TestMedia.Ffmpeg(folder, $"-i {TestMedia.AudioVideo} -an -c copy {secondaryId}.SCREEN.mp4");
            var slides = Directory.CreateDirectory(Path.Combine(folder, "slides")).FullName;
            // The slide images hold PNG data: this ffprobe reports a JPEG still as a 25 fps video (no duration_ts),
            // which the stream reader does not take for an image.
            TestMedia.Ffmpeg(slides, "-f lavfi -i color=blue:size=64x48 -frames:v 1 -c:v png -f image2 slide1.jpg");
            // Each slide is a single 64x48 frame of solid colour, blue for the first and red for
            // the second.
            TestMedia.Ffmpeg(slides, "-f lavfi -i color=red:size=64x48 -frames:v 1 -c:v png -f image2 slide2.jpg");

            IMediaEngine engine = new MediaEngine(FfmpegConfig.Default);
            var primary = engine.DetectMediaFile(Path.Combine(folder, $"{primaryId}.AUDIO.mp4"), null);
            var secondary = engine.DetectMediaFile(Path.Combine(folder, $"{secondaryId}.SCREEN.mp4"), null);
            // The primary supplies both audio and video. The screen secondary starts 0.5 s in. The
            // slide folder's events are listed with slide 2 at 1 s before slide 1 at 0 s.
            var task = new EncoderTask
            {
                TaskType = TaskTypeIds.PodcastEncode,
                AllowSlidesAndSecondaryInSameSegment = true,
                MediaFiles = new[] { primary, secondary },
                VideoPodcastSettings = new VideoPodcastSettings { type = VideoPodcastType.Tile, canvasWidth = 320, canvasHeight = 180, bitrateAudio = 64000, bitrateVideo = 300000, fps = 15 },
                TimelineElements = new[]
                {
                    new TimelineElement
                    {
                        StreamPublicID = primaryId, FileAudio = primary, FileVideo = primary, FilenameAudio = primary.Location, FilenameVideo = primary.Location,
                        SecondaryStreams = new[]
                        {
                            new SecondaryVideoStream { PublicID = secondaryId, Filename = secondary.Location, FileVideo = secondary, RelativeStart = 0.5 },
                            new SecondaryVideoStream { PublicID = slidesId, Filename = slides, ContainsSlides = true,
                                RelativeSlideEvents = new[] { new SlideEvent { SequenceNumber = 2, Time = 1.0 }, new SlideEvent { SequenceNumber = 1, Time = 0 } } },
                        },
                    },
                },
            };

            // Null metadata is passed here; CompositionJob then sets the M4A and M4V output paths
            // that the containers below point to.
            var job = CompositionEncoderTask.FromEncoderTask(folder, null, task, engine, new Thumbnailer(FfmpegConfig.Default), new AudioGainCache(new VolumeNormalizerFactory()))
                .CompositionJob(Path.Combine(folder, "podcast.m4a"), Path.Combine(folder, "podcast.m4v"));

            // Targets: AAC at the podcast bitrate into the M4A, H.264 on the 320x180 canvas into the M4V.
            Assert.Equal(new[] { "audio", "video" }, job.Encodings.Select(e => e.Id));
            Assert.Equal(64000, job.Encodings[0].Audio.Bitrate);
            Assert.Equal(300000, job.Encodings[1].Video.Bitrate);
            Assert.Equal(320, job.Encodings[1].Video.Size.Width);
            // The containers follow the same order as the encodings: M4A first, M4V second.
            Assert.Equal(new[] { MediaContainerType.M4A, MediaContainerType.M4V }, job.Containers.Select(c => c.ContainerType).ToArray());

            // Layers: the primary audio, then one tile each for the primary video, the secondary and the slides.
            Assert.Equal(4, job.Timeline.Layers.Count);
            // Maps each source ID to its file, so each clip can be checked by the file it draws
            // from.
            var sources = job.Timeline.Sources.ToDictionary(s => s.Id, s => s.FileName);
            // Layer 0 holds a single clip, the primary's audio.
            Assert.Equal(primary.Location, sources[Assert.Single(job.Timeline.Layers[0].Clips).SourceId]);
            var primaryTile = Assert.Single(job.Timeline.Layers[1].Clips);
            Assert.Equal(primary.Location, sources[primaryTile.SourceId]);
            // 2x2 tiles of 160x90: the 4:3 primary is centred in the first, 120x90 at x 20.
            var rect = primaryTile.RectProjection.Destination;
            // Worked through: 160x120 scaled to a height of 90 is 160 * 90 / 120 = 120 wide, and
            // (160 - 120) / 2 = 20 gives the x offset.
            Assert.Equal(new[] { 20, 0, 120, 90 }, new[] { rect.X, rect.Y, rect.Width, rect.Height });
            var secondaryTile = Assert.Single(job.Timeline.Layers[2].Clips);
            Assert.Equal(secondary.Location, sources[secondaryTile.SourceId]);
            // The secondary's tile lies to the right of the primary's, at x 160 or beyond.
            Assert.True(secondaryTile.RectProjection.Destination.X >= 160);
            // Times are in nanoseconds: the source begins 500000000 ns (0.5 s) before the
            // destination, which matches RelativeStart 0.5.
            Assert.Equal(-500000000, secondaryTile.TimeProjection.Source.Begin - secondaryTile.TimeProjection.Destination.Begin);
            var slideClips = job.Timeline.Layers[3].Clips;
            // The slide clips come out in time order, slide1 first, even though the task lists
            // slide 2's event first.
            Assert.Equal(new[] { "slide1.jpg", "slide2.jpg" }, slideClips.Select(c => Path.GetFileName(sources[c.SourceId])));
            // Slide 2's event time of 1.0 s appears as 1000000000 ns on the timeline.
            Assert.Equal(1000000000, slideClips[1].TimeProjection.Destination.Begin);
            // The slides sit in the lower row of tiles, at y 90 or below.
            Assert.True(slideClips[0].RectProjection.Destination.Y >= 90);

            // The job's XML (what the native engine is given) reads back to the same job.
            var back = CompositionJob.FromXml(job.ToXml());
            // Each source is compared as its ID and file name joined into one string, in order.
            Assert.Equal(job.Timeline.Sources.Select(f => f.Id + f.FileName), back.Timeline.Sources.Select(f => f.Id + f.FileName));
            Assert.Equal(job.Containers.Select(c => c.Filename + c.ContainerType + string.Join(",", c.Encodings)), back.Containers.Select(c => c.Filename + c.ContainerType + string.Join(",", c.Encodings)));
            Assert.Equal(job.Encodings[1].Video.Level, back.Encodings[1].Video.Level);
            var clips = job.Timeline.Layers.SelectMany(l => l.Clips).Zip(back.Timeline.Layers.SelectMany(l => l.Clips), (a, b) => new { a, b }).ToList();
            // Five clips in all: one audio clip, the primary tile, the secondary tile and two
            // slides.
            Assert.Equal(5, clips.Count);
            // Each pair must match in source, time and rect projections and in volume gain; a clip
            // with no VolumeProjection on both sides compares as null to null and passes.
            Assert.All(clips, p => Assert.True(p.a.SourceId == p.b.SourceId && TimeProjection.CheckEqual(p.a.TimeProjection, p.b.TimeProjection)
                && RectProjection.CheckEqual(p.a.RectProjection, p.b.RectProjection) && p.a.VolumeProjection?.Gain.Value == p.b.VolumeProjection?.Gain.Value));

            // The engine plans the same podcast, then stops at the native engine's media discovery.
            using (var scratch = new ScratchSpace())
            {
                // Any exception type is accepted, and the out values are never read; only the
                // message is checked for the discovery text.
                var podcast = Assert.ThrowsAny<Exception>(() => engine.PerformPodcastEncode(task, false, null, scratch, null, Path.Combine(folder, "video_podcast"), true, false, VideoEntropyMode.Cavlc, 1, false,
                    out MediaFileType download, out MediaFileType? streaming, out MediaFileType? audio, out PodcastDetails details));
                Assert.Contains("while discovering", podcast.Message);
            }
        }

        [Fact]
        public void PrimaryViewerCanvas_OfMixedOrientations_SkipsAnEntryWithoutVideoSize()
        {
            // Three entries of equal length: a landscape 640x360 one, a portrait 360x640 one, and
            // one with no video size.
            var viewables = new[]
            {
                new VideoSizeAndDuration(new VideoSize(640, 360), TimeSpan.FromSeconds(10)),
                new VideoSizeAndDuration(new VideoSize(360, 640), TimeSpan.FromSeconds(10)),
                new VideoSizeAndDuration(null, TimeSpan.FromSeconds(10)),
            };

            var size = VideoSizeAndDuration.CalculatePrimaryViewerCanvasSize(viewables, 1, 640 * 640);

            // The canvas is the landscape 640x360, and the entry with no size neither throws nor
            // changes the result.
            Assert.Equal(new[] { 640, 360 }, new[] { size.Width, size.Height });
        }

        [Fact]
        public void PodcastJob_WithMetadataLackingH264Settings_TakesTheConfiguredMaxBitrateMultiple()
        {
            var folder = TestMedia.NewFolder();
            var streamId = Guid.NewGuid();
            File.Copy(TestMedia.AudioVideo, Path.Combine(folder, $"{streamId}.AUDIO.mp4"));
            IMediaEngine engine = new MediaEngine(FfmpegConfig.Default);
            var primary = engine.DetectMediaFile(Path.Combine(folder, $"{streamId}.AUDIO.mp4"), null);
            // A single primary-only podcast, built from an empty EncoderTaskMetadata rather than
            // the null used in the tiled test.
            var task = new EncoderTask
            {
                TaskType = TaskTypeIds.PodcastEncode,
                MediaFiles = new[] { primary },
                VideoPodcastSettings = new VideoPodcastSettings { type = VideoPodcastType.PrimaryOnly, canvasWidth = 320, canvasHeight = 180, bitrateAudio = 64000, bitrateVideo = 300000, fps = 15 },
                TimelineElements = new[] { new TimelineElement { StreamPublicID = streamId, FileAudio = primary, FileVideo = primary, FilenameAudio = primary.Location, FilenameVideo = primary.Location } },
            };

            var job = CompositionEncoderTask.FromEncoderTask(folder, new EncoderTaskMetadata(), task, engine, new Thumbnailer(FfmpegConfig.Default), new AudioGainCache(new VolumeNormalizerFactory()))
                .CompositionJob(Path.Combine(folder, "podcast.m4a"), Path.Combine(folder, "podcast.m4v"));

            // The bitrate times the configured H264MaxBitrateMultiple of 2.
            Assert.Equal(300000, job.Encodings[1].Video.Bitrate);
            // 300000 * 2 = 600000.
            Assert.Equal(600000, job.Encodings[1].Video.MaxBitrate);
        }
    }
}
