/*
 * Checks the conversions between a public remote recorder schedule and the internal scheduled
 * recording form, and the string-serialized extended info each one carries. The first test
 * round-trips schedule-level and per-recording info through the serialize and parse helpers in
 * RemoteRecorderHelpers. The second converts a public recording into an internal one against a
 * list of known devices and reads its extended info. It then converts the recording back to public
 * form and maps its configuration and device type in both directions.
 */
using System;
using System.Globalization;
using System.Linq;
using Talmevel.Data.Public.Models;
using Talmevel.Data.Public.Models.RemoteRecorderAPI;
using Talmevel.Media;
using Talmevel.Server.Services;
using Talmevel.Shared;
using Xunit;

namespace Talmevel.Tests.Contracts
{
    public class RemoteRecorderScheduleTests
    {
        [Fact]
        public void ExtendedInfo_SurvivesSerializeAndParse()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under a culture that writes a comma as the decimal separator, a culture-sensitive
            // serializer would not round-trip the fractional seconds value 13200000000.5.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Guid version = Guid.NewGuid();
                ScheduleInfoExtendedInfo schedule = RemoteRecorderHelpers.ParseScheduleInfoExtendedInfo(
                    RemoteRecorderHelpers.GetSerializedScheduleInfoExtendedInfo(30, 13200000000.5, true, version));
                Assert.Equal(30, schedule.PingIntervalsSeconds);
                Assert.Equal(13200000000.5, schedule.ServerTimeInUtcFileSeconds);
                Assert.True(schedule.UseWmvPreviewKey);
                Assert.Equal(version, schedule.ScheduleVersion);
            }
            finally
            {
                // Restored in finally so that later tests on this thread do not run under de-DE,
                // even when an assertion fails.
                CultureInfo.CurrentCulture = culture;
            }

            var settings = new RecordingMediaSettings { MediaFileType = MediaFileType.MP4H264, PrimaryQualitySettings = new RecordingQualitySettings(RecordingQualityConstants.Primary720p30) };
            Guid publicId = Guid.NewGuid();
            // With a null delivery id, the parsed DeliveryId is expected to come back as
            // Guid.Empty.
            SimpleRecordingExtendedInfo withoutDelivery = RemoteRecorderHelpers.ParseScheduledRecordingExtendedInfo(
                RemoteRecorderHelpers.GetSerializedScheduledRecordingExtendedInfo(settings, publicId, null));
            Assert.Equal(publicId, withoutDelivery.PublicId);
            Assert.Equal(Guid.Empty, withoutDelivery.DeliveryId);
            Assert.Equal(MediaFileType.MP4H264, withoutDelivery.MediaSettings.MediaFileType);
            // The bitrate from the quality constant is expected to reappear as VideoBitrate in the
            // parsed primary settings.
            Assert.Equal(RecordingQualityConstants.Primary720p30.BitrateVideo, withoutDelivery.MediaSettings.PrimaryQualitySettings.VideoBitrate);

            Guid deliveryId = Guid.NewGuid();
            // Null media settings with a delivery id: the delivery id survives and the media
            // settings come back as null.
            SimpleRecordingExtendedInfo withDelivery = RemoteRecorderHelpers.ParseScheduledRecordingExtendedInfo(
                RemoteRecorderHelpers.GetSerializedScheduledRecordingExtendedInfo(null, publicId, deliveryId));
            Assert.Equal(deliveryId, withDelivery.DeliveryId);
            Assert.Null(withDelivery.MediaSettings);

