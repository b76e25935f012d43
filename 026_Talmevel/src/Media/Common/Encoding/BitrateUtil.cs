using Talmevel.Common;
using Talmevel.Media.Properties;
using Talmevel.Numerics.Int1;
using Talmevel.Settings;
using Talmevel.Shared;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Media.Common.Encoding
{
    /// <summary>
    /// Provides static members related to bitrate adjustment.
    /// </summary>
    public static class BitrateUtil
    {
        // -- FIELDS ---------------------------

        /// <summary>
        /// Minimum amount by which the bitrate of one encoded MBR stream differs from the next one is 150Kbps.
        /// </summary>
        private const double MinBPSDifference = 150000;

        /// <summary>
        /// the threshold value of min bit per pixel, used to calculate the bitrate bump for low resolution low bitrate stream,
        /// the value is roughly 1Mbps @ 340x196
        /// </summary>
        private const double MBRMinimumBitPerPixel = 0.047;

        /// <summary>
        /// Calculates the bitrate to be used in constant-bitrate for the primary video MBR streams
        /// </summary>
        /// <param name="bitrate">The current bitrate of the video in bits per second.</param>
        /// <param name="framerate">The current framerate of the video in frames per second.</param>
        /// <param name="numpix">The number of pixels in the scaled output frame.</param>
        /// <returns>The new bitrate.</returns>
        public static int AdjustPrimaryVideoBitrate(int bitrate, double framerate, int numpix)
        {
            /*
             * Scale the given resolution based on the file and 720p (assuming 16:9 frame 1280x720). Take the maximum
             * with 1 as a low resolution will not require a low bitrate.
             * (numpix / 1280 / 720) actually should be numpix/frame.width/frame.height to make it more generic.
             * considering the aspect ratio of 4:3 -- 960x720 => scale by 960/1280/720
            */
            var resolutionbumpinsteadofcompletescale = SettingsProvider<Talmevel.Media.Properties.Settings>.Default.LegacyReencodeBitrateTargetMinimum;
            // The floor is the configured minimum scaled by output area relative to 2.3 times
            // 1280x720 and by framerate, never below the configured value. Example: 1920x1080 at
            // 30 fps gives 2.3 * 2.25 = 5.175 times the setting; 640x360 at 30 fps gives 0.575, so
            // the factor of 1 applies.
            var minimumTargetBitrate = (int)(0.5 + resolutionbumpinsteadofcompletescale * Math.Max(1d, (2.3d * numpix / 1280d / 720d) * BitrateScaleFromFramerate(framerate)));

            // Adjust the bitrate up by 25% and round up to the nearest 10Kbps.
            var value = Math.Max(minimumTargetBitrate, (int)(bitrate * 1.25));
            // Rounds up to a multiple of 10240 bps. Example: 1,000,000 has remainder 6,400, so
            // 3,840 is added to give 1,003,520.
            var remainder = value % 10240;
            if (remainder != 0)
            {
                value += (10240 - remainder);
            }

            // The result is never below the resolution floor and never below 1.25 times the input
            // bitrate, truncated.
            return value;
        }

        /// <summary>
        /// Calculates a scale for a given framerate, using 30Hz as a base, such that
        /// BitrateScaleFromFramerate(framerate*2) == BitrateScaleFromFramerate(framerate)*Math.Sqrt(2)
        /// </summary>
        /// <param name="framerate">Framerate to scale</param>
        /// <returns>Framerate scaled by a multiple of framerate</returns>
        public static double BitrateScaleFromFramerate(double framerate)
        {
            // Example: 60 fps gives sqrt(2), about 1.414; 15 fps gives about 0.707. A framerate of
            // zero gives 0, and a negative framerate gives NaN.
            return Math.Sqrt(framerate / 30);
        }

        /// <summary>
        /// Calculates the settings to be used for encoding MBR streams of audio and video
        /// </summary>
        /// <param name="audioMediaFile">The MediaFile containing the audio source information.</param>
        /// <param name="videoMediaFile">The MediaFile containing the video source information.</param>
        /// <param name="mediaQualityLevels">The quality level settings to use.</param>
        /// <param name="streamType">Enum type for primary, secondary or podcast.</param>
        /// <param name="targetFrameRate">The target framerate in FPS.</param>
        /// <param name="audioMBRLevels">The computed quality levels for audio.</param>
        /// <param name="videoMBRLevels">The computed quality levels for video.</param>
        public static void CalculateMBRSettings(MediaFile audioMediaFile, MediaFile videoMediaFile, MediaQualityLevels mediaQualityLevels, StreamQualityLevelType streamType, double? targetFrameRate, out List<EncodeQualityLevel> audioMBRLevels, out List<VideoQualityLevel> videoMBRLevels)
        {
            // Make sure we have something to do.
            ChkArg.IsTrue(videoMediaFile != null || audioMediaFile != null, "Both audioMediaFile and videoMediaFile cannot be null");
            // At least one of the two media files must be given; each out list stays null when its
            // file is null.
            ChkArg.IsNotNull(mediaQualityLevels, "mediaQualityLevels");

            if (videoMediaFile != null)
            {
                // Make sure we have video content.
                ChkExpect.IsTrue(videoMediaFile.HasVideo);
                ChkExpect.IsNotNull(videoMediaFile.VideoContents);
                ChkExpect.IsTrue(videoMediaFile.VideoContents.Count > 0);

                // Make sure the target frame rate is specified.
                ChkArg.IsTrue(targetFrameRate.HasValue && targetFrameRate.Value > 1e-08, $"{nameof(targetFrameRate)} must be provided.");

                // Only the first video track is used. A missing width or height becomes 0, which
                // later leaves the pixel ceiling unchanged by the source; a missing aspect ratio
                // counts as square pixels, and a missing bitrate skips the input-bitrate cap.
                CalculateVideoMBRSettings(videoMediaFile.VideoContents[0].Width ?? 0, videoMediaFile.VideoContents[0].Height ?? 0, videoMediaFile.VideoContents[0].PixelAspectRatioX ?? 1, videoMediaFile.VideoContents[0].PixelAspectRatioY ?? 1, (int)(videoMediaFile.VideoContents[0].Bitrate ?? 0), mediaQualityLevels, streamType, targetFrameRate.Value, out videoMBRLevels);
            }
            else
            {
                // Callers must accept a null video list when only audio is encoded.
                videoMBRLevels = null;
            }

            if (audioMediaFile != null)
            {
                // Make sure we have audio content.
                ChkExpect.IsTrue(audioMediaFile.HasAudio);
                ChkExpect.IsNotNull(audioMediaFile.AudioContents);
                ChkExpect.IsTrue(audioMediaFile.AudioContents.Count > 0);

                // Only the first audio track is used; a missing bitrate becomes 0, so the
                // configured minimum applies.
                CalculateAudioMBRSettings((int)(audioMediaFile.AudioContents[0].Bitrate ?? 0), mediaQualityLevels, out audioMBRLevels);
            }
            else
            {
                audioMBRLevels = null;
            }
        }

        /// <summary>
        /// Calculates the settings to be used for encoding MBR streams of audio
        /// </summary>
        /// <param name="sourceAudioBitrate">Bitrate of audio source</param>
        /// <param name="mediaQualityLevels">The quality level settings to use</param>
        /// <param name="audioMBRLevels">Computed audio quality levels</param>
        public static void CalculateAudioMBRSettings(int sourceAudioBitrate, MediaQualityLevels mediaQualityLevels, out List<EncodeQualityLevel> audioMBRLevels)
        {
            var outputBitrate = CalculateOutputAudioBitrate(
                sourceAudioBitrate,
                mediaQualityLevels.AudioMinBPS,
                mediaQualityLevels.AudioMaxBPS);

            // Audio always gets exactly one level.
            audioMBRLevels = new List<EncodeQualityLevel> {
                new EncodeQualityLevel(outputBitrate)
            };
        }

        /// <summary>
        /// Bumps up bitrate for the given audio to match codec bitrate type noise
        /// </summary>
        /// <param name="sourceBitrate">Bitrate of audio source</param>
        /// <param name="minOutputBitrate">Configured minimum output bitrate</param>
        /// <param name="maxOutputBitrate">Configured maximum output bitrate</param>
        /// <returns>Returns new desired output bitrate</returns>
        public static int CalculateOutputAudioBitrate(int sourceBitrate, int minOutputBitrate, int maxOutputBitrate)
        {
            // Choose the output bitrate as the smaller of
            // the source bitrate and the configured maximum-bitrate. Then, choose
            // the output bitrate as the maximum of that result and the configured
            // minimum bitrate.
            var outputBitrate = Math.Max(Math.Min(sourceBitrate, maxOutputBitrate), minOutputBitrate);

            // Bump up low bitrates by a multiplier for iPhone support
            if (outputBitrate < SettingsProvider<Settings>.Default.AudioBitrateBumpThreshold)
            {
                // Example: a 64 kbps (65,536 bps) result with the 1.15 default becomes 75,366, and
                // the final 1024 makes it 76,390.
                outputBitrate = (int)(outputBitrate * SettingsProvider<Settings>.Default.AudioBitrateBumpMultiplier);
            }


            // Bump up bitrate by 1 kilobit per sec
            outputBitrate += 1024;

            // The minimum is applied after the maximum, so if the minimum exceeds the maximum the
            // minimum wins.
            return outputBitrate;
        }

        /// <summary>
        /// Calculates the settings to be used for encoding MBR streams of video
        /// </summary>
        /// <param name="width">Width of video</param>
        /// <param name="height">Height of video</param>
        /// <param name="pixelAspectRatioX">X component of sample pixel aspect ratio of video</param>
        /// <param name="pixelAspectRatioY">Y component of sample pixel aspect ratio of video</param>
        /// <param name="recommendedBitrate">Recommended bitrate for encode</param>
        /// <param name="mediaQualityLevels">The quality level settings to use</param>
        /// <param name="streamType">Stream type</param>
        /// <param name="targetFrameRate">The target framerate</param>
        /// <param name="videoMBRLevels">The computed video quality levels</param>
        public static void CalculateVideoMBRSettings(int width, int height, int pixelAspectRatioX, int pixelAspectRatioY, int recommendedBitrate, MediaQualityLevels mediaQualityLevels, StreamQualityLevelType streamType, double targetFrameRate, out List<VideoQualityLevel> videoMBRLevels)
        {
            // Initialize all the min/max values
            int maxBPS = 0, minBPS = 0, maxPixels = 0, minPixels = 0;
            int maxSampleCount = 0;
            double resolutionFactor = 0.0;
            bool isSinglebitratePodcast = false;
            videoMBRLevels = new List<VideoQualityLevel>();

            // Set our MBR parameters from the values in NetSettings
            if (streamType == StreamQualityLevelType.Podcast && mediaQualityLevels.PodcastVideoMinPixels == 0)
            {
                // A podcast with PodcastVideoMinPixels of zero uses the primary limits but is
                // encoded as a single stream.
                streamType = StreamQualityLevelType.Primary;
                isSinglebitratePodcast = true;
            }
            switch (streamType)
            {
                case StreamQualityLevelType.Primary:
                    maxBPS = mediaQualityLevels.PrimaryVideoMaxBPS;
                    minBPS = mediaQualityLevels.PrimaryVideoMinBPS;
                    maxPixels = mediaQualityLevels.PrimaryVideoMaxPixels;
                    minPixels = mediaQualityLevels.PrimaryVideoMinPixels;
                    maxSampleCount = mediaQualityLevels.PrimaryVideoMBRStreamCount;
                    resolutionFactor = mediaQualityLevels.PrimaryVideoMBResolutionFactor;
                    break;
                case StreamQualityLevelType.Secondary:
                    maxBPS = mediaQualityLevels.SecondaryVideoMaxBPS;
                    minBPS = mediaQualityLevels.SecondaryVideoMinBPS;
                    maxPixels = mediaQualityLevels.SecondaryVideoMaxPixels;
                    minPixels = mediaQualityLevels.SecondaryVideoMinPixels;
                    maxSampleCount = mediaQualityLevels.SecondaryVideoMBRStreamCount;
                    resolutionFactor = mediaQualityLevels.SecondaryVideoMBResolutionFactor;
                    break;
                case StreamQualityLevelType.Podcast:
                    maxBPS = mediaQualityLevels.PodcastVideoMaxBPS;
                    minBPS = mediaQualityLevels.PodcastVideoMinBPS;
                    maxPixels = mediaQualityLevels.PodcastVideoMaxPixels;
                    minPixels = mediaQualityLevels.PodcastVideoMinPixels;
                    maxSampleCount = mediaQualityLevels.PodcastVideoMBRStreamCount;
                    resolutionFactor = mediaQualityLevels.PodcastVideoMBResolutionFactor;
                    break;
                default:
                    //_streamType passed to CalculateVideoMBRSettings() is an invalid enum value
                    ChkArg.IsFalse(false, "CalculateVideoMBRSettings: invalid stream type {0}", streamType);
                    break;
            }

            //If single-bitrate primary podcast encode is requested while MBR is enabled, create one stream only.
            if (isSinglebitratePodcast)
            {
                // Set after the switch so it replaces PrimaryVideoMBRStreamCount for the
                // single-bitrate podcast.
                maxSampleCount = 1;
            }

            // streamType was already rewritten to Primary for a single-bitrate podcast, so the
            // podcast flag is false then and the primary bitrate adjustment runs.
            videoMBRLevels = CalculateVideoMBRSettings(
                width,
                height,
                pixelAspectRatioX,
                pixelAspectRatioY,
                recommendedBitrate,
                minBPS,
                maxBPS,
                minPixels,
                maxPixels,
                maxSampleCount,
                resolutionFactor,
                targetFrameRate,
                streamType == StreamQualityLevelType.Podcast)
                .ToList();
        }

        /// <summary>
        /// Computes the video quality levels for MBR encodes.
        /// </summary>
        /// <param name="inputWidth">Width of video</param>
        /// <param name="inputHeight">Height of video</param>
        /// <param name="inputPixelAspectRatioX">X component of sample pixel aspect ratio of video</param>
        /// <param name="inputPixelAspectRatioY">Y component of sample pixel aspect ratio of video</param>
        /// <param name="inputBitrate">The non-adjusted bitrate of the video.</param>
        /// <param name="minBitrate">Minimum bitrate allowed.</param>
        /// <param name="maxBitrate">Maximum bitrate allowed.</param>
        /// <param name="minPixelCount">Minimum pixel count allowed.</param>
        /// <param name="maxPixelCount">Maximum pixel count allowed.</param>
        /// <param name="mbrStreamCount">The number of MBR streams to encode.</param>
        /// <param name="mbrResolutionFactor">The resolution factor to use between MBR streams. Indicates how different in size the streams must be.</param>
        /// <param name="targetFrameRate">The target framerate in FPS.</param>
        /// <returns>VideoQualityLevel objects for each of the MBR encoding resolutions</returns>
        public static IEnumerable<VideoQualityLevel> CalculateVideoMBRSettings(int inputWidth, int inputHeight, int inputPixelAspectRatioX, int inputPixelAspectRatioY, int inputBitrate, int minBitrate, int maxBitrate, int minPixelCount, int maxPixelCount, int mbrStreamCount, double mbrResolutionFactor, double targetFrameRate, bool isPodcastEncode)
        {
            // Intermediate variable holding possibly scaled input pixel count.
            int numpix = 0;

            // The list of quality levels to return
            var mbrLevels = new List<VideoQualityLevel>();

            // Let full-pixel count calculations handle non-square-pixel video streams
            if (inputPixelAspectRatioX != inputPixelAspectRatioY)
            {
                // Stretches the width by the pixel aspect ratio so pixel counts describe square
                // pixels. Example: 720 wide with PAR 32:27 gives 853, which is then rounded up to
                // 854.
                inputWidth = (int)(Math.Round(((double)inputWidth * inputPixelAspectRatioX) / inputPixelAspectRatioY));
                // Assert H264 nontruncation
                inputWidth = inputWidth + inputWidth % 2;
            }

            // Calculate the max/min pixels based on source and spec
            // Our max/min pixels cannot exceed the number of pixels in the raw video
            // content we were given, nor can they exceed the max pixels specified in the
            // media quality levels
            numpix = inputHeight * inputWidth;
            if (numpix > 0)
            {
                // A source with no known size leaves the configured maximum in place.
                maxPixelCount = Math.Min(maxPixelCount, numpix);
            }

            // Our min pixel number cannot be bigger than our max
            maxPixelCount = Math.Max(maxPixelCount, minPixelCount);

            // Set our max bit rate to be as high as possible as long as it is still
            // below the quality level maximum (we don't want to encode content
            // at a higher rate than we can distribute) but we don't want to encode
            // any higher than the input's rate (nothing gained from this, and we make the encode longer)
            if (inputBitrate > 0)
            {
                // Disabled for podcast encode since single-bitrate podcast encodes will end up with overly-high bitrate
                if (!isPodcastEncode)
                {
                    // Uses the capped pixel ceiling, not the raw source size, to work out the
                    // bitrate floor.
                    inputBitrate = AdjustPrimaryVideoBitrate(inputBitrate, targetFrameRate, maxPixelCount);
                }
                maxBitrate = Math.Min(maxBitrate, inputBitrate);

                // Round up to the nearest 10 kbps just to format the input into a bitrate we would have
                // used anyway if it were smaller
                if ((maxBitrate % 10240) != 0)
                {
                    // Example: 2,000,000 becomes 2,007,040, the next multiple of 10240.
                    maxBitrate = maxBitrate + 10240 - (maxBitrate % 10240);
                }
            }

            // Our max bit rate cannot be lower than our min bit rate
            maxBitrate = Math.Max(maxBitrate, minBitrate);
            // A zero factor would make the minimum-pixel count zero, and the resolution ratio then
            // divides by zero.
            ChkExpect.IsTrue(mbrResolutionFactor > 1e-08);

            // Use the most recent computation of the resolutions and bitrates
            System.Collections.Generic.List<int> lstProposedResolution;
            System.Collections.Generic.List<int> lstProposedVideoBPS;
            ComputeMBRLevelsVersion3(maxBitrate, minBitrate, maxPixelCount, minPixelCount, mbrResolutionFactor, targetFrameRate,
                mbrStreamCount, out lstProposedVideoBPS, out lstProposedResolution);

            // After computing our proposed resolution and bitrates,
            // make sure we have the correct number of resolutions
            // if pixel count min and max are the same, this should be 1
            // since the list will have max count == min count

            // NOTE: We may end up with a count less than the specified
            // number of MBR levels based on the size of the source input

            for (int nIndex = 0; nIndex < lstProposedVideoBPS.Count(); nIndex++)
            {
                // Both lists always have the same length, from one up to mbrStreamCount entries.
                mbrLevels.Add(new VideoQualityLevel(lstProposedVideoBPS[nIndex], lstProposedResolution[nIndex]));
            }

            return mbrLevels;
        }

        /// <summary>
        /// Calculates the target framerate for the specified stream
        /// </summary>
        /// <param name="sourceFrameRate">Framerate of the original source</param>
        /// <param name="mediaQualityLevels">MediaQualityLevels to use</param>
        /// <param name="streamType">Stream type</param>
        /// <param name="targetFrameRate">Target framerate</param>
        public static void CalculateTargetFrameRate(double sourceFrameRate, MediaQualityLevels mediaQualityLevels, StreamQualityLevelType streamType, out double? targetFrameRate)
        {
            ChkArg.IsNotNull(mediaQualityLevels, "mediaQualityLevels");

            // Initialize all the min/max framerates
            double minFrameRate = 0.0;
            double? maxFrameRate = 0.0;

            // Must use the same podcast-to-primary rule as CalculateVideoMBRSettings so framerate
            // and levels come from the same limits.
            if (streamType == StreamQualityLevelType.Podcast && mediaQualityLevels.PodcastVideoMinPixels == 0)
            {
                streamType = StreamQualityLevelType.Primary;
            }

            //Get parameters from specific media quality levels
            switch (streamType)
            {
                case StreamQualityLevelType.Primary:
                    minFrameRate = mediaQualityLevels.PrimaryVideoMinFramerate;
                    maxFrameRate = mediaQualityLevels.PrimaryVideoMaxFramerate;
                    break;
                case StreamQualityLevelType.Secondary:
                    minFrameRate = mediaQualityLevels.SecondaryVideoMinFramerate;
                    maxFrameRate = mediaQualityLevels.SecondaryVideoMaxFramerate;
                    break;
                case StreamQualityLevelType.Podcast:
                    minFrameRate = mediaQualityLevels.PodcastVideoMinFramerate;
                    maxFrameRate = mediaQualityLevels.PodcastVideoMaxFramerate;
                    break;
                default:
                    //_streamType passed to CalculateVideoMBRSettings() is an invalid enum value
                    ChkArg.IsFalse(false, "CalculateTargetFrameRate: invalid stream type {0}", streamType);
                    break;
            }

            // If max framerate setting is zero, set to null (infinite)
            if (maxFrameRate == 0)
            {
                // A maximum of zero means no upper limit, so the source framerate is kept unless
                // it is below the minimum.
                maxFrameRate = null;
            }

            // Set our target framerate.  Set based on source FOURCC type could be done here, also.
            targetFrameRate = CalculateTargetFrameRate(sourceFrameRate, minFrameRate, maxFrameRate);
        }

        /// <summary>
        /// Calculates the target framerate based on incoming framerate
        /// </summary>
        /// <param name="sourceFrameRate">Incoming framerate</param>
        /// <param name="minFrameRate">Minimum desired framerate</param>
        /// <param name="maxFrameRate">Maximum desired framerate</param>
        /// <returns>Target framerate for the encode</returns>
        public static double CalculateTargetFrameRate(double sourceFrameRate, double minFrameRate, double? maxFrameRate)
        {
            double targetFrameRate = 0.0;
            // Make sure our target is no higher than the maximum framerate
            if (maxFrameRate.HasValue)
            {
                // The maximum is applied last, so it wins when the minimum is higher than the
                // maximum.
                targetFrameRate = Math.Min(Math.Max(sourceFrameRate, minFrameRate), maxFrameRate.Value);
            }
            else
            {
                targetFrameRate = Math.Max(sourceFrameRate, minFrameRate);
            }
            return targetFrameRate;
        }

        /// <summary>
        /// Compute the MBR settings (resolution, bitrate), using specified
        /// maximum bit rate, specified maximum image size, and
        /// numLevels
        ///
        /// The essential property of this algorithm is that for bit rates and resolutions between the min and max
        /// (again specified from NetSettings or passed in here directly)...
        ///
        /// br(res(i)) = a * res(i) + c  &&  res(i)=max.res*r^i === solve for a and c to satisfy br(res(n)) = min.br and br(res(0)) = max.br
        /// </summary>
        /// <param name="maxVideoBPS">Maximum bits per second allowed for any MBR stream</param>
        /// <param name="minVideoBPS">Minimum bits per second allowed for any MBR stream</param>
        /// <param name="maxPixels">Maximum pixels allowed for any MBR stream</param>
        /// <param name="minPixels">Minimum pixels allowed for any MBR stream</param>
        /// <param name="mbrResolutionFactor">mbr resolution factor (used to determine pixel counts for individual MBR encodes)</param>
        /// <param name="frameRate">Target framerate</param>
        /// <param name="numLevels">Maximum number of levels to compute, can return fewer</param>
        /// <param name="lstVideoBPS">List of bitrate levels</param>
        /// <param name="lstResolutions">List of resolutions associated with each bit rate in lstVideoBPS</param>
        public static void ComputeMBRLevelsVersion3(int maxVideoBPS, int minVideoBPS, int maxPixels, int minPixels, double mbrResolutionFactor, double frameRate, int numLevels, out List<int> lstVideoBPS, out List<int> lstResolutions)
        {
            // Lower the resolution factor to get a better bitrate distribution at higher framerates
            // when the pixel count is higher (preventing the top streams from being duplicates).
            if (maxPixels >= 1764000 && frameRate >= 45 && mbrResolutionFactor > 0.125)
            {
                // Example: 1920x1080 (2,073,600 pixels) at 60 fps with a factor of 0.5 uses 0.25
                // instead.
                mbrResolutionFactor /= 2;
            }

            // The smallest level is at least maxPixels times the factor. Example: 2,073,600 times
            // 0.25 gives 518,400.
            minPixels = Math.Max(minPixels, (int)(maxPixels * mbrResolutionFactor));

            // The minimum bitrate is raised for framerates above 30 but is never lowered below the
            // configured value. The maximum is then lifted to at least this floor.
            Range range1 = new Range((int)(minVideoBPS * Math.Max(BitrateScaleFromFramerate(frameRate), 1)), maxVideoBPS);
            range1.Max = Math.Max(range1.Max, range1.Min);

            // These are lists of possible resolutions and bitrates, we will keep trying to build a list with
            // n elements (initialized to elements[0] = max)
            lstResolutions = new List<int>() { maxPixels };
            // The first level is always the full resolution at the maximum bitrate, and it
            // survives every retry.
            lstVideoBPS = new List<int>() { range1.Max };
            int numLeft = numLevels;
            // Each pass tries numLeft levels. When the bitrate gaps are too small, the pass is
            // undone and the next pass tries one level fewer. The loop ends at one level.
            while (numLeft >= 2)
            {
                // Start at a ratio-determined resolution down from the max resolution (these really aren't ratios, we are multiplying by a fraction and calling it a ratio)
                double resolutionRatio = Math.Pow((double)maxPixels / minPixels, 1.0 / (numLeft - 1));
                for (int ilevel = 1; ilevel < numLeft; ++ilevel)
                {
                    int nextResolution = (int)(Math.Round(lstResolutions.Last() / resolutionRatio));
                    lstResolutions.Add(nextResolution);
                }

                // The resolution we end up at now may not be the minimum resolution (which is what we want to hit) but if it isn't
                // we will compensate for that using the bit rate since it is too complicated to include it in the calculation for the
                // resolutions

                // Come up with a bit rate for the min-res level from the minimum bits per pixel
                var resolution = lstResolutions.Last();
                // The bitrate for the lowest level comes from a bits-per-pixel floor at the
                // effective framerate. Example: 518,400 pixels * 30 * 0.047 is about 730,944 bps
                // at 30 fps before clamping.
                int minVideoBPSForNumPixels = range1.RoundAndClamp(resolution * (BitrateScaleFromFramerate(frameRate) * 30) * MBRMinimumBitPerPixel);

                // If we have come up with duplicate resolutions, just pick the
                // max resolution (we need all resolutions to be different).
                if (maxPixels == resolution)
                {
                    // This changes numLevels, not numLeft, and continue repeats the pass with the
                    // same numLeft.
                    if (numLevels != 2)
                    {
                        // If this is the last pass through the loop (which we will have
                        // less than two levels), we cannot regenerate our list at
                        // all, as we cannot proceed with a single resolution.
                        lstResolutions.RemoveRange(1, lstResolutions.Count - 1);
                        lstVideoBPS.RemoveRange(1, lstVideoBPS.Count - 1);
                        numLevels--;
                        continue;
                    }
                    // With exactly two levels and identical resolutions, the two entries differ
                    // only in bitrate.
                    lstVideoBPS.Add(minVideoBPSForNumPixels);
                }
                else
                {   // Assuming bitrate as a function of resolution is linear, compute points all the way across the range
                    // (step over bit rate list for the 2nd and subsequent levels)
                    double bitrateDelta = (double)(range1.Max - minVideoBPSForNumPixels) / (maxPixels - resolution);
                    for (int ilevel = 1; ilevel < numLeft; ++ilevel)
                    {
                        // This interpolates linearly, measured from minPixels. The last level is
                        // at minVideoBPSForNumPixels only when its resolution equals minPixels.
                        lstVideoBPS.Add(range1.RoundAndClamp(minVideoBPSForNumPixels + (lstResolutions[ilevel] - minPixels) * bitrateDelta));
                    }
                }

                // We mostly promised we would accommodate the min->max bit rate span, but if the pairwise bitrate differences are
                // too small, try again with another level (which makes the differences bigger).
                var pair0delta = lstVideoBPS[0] - lstVideoBPS[1];
                var pairNdelta = lstVideoBPS[lstVideoBPS.Count - 2] - lstVideoBPS[lstVideoBPS.Count - 1];
                // Both the top gap and the bottom gap must reach 150,000 bps for this level count
                // to be accepted.
                if (pair0delta >= MinBPSDifference && pairNdelta >= MinBPSDifference)
                {
                    break;
                }
                lstResolutions.RemoveRange(1, lstResolutions.Count - 1);
                lstVideoBPS.RemoveRange(1, lstVideoBPS.Count - 1);
                --numLeft;
            }
        }
    }
}
