using System;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using StandInServers;
using Talmevel.Media;
using Talmevel.Recorder;
using Talmevel.Recorder.HLSBroadcast;
using Xunit;
using RecorderClient = Talmevel.Recorder.RecorderService.Recorder;
using RecorderCommon = Talmevel.Recorder.Common;

namespace Talmevel.Tests.Recorder
{
    public class BroadcastUploadTests
    {
        [Fact]
        public void BroadcastUploader_PutsEachSegmentAndThePlaylist_ToTheBroadcastChannel()
        {
            using (var server = new ProductServer().Start<ProductServer>())
            {
                server.RecorderUsers["uploader"] = "secret";
                Talmevel.Recorder.Properties.Common.Default["UploadServiceLogin"] = "uploader";
                Talmevel.Recorder.Properties.Common.Default["UploadServiceCredential"] = Talmevel.Shared.Helpers.CryptographyHelpers.Encrypt("secret");
                RecorderCommon.LoginAsUploadService(server.BaseUrl, out RecorderClient recorder);
                Cookie cookie = RecorderCommon.GetLoginCookie(recorder);

                Guid accessKey = Guid.NewGuid(), streamId = Guid.NewGuid();
                byte[] segment = Encoding.ASCII.GetBytes("transport stream bytes");
                var uploader = new BroadcastUploader();
                // Whatever refresh asks for, the delegate hands back the same cookie from the
                // login above.
                uploader.Initialize(1, refresh => cookie, TimeSpan.FromSeconds(2));
                uploader.Start(new BroadcastTunnelParameters { Server = server.BaseUrl + "Talmevel/Broadcast", AccessKey = accessKey }, streamId);

                IHLSSinkCallbackManaged sink = uploader;
                sink.Start(0, 800000, 1280, 720, 100, 31, 64000);
                // Pinning keeps the array's address valid while DeliverSegment reads from it; the
                // handle is freed right after.
                GCHandle pinned = GCHandle.Alloc(segment, GCHandleType.Pinned);
                // Two seconds in ticks is 20000000, which shows in the playlist as #EXTINF:2.000
                // for 0.ts.
                sink.DeliverSegment(0, 0, TimeSpan.FromSeconds(2).Ticks, pinned.AddrOfPinnedObject(), segment.Length);
                pinned.Free();

                string rendition = $"{accessKey}/{streamId}/0/";
                // Polls for up to 100 × 50 ms, five seconds, for the playlist; a timeout fails at
                // the assertions below rather than here.
                for (int i = 0; i < 100 && !server.BroadcastFiles.ContainsKey(rendition + "index.m3u8"); i++)
                {
                    Thread.Sleep(50);
                }

                // Disposed before checking, so the uploader is stopped whichever way the poll
                // ended.
                uploader.Dispose();
                Assert.Equal(segment, server.BroadcastFiles[rendition + "0.ts"]);
                Assert.Contains("#EXTINF:2.000,\n0.ts", Encoding.UTF8.GetString(server.BroadcastFiles[rendition + "index.m3u8"]));
            }
        }
    }
}
