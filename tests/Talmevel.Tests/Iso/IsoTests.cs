/*
 * Exercises the ISO box reader and writer on a fragmented MP4 made by ffmpeg and on a hand-built
 * file with 64-bit box sizes. It also covers the Smooth Streaming manifest built from the same
 * tracks, and the ISML document. The generated file is made once, on first use, and shared by the
 * tests that need it. Parsing followed by writing must reproduce the input byte for byte. A box
 * added to a parsed container is written and reparsed to check that the enclosing sizes are
 * recomputed.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Talmevel.Iso.IsoFile;
using Talmevel.Iso.Smil;
using Talmevel.Tests.Media;
using Xunit;

namespace Talmevel.Tests.Iso
{
    public class IsoTests
    {
        /// <summary>One second of 160x120 H.264 video and 44.1 kHz AAC audio, fragmented by ffmpeg's smooth streaming muxer.</summary>
        private static readonly Lazy<byte[]> SmoothStreamFile = new Lazy<byte[]>(() =>
        {
            // ffmpeg writes to a unique temp file, which is read into memory and deleted, so only
            // the bytes remain.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ismv");
            // A test pattern at 10 frames per second and a sine tone, cut to 1 s, are encoded as
            // H.264 and AAC in the ismv format.
            TestMedia.Ffmpeg(Path.GetTempPath(), "-f lavfi -i testsrc=size=160x120:rate=10 -f lavfi -i sine=sample_rate=44100 " +
                "-t 1 -c:v libx264 -c:a aac -f ismv " + path);
            var bytes = File.ReadAllBytes(path);
            File.Delete(path);
            return bytes;
        });

        [Fact]
        public void IsoFragment_ParsesIntoTheBoxClasses_AndWritesWhatItRead()
        {
            var bytes = SmoothStreamFile.Value;
            var fragment = IsoFragment.Parse(bytes);

            Assert.Equal(bytes, fragment.Write());
            // Boxes with no class of their own are read as UnspecifiedIsoBox; here one follows
            // each movie fragment.
            Assert.Equal(new[] { typeof(FileTypeBox), typeof(MovieBox), typeof(MovieFragmentBox), typeof(UnspecifiedIsoBox),
                typeof(MovieFragmentBox), typeof(UnspecifiedIsoBox), typeof(MovieFragmentRandomAccessBox) }, fragment.Select(box => box.GetType()));
            // Walks each track's media, media info and sample table down to its single sample
            // entry; the video track comes first, then the audio track.
            var sampleEntries = fragment.GetSingleBox<MovieBox>().Tracks.Select(track => track.GetSingleChildBox<TrackMediaInfoBox>()
                .GetSingleChildBox<MediaInfoContainerBox>().GetSingleChildBox<SampleTableBox>().GetSampleEntryBox().SampleEntries.Single()).ToList();
            Assert.Equal(160, Assert.IsType<AVCSampleEntryBox>(sampleEntries[0]).Width);
            var audioEntry = Assert.IsType<MP4AudioSampleEntryBox>(sampleEntries[1]);
            Assert.Equal(BoxType.MP4AudioSampleEntry, audioEntry.BoxType);
            Assert.Equal(44100, audioEntry.SampleRate);
            var trackFragment = fragment.GetSingleBox<MovieFragmentBox>().GetSingleChildBox<TrackFragmentBox>();
            Assert.Equal(10000000, trackFragment.GetSingleChildBox<TrackFragmentExtendsBox>().Duration);

            // As the broadcast sender does: a box added to a parsed container is written with the sizes around it grown.
            trackFragment.children.Add(new TrackFragmentExtendsBox { AbsoluteTime = 5, Duration = 7 });
            var reparsed = IsoFragment.Parse(fragment.Write());
            Assert.Equal(fragment.Count, reparsed.Count);
            // The new box adds 44 bytes, and the reparse sees the same number of top-level boxes
            // only if each enclosing size grew by that amount.
            Assert.Equal(bytes.Length + 44, reparsed.Size);
            // The new box comes back as the last child of the first track fragment.
            var added = reparsed.GetSingleBox<MovieFragmentBox>().GetSingleChildBox<TrackFragmentBox>().children.Last();
            Assert.Equal(7, Assert.IsType<TrackFragmentExtendsBox>(added).Duration);
        }

        [Fact]
        public void IsoFragment_BoxesWithA64BitSize_ParseWithoutOverrunAndWriteWhatTheyRead()
        {
            // A 'moov' and its 'free' child given a 64-bit size that fits 32 bits, then a plain 'free' box.
            var bytes = new byte[] { 0, 0, 0, 1, (byte)'m', (byte)'o', (byte)'o', (byte)'v', 0, 0, 0, 0, 0, 0, 0, 36,
                0, 0, 0, 1, (byte)'f', (byte)'r', (byte)'e', (byte)'e', 0, 0, 0, 0, 0, 0, 0, 20, (byte)'a', (byte)'b', (byte)'c', (byte)'d',
                0, 0, 0, 12, (byte)'f', (byte)'r', (byte)'e', (byte)'e', (byte)'w', (byte)'x', (byte)'y', (byte)'z' };
            // The moov spans 16 header bytes plus its 20-byte child, 36 in all. The child is a
            // 16-byte header plus 4 data bytes, and the last box is an 8-byte header plus 4.
            var fragment = IsoFragment.Parse(bytes);

            Assert.Equal(2, fragment.Count);
            // Only the 4 bytes after the child's 16-byte header count as data, so the extended
            // size field is not read as payload.
            Assert.Equal(4, Assert.IsType<UnspecifiedIsoBox>(Assert.IsType<MovieBox>(fragment[0]).children.Single()).Data.Length);
            // Writing keeps the 64-bit size form rather than shrinking it to 32 bits, because the
            // output has to match byte for byte.
            Assert.Equal(bytes, fragment.Write());
        }

        [Fact]
        public void SmoothStreamingMedia_AddsTracks_SavesAndLoads_AndIsmlKeepsItsMeta()
        {
            // The empty broadcast manifest is a live one, as IsLive on the reloaded copy shows.
            var manifest = SmoothStreamingMedia.GetEmptyBroadcastManifest();
            var audioParameters = new AudioParameters { FormatTag = 255, Channels = 1, SamplesPerSec = 44100, BlockAlign = 4, BitsPerSample = 16 };
            // Each parsed track is added with a bitrate of 300000 and the same audio parameters.
            IsoFragment.Parse(SmoothStreamFile.Value).GetSingleBox<MovieBox>().Tracks.ForEach(track => manifest.AddTrack(300000, track, audioParameters));
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ismc");
            manifest.SaveToFile(path);
            var loaded = SmoothStreamingMedia.LoadFromFile(path);
            File.Delete(path);

            Assert.True(loaded.IsLive);
            var video = loaded.GetVideoStream().QualityLevel.Single();
            // Width and height come from the AVC sample entry; the bitrate is the value given to
            // AddTrack.
            Assert.Equal(new object[] { "H264", 160, 120, 300000L }, new object[] { video.FourCC, video.MaxWidth, video.MaxHeight, video.Bitrate });
            // The private data is lowercase hex of two H.264 NAL units, each behind a 00000001
            // start code.
            Assert.Matches("^0000000167[0-9a-f]+0000000168[0-9a-f]+$", video.CodecPrivateData);
            var audio = loaded.GetAudioStream().QualityLevel.Single();
            // The audio tag is FormatTag as decimal text, and the packet size equals BlockAlign.
            Assert.Equal(new object[] { "255", 1, 44100L, 4 }, new object[] { audio.AudioTag, audio.Channels, audio.SamplingRate, audio.PacketSize });

            var isml = new IsmlDocument { Title = "Lecture", EstimatedTime = TimeSpan.FromSeconds(90.7) };
            var reread = new IsmlDocument(XDocument.Parse(isml.ToString()));
            Assert.Equal("Lecture", reread.Title);
            // The estimated time is kept in whole seconds, so 90.7 s comes back as 90 s.
            Assert.Equal(TimeSpan.FromSeconds(90), reread.EstimatedTime);
            // A new document has an empty title, not null.
            Assert.Equal("", new IsmlDocument().Title);
            // An ISML document wrapped in an IsmBox writes as a single box, which parses back as
            // an IsmBox whose manifest keeps the title as meta.
            var ismBox = Assert.IsType<IsmBox>(IsoFragment.Parse(new IsmBox(new IsmDocument(isml)).Write()).Single());
            Assert.Equal("Lecture", ismBox.Manifest.GetMeta("title"));
        }
    }
}