            // An empty key-value array carries none of the schedule keys and parses to null rather
            // than to a default object.
            Assert.Null(RemoteRecorderHelpers.ParseScheduleInfoExtendedInfo("<ArrayOfKeyValueOfstringstring/>"));
        }

        [Fact]
        public void PublicSchedule_ConvertsToTheInternalOneAndBack()
        {
            var camera = new RecordableDeviceDescription { DeviceID = "cam", MediaType = DeviceMediaType.Camera, ProvidesVideo = true };
            var microphone = new RecordableDeviceDescription { DeviceID = "mic", MediaType = DeviceMediaType.Audio, ProvidesAudio = true };
            var recording = new RemoteRecorderSchedule.RemoteRecorderScheduledRecording
            {
                Id = Guid.NewGuid(),
                SessionId = Guid.NewGuid(),
                InternalSessionId = Guid.NewGuid(),
                SessionName = "Lecture 1",
                FolderId = Guid.NewGuid(),
                FolderName = "Physics",
                StartTime = 100,
                EndTime = 3700,
                SuppressSecondaryDevices = true,
                PrimaryQualitySettings = new RemoteRecorder.QualitySettings { VideoBitrate = 2000000, AudioBitrate = 128000, Framerate = 30, PixelCount = 921600, MultipleBitrateCount = 3 },
                SecondaryQualitySettings = new RemoteRecorder.QualitySettings { VideoBitrate = 340000, Framerate = 4, PixelCount = 1310720, MultipleBitrateCount = 1 },
                Configuration = new RemoteRecorderConfiguration { PrimaryVideoDevice = "cam", PrimaryAudioDevice = "mic", DevicesToCapture = new[] { "cam", "mic" }, DevicesToIgnore = new[] { "gone" }, CaptureScreen = true }
            };

            // String device ids in the configuration are resolved against this description list;
            // exactly one internal recording must result.
            var internalRecording = Assert.Single(RemoteRecorderHelpers.GetInternalScheduledRecordings(
                new RemoteRecorderSchedule { Recordings = new[] { recording } }, new[] { camera, microphone }));
            Assert.Equal(recording.InternalSessionId, internalRecording.SessionID);
            // Resolution hands back the same description instance, not a copy.
            Assert.Same(camera, internalRecording.RemoteRecorderConfig.PrimaryVideoDevice);
            // DevicesToCapture, "cam" then "mic", become the enabled devices in that order.
            Assert.Equal(new[] { camera, microphone }, internalRecording.RemoteRecorderConfig.EnabledDevices);
            // "gone" matches no known description and is dropped rather than kept as an ignored
            // device.
            Assert.Empty(internalRecording.RemoteRecorderConfig.DevicesToIgnore);
            SimpleRecordingExtendedInfo extendedInfo = RemoteRecorderHelpers.ParseScheduledRecordingExtendedInfo(internalRecording.ExtendedInfo);
            // The public SessionId travels as DeliveryId in the extended info, while
            // InternalSessionId becomes the internal SessionID.
            Assert.Equal(recording.SessionId, extendedInfo.DeliveryId);
            // Conversion from public form sets the file type to Other, and it keeps the secondary
            // framerate of 4.
            Assert.Equal(MediaFileType.Other, extendedInfo.MediaSettings.MediaFileType);
            Assert.Equal(4, extendedInfo.MediaSettings.SecondaryQualitySettings.Framerate);

            var back = Assert.Single(RemoteRecorderHelpers.GetScheduledRecordings(new[] { internalRecording }));
            Assert.Equal(recording.Id, back.Id);
            Assert.Equal(recording.InternalSessionId, back.InternalSessionId);
            // Start and end times come back as doubles, 100 and 3700, alongside the names, folder
            // and suppression flag.
            Assert.Equal(("Lecture 1", "Physics", recording.FolderId, 100.0, 3700.0, true), (back.SessionName, back.FolderName, back.FolderId, back.StartTime, back.EndTime, back.SuppressSecondaryDevices));

            RemoteRecorderConfiguration configuration = RemoteRecorderHelpers.GetRemoteRecorderConfiguration(internalRecording.RemoteRecorderConfig);
            Assert.Equal(("cam", "mic", true), (configuration.PrimaryVideoDevice, configuration.PrimaryAudioDevice, configuration.CaptureScreen));
            Assert.Equal(new[] { "cam", "mic" }, configuration.DevicesToCapture);
            // A device type mapped to a media type and back again must still be Camera.
            Assert.Equal(RemoteRecorderHeartbeatData.Device.DeviceType.Camera,
                RemoteRecorderHelpers.MapDeviceMediaTypeToDeviceType(RemoteRecorderHelpers.MapDeviceTypeToDeviceMediaType(RemoteRecorderHeartbeatData.Device.DeviceType.Camera)));
        }
    }
}
