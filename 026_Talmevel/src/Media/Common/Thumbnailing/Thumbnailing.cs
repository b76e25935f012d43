/*
 * Contracts for making thumbnail images from a source video, either one at a time reporting to a
 * ProgressTracker or as a list reporting to a progress node builder. Each image is encoded with
 * the given image properties and resized to a size by a ResizeMode.
 */
using System.Collections.Generic;
using System.Threading;
using Talmevel.Media.Common.Encoding;
using Talmevel.Numerics.Int2;
using Talmevel.Shared.Media.ProgressTracking;

namespace Talmevel.Media.Common.Thumbnailing
{
    public interface IThumbnailer
    {
        void CreateThumbnail(
            CancellationToken cancellationToken,
            ProgressTracker progress,
            Thumbnail thumbnail,
            string sourceVideoFile,
            ImageEncoderProperties imageEncoderProperties,
            Size imageSize,
            ResizeMode resizeMode);

        void CreateThumbnails(
            CancellationToken cancellationToken,
            IProgressNodeBuilder progress,
            string sourceVideoFile,
            ImageEncoderProperties imageEncoderProperties,
            Size imageSize,
            ResizeMode resizeMode,
            IReadOnlyList<Thumbnail> thumbnails);
    }

    public enum ImageType
    {
        Unknown,
        [FilenameExtension("bmp")]
        Bitmap,
        /// <summary>
        /// Both Jpeg and its Jpg alias carry the jpg extension, so a lookup by value gives the same
        /// extension whichever name it resolves to.
        /// </summary>
        [FilenameExtension("jpg")]
        Jpeg,
        // The name the composition engine (027) uses.
        [FilenameExtension("jpg")]
        Jpg = Jpeg,
        [FilenameExtension("png")]
        Png,
    }
}
