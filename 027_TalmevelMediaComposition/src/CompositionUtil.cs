using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Talmevel.Common;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.Composition.Data.V1;
using Talmevel.Media.Composition.Misc;
using Talmevel.Media.Ffmpeg.MediaDetector;
using Talmevel.Numerics.Int2;
using Talmevel.Platform;
using Talmevel.Shared;

namespace Talmevel.Media.Composition
{
    /// <summary>
    /// Shared helpers for composing lecture streams: container mapping, grid layout, podcast layout
    /// mapping, clip simplification and PNG conversion.
    /// </summary>
    public static class CompositionUtil
    {
        /// <summary>
        /// the path to the audio only image. Use this to create preview clips.
        /// </summary>
        private static string audioOnlyImageFile;

        /// <summary>
        /// The full path to the audio only image.
        /// </summary>
        public static string AudioOnlyImageFile
        {
            get
            {
                // Resolved on first access and reused, so the assembly folder is looked up only
                // once.
                if (null == audioOnlyImageFile)
                {
                    audioOnlyImageFile = Path.Combine(FileUtil.AssemblyFolder, Constants.AudioOnlyImageFile);
                }
                return audioOnlyImageFile;
            }
        }

        /// <summary>
        /// Cached image dimensions of the audio only image file.
        /// </summary>
        private static Size audioOnlyImageSize;
        /// <summary>
        /// The image dimensions of the audio only image file.
        /// </summary>
        /// <param name="showStreamsDriver">The driver used to obtain the image dimensions.</param>
        /// <returns>The image dimensions of the audio only image file.</returns>
        public static Size AudioOnlyImageSize(ShowStreams showStreamsDriver)
        {
            // Probing the image runs the external driver, so its result is cached for later calls.
            if (audioOnlyImageSize == null)
            {
                var file = AudioOnlyImageFile;

                var output = showStreamsDriver.Execute(file);
                // First() throws if the driver reports no image stream for the file.
                var imageStream = output.ImageStreamDescriptors.First();
                audioOnlyImageSize = imageStream.ImageSize;
            }
            return audioOnlyImageSize;
        }

        #region Container Types
        /// <summary>
        /// Converts the Talmevel.Shared.MediaFileType enum into a Talmevel.Media.Common.Data.Composition.V1.MediaContainerType enum.
        /// </summary>
        /// <param name="mediaFileType">An input Talmevel.Shared.MediaFileType.</param>
        /// <returns>An equivalent Talmevel.Media.Common.Data.Composition.V1.MediaContainerType enum value.</returns>
        public static MediaContainerType ContainerType(MediaFileType mediaFileType)
        {
            MediaContainerType containerType;
            // Any file type without a case here throws, so a new output format needs its own case.
            switch (mediaFileType)
            {
                case MediaFileType.mp4:
                    containerType = MediaContainerType.Mp4;
                    break;

                case MediaFileType.mkv:
                    containerType = MediaContainerType.Matroska;
                    break;

                case MediaFileType.Ts:
                    containerType = MediaContainerType.MpegTransportStream;
                    break;

                case MediaFileType.M2ts:
                    containerType = MediaContainerType.BluRay;
                    break;

                case MediaFileType.flv:
                    containerType = MediaContainerType.Flv;
                    break;

                case MediaFileType.Avchd:
                    containerType = MediaContainerType.Avchd;
                    break;

                default:
                    // NOTE: We don't explicitly handle m4a, m4v, and webm as output container types.
                    throw new ApplicationException(string.Format("Failure to handle media file type \"{0}\".", mediaFileType));
            }

            return containerType;
        }
        #endregion // Container Types

        /// <summary>
        /// Simplifies the clips with respect to the specified time tolerance.
        /// </summary>
        /// <param name="inputClips">The original clip list.</param>
        /// <param name="timeTolerance">The tolerance in which to simpify.</param>
        /// <returns>The simpified clip list.</returns>
        public static List<Clip> Simplify(List<Clip> inputClips, ulong timeTolerance)
        {
            List<Clip> simplifiedClips = null;

            // A null clip list passes through as null rather than as an empty list.
            if (null != inputClips)
            {
                simplifiedClips = Clip.Simplify(inputClips, timeTolerance);
            }

            return simplifiedClips;
        }

