/*
 * Exercises the HLS playlist writer and the MPEG-TS muxer. The playlist tests write a master index
 * and a stream index to memory streams and compare them line by line, then rewrite the H.264 level
 * inside a master manifest on disk. The muxer test has ffmpeg make one second of H.264 video and
 * AAC audio, and the local helpers split that output into per-frame samples. It feeds the samples
 * to TSMuxer in time order and has ffprobe read the result back, so ffmpeg and ffprobe must be on
 * the PATH.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Talmevel.Shared.HLS;
using Xunit;

namespace Talmevel.Tests.Shared
{
    public class HlsTests
    {
        [Fact]
        public void HLSGenerator_WritesMasterAndStreamIndexes()
        {
            var master = new MemoryStream();
            // The audio-only stream, which has no profile or level and a zero size, becomes the
            // EXT-X-MEDIA audio group. The two video variants are listed highest bandwidth first.
            // Their profile and level bytes appear as the first and last hex pairs of the avc1
            // code, so 0x4D and 0x1F give avc1.4d001f.
            HLSGenerator.CreateMasterIndex(new[]
            {
                new HLSGenerator.StreamInfo("low", "AAC-LC", 0x42, 0x15, 300000, 320, 180),
                new HLSGenerator.StreamInfo("audio", "AAC-LC", null, null, 64000, 0, 0),
                new HLSGenerator.StreamInfo("high", "AAC-LC", 0x4D, 0x1F, 900000, 1280, 720),
            }, master, "{0}/index.m3u8", null);
            Assert.Equal(new[]
            {
                "#EXTM3U",
                "#EXT-X-MEDIA:TYPE=AUDIO,GROUP-ID=\"audio\",NAME=\"audioDefault\",LANGUAGE=\"default\",AUTOSELECT=YES,DEFAULT=YES,URI=\"audio/index.m3u8\"",
                "#EXT-X-STREAM-INF:PROGRAM-ID=1,BANDWIDTH=900000,CODECS=\"avc1.4d001f,mp4a.40.2\",RESOLUTION=1280x720,AUDIO=\"audio\",CLOSED-CAPTIONS=NONE",
                "high/index.m3u8",
                "#EXT-X-STREAM-INF:PROGRAM-ID=1,BANDWIDTH=300000,CODECS=\"avc1.420015,mp4a.40.2\",RESOLUTION=320x180,AUDIO=\"audio\",CLOSED-CAPTIONS=NONE",
                "low/index.m3u8",
            }, Lines(master));

            var index = new MemoryStream();
            // Durations are in 100 ns ticks: 60000000 is 6.0 s, 61000000 is 6.1 s and 25000000 is
            // 2.5 s. The target duration is 7, the whole second above the longest segment. Segment
            // names are numbered from 1.
            HLSGenerator.GenerateStreamIndex(index, 3, new[] { 60000000, 61000000, 25000000 }, "segment_{0}.ts");
            Assert.Equal(new[]
            {
                "#EXTM3U", "#EXT-X-PLAYLIST-TYPE:EVENT", "#EXT-X-TARGETDURATION:7", "#EXT-X-VERSION:3", "#EXT-X-MEDIA-SEQUENCE:0",
                "#EXTINF:6.0000000,", "segment_1.ts", "#EXTINF:6.1000000,", "segment_2.ts", "#EXTINF:2.5000000,", "segment_3.ts",
            }, Lines(index));
        }

        [Fact]
        public void HLSGenerator_OverridesTheH264Level_OfAVariantWithVideoAndAudio()
        {
            var master = Path.GetTempFileName();
            File.WriteAllLines(master, new[] { "#EXTM3U", "#EXT-X-STREAM-INF:PROGRAM-ID=1,BANDWIDTH=900000,CODECS=\"avc1.4d001f,mp4a.40.2\",CLOSED-CAPTIONS=NONE", "high/index.m3u8" });

            // Only the level byte of the avc1 code changes: 2a replaces 1f, while the profile and
            // the audio codec stay as they were.
            Assert.True(HLSGenerator.OverrideMasterManifestH264Level(master, 0x2a));
            Assert.Contains("CODECS=\"avc1.4d002a,mp4a.40.2\"", File.ReadAllLines(master)[1]);
            File.Delete(master);
        }

        [Fact]
        public void TSMuxer_MuxesH264AndAacSamples_IntoATransportStreamFfprobeReads()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // aud=1 puts an access unit delimiter before each frame, which AccessUnits splits on.
            // The bitstream filter writes Annex B start codes rather than length prefixes.
            Run("ffmpeg", "-v error -f lavfi -i testsrc=size=160x120:rate=25 -t 1 -pix_fmt yuv420p -c:v libx264 -profile:v baseline -x264-params aud=1:keyint=25 -bsf:v h264_mp4toannexb -f h264 video.h264", folder);
            Run("ffmpeg", "-v error -f lavfi -i sine=frequency=440:sample_rate=44100 -t 1 -ac 2 -c:a aac -f adts audio.aac", folder);

            // At 25 fps video frames are 400000 ticks (40 ms) apart. Each AAC frame holds 1024
            // samples, so audio frame i starts at i*1024/44100 s; frame 1, for example, starts at
            // 232199 ticks. Sorting by time interleaves the two streams for the muxer.
            var samples = AccessUnits(File.ReadAllBytes(Path.Combine(folder, "video.h264")))
                .Select((data, i) => new { isAudio = false, time = i * 400000L, data })
                .Concat(AdtsPayloads(File.ReadAllBytes(Path.Combine(folder, "audio.aac")))
                    .Select((data, i) => new { isAudio = true, time = i * 1024 * 10000000L / 44100, data }))
                .OrderBy(sample => sample.time)
                .ToList();
            var tsPath = Path.Combine(folder, "segment_0.ts");
            using (var output = File.Create(tsPath))
            using (var muxer = new TSMuxer(true, true, 2, 4, 0, output))
            {
                foreach (var sample in samples)
                {
                    muxer.PutSample(sample.isAudio, sample.time, sample.data);
                }

                muxer.Close();
                // With 25 frames, the last video sample starts at 24 * 400000 ticks, and that is
                // the duration the muxer must report.
                Assert.Equal(24 * 400000L, muxer.GetDuration());
            }

            // A transport stream is made of whole 188-byte packets.
            Assert.Equal(0, new FileInfo(tsPath).Length % 188);
            // ffprobe lists each stream under its program too, hence Distinct.
            var probe = Run("ffprobe", "-v error -count_frames -show_entries stream=codec_name,width,sample_rate,channels,nb_read_frames -of csv=p=0 segment_0.ts", folder);
            Directory.Delete(folder, true);
            // The audio frame count ffprobe reads must equal the number of ADTS frames fed in, so
            // no AAC frame went missing.
            Assert.Equal(
                new[] { "h264,160,25", "aac,44100,2," + samples.Count(sample => sample.isAudio) },
                probe.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Trim()).Distinct().ToArray());
        }

        /// <summary>
        /// Splits on CRLF or LF and drops empty entries, so a trailing newline leaves no blank last
        /// line.
        /// </summary>
        private static string[] Lines(MemoryStream stream)
        {
            return Encoding.UTF8.GetString(stream.ToArray()).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Splits an Annex B stream written with access unit delimiters into access units.</summary>
        private static IEnumerable<byte[]> AccessUnits(byte[] annexB)
        {
            var starts = new List<int>();
            // A match is a four-byte start code followed by a NAL header whose low five bits are
            // 9, the delimiter type. Bytes before the first delimiter belong to no unit and are
            // dropped.
            for (int i = 0; i + 4 < annexB.Length; i++)
            {
                if (annexB[i] == 0 && annexB[i + 1] == 0 && annexB[i + 2] == 0 && annexB[i + 3] == 1 && (annexB[i + 4] & 0x1F) == 9)
                {
                    starts.Add(i);
                }
            }

            // The end of the data closes the last unit, so each start pairs with the next one.
            starts.Add(annexB.Length);
            return starts.Zip(starts.Skip(1), (start, end) => annexB.Skip(start).Take(end - start).ToArray()).ToList();
        }

        /// <summary>Strips the 7-byte ADTS header off each AAC frame.</summary>
        private static IEnumerable<byte[]> AdtsPayloads(byte[] adts)
        {
            for (int i = 0; i + 7 <= adts.Length;)
            {
                // The 13-bit frame length spans the low two bits of byte 3, all of byte 4 and the
                // top three bits of byte 5, and it includes the header. For example, bytes 0x01,
                // 0x00, 0x20 give 2048 + 0 + 1 = 2049.
                int length = ((adts[i + 3] & 0x03) << 11) | (adts[i + 4] << 3) | (adts[i + 5] >> 5);
                yield return adts.Skip(i + 7).Take(length - 7).ToArray();
                // Advancing by the full frame length lands on the next header.
                i += length;
            }
        }

        private static string Run(string program, string arguments, string folder)
        {
            var startInfo = new ProcessStartInfo(program, arguments)
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var process = Process.Start(startInfo))
            {
                // Standard output is read to the end before waiting, so a child that fills the
                // pipe cannot block while the test waits for it to exit.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // A failing tool fails the test here, instead of leaving later asserts to trip
                // over missing files.
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }
    }
}
