/*
 * Holds the image type and quality used to encode thumbnails. Maps an image type to its filename
 * extension by reading the FilenameExtension attribute on the matching enum field.
 */
using Talmevel.Common;
using System.Reflection;

namespace Talmevel.Media.Common.Thumbnailing
{
    public class ImageEncoderProperties
    {
        public ImageType ImageType { get; protected set; }
        public double Quality { get; protected set; }

        /// <summary>
        /// Quality stays at its default of 0 here.
        /// </summary>
        public ImageEncoderProperties(ImageType imageType) {
            ImageType = imageType;
        }

        public ImageEncoderProperties(ImageType imageType, double quality)
        {
            ChkArg.IsTrue(quality > 0 && quality <= 1, "Quality must be a positive number in the range of (0, 1].  The value provided was {0}.", quality);
            ImageType = imageType;
            Quality = quality;
        }
    }

    public static class ImageTypeExtensionMethods
    {
        public static string FilenameExtension(this ImageType imageType)
        {
            // Looks up the enum field by the value's name; a field without the attribute yields
            // null.
            var field = typeof(ImageType).GetField(imageType.ToString());
            var filenameAttribute = field.GetCustomAttribute<FilenameExtensionAttribute>(false);
            return filenameAttribute?.Extension;
        }
    }
}
