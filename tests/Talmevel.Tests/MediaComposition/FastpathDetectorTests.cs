/*
 * Checks the media-import fast-path detector on three files. A baseline H.264/AAC MP4 passes. An
 * interlaced-coded one passes only while the last check flag is false. The shared 22.05 kHz test
 * clip is refused, with the sample rate given as the reason.
 */
using Talmevel.Common.Media;
using Talmevel.Media.Composition.MediaImport;
using Talmevel.Tests.Media;
using Xunit;

namespace Talmevel.Tests.MediaComposition
{
    public class FastpathDetectorTests
    {
        [Fact]
        public void FastpathCheck_TakesAPlainH264AacMp4_AndRefusesBySampleRateOrInterlacedFrames()
        {
            var folder = TestMedia.NewFolder();
            const string Source = "-f lavfi -i testsrc=size=320x240:rate=15 -f lavfi -i sine=sample_rate=44100 -t 2 -c:a aac -b:a 64k -shortest -c:v libx264 -preset ultrafast -level 3.0 -pix_fmt yuv420p";
            TestMedia.Ffmpeg(folder, Source + " -profile:v baseline plain.mp4");
            // Same source as the plain file, but coded interlaced with B-frames turned off.
            TestMedia.Ffmpeg(folder, Source + " -bf 0 -flags +ildct+ilme -x264opts interlaced=1 interlaced.mp4");
            var detector = new MediaImportFastpathDetector((string)null, FfmpegConfig.Default);

            // A pass returns true with a null reason.
            Assert.Equal((true, (string)null), detector.CheckMediaFileFastPathCompatible(System.IO.Path.Combine(folder, "plain.mp4"), true, true, true));
            // The headers and packets of the interlaced file pass; its decoded frames do not.
            Assert.Equal((true, (string)null), detector.CheckMediaFileFastPathCompatible(System.IO.Path.Combine(folder, "interlaced.mp4"), true, true, false));
            Assert.False(detector.CheckMediaFileFastPathCompatible(System.IO.Path.Combine(folder, "interlaced.mp4"), true, true, true).Item1);
            // 22.05 kHz audio is not among the sample rates taken as they are.
            var refused = detector.CheckMediaFileFastPathCompatible(TestMedia.AudioVideo, true, false, false);
            Assert.Equal((false, "Sample rate (22050) is not in the supported set [16000, 32000, 44100, 48000]"), refused);
        }
    }
}
