/*
 * Runs the ffprobe-based detector in its fast and standard modes on a short audio-video file and
 * checks that both report the same size, durations and frame rate. It then checks that an
 * unreadable file is reported as damaged. Finally it calls the stream, frame and packet probes
 * directly. The current culture is German during detection and is restored in finally.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Talmevel.Common.Media;
using Talmevel.Media.Ffmpeg;
using Talmevel.Media.Ffmpeg.MediaDetector;
using Talmevel.Media.MediaDetection;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Xunit;

namespace Talmevel.Tests.Media
{
    public class MediaDetectionTests
    {
        [Fact]
        public void Detectors_AndFfprobe_DescribeTheAudioAndVideoOfAFile_AndMarkAnUnreadableOneDamaged()
        {
            var config = FfmpegConfig.Default;
            MediaFile fast, standard;

            // ffprobe writes its numbers with a dot, whatever the culture of the threads that read them.
            var culture = CultureInfo.CurrentCulture;
            // German uses a decimal comma, so parsing ffprobe's numbers with the current culture
            // would misread them.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The fast ffprobe detection (stream list, first frames, packets digested as read).
                fast = new FfprobeMediaDetector(config).DetectMediaFile(CancellationToken.None, null, TestMedia.AudioVideo,
                    new MediaDetectionOptions(MediaDetectionMode.FastShowStreamsAndFrames));
                // The ffmpeg detector on packets, which the ffprobe detector falls back to in the other modes.
                standard = new FfprobeMediaDetector(config).DetectMediaFile(TestMedia.AudioVideo, null, MediaDetectionOptions.Standard, CancellationToken.None);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            // Both modes must land in the same ranges: about 2 s of 160x120 video at about 15
            // frames per second.
            foreach (var mediaFile in new[] { fast, standard })
            {
                Assert.Equal(DetectionResult.Success, mediaFile.DetectionResult);
                var video = Assert.Single(mediaFile.VideoContents);
                Assert.Equal(160, video.Width);
                Assert.Equal(120, video.Height);
                Assert.InRange(video.Duration.TotalSeconds, 1.8, 2.2);
                Assert.InRange(video.IntendedFramerate ?? 0, 14.5, 15.5);
                var audio = Assert.Single(mediaFile.AudioContents);
                Assert.InRange(audio.Duration.TotalSeconds, 1.8, 2.2);
            }

            var broken = Path.Combine(TestMedia.NewFolder(), "broken.mp4");
            // Eight arbitrary bytes are not a media file, so detection reports Damaged rather than
            // throwing.
            File.WriteAllBytes(broken, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            Assert.Equal(DetectionResult.Damaged, new FfprobeMediaDetector(config).DetectMediaFile(broken, null, MediaDetectionOptions.Standard, CancellationToken.None).DetectionResult);

            // The ffprobe runs beneath them: streams, every frame (the first one carries nested side data) and packets.
            var ffprobe = new FfprobeUtil(config);

            var streams = new ShowStreams(ffprobe).Execute(TestMedia.AudioVideo, CancellationToken.None);
            Assert.NotNull(streams.ContainerDescriptor);
            Assert.Equal(160, streams.VideoStreamDescriptors.Single().Width);
            Assert.True(streams.HasAudio);

            var frames = new ShowFrames(ffprobe).Execute(TestMedia.AudioVideo);
            // 30 video frames match 2 s at 15 frames per second.
            Assert.Equal(30, frames.Count(f => f.IsVideo));
            Assert.Equal(1, frames.First(f => f.IsVideo).SampleAspectRatio.Numerator);

            var packets = new ShowPackets(ffprobe).Execute(TestMedia.AudioVideo);
            Assert.Equal(30, packets.Count(p => p.IsVideo));
            // Only two of the 30 video packets are keyframes.
            Assert.Equal(2, packets.Where(p => p.IsVideo).Count(p => p.IsKeyFrame));
            // The last audio timestamp lies near the end of the 2 s file.
            Assert.InRange(packets.Where(p => p.IsAudio).Max(p => p.PacketPtsSeconds), 1.8, 2.1);
        }
    }
}
