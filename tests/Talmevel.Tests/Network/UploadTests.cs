using System;
using System.IO;
using System.Linq;
using System.Threading;
using StandInServers;
using Talmevel.Network;
using Xunit;

namespace Talmevel.Tests.Network
{
    public class UploadTests : IDisposable
    {
        private readonly string recording = Path.Combine(Path.GetTempPath(), "upload-" + Guid.NewGuid().ToString("N"));

        public UploadTests()
        {
            Directory.CreateDirectory(recording);
        }

        public void Dispose()
        {
            Directory.Delete(recording, true);
        }

        private static byte[] Bytes(int length, int seed)
        {
            var bytes = new byte[length];
            // A seeded Random gives the same bytes on every run, and different seeds keep the two
            // files apart.
            new Random(seed).NextBytes(bytes);
            return bytes;
        }

        /// <summary>A sender for one of the recording's files, joined to its TransferHelper as the recorder joins them.</summary>
        private CDataSender CreateSender(CDataSenderExecutive executive, string name, bool growing, ManualResetEvent done)
        {
            string path = Path.Combine(recording, name);
            // The finished file announces its length on disk and is final; the growing one starts
            // at length 0, not final, and its length is then read through GetCurrentStreamLength.
            var descriptor = new StreamDescriptor { ID = "session/" + name, Length = growing ? 0 : (ulong)new FileInfo(path).Length, Finalized = !growing };
            CDataSender sender = executive.CreateSender(descriptor);
            var helper = new TransferHelper(recording, FileAccess.Read);
            sender.AcquireChunk = helper.AcquireChunk;
            sender.GetCurrentStreamLength = helper.DefaultStreamLengthDelegate;
            // Success sets the event the test waits on for this file.
            sender.Success += (o, e) => done.Set();
            sender.StartSending(0, 0);
            return sender;
        }

        [Fact]
        public void Executive_UploadsARecordingsFilesInChunks_AGrowingOneAsItGrows_AndTheFilesArriveWhole()
        {
            byte[] slides = Bytes(4500, 1);
            File.WriteAllBytes(Path.Combine(recording, "slides.xml"), slides);
            byte[] video = Bytes(2500, 2);
            File.WriteAllBytes(Path.Combine(recording, "primary.mp4"), video);

            // With 1000-byte chunks, slides.xml (4500 bytes) goes as four full chunks and one of
            // 500; the video ends at 3700 bytes, three full chunks and one of 700.
            using (var server = new ProductServer { ReceiverChunkSize = 1000 }.Start<ProductServer>())
            {
                var executive = (CQueueDataSenderExecutive)CQueueDataSenderExecutive.CreateSender();
                // The executive is disposed first, inside this block, so the Mono workaround's
                // timer keeps running while the executive's Dispose ends its chunk sends.
                using (new MonoWcfClient(executive))
                using (executive)
                {
                    executive.SetReceiver(server.BaseUrl + ProductServer.ReceiverPath, false);
                    var slidesSent = new ManualResetEvent(false);
                    var videoSent = new ManualResetEvent(false);
                    CreateSender(executive, "slides.xml", false, slidesSent);
                    CDataSender videoSender = CreateSender(executive, "primary.mp4", true, videoSent);

                    Assert.True(slidesSent.WaitOne(TimeSpan.FromSeconds(30)));
                    // Waiting for a SendChunk of primary.mp4 makes the growth and rewrite below
                    // happen after its upload has begun; the server's list is locked because
                    // requests are recorded on other threads.
                    Assert.True(SpinWait.SpinUntil(() => { lock (server.Received) return server.Received.Count(r => r.Header("SOAPAction").Contains("/SendChunk") && r.BodyText.Contains(">session/primary.mp4<")) > 0; }, TimeSpan.FromSeconds(30)));

                    // The recording goes on, and at its end the header at the file's start is rewritten.
                    video = video.Concat(Bytes(1200, 3)).ToArray();
                    // Byte 10 lies in the first 1000-byte chunk, so the final comparison only
                    // passes if the rewritten start reaches the server.
                    video[10] ^= 0xFF;
                    File.WriteAllBytes(Path.Combine(recording, "primary.mp4"), video);
                    // Marks the stream's length as final, which lets the sender finish and raise
                    // Success.
                    videoSender.FinalizeLength();

                    Assert.True(videoSent.WaitOne(TimeSpan.FromSeconds(30)));
                }

                // Checked after the executive is disposed, so no send is still in flight.
                Assert.Equal(slides, server.ReceivedFiles["session/slides.xml"]);
                Assert.Equal(video, server.ReceivedFiles["session/primary.mp4"]);
                Assert.Equal(0, server.RefusedChunks);
                Assert.All(server.Received, request => Assert.StartsWith("Talmevel/", request.Header("User-Agent")));
            }
        }
    }
}
