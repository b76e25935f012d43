/*
 * Encodes two seconds of video with ffmpeg into a fragmented MP4, splits the file into its
 * top-level boxes, and feeds them through an SSFBroadcastSender to SSFMediaServer hosted in this
 * process on a free local port. The test then reads the first fragment where the server stored it,
 * and fetches the broadcast's manifest over HTTP. EncodedBoxes and the server's content store
 * settings share one temporary root, which Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Threading;
using StandInServers;
using Talmevel.Iso.IsoFile;
using Talmevel.Iso.Smil;
using Talmevel.Network.SmoothStream;
using Talmevel.Recorder;
using Talmevel.Shared.Locations;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Tests.Media;
using Xunit;

namespace Talmevel.Tests.Network
{
    public class SmoothStreamTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder under the
        /// temp path.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "ssf-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        /// <summary>Two seconds of 160x120 H.264 in one-second fragments, as ffmpeg's smooth streaming muxer writes them, box by box.</summary>
        private List<byte[]> EncodedBoxes()
        {
            Directory.CreateDirectory(root);
            string path = Path.Combine(root, "video.ismv");
            // At 10 frames a second with a keyframe every 10 frames, the muxer cuts one-second
            // fragments, which is why Encode posts exactly two fragments and the fragment times
            // step by one second.
            TestMedia.Ffmpeg(root, "-f lavfi -i testsrc=size=160x120:rate=10 -t 2 -c:v libx264 -g 10 -f ismv " + path);
            byte[] file = File.ReadAllBytes(path);
            var boxes = new List<byte[]>();
            for (int offset = 0; offset < file.Length;)
            {
                // Each box opens with its size as a big-endian 32-bit number that counts the box's
                // own header, so adding it to the offset lands on the next box; bytes 00 00 00 18,
                // for example, give a 24-byte box.
                int size = (file[offset] << 24) | (file[offset + 1] << 16) | (file[offset + 2] << 8) | file[offset + 3];
                boxes.Add(file.Skip(offset).Take(size).ToArray());
                offset += size;
            }
            return boxes;
        }

        private static unsafe void Encode(SSFBroadcastSender sender, List<byte[]> boxes)
        {
            // Boxes 0 and 1 describe the track; after them each fragment is a pair of boxes, 2 and
            // 3 for the first, 4 and 5 for the second.
            byte[] header = boxes[0].Concat(boxes[1]).ToArray();
            fixed (byte* data = header)
            {
                // fixed pins the array so the pointer stays valid for the call; the bitrate 300000
                // is the one the fragment key and the manifest's quality level are later checked
                // against.
                sender.DescribeTrack((int)SSF_STREAM_TYPE.video, 300000, data, header.Length, null);
            }
            for (int i = 0; i < 2; i++)
            {
                byte[] fragment = boxes[2 + 2 * i].Concat(boxes[3 + 2 * i]).ToArray();
                fixed (byte* data = fragment)
                {
                    // Times are in 100-nanosecond units: fragment i starts at i × 10000000, that
                    // is at 0 s and 1 s, and each lasts one second.
                    sender.PostFragment((int)SSF_STREAM_TYPE.video, 300000, data, fragment.Length, i * 10000000L, 10000000L);
                }
            }
        }

        [Fact]
        public void SSFMediaServer_IngestsTheBroadcastSendersFragments_AndServesTheManifestOverHttp()
        {
            List<byte[]> boxes = EncodedBoxes();
            // Every content store folder lies under the test's root; the "web" folder is where the
            // test later looks for the stored fragment.
            SSFMediaServer.WebContentStoreArguments = new ContentStoreArguments(1, root + "/archive", root + "/data", root + "/downloads", root + "/logs", root + "/web", PreferredContentStoreType.Path);
            string server = "http://127.0.0.1:" + HttpStandIn.FreePort();
            // Hosted as the web server hosts it: the binary ingest endpoint and the Smooth Streaming web endpoint.
            var ingest = new ServiceHost(typeof(SSFMediaServer));
            ingest.AddServiceEndpoint(typeof(IBroadcastIngest), new CustomBinding(new BinaryMessageEncodingBindingElement(), new HttpTransportBindingElement()),
                ServiceLocations.GetSSFMediaServerIngestFromHostName(server));
            var media = new WebServiceHost(typeof(SSFMediaServer), new Uri(server + "/Talmevel/Services/SmoothStream.svc/"));
            media.AddServiceEndpoint(typeof(ISSFMediaServer), new WebHttpBinding(), "");
            ingest.Open();
            media.Open();
            var broadcastId = Guid.NewGuid().ToString();
            // Key of the video fragment at bitrate 300000 that starts at time 0, the first one
            // Encode posts.
            string fragmentPath = Path.Combine(root, "web", SSFMediaServer.GetBroadcastFragmentKey(broadcastId, "300000", "video", "0"));
            try
            {
                using (var sender = new SSFBroadcastSender())
                {
                    sender.Start(new BroadcastTunnelParameters { Server = server }, new Guid(broadcastId));
                    Encode(sender, boxes);
                    // Disposing the sender only after the file exists keeps the broadcast open
                    // until the first fragment has been ingested.
                    Assert.True(SpinWait.SpinUntil(() => File.Exists(fragmentPath), TimeSpan.FromSeconds(20)), "the first fragment did not arrive");
                }

                // Mono stops short of serving it: its UriTemplate matches no segment that mixes text and variables, so
                // GetFragment's route ("fragments({streamtype}={starttime}).mp4") answers 404 and the manifest's chunk list
                // stays empty. The fragment is read where the server keeps it: as the encoder wrote it, with the time
                // the sender was given added to its track fragment.
                IsoFragment fragment = IsoFragment.Parse(File.ReadAllBytes(fragmentPath));
                // The second box of the stored fragment must equal box 3 byte for byte, so the
                // server keeps the encoder's media data unchanged.
                Assert.Equal(boxes[3], fragment.Skip(1).Single().Write());
                var times = fragment.GetSingleBox<MovieFragmentBox>().GetSingleChildBox<TrackFragmentBox>().children.OfType<TrackFragmentExtendsBox>().Last();
                // The values PostFragment was given for the first fragment: start 0, duration
                // 10000000.
                Assert.Equal(new[] { 0L, 10000000L }, new[] { times.AbsoluteTime, times.Duration });

                var client = new WebClient();
                string manifestXml = client.DownloadString(server + "/Talmevel/Services/SmoothStream.svc/" + broadcastId + "/manifest");
                Assert.Equal("public, max-age=2", client.ResponseHeaders[HttpResponseHeader.CacheControl]);
                var manifest = (SmoothStreamingMedia)SmoothStreamingMedia.Serializer.Deserialize(new StringReader(manifestXml));
                StreamIndex video = manifest.GetVideoStream();
                // The manifest advertises the URL template a player fills in for each fragment.
                Assert.Equal("qualitylevels({bitrate})/fragments(video={start time}).mp4", video.Url);
                // H264 and width 160 come from the encoded track; the bitrate is the one given to
                // DescribeTrack.
                Assert.Equal(new object[] { "H264", 160, 300000L }, new object[] { video.QualityLevel.Single().FourCC, video.QualityLevel.Single().MaxWidth, video.QualityLevel.Single().Bitrate });
            }
            finally
            {
                // Closed in finally so the port and hosts are released even when an assertion
                // fails.
                media.Close();
                ingest.Close();
            }
        }
    }
}
