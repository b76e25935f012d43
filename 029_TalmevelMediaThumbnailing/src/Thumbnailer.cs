using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Talmevel.Common;
using Talmevel.Common.Media;
using Talmevel.Media.Common.Encoding;

namespace Talmevel.Media.Thumbnailing
{
    /// <summary>
    /// Thumbnailer.
    /// </summary>
    public class Thumbnailer
    {
        /// <summary>
        /// Maximum time to wait for a process to close gracefully.
        /// </summary>
        private static readonly TimeSpan MaxDisposeTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// The maximum time that can be spent thumbnailing a video. Thumbnailing exceeding this duration will be aborted.
        /// </summary>
        public static readonly TimeSpan MaxThumbnailingTime = TimeSpan.FromHours(3);

        /// <summary>
        /// Gets the ffmpeg configuration.
        /// </summary>
        /// <returns>ffmpeg configuration.</returns>
        public FfmpegConfig FfmpegConfig { get; }

        /// <summary>
        /// Gets the FFmpeg Thumbnailer.
        /// </summary>
        /// <value>
        /// The FFmpeg Thumbnailer.
        /// </value>
        private FFMpegThumbnailer FFMpegThumbnailer { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Thumbnailer"/> class.
        /// </summary>
        public Thumbnailer(FfmpegConfig ffmpegConfig)
        {
            this.FfmpegConfig = ffmpegConfig;
            this.FFMpegThumbnailer = new FFMpegThumbnailer(ffmpegConfig);
        }

        /// <summary>
        /// Returns a list of size objects.
        /// </summary>
        /// <param name="list">The sizes to put in the list.</param>
        /// <returns>Returns a list of size objects.</returns>
        public List<Size> MakeSizeList(params Size[] list)
        {
            // Copies the array into a new list, so later changes to the caller's array do not
            // affect it.
            return new List<Size>(list.AsEnumerable());
        }

        /// <summary>
        /// Gets the best thumbnail size for a given source size.
        /// </summary>
        /// <param name="sourceSize">Dimensions of the source video.</param>
        /// <param name="potentialThumbnailSizes">List of suggested thumbnail sizes.</param>
        /// <returns>Best thumbnail size for the given source size.</returns>
        /// <exception cref="Talmevel.Common.ArgumentFailureException">potentialThumbnailSizes was empty.
        /// -or- All sizes must be greater than zero.</exception>
        public Size GetBestAspectRatioMatch(Size sourceSize, List<Size> potentialThumbnailSizes)
        {
            ChkArg.IsGreaterThan(potentialThumbnailSizes.Count, 0, "GetBestAspectRatioMatch potentialThumbnailSizes was empty");
            // Rejects any size with a zero or negative side. This guarantees searchSizeRatio is
            // finite and positive.
            ChkArg.IsLessThanOrEqualTo(potentialThumbnailSizes.Where(s => s.Width <= 0 || s.Height <= 0).Count(), 0, "All sizes must be greater than or equal to zero");

            var bestMatch = new Size(0, 0);
            // A source height of 0 yields Infinity or NaN. With NaN every deviation comparison is
            // false, so bestMatch stays empty and the expectation below fails.
            var sourceRatio = (float)sourceSize.Width / sourceSize.Height;
            var leastDeviation = float.MaxValue;

            foreach (var searchSize in potentialThumbnailSizes)
            {
                var searchSizeRatio = (float)searchSize.Width / searchSize.Height;

                // Relative deviation of the ratios, e.g. a 16:9 source against 4:3 gives |1 -
                // 1.778/1.333| = 0.333, and against 16:9 gives 0. Strict < keeps the earliest size
                // on ties.
                var deviationInRatio = Math.Abs(1 - (sourceRatio / searchSizeRatio));

                if (deviationInRatio < leastDeviation)
                {
                    leastDeviation = deviationInRatio;
                    bestMatch = searchSize;
                }
            }
            
            // The zero-size guard above means the first candidate always beats float.MaxValue, so
            // bestMatch can only stay empty when the deviation is NaN.
            ChkExpect.IsFalse(bestMatch.IsEmpty, "IsEmpty");

            return bestMatch;
        }

        /// <summary>
        /// As a fallback scaling mode, will compute thumbnail dimensions that reduce the pixel count of the video source size to be in line with our standard
        /// 640x480, while preserving aspect ratio. The returned dimensions may exceed 640x480 marginally due to rounding.
        /// </summary>
        /// <param name="sourceSize">The size of the source video being thumbnailed.</param>
        /// <returns>The size that preserves aspect ratio and is of approximately the same pixel count as 640x480.</returns>
        public Size GetReducedPixelCountThumbnailSize(Size sourceSize)
        {
            var objectivePixelCount = 640 * 480;

            var sourcePixelCount = sourceSize.Width * sourceSize.Height;
            // Sources already at or below 640*480 are returned unscaled, so this method never
            // upscales.
            if (sourcePixelCount <= objectivePixelCount)
            {
                return sourceSize;
            }

            var objectivePixelCountFloat = (float)objectivePixelCount;
            var sourcePixelCountFloat = (float)sourcePixelCount;

            // Taking the square root here matches the desired 640 * 480 pixel count exactly.
            var ratio = (float)Math.Sqrt(objectivePixelCountFloat / sourcePixelCountFloat);

            // Continuing the example, 1920 * 0.385 is about 738.9, which the ceiling below turns
            // into 739.
            var width = sourceSize.Width * ratio;

            // By rounding up the width to the nearest integral value, the height is pushed upwards.
            width = (float)Math.Ceiling(width);

            // Re-calculate the actual ratio based on the rounded width.
            ratio = width / sourceSize.Width;

            // Height follows from the width-derived ratio. 1080 * 739/1920 is about 415.7, which
            // rounds to 416, giving 739x416, or 307424 pixels.
            var height = sourceSize.Height * ratio;

            // We round the new height to the nearest integral value to avoid aspect ratio distortion that would be in place if we had not.
            height = (float)Math.Round(height);

            return new Size((int)width, (int)height);
        }

        private Size GetBestThumbnailSize(string videoFilename, List<Size> thumbnailImageSizes,
            ResizeMode thumbnailResizeMode,
                ThumbnailAccuracy thumbnailAccuracy, string authorizationHeader = null)
        {
            var videoSize = FFMpegThumbnailer.ProbeVideoFrameSize(videoFilename, authorizationHeader);
            Size thumbnailBestFitSize;
            // Lossless keeps the probed frame size and ignores the candidate list. Otherwise a
            // non-empty list picks by aspect ratio, and a null or empty list falls back to the
            // pixel-budget size.
            if (thumbnailAccuracy == ThumbnailAccuracy.Lossless)
            {
                thumbnailBestFitSize = videoSize;
            }
            else if (thumbnailImageSizes != null && thumbnailImageSizes.Count > 0)
            {
                thumbnailBestFitSize = GetBestAspectRatioMatch(videoSize, thumbnailImageSizes);
            }
            else 
            {
                thumbnailBestFitSize = GetReducedPixelCountThumbnailSize(videoSize);
            }

            return thumbnailBestFitSize;
        }

        /// <summary>
        /// Extracts thumbnails using the given scaling factor and desired extraction frequency.
        /// </summary>
        /// <param name="videoFilename">The full path to the video.</param>
        /// <param name="thumbnailImageSizes">The list of supported thumbnail dimensions.</param>
        /// <param name="thumbnailFrequency">The time interval between thumbnail extractions.</param>
        /// <param name="thumbnailsPath">The path where extracted thumbnails will be deposited.</param>
        /// <param name="thumbnailFilenamePrefix">The prefix for the thumbnails filename. Suffixed with frame index.</param>
        /// <param name="thumbnailResizeMode">How to resize thumbnails to fit a specific aspect ratio (see ResizeMode enum).</param>
        /// <param name="thumbnailAccuracy">How accurately to extract thumbnails.</param>
        /// <returns>An IList of tuples representing each image's file path, time offset, and index.</returns>
        /// <exception cref="Talmevel.Common.ArgumentFailureException">videoFilename must not be null or empty.
        /// -or- thumbnailFrequency must not be null.
        /// -or- thumbnailFrequency must be greater than 0.</exception>
        public virtual IList<(string filepath, TimeSpan offset, int index)> ExtractThumbnails(
            string videoFilename,
            string thumbnailsPath,
            string thumbnailFilenamePrefix,
            List<Size> thumbnailImageSizes,
            ResizeMode thumbnailResizeMode,
            TimeSpan thumbnailFrequency,
            ThumbnailAccuracy thumbnailAccuracy
            )
        {
            ChkArg.IsNotNullOrEmpty(videoFilename, nameof(videoFilename));
            ChkArg.IsNotNull(thumbnailFrequency, nameof(thumbnailFrequency));
            // A zero or negative interval is rejected before the video is probed.
            ChkArg.IsGreaterThan(thumbnailFrequency.TotalSeconds, 0, nameof(thumbnailFrequency));

            var targetSize = GetBestThumbnailSize(videoFilename, thumbnailImageSizes, thumbnailResizeMode,
                                                  thumbnailAccuracy);

            // Extract standard frequency thumbnails at this size.
            return FFMpegThumbnailer.ExtractStandardFrequencyThumbnails(
                videoFilename,
                thumbnailsPath,
                thumbnailFilenamePrefix,
                targetSize,
                thumbnailResizeMode,
                thumbnailFrequency,
                thumbnailAccuracy);
        }

        /// <summary>
        /// Computes the max dimensions that fit the supplied ratio. Width is rounded down to a multiple of 8 and height to an even number.
        /// </summary>
        /// <param name="unscaledSize">The dimensions that we wish to scale and render.</param>
        /// <param name="maxPixels">The maximum number of pixels that we must downscale and render to fit.</param>
        /// <returns>the dimensions satisfying the supplied ratio constraint.</returns>
        /// <exception cref="Talmevel.Common.ArgumentFailureException">unscaledSize must be greater than 0, unscaledSize must be a valid size.
        /// -or- maxPixels must be greater than 0, maxPixels must be a valid number of pixels.</exception>
        public virtual Size ComputeScaledDimensions(Size unscaledSize, uint maxPixels)
        {
            // Width * Height is int arithmetic and can overflow for very large sizes. A product of
            // zero or below, including one negative side, is rejected here.
            ChkArg.IsLessThan(0, unscaledSize.Width * unscaledSize.Height, nameof(unscaledSize));
            ChkArg.IsLessThan(0u, maxPixels, nameof(maxPixels));

            double ratio = 0.0;

            ratio = Math.Sqrt((double)maxPixels / (double)(unscaledSize.Width * unscaledSize.Height));
            var scaledSize = new Size((int)Math.Floor(unscaledSize.Width * ratio), (int)Math.Floor(unscaledSize.Height * ratio));

            // Integer cross-multiplication tests whether the floored size keeps the source ratio
            // exactly, avoiding float comparison. Cleanup runs only when the ratio drifted, the
            // width is not a multiple of 8, or the height is odd.
            if (unscaledSize.Width * scaledSize.Height != scaledSize.Width * unscaledSize.Height ||
                0 != scaledSize.Width % 8 || 0 != scaledSize.Height % 2)
            {
                // We need to check if our scaled dimensions result into large disparity between the original aspect ratio
                // and the scaled aspect ratio. We need to find the value that's to be adjusted.

                int gcd = GCD(unscaledSize.Width, unscaledSize.Height);
                // Reduced aspect units, e.g. 1920x1080 has GCD 120 and gives 16x9. Stepping by
                // whole units below keeps the ratio exact.
                int aspectWidth = unscaledSize.Width / gcd;
                int aspectHeight = unscaledSize.Height / gcd;

                // Truncates each side to a whole number of aspect units. For 1920x1080 at 100000
                // pixels the floored size 421x236 becomes 416x234, which is 26 units each way.
                scaledSize.Width -= scaledSize.Width % aspectWidth;
                scaledSize.Height -= scaledSize.Height % aspectHeight;

                // Downward adjust a scaled dimension if proportions are different.
                if (scaledSize.Width * unscaledSize.Height > unscaledSize.Width * scaledSize.Height)
                    scaledSize.Width -= aspectWidth;
                else if (scaledSize.Width * unscaledSize.Height < unscaledSize.Width * scaledSize.Height)
                    scaledSize.Height -= aspectHeight;

                // Each step removes one aspect unit from both sides, so the ratio is kept while
                // searching for width % 8 == 0 and even height. The positivity guard stops the
                // loop once a side reaches zero or below instead of running forever.
                while ((scaledSize.Width % 8 != 0 || scaledSize.Height % 2 != 0) && (scaledSize.Width > 0 && scaledSize.Height > 0)) 
                {
                    scaledSize.Width -= aspectWidth;
                    scaledSize.Height -= aspectHeight;
                }
            }

            // Fallback algorithm in case the above algorithm results in non-positive sizes
            if ((0 >= scaledSize.Width) || (0 >= scaledSize.Height))
            {
                // Recomputes the floored size from the same ratio, then rounds width down to a
                // multiple of 8 and height down to even. This keeps the alignment rules but gives
                // up the exact aspect ratio. A side can still come out as zero when the scaled
                // side is under 8 or under 2.
                scaledSize = new Size((int)Math.Floor(unscaledSize.Width * ratio), (int)Math.Floor(unscaledSize.Height * ratio));
                scaledSize.Width -= scaledSize.Width % 8;
                scaledSize.Height -= scaledSize.Height % 2;
            }

            return scaledSize;
        }
        /// <summary>
        /// Given an input size, retrieves a copy of the input size with width and height divided by greatest common divisor
        /// </summary>
        /// <param name="inputSize">Size object representing the current resolution of an image or video</param>
        /// <returns>Resolution with width to height ratio in simplest form in a Size object</returns>
        public static Size GetAspectRatio(Size inputSize)
        {
            var commonDivisor = GCD(inputSize.Width, inputSize.Height);
            return new Size(
                inputSize.Width / commonDivisor,
                inputSize.Height / commonDivisor);
        }
        /// <summary>
        /// Returns greatest common divisor of two positive integers
        /// </summary>
        /// <param name="first">The first positive integer</param>
        /// <param name="second">The second positive integer</param>
        /// <returns>Greatest common divisor of the two integers</returns>
        private static int GCD(int first, int second)
        {
            var greatestCommonDivisor = 0;
            // Counts down from the smaller value, so the first common divisor found is the
            // greatest. This is O(min) in time. It returns 0 when either input is 0 or negative,
            // and GetAspectRatio and ComputeScaledDimensions then divide by zero.
            for (var i = Math.Min(first, second); i > 0; i--)
            {
                if (first % i == 0 && second % i == 0)
                {
                    greatestCommonDivisor = i;
                    break;
                }
            }

            return greatestCommonDivisor;
        }

        /// <summary>
        /// Extracts thumbnails at specific time values provided in the target point dictionary. 
        /// You can also specify resizing and accuracy behavior for thumbnails.
        /// </summary>
        /// <param name="videoFilename">The full path to the video.</param>
        /// <param name="thumbnailImageSizes">The list of supported thumbnail dimensions.</param>
        /// <param name="dictThumbnailPoints">The time values you wish to render out.</param>
        /// <param name="thumbnailsPath">The path where extracted thumbnails will be deposited.</param>
        /// <param name="thumbnailFilenamePrefix">The prefix for the thumbnails filename. Suffixed with frame index.</param>
        /// <param name="thumbnailResizeMode">How to resize thumbnails to fit a specific aspect ratio (see ResizeMode enum).</param>
        /// <param name="thumbnailAccuracy">How accurately to extract thumbnails.</param>
        /// <returns>List of all filepath and time points thumbnails were extracted from.</returns>
        /// <exception cref="Talmevel.Common.ArgumentFailureException">There must be some target points.
        /// -or- All target points must be positive.</exception>
        public virtual IList<(string filepath, TimeSpan offset, int index)> ExtractThumbnails(
            string videoFilename,
            string thumbnailsPath,
            string thumbnailFilenamePrefix,
            List<Size> thumbnailImageSizes,
            ResizeMode thumbnailResizeMode,
            Dictionary<int,double> dictThumbnailPoints,
            ThumbnailAccuracy thumbnailAccuracy = ThumbnailAccuracy.Default
            )
        {
            ChkArg.IsGreaterThan(dictThumbnailPoints.Count(), 0, "There must be some target points");
            // Zero offsets are accepted; only negative values are rejected. The integer keys are
            // passed through unchanged.
            ChkArg.IsLessThanOrEqualTo(dictThumbnailPoints.Values.Where(x => x < 0).Count(), 0, "All target points must be positive");

            var videoSize = GetBestThumbnailSize(videoFilename, thumbnailImageSizes, thumbnailResizeMode,
                thumbnailAccuracy);

            // Converts the dictionary to the key/value list form the extraction call takes. The
            // order is the dictionary's enumeration order.
            var dictListThumbnailPoints = dictThumbnailPoints.ToList();

            return FFMpegThumbnailer.ExtractTargetPointThumbnails(videoFilename, thumbnailsPath, thumbnailFilenamePrefix, videoSize, thumbnailResizeMode, dictListThumbnailPoints, thumbnailAccuracy);
        }

        /// <summary>
        /// Extracts thumbnails from a Zoom video asset url. 
        /// </summary>
        /// <param name="videoUrl">The url of the video to use for thumbnailing.</param>
        /// <param name="thumbnailsPath">The path where extracted thumbnails will be deposited.</param>
        /// <param name="thumbnailFilenamePrefix">The prefix for the thumbnails filename. Suffixed with frame index.</param>
        /// <param name="authorizationHeader">The Authorization header required to access the asset.</param>
        /// <returns>Path to the extracted thumbnail file.</returns>
        /// <exception cref="Talmevel.Common.ArgumentFailureException">videoUrl must not be null or empty.</exception>
        public virtual string ExtractNonBlackThumbnailFromZoomVideoUrl(string videoUrl, string thumbnailsPath, string thumbnailFilenamePrefix, string authorizationHeader = null)
        {
            ChkArg.IsNotNullOrEmpty(videoUrl, nameof(videoUrl));

            // Uses fixed padding downscale and default accuracy. With a null size list, the target
            // size always comes from GetReducedPixelCountThumbnailSize.
            ResizeMode resizeMode = ResizeMode.DownScaleWithPadding;

            var accuracy = ThumbnailAccuracy.Default;

            // The URL itself is probed for the frame size, so the remote asset is read here as
            // well as during extraction. The authorization header is passed to both.
            var size = GetBestThumbnailSize(videoUrl, (List<Size>)null, resizeMode, accuracy, authorizationHeader);

            return this.FFMpegThumbnailer.ExtractNonBlackThumbnailFromZoomVideoUrl(videoUrl, thumbnailsPath, thumbnailFilenamePrefix,
                size, resizeMode, accuracy, authorizationHeader);
        }
    }
}
