using System;

namespace Talmevel.Media.Thumbnailing
{
    /// <summary>
    /// Utility methods that convert between thumbnail image extensions, and runtime/API values.
    /// </summary>
    public static class ThumbnailExtensionConverter
    {
        /// <summary>
        /// Converts a <see cref="ThumbnailAccuracy"/> into its string image extension representation.
        /// </summary>
        /// <param name="thumbnailAccuracy">The thumbnail accuracy to convert.</param>
        /// <returns>
        /// A string containing the image extension.  Never null or empty.
        /// </returns>
        /// <exception cref="NotImplementedException">
        /// The value of <paramref name="thumbnailAccuracy"/> is not supported.
        /// </exception>
        public static string ExtensionFromAccuracy(ThumbnailAccuracy thumbnailAccuracy)
        {
            // Default maps to JPEG and Lossless to BMP, and any other value throws. Callers here
            // resolve the extension before starting ffmpeg, so an unsupported accuracy fails
            // before any process runs.
            switch (thumbnailAccuracy)
            {
                case ThumbnailAccuracy.Default:
                    return "jpg";
                case ThumbnailAccuracy.Lossless:
                    return "bmp";
                default:
                    throw new NotImplementedException($"Unrecognized ThumbnailAccuracy: {thumbnailAccuracy}");
            }
        }
    }
}
