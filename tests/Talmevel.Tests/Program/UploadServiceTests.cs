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
using Talmevel.Tests.Recorder;
using Xunit;
using Stream = Talmevel.Recorder.Stream;

namespace Talmevel.Tests.Program
{
    [Collection("moto")]
    public class UploadServiceTests : RecordingFolderTests
    {
        [Fact]
        public void UploadService_RepairsRecordings_LogsInAsTheUploadService_AndStopsWithinItsShutdownTimeout()
        {
            using (var server = new ProductServer().Start<ProductServer>())
            {
                server.RecorderUsers["uploader"] = "secret";
                Talmevel.Recorder.Properties.Common.Default["UploadServiceLogin"] = "uploader";
                Talmevel.Recorder.Properties.Common.Default["UploadServiceCredential"] = "secret";
                SystemSettings.Default.Server = server.BaseUrl;
                SystemSettings.Default.BackgroundUpload = true;
                // The event-log uploader the service starts would log in too (Workers/EventLogUploaderTests test it).
                SystemSettings.Default.UploadEventLogs = false;
                SystemSettings.Default.Save();

                // A recording cut short: its stream has a file but no end time.
                var recording = new RecordingInfoExt { SessionID = Guid.NewGuid(), StartTime = DateTime.Now.AddMinutes(-5) };
                Directory.CreateDirectory(recording.RecordingDir);
                var stream = new Stream { Device = new RecordableDeviceDescription { DeviceID = "camera" }, RecordingDir = recording.RecordingDir, StartTime = recording.StartTime };
                File.WriteAllBytes(stream.Path + ".primary.mp4", new byte[1000]);
                stream.Files.Add(new Talmevel.Recorder.FileInfo { FilePath = stream.Path + ".primary.mp4" });
                recording.Streams.Add(stream);
                recording.Save();

                // Recorder.exe -upload: the service's work runs in this process until it is closed.
                var service = new ServiceWrapper<Worker>();
                var run = new Thread(service.ConsoleRun);
                try
                {
                    run.Start();
                    Assert.True(SpinWait.SpinUntil(() => { lock (server.Received) { return server.Received.Any(r => r.BodyText.Contains("<LoginWithPassword")); } }, 30000));
                    Assert.NotEqual(RecordingRepairStatus.NotRepaired, RecordingInfoExt.Open(recording.ManifestPath).RepairStatus);

                    var shutdown = Stopwatch.StartNew();
                    service.TalmevelServiceObject.Close();
                    Assert.True(run.Join(Talmevel.Recorder.Properties.Settings.Default.RecorderServiceShutdownTimeout));
                    Assert.True(shutdown.Elapsed < Talmevel.Recorder.Properties.Settings.Default.RecorderServiceShutdownTimeout);
                }
                finally
                {
                    SystemSettings.Default.Server = string.Empty;
                    SystemSettings.Default.Save();
                }
            }
        }
    }
}
