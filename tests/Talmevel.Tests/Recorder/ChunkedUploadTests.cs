/*
 * Drives the recorder's chunked upload from start to end in two ways: against a ProductServer
 * receiver that uses 1000-byte chunks, and against an in-memory IWCFReceiver. The first test
 * builds a recording on disk (one stream with two files and a PowerPoint event target) and saves
 * its manifest. RecordingUploader then hands each file's descriptor to one
 * CQueueDataSenderExecutive. The second test drives a single FileUploader made by
 * FileUploaderFactory. Both compare the bytes the server stored with the files written, and under
 * Mono they keep the WCF proxy's event set with MonoWcfClient while the sender lives. The third
 * test checks the uploader's handling of a failed resend list, with no network at all.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using StandInServers;
using Talmevel.Media;
using Talmevel.Network;
using Talmevel.Recorder;
using Talmevel.Recorder.Properties;
using Talmevel.Recorder.Upload;
using Talmevel.Shared;
using Talmevel.Tests.Network;
using Xunit;
using Stream = Talmevel.Recorder.Stream;

namespace Talmevel.Tests.Recorder
{
    [Collection("moto")]
    public class ChunkedUploadTests : RecordingFolderTests
    {
        [Fact]
        public void RecordingUploader_SendsARecordingsStreamAndEventFilesInChunks_ToTheReceiver_AndMarksItUploaded()
        {
            var recording = new RecordingInfoExt { SessionID = Guid.NewGuid(), StartTime = DateTime.Now.AddMinutes(-5), EndTime = DateTime.Now };
            Directory.CreateDirectory(recording.RecordingDir);
            var stream = new Stream { Device = new RecordableDeviceDescription { DeviceID = "camera" }, RecordingDir = recording.RecordingDir, StartTime = recording.StartTime, EndTime = recording.EndTime };
            // The pattern repeats every 251 bytes, which doesn't divide the 1000-byte chunk size,
            // so a chunk stored at the wrong offset would change the compared bytes; 3500 bytes
            // make three full chunks and one of 500.
            byte[] video = Enumerable.Range(0, 3500).Select(i => (byte)(i % 251)).ToArray();
            // i * 7 wraps when cast to byte; the 700-byte file fits in a single chunk.
            byte[] histogram = Enumerable.Range(0, 700).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(stream.Path + ".primary.mp4", video);
            File.WriteAllBytes(stream.Path + ".hist", histogram);
            // Files are listed on the stream as well as written to disk; the status check at the
            // end walks this list.
            stream.Files.Add(new Talmevel.Recorder.FileInfo { FilePath = stream.Path + ".primary.mp4" });
            stream.Files.Add(new Talmevel.Recorder.FileInfo { FilePath = stream.Path + ".hist" });
            recording.Streams.Add(stream);

            // The event target's file is stored on the server under the target's PublicID with an
            // _ET suffix, as the assertion below expects.
            EventStream events = recording.CreateEventStream(new RecordableDeviceDescription { DeviceID = PowerPointRecorder.PPTDeviceID, Name = "PowerPoint" });
            byte[] deck = Enumerable.Range(0, 1200).Select(i => (byte)(255 - i % 256)).ToArray();
            var target = new EventTarget { EventSource = new Talmevel.Recorder.FileInfo { FilePath = Path.Combine(recording.RecordingDir, "deck.pptx") } };
            File.WriteAllBytes(target.EventSource.FilePath, deck);
            events.EventTargets.Add(target);
            // Writes the manifest, which the last assertion reopens from ManifestPath.
            recording.Save();

            using (var server = new ProductServer { ReceiverChunkSize = 1000 }.Start<ProductServer>())
            {
                var executive = (CQueueDataSenderExecutive)CQueueDataSenderExecutive.CreateSender();
                // The usings dispose the executive first and the MonoWcfClient timer last, so
                // under Mono the proxy's event stays set while the executive's Dispose ends the
                // sends still in flight.
                using (new MonoWcfClient(executive))
                using (executive)
                {
                    executive.SetReceiver(server.BaseUrl + ProductServer.ReceiverPath, false);
                    var done = new ManualResetEvent(false);
                    var uploader = new RecordingUploader(recording);

                    // The destination argument is ignored: every descriptor goes to the one
                    // executive, and the completion callback only releases the wait below.
                    uploader.Upload((descriptor, destination) => executive.CreateSender(descriptor), uploaded => done.Set());

                    Assert.True(done.WaitOne(TimeSpan.FromSeconds(60)));
                }

                string session = recording.SessionID.ToString();
                // Received files are keyed by session ID and file name.
                Assert.Equal(video, server.ReceivedFiles[session + "/" + Path.GetFileName(stream.Path + ".primary.mp4")]);
                Assert.Equal(histogram, server.ReceivedFiles[session + "/" + Path.GetFileName(stream.Path + ".hist")]);
                Assert.Equal(deck, server.ReceivedFiles[session + "/" + target.PublicID + "_ET/deck.pptx"]);
            }

            Assert.Equal(RecordingUploadStatus.Uploaded, recording.UploadStatus);
            Assert.All(recording.Streams.SelectMany(s => s.Files).Concat(new[] { target.EventSource }), f => Assert.Equal(FileUploadStatus.Completed, f.FileUploadStatus));
            // Reopening the manifest checks that the Uploaded status was written to disk, not only
            // set on the object.
            Assert.Equal(RecordingUploadStatus.Uploaded, RecordingInfoExt.Open(recording.ManifestPath).UploadStatus);
        }

        [Fact]
        public void FileUploader_SendsAFileInChunks_ToTheReceiver_AndReportsSuccess()
        {
            string path = Path.Combine(folder, "primary.mp4");
            byte[] video = Enumerable.Range(0, 4321).Select(i => (byte)(i % 253)).ToArray();
            File.WriteAllBytes(path, video);
            var file = new Talmevel.Recorder.FileInfo { FilePath = path };
            // The descriptor carries the full length and Finalized up front; 4321 bytes in
            // 1000-byte chunks give four full chunks and one of 321.
            var descriptor = new StreamDescriptor { ID = "session/primary.mp4", ObjectID = Guid.NewGuid(), Length = (ulong)video.Length, Finalized = true };

            using (var server = new ProductServer { ReceiverChunkSize = 1000 }.Start<ProductServer>())
            {
                var factory = new FileUploaderFactory(server.BaseUrl + ProductServer.ReceiverPath, false, 0, "2", new FileManager());
                IFileUploader uploader = factory.CreateFileUploader();
                // Here the proxy field belongs to the uploader itself, so the two-argument
                // MonoWcfClient constructor names it.
                using (new MonoWcfClient(uploader, "m_pReceiverNetworkObject"))
                using (uploader)
                {
                    var events = new System.Collections.Concurrent.BlockingCollection<FileUploadEventType>();
                    var upload = new FileUpload(file, new FileManager(), descriptor, (u, e) => events.Add(e));

                    uploader.StartUpload(upload);

                    Assert.True(events.TryTake(out FileUploadEventType outcome, TimeSpan.FromSeconds(60)));
                    Assert.Equal(FileUploadEventType.Success, outcome);
                }

                Assert.Equal(video, server.ReceivedFiles["session/primary.mp4"]);
                // None of the chunks sent was refused by the receiver.
                Assert.Equal(0, server.RefusedChunks);
            }
        }

        [Fact]
        public void FileUploader_RepeatsTheLocalChunkCheck_WhenTheResendListFailsOnce()
        {
            string path = Path.Combine(folder, "primary.mp4");
            File.WriteAllBytes(path, Enumerable.Range(0, 3000).Select(i => (byte)(i % 251)).ToArray());
            // 3000 bytes in 1000-byte chunks give chunks 0, 1 and 2; the receiver reports only
            // chunk 0 as committed.
            var descriptor = new StreamDescriptor { ID = "session/primary.mp4", ObjectID = Guid.NewGuid(), ChunkSize = 1000 };
            var receiver = new ResendListReceiver();
            var events = new System.Collections.Concurrent.BlockingCollection<FileUploadEventType>();
            var upload = new FileUpload(new Talmevel.Recorder.FileInfo { FilePath = path }, new FileManager(), descriptor, (u, e) => events.Add(e));
            // The descriptor is built without a Length, so it is finalized from the file before
            // the upload starts.
            upload.FinalizeLength();

            // The uploader is built on the in-memory receiver, so no server runs in this test.
            using (var uploader = new FileUploader(receiver, "http://localhost/receiver", 1000, false, "2", new FileManager(), null))
            {
                uploader.StartUpload(upload);

                // Success needs PostDataStream to answer Complete. That needs ResendList set,
                // which only the second, successful resend-list call does, so a pass shows the
                // check was repeated.
                Assert.True(events.TryTake(out FileUploadEventType outcome, TimeSpan.FromSeconds(10)));
                Assert.Equal(FileUploadEventType.Success, outcome);
            }

            // Only chunk 0 is named: the repeated check again lists just the committed chunk whose
            // hash differs.
            Assert.Equal(new[] { 0 }, receiver.ResendList);
        }

        // Holds chunk 0 with a hash the local file doesn't match, and fails the first resend list it is given.
        private class ResendListReceiver : IWCFReceiver
        {
            private int resendCalls;

            public int[] ResendList { get; private set; }

            public uint ChunkSize() => 1000;

            /// <summary>
            /// Answers SendChunks until a resend list has been accepted, then Complete; this switch
            /// is what lets the upload finish.
            /// </summary>
            public StreamPostResponse PostDataStream(StreamDescriptor descriptor) => new StreamPostResponse
            {
                ResponseType = ResendList == null ? StreamPostResponseType.SendChunks : StreamPostResponseType.Complete,
                ChunkSize = 1000
            };

            public StreamLocalStatus SlGetReceiverLocalStatus(string streamId) => new StreamLocalStatus
            {
                CommitedChunks = new System.Collections.Generic.Dictionary<ulong, StreamChunkDescriptor>
                {
                    [0] = new StreamChunkDescriptor { Offset = 0, Length = 1000, ChunkHash = new byte[32] }
                }
            };

            public void SlProvideChunkResendList(string streamId, System.Collections.Generic.HashSet<int> chunkIndices)
            {
                // Post-increment makes this true only on the first call, so exactly one call
                // fails.
                if (resendCalls++ == 0)
                {
                    throw new TimeoutException("receiver busy");
                }
                ResendList = chunkIndices.ToArray();
            }

            public void SetSynchronizationState(string streamId, bool synchronizationNeeded) { }

            /// <summary>
            /// No chunk is reported as still needing a send, and the send methods discard what they
            /// get, so the resend list is the only chunk traffic.
            /// </summary>
            public System.Collections.Generic.HashSet<int> SlGetChunksNeedingSend(string streamId) => new System.Collections.Generic.HashSet<int>();

            public void SendChunk(string streamId, StreamChunk chunk) { }

            public void SendChunkV2(string streamId, StreamChunk chunk) { }
        }
    }
}
