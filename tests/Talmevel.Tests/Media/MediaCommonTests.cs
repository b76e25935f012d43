/*
 * Covers running processes with output capture, a time limit and cancellation. It also builds an
 * MPEG-TS segment from raw AAC samples and cuts WebVTT caption segments with HLS playlists. The
 * remaining tests check relative paths and fraction, time and grid arithmetic.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Numerics.Long1;
using Talmevel.Platform;
using Talmevel.Shared;
using Talmevel.Shared.HLS;
using Xunit;
using IntSize = Talmevel.Numerics.Int2.Size;
using TimeUtil = Talmevel.Numerics.Time.Util;

namespace Talmevel.Tests.Media
{
    public class MediaCommonTests
    {
        [Fact]
        public void ProcessRunner_SplitsArgumentsTheWindowsWay_AndStopsAProcessAtItsLimitOrToken()
        {
            // Double quotes group words and a backslash before a quote escapes it; other
            // backslashes and single quotes pass through unchanged.
            var echo = new ProcessRunner(TimeSpan.FromSeconds(10)).Run("echo", @"a ""b c"" d\,e 'f' ""g\""h""");
            Assert.Equal(ProcessResultType.Success, echo.Type);
            Assert.Equal(0, echo.ExitCode);
            Assert.Equal(@"a b c d\,e 'f' g""h", echo.Output.Trim());

            // A non-zero exit code is reported in the result, not thrown.
            Assert.Equal(3, new ProcessRunner(TimeSpan.FromSeconds(10)).Run("sh", @"-c ""exit 3""").ExitCode);

            var stopwatch = Stopwatch.StartNew();
            // A stopped process's output is read to its end (here when the shell's sleep lets go of it) before Run returns.
            bool ended = false;
            // The handler sets ended when it gets the null Data that marks the end of stdout.
            Assert.Throws<TimeoutException>(() => new ProcessRunner(TimeSpan.FromMilliseconds(300), stdoutHandler: (s, e) => ended |= e.Data == null)
                .Run("sh", @"-c ""sleep 1; true"""));
            Assert.True(ended);
            // With throwIfTimedOut false, reaching the limit yields a TimedOut result instead of
            // an exception.
            var timedOut = new ProcessRunner(TimeSpan.FromMilliseconds(300), null, CancellationToken.None, CancellationToken.None, throwIfTimedOut: false)
                .Run("sleep", "10");
            Assert.Equal(ProcessResultType.TimedOut, timedOut.Type);
            using (var cancellation = new CancellationTokenSource(300))
            {
                // The token source cancels after 300 ms, and Run then throws
                // OperationCanceledException.
                Assert.Throws<OperationCanceledException>(() => new ProcessRunner(cancellationToken: cancellation.Token).Run("sleep", "10"));
            }
            // Each long-running process was stopped early, so the whole block stays under 8 s.
            Assert.True(stopwatch.Elapsed < TimeSpan.FromSeconds(8));
        }

        [Fact]
        public void HLSGenerator_MuxesRawSamples_AndSegmentsCaptions()
        {
            var folder = TestMedia.NewFolder();
            // One second of a 440 Hz stereo tone, encoded as AAC in ADTS frames.
            TestMedia.Ffmpeg(folder, "-f lavfi -i sine=frequency=440:sample_rate=44100 -t 1 -ac 2 -c:a aac -f adts audio.aac");
            var adts = File.ReadAllBytes(Path.Combine(folder, "audio.aac"));

            // Raw samples: no video, two channels, sampling index 4 (44.1 kHz), no padding words; then each AAC frame
            // flagged as audio in the top bit of its size, with its time.
            var raw = new MemoryStream();
            var writer = new BinaryWriter(raw);
            writer.Write(new byte[] { 0, 2, 4, 0 });
            writer.Write(0);
            int frames = 0;
            // Walks the ADTS frames, each of which needs at least its 7-byte header.
            for (int i = 0; i + 7 <= adts.Length; frames++)
            {
                // The 13-bit frame length spans the low 2 bits of byte 3, all of byte 4 and the
                // top 3 bits of byte 5, and it includes the 7-byte header.
                int length = ((adts[i + 3] & 0x03) << 11) | (adts[i + 4] << 3) | (adts[i + 5] >> 5);
                // The size is the payload without its header, with the top bit set as the audio
                // flag.
                writer.Write(0x80000000u | (uint)(length - 7));
                // Each AAC frame holds 1024 samples, so frame n starts at n * 1024 / 44100 s,
                // written in ten-millionths of a second; frame 10 gives 2321995.
                writer.Write(frames * 1024 * 10000000L / 44100);
                writer.Write(0L);
                writer.Write(adts, i + 7, length - 7);
                i += length;
            }
            var tsPath = Path.Combine(folder, "segment.ts");
            using (var output = File.Create(tsPath))
            {
                raw.Position = 0;
                HLSGenerator.GenerateSegmentFromRawSamples(raw, output, 0);
            }
            var streams = new Talmevel.Media.Ffmpeg.MediaDetector.ShowStreams(Talmevel.Common.Media.FfmpegConfig.Default).Execute(tsPath, CancellationToken.None);
            Assert.Equal(2, streams.AudioStreamDescriptors.Single().Channels);
            // One packet per written frame shows that every frame reached the segment.
            Assert.Equal(frames, new Talmevel.Media.Ffmpeg.MediaDetector.ShowPackets(Talmevel.Common.Media.FfmpegConfig.Default).Execute(tsPath).Count);

            // Cutting 10 bytes off the end truncates the last sample, which must raise
            // HLSGeneratorException.
            raw.SetLength(raw.Length - 10);
            raw.Position = 0;
            Assert.Throws<HLSGeneratorException>(() => HLSGenerator.GenerateSegmentFromRawSamples(raw, new MemoryStream(), 0));

            // Captions go into 30 second WebVTT segments as written (not HTML-escaped), listed in a subtitle playlist
            // that the master playlist then names.
            var playlist = HLSGenerator.SegmentVTT(folder, ContentLanguage.French,
                new[] { Tuple.Create(1.0, "a <b>"), Tuple.Create(31.0, "c") }, true);
            // Captions at 1 s and 31 s fall into the first and second 30 s segments, named with
            // eight-digit counters.
            Assert.Equal(new[] { "00000000.webvtt", "00000001.webvtt" }, File.ReadAllLines(playlist).Where(l => !l.StartsWith("#")));
            Assert.Contains("a <b>", File.ReadAllLines(Path.Combine(Path.GetDirectoryName(playlist), "00000000.webvtt")));
            var master = Path.Combine(folder, "master.m3u8");
            // A minimal master playlist with one variant stream.
            File.WriteAllLines(master, new[] { "#EXTM3U", "#EXT-X-STREAM-INF:PROGRAM-ID=1,BANDWIDTH=1000,CLOSED-CAPTIONS=NONE", "0/index.m3u8" });
            HLSGenerator.UpdateHLSMasterManifestWithSubtitles(master, playlist, ContentLanguage.French);
            // The subtitle rendition is added with a French language tag.
            Assert.Contains(File.ReadAllLines(master), l => l.StartsWith("#EXT-X-MEDIA:TYPE=SUBTITLES") && l.Contains("LANGUAGE=\"fr"));
        }

        [Fact]
        public void FileUtil_RelativizesAPath_AgainstAFolderEndingInASeparator()
        {
            // The result keeps no leading separator from the folder's trailing one.
            Assert.Equal("b/c.txt", FileUtil.RelativizePath("/x/a/b/c.txt", "/x/a/"));
        }

        [Fact]
        public void Fraction_FromFloat_TakesTheNearerBound_WhenTheDenominatorRunsOut()
        {
            // 0.333333 with denominators up to 10 lies between 3/10 and 1/3.
            Assert.Equal("1/3", Fraction.FromFloat(0.333333, 10).ToString());
        }

        [Fact]
        public void Numerics_Fractions_TimesAndGrids()
        {
            // Parse splits on the given separator, so 16:9 is read as 16/9.
            Assert.Equal(16.0 / 9, Fraction.Parse("16:9", ':').ToDouble());
            Assert.Equal("2997/100", Fraction.FromFloat(29.97).ToString());
            // 1001/30000 s is 33366666.67 ns, which rounds to 33366667.
            Assert.Equal(33366667, Fraction.FromString("1001/30000").ToNanos());
            Assert.Equal(640.0 / 480, new VideoSize(640, 480).AspectRatio.ToDouble());

            Assert.Equal(1500000000, Talmevel.Numerics.Time.Util.TimeSpanToNanos(TimeSpan.FromSeconds(1.5)));
            Assert.Equal(TimeSpan.FromMilliseconds(2), TimeUtil.TimeSpanFromNanos(2000000));

            // The sixth tile of a 2 x 3 grid (row-major) is the last column of the second row.
            var tile = new VideoSize(300, 200).TileRect(5, 2, 3);
            // 300 by 200 split into 3 columns and 2 rows gives 100 by 100 tiles, and the last tile
            // of the second row starts at (200, 100).
            Assert.Equal((200, 100, 100, 100), (tile.X, tile.Y, tile.Width, tile.Height));
            var point = IntSize.IndToSub(2, 3, 4);
            Assert.Equal((1, 1), (point.X, point.Y));
            // The largest 16:9 size inside 1920 by 1200 is 1920 wide and 1920 / (16/9) = 1080
            // high.
            Assert.Equal((1920, 1080), (IntSize.FromAspectRatio(16.0 / 9, 1920, 1200).Width, IntSize.FromAspectRatio(16.0 / 9, 1920, 1200).Height));

            // Include widens Min and Max to cover each value, in whatever order the values come.
            var range = new Range();
            range.Include(5);
            range.Include(-2);
            Assert.Equal((-2L, 5L), (range.Min, range.Max));
        }
    }
}
