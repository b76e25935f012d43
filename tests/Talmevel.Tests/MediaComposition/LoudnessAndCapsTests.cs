/*
 * Tests three composition pieces: gain anchors worked out from an RMS histogram file, GStreamer
 * caps strings parsed into typed fields, and JSON video info with a null framerate.
 */
using System.IO;
using System.Linq;
using Talmevel.Media.Composition;
using Talmevel.Media.Composition.AudioSignals;
using Talmevel.Media.Composition.Discovery;
using Newtonsoft.Json;
using Talmevel.Tests.Media;
using Xunit;

namespace Talmevel.Tests.MediaComposition
{
    public class LoudnessAndCapsTests
    {
        [Fact]
        public void GainFromHistogram_LiftsAQuietPassage_AndBringsALoudOneDownToTheTargetPeak()
        {
            // 30 s of quiet (RMS 10/255) then 20 s of loud audio (RMS 200/255), in 100 ms bins.
            var histogram = Path.Combine(TestMedia.NewFolder(), "stream.hist.dat");
            // One byte per bin, so the loud part starts at byte 300.
            File.WriteAllBytes(histogram, Enumerable.Repeat((byte)10, 300).Concat(Enumerable.Repeat((byte)200, 200)).ToArray());

            var anchors = new AudioGainCache(new VolumeNormalizerFactory()).Fetch(histogram, MediaConstants.AudioHistogramMaxRmsAmplitude, MediaConstants.AudioHistogramBinDuration);

            // The gain brings the peak RMS to 0.2 of full scale: 0.2 / (10.5 / 255) while quiet, 0.2 / (200.5 / 255) once loud.
            Assert.Equal(0.5e9, anchors.First().Time);
            Assert.Equal(4.857, anchors.First().Value, 3);
            Assert.Equal(0.254, anchors.Last().Value, 3);
            Assert.True(anchors.Last().Time > 30e9);
            // Each anchor's time must be strictly later than the one before it.
            Assert.True(anchors.Zip(anchors.Skip(1), (a, b) => a.Time < b.Time).All(ascending => ascending));
        }

        [Fact]
        public void GstreamerCaps_ParseToTypedFields_AndABrokenStringIsRefused()
        {
            // A single caps string holding a feature in parentheses, a string, an int range, a
            // fraction list and a boolean.
            var caps = Caps.FromGstreamerString("video/x-raw(memory:SystemMemory), format=(string)I420, width=(int)[ 16, 4096 ], framerate=(fraction){ 30000/1001, 15/1 }, interlaced=(boolean)false");

            Assert.Equal("video/x-raw", caps.Name);
            Assert.Equal(new[] { "memory:SystemMemory" }, caps.Features);
            Assert.Equal("I420", caps.Fields["format"].String);
            Assert.Equal(new[] { 16L, 4096L }, new[] { caps.Fields["width"].IntRange.Min, caps.Fields["width"].IntRange.Max });
            Assert.Equal(new[] { "30000/1001", "15/1" }, caps.Fields["framerate"].FractionList.Select(f => f.ToString()));
            Assert.False(caps.Fields["interlaced"].Boolean);
            // Parsing the same string twice gives caps that CheckEqual treats as equal.
            Assert.True(Caps.CheckEqual(caps, Caps.FromGstreamerString("video/x-raw(memory:SystemMemory), format=(string)I420, width=(int)[ 16, 4096 ], framerate=(fraction){ 30000/1001, 15/1 }, interlaced=(boolean)false")));

            // The feature's parenthesis is never closed, and parsing throws CapsParsingException.
            Assert.Throws<CapsParsingException>(() => Caps.FromGstreamerString("video/x-raw(memory:SystemMemory, width=320"));
        }

        [Fact]
        public void DiscoveredVideoInfo_WithANullFramerate_ReadsAsNoFramerate()
        {
            // A JSON null for Framerate stays null after reading, while PixelAspectRatio is read
            // from its string form.
            var info = JsonConvert.DeserializeObject<VideoInfo>("{\"Framerate\": null, \"PixelAspectRatio\": \"1/1\", \"Width\": 160}");

            Assert.Null(info.Framerate);
            Assert.Equal("1/1", info.PixelAspectRatio.ToString());
        }
    }
}
