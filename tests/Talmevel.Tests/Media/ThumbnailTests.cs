/*
 * Exercises two thumbnail paths over the small clips that TestMedia makes with ffmpeg:
 * FfmpegThumbnailer together with Thumbnail.CreatePeriodicThumbnails, and Thumbnailer with
 * extraction by frequency, at target points and at the first non-black frame, plus its size
 * helpers. Results are checked by reading the images back with System.Drawing for their size and a
 * sampled brightness. Each test writes into its own fresh folder under the run's media folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using StandInServers;
using Talmevel.Common.Media;
using Talmevel.Media.Common.Encoding;
using Talmevel.Media.Common.Thumbnailing;
using Talmevel.Media.Ffmpeg.MediaDetector;
using Talmevel.Media.Ffmpeg.Thumbnailing;
using Talmevel.Media.MediaDetection;
using Talmevel.Media.Thumbnailing;
using Xunit;
using IntSize = Talmevel.Numerics.Int2.Size;

namespace Talmevel.Tests.Media
{
    public class ThumbnailTests
    {
        private static readonly FfmpegConfig Config = FfmpegConfig.Default;

        private static Size ImageSize(string file)
        {
            // The image is disposed right after its size is read, so the file is not left open.
            using (var image = Image.FromFile(file))
            {
                return image.Size;
            }
        }

        /// <summary>
        /// The mean of the red, green and blue values of a grid of pixels (0 black .. 255 white).
        /// </summary>
        private static double Brightness(string file)
        {
            using (var bitmap = new Bitmap(file))
            {
                // A 7-by-7 grid at eighths of each side avoids the edges: for 160x120 the x values
                // are 20, 40 … 140 and the y values are 15, 30 … 105, which gives 49 samples.
                var samples = from x in Enumerable.Range(1, 7) from y in Enumerable.Range(1, 7)
                              select bitmap.GetPixel(x * bitmap.Width / 8, y * bitmap.Height / 8);
                // Each pixel counts as the mean of its three channels, and the result is the
                // average over all samples.
                return samples.Average(c => (c.R + c.G + c.B) / 3.0);
            }
        }

        [Fact]
        public void FfmpegThumbnailer_CreatesThumbnailsAtTheirTimesAndSizes()
        {
            var folder = TestMedia.NewFolder();
            var thumbnailer = new FfmpegThumbnailer(Config);
            var jpeg = new ImageEncoderProperties(ImageType.Jpeg, 0.8);

            // The seek time goes to ffmpeg with a dot under a comma culture too.
            var single = new Thumbnail(Path.Combine(folder, "single.jpg"), TimeSpan.FromSeconds(0.5));
            var culture = CultureInfo.CurrentCulture;
            // de-DE formats 0.5 as "0,5"; the finally restores the earlier culture so that later
            // tests are unaffected.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                thumbnailer.CreateThumbnail(CancellationToken.None, null, single, TestMedia.AudioVideo, jpeg, new IntSize(80, 40), ResizeMode.Letterbox);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // The 4:3 source is letterboxed into a 2:1 target, and the file still comes out at
            // exactly the requested 80x40.
            Assert.Equal(new Size(80, 40), ImageSize(single.ImageFile));

            // The detected media info gives CreatePeriodicThumbnails the clip's duration.
            var video = new FfprobeMediaDetector(Config).DetectMediaFile(TestMedia.AudioVideo, null, MediaDetectionOptions.Standard, CancellationToken.None);
            var periodic = Thumbnail.CreatePeriodicThumbnails(CancellationToken.None, thumbnailer, video, jpeg, TimeSpan.FromSeconds(0.5),
                ResizeMode.ZoomCrop, null, Path.Combine(folder, "periodic-"), ".jpg");
            // With a 0.5 s interval the first thumbnails fall at 0.5, 1.0 and 1.5 s; only the
            // first three are checked.
            Assert.Equal(new[] { 0.5, 1.0, 1.5 }, periodic.Select(t => t.Pts.TotalSeconds).Take(3));
            // With no target size passed, every periodic thumbnail keeps the source size of
            // 160x120.
            Assert.All(periodic, t => Assert.Equal(new Size(160, 120), ImageSize(t.ImageFile)));
        }

        [Fact]
        public void Thumbnailer_ExtractsAtAFrequencyAndAtTargetPoints_AndSkipsBlackFrames()
        {
            var folder = TestMedia.NewFolder();
            var thumbnailer = new Thumbnailer(Config);
            // The list offers a 16:9 size (64x36) and a 4:3 size (64x48).
            var sizes = thumbnailer.MakeSizeList(new Size(64, 36), new Size(64, 48));

            var periodic = thumbnailer.ExtractThumbnails(TestMedia.AudioVideo, folder, "f", sizes, ResizeMode.Distort, TimeSpan.FromSeconds(1), ThumbnailAccuracy.Default);
            // A one-second frequency over the two-second clip gives index 0 at 0.5 s and index 1
            // at 1.0 s.
            Assert.Equal(new[] { (0, 0.5), (1, 1.0) }, periodic.Select(t => (t.index, t.offset.TotalSeconds)));
            // Every thumbnail is 64x48, the listed size that matches the 4:3 source.
            Assert.All(periodic, t => Assert.Equal(new Size(64, 48), ImageSize(t.filepath)));

            var points = thumbnailer.ExtractThumbnails(TestMedia.AudioVideo, folder, "p", null, ResizeMode.Crop,
                new Dictionary<int, double> { { 3, 1.5 }, { 1, 0.0 }, { 2, 1.5 } }, ThumbnailAccuracy.Lossless);
            // Each index gives one thumbnail even when two share 1.5 s; the order is not fixed, so
            // the indices are sorted before comparing.
            Assert.Equal(new[] { 1, 2, 3 }, points.Select(t => t.index).OrderBy(i => i));
            // Lossless accuracy writes bitmaps rather than JPEGs.
            Assert.All(points, t => Assert.True(File.Exists(t.filepath) && t.filepath.EndsWith(".bmp")));
            Assert.Equal(1.5, points.Single(t => t.index == 3).offset.TotalSeconds);

            // The first second is black; the thumbnail is taken where the picture changes.
            var nonBlack = thumbnailer.ExtractNonBlackThumbnailFromZoomVideoUrl(TestMedia.BlackFirst, folder, "nb");
            Assert.Equal(new Size(160, 120), ImageSize(nonBlack));
            // On the 0 to 255 scale, a mean above 60 separates the pattern from a black frame.
            Assert.True(Brightness(nonBlack) > 60, "the thumbnail is black");

            // Size helpers.
            Assert.Equal(new Size(64, 36), thumbnailer.GetBestAspectRatioMatch(new Size(1920, 1080), sizes));
            // 1280x960 is halved on each side, while 320x240 stays as it is.
            Assert.Equal(new Size(640, 480), thumbnailer.GetReducedPixelCountThumbnailSize(new Size(1280, 960)));
            Assert.Equal(new Size(320, 240), thumbnailer.GetReducedPixelCountThumbnailSize(new Size(320, 240)));
            // 416x234 keeps 16:9 and its 97344 pixels stay under the 100000 limit.
            Assert.Equal(new Size(416, 234), thumbnailer.ComputeScaledDimensions(new Size(1920, 1080), 100000));
            // 1280x720 divided by their common factor 80 gives 16:9.
            Assert.Equal(new Size(16, 9), Thumbnailer.GetAspectRatio(new Size(1280, 720)));
        }

        [Fact]
        public void Thumbnailer_ReadsAVideoUrlThatNeedsTheAuthorizationHeader()
        {
            var folder = TestMedia.NewFolder();
            // The stand-in sends a file whole, without ranges, so its index goes first for ffmpeg to read it in one pass.
            TestMedia.Ffmpeg(folder, $"-i \"{TestMedia.BlackFirst}\" -c copy -movflags +faststart video.mp4");
            using (var server = new MeetingServicesServer().Start<MeetingServicesServer>())
            {
                server.ZoomFiles["video"] = File.ReadAllBytes(Path.Combine(folder, "video.mp4"));
                // The last argument, "Bearer token", is the Authorization header value sent with
                // the download.
                var thumbnail = new Thumbnailer(Config).ExtractNonBlackThumbnailFromZoomVideoUrl(server.BaseUrl + "rec/download/video", folder, "nb", "Bearer token");
                Assert.Equal(new Size(160, 120), ImageSize(thumbnail));
                Assert.True(Brightness(thumbnail) > 60, "the thumbnail is black");
            }
        }
    }
}