        /// <summary>
        /// Creates a grid shape based on the number of video streams.
        /// </summary>
        /// <param name="numTiles">The number of video streams to tile.</param>
        /// <returns>The grid shape of the tiled layout.</returns>
        public static Size TileModeGridShape(int numTiles)
        {
            // Zero, one or a negative count all fall through to a single 1x1 cell.
            var gridShape = new Size(1, 1);

            // Above nine tiles the grid is square: 10 tiles gives ceil(sqrt(10)) = 4, a 4x4 grid.
            if (numTiles > 9)
            {
                // Adding 0.5 before the cast rounds the ceiling to the nearest integer instead of
                // truncating it.
                gridShape.Height = (int)(0.5 + Math.Ceiling(Math.Sqrt(numTiles)));
                gridShape.Width = gridShape.Height;
            }
            else
            {
                // Up to nine tiles use fixed shapes: 2 gives 2x1, 3-4 give 2x2, 5-6 give 3x2 and
                // 7-9 give 3x3.
                if (numTiles > 1)
                {
                    if (numTiles >= 2 && numTiles <= 4)
                    {
                        gridShape.Width = 2;
                    }
                    else if (numTiles > 4)
                    {
                        gridShape.Width = 3;
                    }

                    if (numTiles >= 3 && numTiles <= 6)
                    {
                        gridShape.Height = 2;
                    }
                    else if (numTiles > 6)
                    {
                        gridShape.Height = 3;
                    }
                }
            }

            return gridShape;
        }

        /// <summary>
        /// Converts a VideoPodcastType into a CompositionLayoutType.
        /// </summary>
        /// <param name="input">The input VideoPodcastType to convert the output CompositionLayoutType from.</param>
        /// <returns>An output CompositionLayoutType corresponding to the input VideoPodcastType.</returns>
        public static CompositionLayoutType ToCompositionLayoutType(VideoPodcastType input)
        {
            CompositionLayoutType output;

            // Every podcast type must map explicitly; an unlisted value throws instead of falling
            // back to a default layout.
            if (VideoPodcastType.MixedVideo == input)
            {
                output = CompositionLayoutType.None;
            }
            else if (VideoPodcastType.PIP == input)
            {
                output = CompositionLayoutType.PictureInPicturePodcast;
            }
            else if (VideoPodcastType.PrimaryOnly == input)
            {
                output = CompositionLayoutType.PrimaryPodcast;
            }
            else if (VideoPodcastType.SecondaryVideoOnly == input)
            {
                output = CompositionLayoutType.SecondaryOnlyPodcast;
            }
            else if (VideoPodcastType.SideBySide == input)
            {
                output = CompositionLayoutType.SideBySidePodcast;
            }
            else if (VideoPodcastType.Tile == input)
            {
                output = CompositionLayoutType.TiledPodcast;
            }
            else
            {
                throw new ApplicationException(string.Format("Unhandled video podcast type \"{0}\".", input));
            }

            return output;
        }

        /// <summary>
        /// Transcodes an image to a lossless PNG image file.
        /// </summary>
        /// <param name="inputFile">An input file to transcode from.</param>
        /// <param name="outputFile">An output file to transcode to.</param>
        public static void TranscodeImageToLosslessPng(string inputFile, string outputFile)
        {
            ChkArg.IsNotNullOrWhiteSpace(inputFile, "inputFile");
            ChkArg.IsNotNullOrWhiteSpace(outputFile, "outputFile");
            // Checked up front so a missing input fails with FileNotFoundException naming the
            // file.
            if (!File.Exists(inputFile))
            {
                throw new FileNotFoundException(inputFile);
            }

            var outputFileInfo = new FileInfo(outputFile);
            // Save does not create folders, so the output directory is created first.
            if (!outputFileInfo.Directory.Exists)
            {
                outputFileInfo.Directory.Create();
            }

            // The using block disposes the image, which releases the lock on the input file.
            using (var image = System.Drawing.Image.FromFile(inputFile))
            {
                // The PNG encoder is found by its format GUID; First() throws if no such encoder
                // is installed.
                var encoder = ImageCodecInfo.GetImageEncoders().First(x => x.FormatID == ImageFormat.Png.Guid);
                var encoderParameters = new EncoderParameters(1);
                // Quality is requested at its maximum of 100.
                encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);

                image.Save(outputFile, encoder, encoderParameters);
            }
        }
    }
}
