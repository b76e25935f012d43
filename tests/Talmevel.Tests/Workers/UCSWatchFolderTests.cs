/*
 * Runs the UCS watch folder worker over four prepared session folders in the upload folder. The
 * first is ready to upload. The second lacks its video and is on its fifth attempt. The third is
 * already at six attempts. The fourth was completed two days ago. Folder writes each session XML,
 * optionally the video, and a saved upload state. The test waits until the server has seen two
 * upload results and the old folder is gone. It then checks the uploaded objects, the recorded
 * statuses, the attempt counts, and that the folder over the limit is never registered as a
 * session.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Amazon.S3;
using StandInServers;
using Talmevel.Recorder.Properties;
using Talmevel.Server.Services;
using Talmevel.UCSWatchFolder;
using Xunit;

namespace Talmevel.Tests.Workers
{
    [Collection("moto")]
    public class UCSWatchFolderTests : WorkerTests
    {
        [Fact]
        public void UcsFolders_AreUploadedThroughTheUploadApi_RetriedWithinTheirAttemptLimit_AndDeletedADayAfterCompletion()
        {
            var folderId = Guid.NewGuid();
            using (var s3 = new AmazonS3Client(new AmazonS3Config { ForcePathStyle = true }))
            using (var server = UploadServer(s3))
            {
                server.RecorderFolders.Add(folderId);
                SystemSettings.Default.UCSWatchFolderEnabled = true;
                SystemSettings.Default.UCSUploadFolderId = folderId;
                SystemSettings.Default.Save();

                // A session ready to upload, one whose video is missing (on its last attempt within the limit), one over
                // the limit, and one uploaded two days ago.
                string uploads = UCSWatchFolderWorker.EnsureUCSWatchFolder();
                // The first minute-ago attempt time applies to all but the completed folder, which
                // was last attempted two days ago.
                string ready = Folder(server, folderId, Path.Combine(uploads, "ready"), "Lecture", true, UCSUploadStatus.NotStarted, 0, TimeSpan.FromMinutes(1));
                string missing = Folder(server, folderId, Path.Combine(uploads, "missing"), "Broken", false, UCSUploadStatus.Failed, 5, TimeSpan.FromMinutes(1));
                string over = Folder(server, folderId, Path.Combine(uploads, "over"), "Over", false, UCSUploadStatus.Failed, 6, TimeSpan.FromMinutes(1));
                string done = Folder(server, folderId, Path.Combine(uploads, "done"), "Old", true, UCSUploadStatus.Completed, 1, TimeSpan.FromDays(2));

                SetInterval(typeof(UCSWatchFolderWorker), "Talmevel.UCSWatchFolder.Properties.Settings", "WatchFolderInterval", TimeSpan.FromMilliseconds(200));
                var worker = new UCSWatchFolderWorker();
                worker.RunInService();
                // Exactly two results are expected, from "Lecture" and "Broken". "Over" is not
                // uploaded, and "Old" is only deleted.
                Until(() => server.UploadStatuses.Count == 2 && !Directory.Exists(done));
                Stop(worker);

                // The server keys sessions by id with the title as value, so the title finds the
                // id that the S3 object paths use.
                Guid lecture = server.RecorderSessions.Single(s => s.Value == "Lecture").Key;
                Assert.True(server.UploadStatuses[lecture]);
                // The uploaded video must equal the local bytes, and the session XML must not be
                // empty.
                Assert.Equal(File.ReadAllBytes(Path.Combine(ready, "Lecture.mp4")), Read(s3, server, lecture + "/Lecture.mp4"));
                Assert.NotEmpty(Read(s3, server, lecture + "/Lecture.xml"));
                Assert.Equal(UCSUploadStatus.Completed, State(server, ready).Status);

                Guid broken = server.RecorderSessions.Single(s => s.Value == "Broken").Key;
                Assert.False(server.UploadStatuses[broken]);
                Assert.Equal(UCSUploadStatus.Failed, State(server, missing).Status);
                // The folder at five attempts is tried once more, failing and counting 6. The
                // folder already at six becomes PermaFailed without an upload.
                Assert.Equal(6, State(server, missing).AttemptCount);
                Assert.DoesNotContain("Over", server.RecorderSessions.Values);
                Assert.Equal(UCSUploadStatus.PermaFailed, State(server, over).Status);
            }
        }

        private static string Folder(ProductServer server, Guid folderId, string path, string title, bool withVideo, UCSUploadStatus status, int attempts, TimeSpan sinceLastAttempt)
        {
            Directory.CreateDirectory(path);
            var session = new TalmevelSession
            {
                Title = title,
                Date = DateTime.UtcNow,
                Videos = new[] { new TalmevelSessionVideo { Filename = new[] { new TalmevelSessionVideoFilename { LocalFilename = title + ".mp4", Value = title + ".mp4" } }, Start = "PT0S", Type = TalmevelSessionVideoType.Mp4 } }
            };
            using (var xml = File.Create(Path.Combine(path, title + ".xml")))
            {
                new XmlSerializer(typeof(TalmevelSession)).Serialize(xml, session);
            }

            if (withVideo)
            {
                // 5000 bytes of a repeating 0 to 6 pattern, enough to compare the upload byte for
                // byte.
                File.WriteAllBytes(Path.Combine(path, title + ".mp4"), Enumerable.Range(0, 5000).Select(i => (byte)(i % 7)).ToArray());
            }

            // Sets the saved state's fields and writes it into the folder, where the worker reads
            // it.
            var directory = new UploadDirectory(path, server.BaseUrl, folderId);
            directory.UploadState.Status = status;
            directory.UploadState.AttemptCount = attempts;
            directory.UploadState.LastAttemptTimeUtc = DateTime.UtcNow - sinceLastAttempt;
            directory.SerializeSelf();
            return path;
        }

        private static UCSUploadState State(ProductServer server, string path)
        {
            // Guid.Empty is passed because only the state read from the folder is used.
            return new UploadDirectory(path, server.BaseUrl, Guid.Empty).UploadState;
        }
    }
}
