using System;
using System.IO;
using System.Linq;
using System.Threading;
using Amazon.S3;
using StandInServers;
using Talmevel.Media;
using Talmevel.Recorder;
using Talmevel.Recorder.Properties;
using Talmevel.Recorder.RecorderService;
using Talmevel.Recorder.Upload;
using Talmevel.Shared;
using Talmevel.Tests.Cloud;
using Xunit;
using RecorderClient = Talmevel.Recorder.RecorderService.Recorder;
using RecorderCommon = Talmevel.Recorder.Common;
using Stream = Talmevel.Recorder.Stream;

namespace Talmevel.Tests.Recorder
{
    [Collection("moto")]
    public class RecordingUploadTests : RecordingFolderTests
    {
        [Fact]
        public void UploadManager_UploadsARecordingAndARepairedOneThroughTheUploadApi_IntoTheContentStore_AndSetsTheirStatus()
        {
            // A bucket name unique to this run, so objects left by other runs cannot be read back
            // by mistake.
            var bucket = "b" + Guid.NewGuid().ToString("N");
            // ForcePathStyle puts the bucket in the URL path rather than in the host name.
            using (var s3 = new AmazonS3Client(new AmazonS3Config { ForcePathStyle = true }))
            using (var server = new ProductServer().Start<ProductServer>())
            {
                s3.PutBucketAsync(bucket).Wait();
                server.ContentStoreUrl = Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL");
                server.ContentStoreBucket = bucket;
                server.RecorderUsers["uploader"] = "secret";
                Talmevel.Recorder.Properties.Common.Default["UploadServiceLogin"] = "uploader";
                Talmevel.Recorder.Properties.Common.Default["UploadServiceCredential"] = Talmevel.Shared.Helpers.CryptographyHelpers.Encrypt("secret");
                // The login result supplies the upload API endpoint and the minimum recorder
                // version used below, and the client keeps the cookie that the upload clients
                // send.
                LoginResult login = RecorderCommon.LoginAsUploadService(server.BaseUrl, out RecorderClient recorder);

                // A recording with a small file (put whole) and one over the part size (put in two parts).
                var recording = new RecordingInfoExt { SessionID = Guid.NewGuid(), StartTime = DateTime.Now.AddMinutes(-5), EndTime = DateTime.Now };
                Directory.CreateDirectory(recording.RecordingDir);
                var stream = new Stream { Device = new RecordableDeviceDescription { DeviceID = "camera" }, RecordingDir = recording.RecordingDir, StartTime = recording.StartTime, EndTime = recording.EndTime };
                byte[] small = Enumerable.Range(0, 1000).Select(i => (byte)i).ToArray();
                // 6 * 1024 * 1024 + 7 = 6,291,463 bytes. The i % 251 pattern does not line up with
                // power-of-two boundaries, so a part written at the wrong offset would not compare
                // equal.
                byte[] large = Enumerable.Range(0, 6 * 1024 * 1024 + 7).Select(i => (byte)(i % 251)).ToArray();
                File.WriteAllBytes(stream.Path + ".hist", small);
                File.WriteAllBytes(stream.Path + ".primary.mp4", large);
                stream.Files.Add(new Talmevel.Recorder.FileInfo { FilePath = stream.Path + ".hist" });
                stream.Files.Add(new Talmevel.Recorder.FileInfo { FilePath = stream.Path + ".primary.mp4" });
                recording.Streams.Add(stream);
                recording.Save();

                // A recording cut short beside it (no end time), which the repairer gives back for upload.
                var cutShort = new RecordingInfoExt { SessionID = Guid.NewGuid(), StartTime = recording.StartTime };
                Directory.CreateDirectory(cutShort.RecordingDir);
                // Reuses the first stream's device; this stream has no end time either.
                var cutStream = new Stream { Device = stream.Device, RecordingDir = cutShort.RecordingDir, StartTime = cutShort.StartTime };
                File.WriteAllBytes(cutStream.Path + ".hist", small);
                cutStream.Files.Add(new Talmevel.Recorder.FileInfo { FilePath = cutStream.Path + ".hist" });
                cutShort.Streams.Add(cutStream);
                cutShort.Save();

                var fileManager = new FileManager();
                using (var uploadManager = new UploadManager(null, () => true, fileManager, true))
                {
                    uploadManager.UpdateRecordingSets(folder);
                    // The repair finishes before the uploader is set up, so the repaired recording
                    // is already waiting when uploading starts.
                    new RecordingRepairer(uploadManager, fileManager).RepairRecordingsAsync(CancellationToken.None).GetAwaiter().GetResult();
                    // Both API clients get the login cookie through a callback rather than a fixed
                    // value, and the last argument hands each finished manifest to
                    // FinalizeRecording on the server.
                    uploadManager.InitializeFileUploader(
                        new TalmevelFileUploaderFactory(
                            new TalmevelUploadApiClient(login.RuntimeConfig.UploadApiEndpoint, _ => RecorderCommon.GetLoginCookie(recorder), fileManager,
                                UploadHelpers.GetUploadPolicyConfigurations(null, null, null, null)),
                            new TalmevelFileUploaderOptions()),
                        UploadHelpers.GetSetUploadStatusApiClient(login.RuntimeConfig.UploadApiEndpoint, _ => RecorderCommon.GetLoginCookie(recorder), TimeSpan.Zero),
                        TimeSpan.FromDays(1),
                        login.UploadApiWindowsRecorderMinVersion,
                        server.BaseUrl,
                        manifest => recorder.FinalizeRecording(manifest));
                    uploadManager.StartUploading();

                    // Polls every 100 ms for at most 600 rounds, about a minute, while any
                    // recording is not yet Offline; if time runs out, the assertion below fails.
                    for (int i = 0; i < 600 && uploadManager.Recordings.Any(r => r.UploadStatus != RecordingUploadStatus.Offline); i++)
                    {
                        Thread.Sleep(100);
                    }

                    Assert.All(uploadManager.Recordings, r => Assert.Equal(RecordingUploadStatus.Offline, r.UploadStatus));
                }

                // Objects are keyed by session id and file name, so each recording's files land
                // under their own prefix.
                Assert.Equal(small, Read(s3, bucket, recording.SessionID + "/" + Path.GetFileName(stream.Path + ".hist")));
                Assert.Equal(large, Read(s3, bucket, recording.SessionID + "/" + Path.GetFileName(stream.Path + ".primary.mp4")));
                Assert.Equal(small, Read(s3, bucket, cutShort.SessionID + "/" + Path.GetFileName(cutStream.Path + ".hist")));
                // Only the .mp4 file is large, so the server must hold exactly one .mp4 upload,
                // and that upload must be multipart.
                Assert.True(server.UploadFiles.Values.Single(f => f.FilePath.EndsWith(".mp4")).Multipart);
                Assert.True(server.UploadFiles.Values.All(f => f.IsComplete));
                Assert.True(server.UploadStatuses[recording.SessionID] && server.UploadStatuses[cutShort.SessionID]);
                // Reopening the manifest shows that the Offline status was saved to disk, not just
                // held in memory.
                Assert.Equal(RecordingUploadStatus.Offline, RecordingInfoExt.Open(recording.ManifestPath).UploadStatus);
            }
        }

        /// <summary>
        /// Reads a whole object from the bucket into a byte array, blocking on the asynchronous
        /// call.
        /// </summary>
        private static byte[] Read(AmazonS3Client s3, string bucket, string key)
        {
            using (var response = s3.GetObjectAsync(bucket, key).Result)
            using (var memory = new MemoryStream())
            {
                response.ResponseStream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
