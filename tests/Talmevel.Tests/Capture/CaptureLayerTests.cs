/*
 * Checks the capture layer when no capture hardware is present. Listing devices gives an empty
 * list. A video device with an MP4 renderer and a histogram renderer attached throws a
 * COMException carrying VFW_E_NO_CAPTURE_HARDWARE from Start, while Stop and Dispose still run
 * without error.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Talmevel.Media;
using Xunit;

namespace Talmevel.Tests.Capture
{
    public class CaptureLayerTests
    {
        /// <summary>
        /// COMException.ErrorCode is a signed int, so the HRESULT 0x80040218 is cast with unchecked
        /// to its negative int form for the comparison.
        /// </summary>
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
                // Nothing has rendered yet, so the MP4 renderer has named no output files.
                Assert.Empty(renderer.GetOutputFiles());
                Assert.False(device.SampleTrackingSupported(SampleTrackerType.PrimaryVideo));

                // Start must fail with a COMException whose ErrorCode is the hardware code and
                // whose message names the cause.
                var failure = Assert.Throws<COMException>(() => device.Start());
                Assert.Equal(VFW_E_NO_CAPTURE_HARDWARE, failure.ErrorCode);
                Assert.Contains("Capture is not available here", failure.Message);
                // Stop after the failed Start must not throw, and the using block then disposes
                // the device; an exception from either fails the test.
                device.Stop();
            }
        }
    }
}
