/*
 * Round-trips a recording manifest. It builds a recording with session labels, one screen-capture
 * stream with one file, and a PowerPoint event stream holding one slide event. It saves the
 * recording into the test's recordings folder and opens it again from the manifest path. Ids,
 * labels, times, the stream, the file's bit rate, the capture origin, the event and the recording
 * folder must all come back as they went in.
 */
using System;
using System.IO;
using System.Linq;
using Talmevel.Media;
using Talmevel.Recorder;
using Talmevel.Recorder.Properties;
using Xunit;
using Stream = Talmevel.Recorder.Stream;

namespace Talmevel.Tests.Recorder
{
    [Collection("moto")]
    public class RecordingManifestTests : RecordingFolderTests
    {
        [Fact]
        public void Manifest_SavedAndOpened_KeepsSessionStreamsAndEvents()
        {
            var recording = new RecordingInfoExt();
            recording.SetSession("server.test", Guid.NewGuid(), "Folder", Guid.NewGuid(), "Lecture", Guid.NewGuid());
            recording.StartTime = new DateTime(2024, 3, 1, 10, 0, 0);
            recording.EndTime = recording.StartTime.AddMinutes(50);
            // The recording's own folder is created before anything is saved into it.
            Directory.CreateDirectory(recording.RecordingDir);

            var stream = new Stream
            {
                Device = new ScreenCaptureDeviceDescription("DISPLAY1", 0, 0, 1920, 1080, true, "@screenCapture"),
                Tag = "primary",
                Type = Talmevel.Recorder.RecorderService.StreamType.Primary,
                RecordingDir = recording.RecordingDir,
                StartTime = recording.StartTime,
                EndTime = recording.EndTime
            };
            // The file path is built from the stream's own Path plus a suffix, and the 1500000 bit
            // rate is checked again after reopening.
            stream.Files.Add(new Talmevel.Recorder.FileInfo { FilePath = stream.Path + ".primary.mp4", FileUploadStatus = FileUploadStatus.Ready, BitRate = 1500000 });
            recording.Streams.Add(stream);

            // The event stream is created through the recording, and it must come back from the
            // reopened manifest as its only event stream.
            EventStream events = recording.CreateEventStream(new RecordableDeviceDescription { DeviceID = PowerPointRecorder.PPTDeviceID, Name = "PowerPoint" });
            var target = new EventTarget { EventSource = new Talmevel.Recorder.FileInfo { FilePath = Path.Combine(recording.RecordingDir, "deck.pptx") } };
            // One event three minutes after the 10:00 start, whose data "2" must come back as the
            // same string.
            target.Events.Add(new DeviceEvent { TimeStamp = recording.StartTime.AddMinutes(3), Data = "2" });
            events.EventTargets.Add(target);
            recording.Save();

            RecordingInfoExt opened = RecordingInfoExt.Open(recording.ManifestPath);

            Assert.Equal(recording.PublicID, opened.PublicID);
            Assert.Equal(recording.SessionID, opened.SessionID);
            Assert.Equal(recording.DeliveryID, opened.DeliveryID);
            Assert.Equal("Lecture", opened.SessionLabel);
            // The reopened times, 10:00 and 10:50, must still pass AllTimesValid.
            Assert.True(opened.AllTimesValid());
            Stream openedStream = opened.Streams.Single();
            Assert.Equal(stream.PublicID, openedStream.PublicID);
            Assert.Equal(1500000, openedStream.Files.Single().BitRate);
            // The device comes back as its derived ScreenCaptureDeviceDescription type, not as the
            // base description, with the origin (0, 0) it was given.
            Assert.Equal(new Coordinate { X = 0, Y = 0 }, Assert.IsType<ScreenCaptureDeviceDescription>(openedStream.Device).OriginCoordinate);
            DeviceEvent openedEvent = opened.EventStreams.Single().EventTargets.Single().Events.Single();
            Assert.Equal(target.Events[0].TimeStamp, openedEvent.TimeStamp);
            Assert.Equal("2", openedEvent.Data);
            Assert.Equal(recording.RecordingDir, opened.RecordingDir);
        }
    }
}
