/*
 * Drives the ffmpeg-backed MediaEngine on a copy of the test clip through detection, remuxing, HLS
 * output, canonical conversion and audio histograms. It also checks that the calls needing the
 * native composition engine fail. ConvertToCanonical reads one piped input into three outputs and
 * reports its progress to one node. The histogram it writes must match byte for byte the one
 * CreateAudioHistogram makes from the same source.
 */
using System;
using System.IO;
using System.Linq;
using Talmevel.Common.Media;
using Talmevel.Log.Common;
using Talmevel.Media;
using Talmevel.Media.Common.Encoding;
using Talmevel.Media.Composition;
using Talmevel.Media.MediaDetection;
using Talmevel.Shared;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Tests.Media;
using Xunit;

namespace Talmevel.Tests.MediaComposition
{
    public class MediaEngineTests
    {
        [Fact]
        public void MediaEngine_RemuxesConvertsAndMeasuresWithFfmpeg_AndReportsTheCompositionEngineUnavailable()
        {
            var folder = TestMedia.NewFolder();
            var streamId = Guid.NewGuid();
            var source = Path.Combine(folder, $"{streamId}.SCREEN.mp4");
            File.Copy(TestMedia.AudioVideo, source);
            IMediaEngine engine = new MediaEngine(FfmpegConfig.Default);
            var av = engine.DetectMediaFile(source, null);
            Assert.True(av.HasAudio && av.HasVideo);

            // Remux the video alone, then the audio and video to HLS with ffmpeg.
            var video = engine.RemuxFiles(null, new[] { av }, Path.Combine(folder, "video.mp4"), omitAudio: true, omitVideo: false, default);
            Assert.False(engine.DetectMediaFile(video.Location, null).HasAudio);
            var manifest = engine.RemuxFilesToHls(null, new[] { av }, Path.Combine(folder, "hls"), false, default, true, new LoggingContext(), false);
            // RemuxFilesToHls returns the manifest's path, and the manifest's text must name a
            // .m3u8 playlist.
            Assert.Contains(".m3u8", File.ReadAllText(manifest));

            // Canonical outputs: AAC (read once, front to back), a letterboxed H.264 rendition and the audio histogram.
            var progress = new ProgressNode(1);
            var (files, mediaFiles) = engine.ConvertToCanonical(
                new MediaInputConfig(av, pipeInput: true),
                new IMediaOutputConfig[]
                {
                    new AudioAacEncodeOutputConfig(Path.Combine(folder, "out", "a.m4a"), 48000, 1, 22050, false, new AacEncoderSettings(2)),
                    new VideoH264EncodeOutputConfig(Path.Combine(folder, "out", "v.m4v"), 200000, new System.Drawing.Size(128, 128), ResizeMode.AddLetterboxes, TimeSpan.FromSeconds(1), 10, new H264EncoderSettings(false, false, 2)),
                    new AudioHistogramOutputConfig(Path.Combine(folder, "out", "a.hist.dat")),
                },
                MediaDetectionOptions.Standard, progress);
            // One path is returned for each of the three output configs, the histogram included.
            Assert.Equal(3, files.Count());
            Assert.Equal(1.0, progress.Progress, 3);
            var audio = Assert.Single(mediaFiles, mf => mf.HasAudio);
            Assert.Equal(1, audio.AudioContents[0].ChannelCount);
            var rendition = Assert.Single(mediaFiles, mf => mf.HasVideo).VideoContents[0];
            Assert.Equal(128, rendition.Width);
            Assert.Equal(10, rendition.Framerate.Value, 1);

            // Two seconds of a steady tone at 1/8 of full scale: twenty 100 ms bins at its RMS, 255 / 8 / sqrt(2).
            engine.CreateAudioHistogram(av, Path.Combine(folder, "av.hist.dat"), null);
            var histogram = File.ReadAllBytes(Path.Combine(folder, "av.hist.dat"));
            // Two seconds at 100 ms per bin gives 20 bins, and one bin either way is allowed.
            Assert.InRange(histogram.Length, 19, 21);
            // Bins 1 to 15 must stay within 2 of bin 5; the first bin and the last few are not
            // checked.
            Assert.All(histogram.Skip(1).Take(15), b => Assert.InRange(b, histogram[5] - 2, histogram[5] + 2));
            // 255 / 8 / sqrt(2) is about 22.5, which sets the 20 to 25 range.
            Assert.InRange(histogram[5], 20, 25);
            // The histogram written by ConvertToCanonical equals this one byte for byte.
            Assert.Equal(histogram, File.ReadAllBytes(Path.Combine(folder, "out", "a.hist.dat")));

            // Placeholder videos and straight encodes are composed by the native engine, which is not here: the
            // composition cannot start, and the straight encode stops at the engine's media discovery.
            var empty = Assert.ThrowsAny<Exception>(() => engine.GenerateEmptyVideo(TimeSpan.FromSeconds(1), new Numerics.Int2.Size(160, 120), Path.Combine(folder, "empty.mp4"), null, null, null, true, false));
            // ToString includes inner exceptions, so the text is found even when it is not in the
            // top-level message.
            Assert.Contains("NotAvailable", empty.ToString());
            var straight = Assert.ThrowsAny<Exception>(() => engine.PerformStraightEncode(null, new[] { av }, new MediaQualityLevels(), MediaFileType.mp4, Path.Combine(folder, "straight"), true, false, Talmevel.Media.Common.Data.Composition.V1.VideoEntropyMode.Cavlc, false));
            Assert.Contains("while discovering " + av.Location, straight.Message);
        }
    }
}
