/*
 * Lays out two recordings in the test's recordings folder. One is complete; the other has no end
 * time and lists a file that was never written. The upload manager must report only the second as
 * faulted. After the repairer runs, that recording is repaired and enabled for upload, and the
 * complete one is left alone.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Talmevel.Media;
using Talmevel.Recorder;
using Talmevel.Recorder.Properties;
using Talmevel.Shared;
using Xunit;
using Stream = Talmevel.Recorder.Stream;

namespace Talmevel.Tests.Recorder
{
    [Collection("moto")]
    public class RecordingRepairTests : RecordingFolderTests
    {
        [Fact]
        public void RepairRecordings_FixesTheOneCutShort_AndLeavesTheGoodOne()
        {
            DateTime start = new DateTime(2024, 3, 1, 10, 0, 0);
            RecordingInfoExt good = LayOut(start, start.AddMinutes(30), missingFile: false);
            // The end time is left at DateTime.MinValue and a never-written file is listed, so
            // this is the recording that must be counted as faulted.
            RecordingInfoExt cutShort = LayOut(start, DateTime.MinValue, missingFile: true);

            using (var uploadManager = new UploadManager(null, () => true, new FileManager(), true))
            {
                // Scanning the folder reads both saved manifests, and only cutShort may be
                // reported as faulted.
                uploadManager.UpdateRecordingSets(folder);
                Assert.Equal(new[] { cutShort.PublicID }, uploadManager.GetFaultedRecordings().Select(r => r.PublicID));

                // The test blocks on the repair task, so the manager's state is checked only after
                // the repair has finished.
                new RecordingRepairer(uploadManager, new FileManager()).RepairRecordingsAsync(CancellationToken.None).GetAwaiter().GetResult();

                Assert.Empty(uploadManager.GetFaultedRecordings());
            }

            RecordingInfoExt repaired = RecordingInfoExt.Open(cutShort.ManifestPath);
            Assert.Equal(RecordingRepairStatus.Success, repaired.RepairStatus);
            Assert.Equal(RecordingUploadStatus.UploadEnabled, repaired.UploadStatus);
            // After repair the stream's end time equals its 10:00 start, and the listed but
            // missing file has been dropped, leaving the one three-byte file.
            Assert.Equal(start, repaired.Streams.Single().EndTime);
            Assert.Single(repaired.Streams.Single().Files);
            // The complete recording is never touched and stays NotRepaired.
            Assert.Equal(RecordingRepairStatus.NotRepaired, RecordingInfoExt.Open(good.ManifestPath).RepairStatus);
        }

        /// <summary>
        /// Creates a recording with one camera stream whose single written file holds three bytes;
        /// with missingFile it also lists a second file that is never written. It saves the
        /// manifest and returns the recording.
        /// </summary>
        private RecordingInfoExt LayOut(DateTime start, DateTime end, bool missingFile)
        {
            var recording = new RecordingInfoExt { SessionID = Guid.NewGuid(), StartTime = start, EndTime = end };
            Directory.CreateDirectory(recording.RecordingDir);
            var stream = new Stream { Device = new RecordableDeviceDescription { DeviceID = "camera", Name = "Camera" }, RecordingDir = recording.RecordingDir, StartTime = start, EndTime = end };
            File.WriteAllBytes(stream.Path + ".mp4", new byte[] { 1, 2, 3 });
            stream.Files.Add(new Talmevel.Recorder.FileInfo { FilePath = stream.Path + ".mp4" });
            if (missingFile)
            {
                stream.Files.Add(new Talmevel.Recorder.FileInfo { FilePath = stream.Path + ".lost.mp4" });
            }

            recording.Streams.Add(stream);
            recording.Save();
            return recording;
        }
    }
}
