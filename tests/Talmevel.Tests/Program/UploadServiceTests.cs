using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using StandInServers;
using Talmevel.Media;
using Talmevel.Recorder;
using Talmevel.Recorder.Properties;
using Talmevel.Shared;
using Talmevel.Tests.Workers;
using Talmevel.UCSWatchFolder;
using Xunit;
using Stream = Talmevel.Recorder.Stream;

namespace Talmevel.Tests.Program
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel with each other.
    /// </summary>
    [Collection("moto")]
    public class UploadServiceTests : WorkerTests
    {
        [Fact]
        public void UploadService_RepairsRecordings_LogsInAsTheUploadService_RunsItsWatchFolderWorkers_AndStopsWithinItsShutdownTimeout()
        {
            using (var server = new ProductServer().Start<ProductServer>())
            {
                server.RecorderUsers["uploader"] = "secret";
                Talmevel.Recorder.Properties.Common.Default["UploadServiceLogin"] = "uploader";
                Talmevel.Recorder.Properties.Common.Default["UploadServiceCredential"] = Talmevel.Shared.Helpers.CryptographyHelpers.Encrypt("secret");
                SystemSettings.Default.Server = server.BaseUrl;
                SystemSettings.Default.BackgroundUpload = true;
                // The event-log uploader the service starts would log in too (Workers/EventLogUploaderTests test it).
                SystemSettings.Default.UploadEventLogs = false;
                SystemSettings.Default.UCSWatchFolderEnabled = true;
                SystemSettings.Default.UCSUploadFolderId = Guid.NewGuid();
                SystemSettings.Default.Save();
                // A 200 ms interval keeps the wait for a deletion short.
                SetInterval(typeof(UCSWatchFolderWorker), "Talmevel.UCSWatchFolder.Properties.Settings", "WatchFolderInterval", TimeSpan.FromMilliseconds(200));
                string uploads = UCSWatchFolderWorker.EnsureUCSWatchFolder();

                // A recording cut short: its stream has a file but no end time.
                var recording = new RecordingInfoExt { SessionID = Guid.NewGuid(), StartTime = DateTime.Now.AddMinutes(-5) };
                Directory.CreateDirectory(recording.RecordingDir);
                var stream = new Stream { Device = new RecordableDeviceDescription { DeviceID = "camera" }, RecordingDir = recording.RecordingDir, StartTime = recording.StartTime };
                // A 1000-byte file with no end time recorded for its stream is the damage the
                // service's repair has to deal with.
                File.WriteAllBytes(stream.Path + ".primary.mp4", new byte[1000]);
                stream.Files.Add(new Talmevel.Recorder.FileInfo { FilePath = stream.Path + ".primary.mp4" });
                recording.Streams.Add(stream);
                // The manifest written here is reread from disk below to see its repair status.
                recording.Save();

                // Recorder.exe -upload: the service's work runs in this process until it is closed.
                var service = new ServiceWrapper<Worker>();
                // ConsoleRun blocks until the service is closed, so it gets a thread of its own.
                var run = new Thread(service.ConsoleRun);
                try
                {
                    run.Start();
                    Assert.True(SpinWait.SpinUntil(() => { lock (server.Received) { return server.Received.Any(r => r.BodyText.Contains("<LoginWithPassword")); } }, 30000));
                    // By the time the login request has been seen, the saved recording must no
                    // longer read as not repaired.
                    Assert.NotEqual(RecordingRepairStatus.NotRepaired, RecordingInfoExt.Open(recording.ManifestPath).RepairStatus);

                    // The service's UCS watch-folder worker runs: it deletes a folder uploaded two days ago.
                    string uploaded = UploadedTwoDaysAgo(server, Path.Combine(uploads, "uploaded"));
                    Until(() => !Directory.Exists(uploaded));

                    var shutdown = Stopwatch.StartNew();
                    service.TalmevelServiceObject.Close();
                    // Join returns false if the thread is still running when the shutdown timeout
                    // ends.
                    Assert.True(run.Join(Talmevel.Recorder.Properties.Settings.Default.RecorderServiceShutdownTimeout));
                    Assert.True(shutdown.Elapsed < Talmevel.Recorder.Properties.Settings.Default.RecorderServiceShutdownTimeout);

                    // ...and stops with the service.
                    string later = UploadedTwoDaysAgo(server, Path.Combine(uploads, "later"));
                    // One second is five watch-folder intervals; a folder that old still being
                    // there shows the worker stopped with the service.
                    Thread.Sleep(1000);
                    Assert.True(Directory.Exists(later));
                }
                finally
                {
                    SystemSettings.Default.Server = string.Empty;
                    SystemSettings.Default.Save();
                }
            }
        }

        private static string UploadedTwoDaysAgo(ProductServer server, string path)
        {
            Directory.CreateDirectory(path);
            // The state marks the folder Completed with a last attempt two days ago, and
            // SerializeSelf writes it into the folder, which is what makes the worker delete it.
            var directory = new UploadDirectory(path, server.BaseUrl, Guid.Empty);
            directory.UploadState.Status = UCSUploadStatus.Completed;
            directory.UploadState.LastAttemptTimeUtc = DateTime.UtcNow.AddDays(-2);
            directory.SerializeSelf();
            return path;
        }
    }
}
