using System;
using System.IO;
using Amazon.S3;
using StandInServers;
using Talmevel.EventLogUploader;
using Talmevel.Recorder;
using Talmevel.Recorder.Properties;
using Xunit;
using RecorderClient = Talmevel.Recorder.RecorderService.Recorder;
using RecorderCommon = Talmevel.Recorder.Common;

namespace Talmevel.Tests.Workers
{
    /// <summary>
    /// Tests in the "moto" collection run one at a time rather than in parallel.
    /// </summary>
    [Collection("moto")]
    public class EventLogUploaderTests : WorkerTests
    {
        [Fact]
        public void EventLogStates_AreGeneratedZippedUploadedAndDeleted_AndAFailedStepIsRetriedUpToItsLimit()
        {
            using (var s3 = new AmazonS3Client(new AmazonS3Config { ForcePathStyle = true }))
            using (var server = UploadServer(s3))
            {
                SystemSettings.Default.UploadEventLogs = true;
                SystemSettings.Default.Save();
                // The login cookie obtained here is what the worker's delegate hands back for its
                // server calls.
                RecorderCommon.LoginAsUploadService(server.BaseUrl, out RecorderClient recorder);

                // A recording whose logs are still to be exported, and one whose export folder can't be made (a file is in
                // its way).
                EventLogState recorded = State(server);
                EventLogState blocked = State(server);
                // A plain file where the temp log folder should be makes creating that folder
                // fail. That is how the second state fails on every attempt.
                File.WriteAllText(EventLogState.GetTempLogFolderPath(blocked.RecordingId), "in the way");
                string zip = EventLogState.GetZippedLogFilePath(recorded.RecordingId);

                // A 200 ms interval lets the retries run within the test's wait.
                SetInterval(typeof(EventLogUploaderWorker), "Talmevel.EventLogUploader.Properties.Settings", "EventLogInterval", TimeSpan.FromMilliseconds(200));
                var worker = new EventLogUploaderWorker(EventLogUploaderHost.WindowsRecorder, _ => RecorderCommon.GetLoginCookie(recorder));
                worker.RunInService();
                // Each failed attempt rewrites the state; once it is left alone for a while, the attempts have ended.
                Until(() => !File.Exists(recorded.FilePath) && DateTime.UtcNow - File.GetLastWriteTimeUtc(blocked.FilePath) > TimeSpan.FromSeconds(1.5));
                Stop(worker);

                // Off Windows the export from the event log fails (it is logged); what was exported, nothing, is zipped.
                Assert.Equal((byte)'P', Read(s3, server, $"{recorded.DeliveryID}/{Path.GetFileName(zip)}")[0]);

                // After the upload, both the zip and its temp folder are removed.
                Assert.False(File.Exists(zip));
                Assert.False(Directory.Exists(EventLogState.GetTempLogFolderPath(recorded.RecordingId)));
                EventLogState failed = null;
                Assert.True(EventLogState.TryDeserialize(blocked.FilePath, ref failed));
                Assert.Equal(EventLogStatus.Failure, failed.Status);
                // The blocked state stops after five attempts and records why it failed.
                Assert.Equal(5, failed.AttemptCount);
                Assert.Equal("Unable to generate event logs", failed.ErrorInfo);
            }
        }

        private static EventLogState State(ProductServer server)
        {
            // The recording ended 5 minutes ago, and the status says its logs have not been
            // generated yet. That makes the state ready for the worker.
            var state = new EventLogState
            {
                RecordingId = Guid.NewGuid(),
                SessionId = Guid.NewGuid(),
                DeliveryID = Guid.NewGuid(),
                TalmevelSiteFQDN = server.BaseUrl,
                RecordingStartTime = DateTime.Now.AddMinutes(-30),
                RecordingEndTime = DateTime.Now.AddMinutes(-5),
                Status = EventLogStatus.EventLogNotGenerated
            };
            // Saving the state to disk is how the worker finds it.
            state.Serialize();
            return state;
        }
    }
}
