using System.Linq;
using Talmevel.Data;
using Talmevel.Shared;
using Talmevel.Media.Common.Encoding;
using Talmevel.Recorder.Properties;
using Talmevel.Server.Services;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Fits secondary frame rate and bitrate so the bitrate covers the required bits per pixel.
    /// </summary>
    public class SecondaryQualitySetting
    {
        // From critical video config in SWF Encoder
        public static readonly int[] ValidBitRates = { 340000, 500000, 750000, 1000000, 1500000, 2000000, 3000000, 5000000 };
        public static int MaxBitRate { get { return Properties.Common.Default.SecondaryQualitySettings.MaxVideoBitrate; } }

        public int BitRate { get; set; }
        public int FrameRate { get; set; }
        public Resolution Resolution { get; set; }

        public int PixelCount { get { return (int)Resolution; } }

        public void SetSecondaryQualitySettings(
                double minBitPerPixel,
                int[] validBitRates,
                int? minBitRate = null,
                int? maxBitRate = null,
                int[] validFrameRates = null)
        {
            // Get bit rate index by linear search within valid bit rates. Initialized to MaxBitRate/null.
            var bitRateIndex = validBitRates.Contains(this.BitRate) ? validBitRates.ToList().IndexOf(this.BitRate) : validBitRates.Length - 1;

            // Record whether we are modifying frame rate by default
            var isModifyingFramerate = this.BitRate != Properties.Common.Default.SecondaryQualitySettings.VideoBitrate;

            // Loops until the current bitrate meets the required rate; FrameRate keeps falling
            // until that holds or FrameRate reaches 1.
            while (this.FrameRate > 1 && this.GetRequiredBitRate(this.PixelCount, this.FrameRate, minBitPerPixel, minBitRate) > this.BitRate)
            {
                // If we are modifying frame rate, then ignore bit rate
                if (isModifyingFramerate)
                {
                    // When the bitrate differs from the stored one, the bitrate is held fixed and
                    // only frame rate is reduced.
                    this.FrameRate--;
                }
                else
                {
                    // Increment bit rate index by 1.
                    bitRateIndex++;

                    // If the next bit rate is in the valid library, update the video bit rate.
                    if (bitRateIndex < validBitRates.Length)
                    {
                        // Steps up to the next valid bitrate but never beyond the given or stored
                        // maximum.
                        this.BitRate = System.Math.Min(validBitRates[bitRateIndex], maxBitRate ?? MaxBitRate);
                    }
                    else // Else, decrement frame rate
                    {
                        // After the last valid bitrate, frame rate is lowered instead.
                        this.FrameRate--;
                    }
                }
            }

            // Check for valid frame rate if provided
            if (validFrameRates != null)
            {
                var validFrameRateIndex = 0;

                // validFrameRates must be ascending.
                while (validFrameRateIndex < validFrameRates.Length && validFrameRates[validFrameRateIndex] < this.FrameRate)
                {
                    validFrameRateIndex++;
                }

                // Rounds down to the nearest valid frame rate; for example 24 with {15, 30} gives
                // 15.
                this.FrameRate = validFrameRateIndex < validFrameRates.Length && validFrameRates[validFrameRateIndex] == this.FrameRate 
                    ? this.FrameRate
                    : validFrameRates[System.Math.Max(validFrameRateIndex - 1, 0)];
            }

            var qualitySettings = Properties.Common.Default.SecondaryQualitySettings;

            qualitySettings.VideoBitrate = this.BitRate;
            qualitySettings.Framerate = this.FrameRate;
            qualitySettings.PixelCount = this.PixelCount;

            // Low bitrates are encoded as a single stream rather than multiple bitrates.
            if (this.BitRate < Properties.Common.Default.MinBitrateForSecondaryMBR)
            {
                qualitySettings.MBRCount = 1;
            }
            else
            {
                qualitySettings.MBRCount = RecordingQualityConstants.Secondary1080p15.MBRCount;
            }

            Properties.Common.Default.SecondaryQualitySettings = qualitySettings;
        }

        private int GetRequiredBitRate(int pixels, int fps, double minimumSecondaryBitPerPixel, int? minimumBitRate)
        {
            // Above 30 fps the rate is scaled from 30 instead of growing linearly with fps.
            var effectiveFps = fps <= 30 ? fps : 30 *  BitrateUtil.BitrateScaleFromFramerate(fps);

            // For example 1280x720 at 30 fps and 0.1 bits per pixel needs 2,764,800 bits per
            // second.
            int minimumSecondaryRequiredBitRate = (int)(pixels * effectiveFps * minimumSecondaryBitPerPixel);

            // A given minimum bitrate acts as a floor over the per-pixel requirement.
            return System.Math.Max(minimumSecondaryRequiredBitRate, (minimumBitRate ?? minimumSecondaryRequiredBitRate));
        }
    }
}
