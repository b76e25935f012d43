using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Talmevel.EncoderPackagerShared;
using Talmevel.Media;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Xunit;

namespace Talmevel.Tests.Capture
{
    public class CaptureLayerTests
    {
        private const int VFW_E_NO_CAPTURE_HARDWARE = unchecked((int)0x80040218);

        [Fact]
        public void DeviceListingIsEmpty_AndStartingADeviceWithItsRenderersReportsCaptureUnavailable()
        {
            Assert.Empty(CRecordableDevice.ListDevices());

            // The recorder's chain (041's Recordable): device, its MP4 and histogram renderers, Start, Stop, Dispose.
            using (var device = new CVideoDevice("@device:pnp:camera", 0, 921600, false, 30000, 0, false, false, false))
            {
                var renderer = new CMP4Renderer("recording.primary", 20000000, MP4SinkType.Standard, MP4VideoEncodeMode.Quality,
                    H264EncoderConfigurationSettings.Invalid, H264EncoderConfigurationSettings.Invalid, 0, 1280, 720, 30.0, null,
                    new List<EncodeQualityLevel> { new EncodeQualityLevel(64000) },
                    new List<VideoQualityLevel> { new VideoQualityLevel(1000000, 921600) }, true, true, true, true, false, false);
                device.AddRenderer(renderer);
                device.AddRenderer(new CHistogramRenderer("recording.hist", null));
                Assert.Empty(renderer.GetOutputFiles());
                Assert.False(device.SampleTrackingSupported(SampleTrackerType.PrimaryVideo));

                var failure = Assert.Throws<COMException>(() => device.Start());
                Assert.Equal(VFW_E_NO_CAPTURE_HARDWARE, failure.ErrorCode);
                Assert.Contains("Capture is not available here", failure.Message);
                device.Stop();
            }
        }

        [Fact]
        public void MediaFileDetection_MarksTheFileInvalid_WhereTheNativeDetectorIsMissing()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mp4");
            File.WriteAllBytes(path, new byte[16]);
            try
            {
                var mediaFile = MediaFileDetector.Detect(Guid.NewGuid(), path);

                Assert.Equal(DetectionResult.Invalid, mediaFile.DetectionResult);
                var failure = Assert.Throws<Talmevel.Shared.MediaException>(() => new MediaDetector(path));
                Assert.Equal(VFW_E_NO_CAPTURE_HARDWARE, Assert.IsType<COMException>(failure.InnerException).ErrorCode);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
