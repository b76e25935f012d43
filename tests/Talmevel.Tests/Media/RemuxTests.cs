/*
 * Exercises the ffmpeg-backed media helpers end to end on the shared two-second test clip, with
 * each step working on files an earlier step wrote into one fresh folder. The clip is split into
 * audio and video, rejoined and time-shifted. The split pair is then detected and remuxed into
 * HLS, whose playlists are read back and checked. That HLS output is remuxed again to MP4, M4A and
 * M4V, and after most steps the output is checked with Probe. A second test checks that an audio
 * slice written with its last flag set comes out as PCM.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Talmevel.Common.Media;
using Talmevel.Log.Common;
using Talmevel.Media.Common.Hls;
using Talmevel.Media.Ffmpeg;
using Talmevel.Media.Ffmpeg.Hls;
using Talmevel.Media.Ffmpeg.MediaDetector;
using Talmevel.Media.MediaDetection;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Xunit;

namespace Talmevel.Tests.Media
{
    public class RemuxTests
    {
        /// <summary>
        /// Shared by every probe, wrapper and util in the class, so all of them run with the same
        /// ffmpeg configuration.
        /// </summary>
        private static readonly FfmpegConfig Config = FfmpegConfig.Default;

        /// <summary>
        /// Runs ShowStreams afresh on each call, so an assertion that calls Probe twice probes the
        /// file twice.
        /// </summary>
        private static MediaDescriptor Probe(string file) => new ShowStreams(Config).Execute(file, CancellationToken.None);

        [Fact]
        public void Ffmpeg_SplitsJoinsAndShiftsFiles_AndRemuxesThemToHlsAndBack()
        {
            var folder = TestMedia.NewFolder();
            File.Copy(TestMedia.AudioVideo, Path.Combine(folder, "av.mp4"));
            var wrapper = new FfmpegWrapper(Config);
            var ffmpeg = new FfmpegUtil(Config);

            // Split into audio and video, and join them again.
            var m4a = Path.Combine(folder, "a.m4a");
            var m4v = Path.Combine(folder, "v.m4v");
            // Each output must carry only its own kind of stream, which the two probes below check
            // both ways.
            wrapper.SplitMp4ToM4AV(Path.Combine(folder, "av.mp4"), m4a, m4v, false);
            Assert.True(Probe(m4a).HasAudio && !Probe(m4a).HasVideo);
            Assert.True(Probe(m4v).HasVideo && !Probe(m4v).HasAudio);
            var joined = Path.Combine(folder, "joined", "joined.mp4");
            // The joined subfolder is not created here, so Remux must create it for the probe
            // below to find the file.
            ffmpeg.Remux(new[] { m4a, m4v }, joined, false, false, false);
            Assert.True(Probe(joined).HasAudio && Probe(joined).HasVideo);

            var shifted = Path.Combine(folder, "shifted.mp4");
            ffmpeg.ShiftTime(m4v, shifted, 1.5, CancellationToken.None);
            // A 1.5 s shift passes if the first video PTS lies within 0.1 s of it; a missing PTS
            // becomes 0 and fails the range.
            Assert.InRange(new FfprobeUtil(Config).GetFirstPts(shifted, "v:0", CancellationToken.None) ?? 0, 1.4, 1.6);

            // HLS from the detected audio and video, with the bandwidths measured by the probe.
            var detector = new FfprobeMediaDetector(Config);
            // Each file is detected on its own, so the HLS remux gets one audio-only and one
            // video-only input to mix into a single variant.
            var inputs = new List<string> { m4a, m4v }
                .Select(f => detector.DetectMediaFile(f, null, MediaDetectionOptions.Standard, CancellationToken.None)).ToList();
            var hls = Path.Combine(folder, "hls");
            ffmpeg.RemuxToMixedHls(CancellationToken.None, null, inputs, hls, false, new HlsProbe(Config), true, new LoggingContext(), false);
            var master = MasterPlaylist.Load(Path.Combine(hls, "master.m3u8"), true, false);
            var variant = Assert.Single(master.Variants);
            Assert.Equal("avc1.4d002a,mp4a.40.2", variant.Codecs);
            Assert.Equal(160, variant.Resolution.Width);
            // The average bandwidth must be at least 20000 and no more than the peak bandwidth,
            // which must itself lie between 100000 and 250000.
            Assert.InRange(variant.AverageBandwidth ?? 0, 20000, variant.Bandwidth);
            Assert.InRange(variant.Bandwidth, 100000, 250000);
            // The variant's URI is relative to the HLS folder, so it is combined with that folder
            // to load the variant playlist.
            Assert.Equal(2, VariantPlaylist.Load(Path.Combine(hls, variant.Uri)).TargetDuration);

            // Back from HLS to MP4, M4A and M4V.
            var best = Path.Combine(folder, "best.mp4");
            ffmpeg.RemuxBestHlsVariantToMpeg(hls, true, best);
            Assert.True(Probe(best).HasAudio && Probe(best).HasVideo);
            var bestAudio = Path.Combine(folder, "best.m4a");
            var bestVideo = Path.Combine(folder, "best.m4v");
            // Writes the best variant's audio and video to separate files, with a temp subfolder
            // passed as well.
            ffmpeg.RemuxBestHlsVariantToMpegs(hls, true, Path.Combine(folder, "temp"), bestAudio, bestVideo);
            Assert.True(Probe(bestAudio).HasAudio && Probe(bestVideo).HasVideo);
            var fromHlsAudio = Path.Combine(folder, "fromhls.m4a");
            var fromHlsVideo = Path.Combine(folder, "fromhls.m4v");
            // Reads the variant playlist directly rather than the master; the video path comes
            // before the audio path in this call.
            wrapper.RemuxHLSToMP4(Path.Combine(hls, variant.Uri), fromHlsVideo, fromHlsAudio, true);
            Assert.True(Probe(fromHlsAudio).HasAudio && Probe(fromHlsVideo).HasVideo);

            // Speech-recognition audio and embedded captions.
            var wav = wrapper.RunASRConversionToWav(m4a, "asr.wav");
            var wavStream = Probe(wav).AudioStreamDescriptors.Single();
            Assert.Equal(8000u, wavStream.SampleRate);
            Assert.Equal(1, wavStream.Channels);
            var srt = Path.Combine(folder, "captions.srt");
            // The test clip is made without a subtitle stream, so only the SRT file's existence is
            // checked.
            wrapper.ExtractSrt(Path.Combine(folder, "av.mp4"), srt);
            Assert.True(File.Exists(srt));
        }

        [Fact]
        public void AudioSlice_WithReencodeRequired_IsWrittenAsPcm()
        {
            var wav = Path.Combine(TestMedia.NewFolder(), "slice.wav");

            // Cuts the span from 0.5 s to 1.5 s of the test clip with the last flag set to true,
            // and the result must be 16-bit little-endian PCM.
            new FfmpegUtil(Config).RemuxOrReencodeAudioSlice(TestMedia.AudioVideo, wav, 0.5, 1.5, true);

            var audio = Probe(wav).AudioStreamDescriptors.Single();
            Assert.Equal("pcm_s16le", audio.CodecName);
        }
    }
}
