using Talmevel.Common;
using Talmevel.Media.Properties;
using Talmevel.Settings;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using System;
using System.Drawing;

namespace Talmevel.Media.Common.Encoding
{
    /// <summary>
    /// Provides static members related to output resolutions.
    /// </summary>
    public static class ResolutionUtil
    {
        /// <summary>
        /// Returns a size no larger than desiredPixelCount pixels, keeping the display aspect
        /// ratio. Example: 1920x1080 to 518,400 uses a scale of 0.5, giving 960x540 before
        /// snapping.
        /// </summary>
        public static Size ScaleResolution(VideoFileContent videoContents, int desiredPixelCount)
        {
            ChkArg.IsNotNull(videoContents, "videoContents");
            ChkArg.IsNotNull(videoContents.Width, "Width");
            ChkArg.IsNotNull(videoContents.Height, "Height");
            // Either both pixel aspect ratio parts are set or neither is; a mismatch fails the
            // expectation.
            ChkArg.IsGreaterThan(desiredPixelCount, 0, "desiredPixelCount");

            var unitPixelResolution = videoContents.DisplayResolution;

            if (videoContents.PixelAspectRatioX.HasValue)
            {
                // Enforce symmetry of the PixelAspectRatioX/Y felds; for asymmetric ratios, use "sample pixel" element in DisplayResolution
                ChkExpect.IsTrue(videoContents.PixelAspectRatioY.HasValue, "PixelAspectRatioX set but PixelAspectRatioY unset");

                unitPixelResolution = ConvertToSquarePixels(unitPixelResolution, videoContents.PixelAspectRatioX.Value, videoContents.PixelAspectRatioY.Value);
            }
            else
            {
                ChkExpect.IsFalse(videoContents.PixelAspectRatioY.HasValue, "PixelAspectRatioY set but PixelAspectRatioX unset");
            }

            Size outputResolution;
            int originalPixelCount = unitPixelResolution.Width * unitPixelResolution.Height;
            if (originalPixelCount > desiredPixelCount)
            {
                // We're currently greater number of pixels than our desired pixel count.
                // Scale our resolution so we're sized at our desired pixel count.

                // First, grab our ratio to multiply our original resolution by 
                // so we can reach the desired resolution.
                double scaleRatioComponent = Math.Sqrt(desiredPixelCount / (double)(originalPixelCount));

                // Snapping rounds down, so the result may be a little under the desired count,
                // never over.
                outputResolution = ResolutionUtil.SnapToH264OutputResolution(new Size((int)Math.Round(unitPixelResolution.Width * scaleRatioComponent), (int)Math.Round(unitPixelResolution.Height * scaleRatioComponent)));
            }
            else
            {
                // Our desired pixel count is equal to or larger than our current resolution.
                // No need to increase resolution.  Just use our original resolution.
                outputResolution = ResolutionUtil.SnapToH264OutputResolution(unitPixelResolution);
            }

            return outputResolution;
        }

        /// <summary>
        /// Converts an input between pixel resolution and display resolution based on its pixel aspect ratio.
        /// </summary>
        /// <param name="inputResolution">The size to convert between the two types of resolutions</param>
        /// <param name="pixelAspectRatioX">X-component of the PAR of the input</param>
        /// <param name="pixelAspectRatioY">Y-component of the PAR of the input</param>
        /// <returns>If the inputResolution was in pixel resolution, then it returns the input converted to the display resolution, and vice versa</returns>
        public static Size ConvertToSquarePixels(Size inputResolution, int pixelAspectRatioX, int pixelAspectRatioY)
        {
            if (pixelAspectRatioX != pixelAspectRatioY)
            {
                double scaler = pixelAspectRatioX / (double)pixelAspectRatioY;

                // Only the width changes. Example: 720x480 with PAR 8:9 gives 640x480.
                return new Size((int)Math.Round((inputResolution.Width * scaler)), inputResolution.Height);
            }
            return inputResolution;
        }

        /// <summary>
        /// Round down to encodeable resolution due to H264 toxic combination of parameters
        /// </summary>
        /// <param name="unsnappedResolution">The approximate resolution to snap to</param>
        /// <returns>The closes valid resolution rounding down</returns>
        public static Size SnapToH264OutputResolution(Size unsnappedResolution)
        {
            // Example: 854x481 with factors 8 and 2 gives 848x480. A factor of zero throws on the
            // modulo.
            return new Size(unsnappedResolution.Width - (unsnappedResolution.Width % SettingsProvider<Settings>.Default.H264WidthFactor),
                unsnappedResolution.Height - (unsnappedResolution.Height % SettingsProvider<Settings>.Default.H264HeightFactor));
        }
    }
}
