using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Talmevel.Shared.Helpers
{
    /// <summary>
    /// helper class for image related manipulation
    /// </summary>
    public static class ImageHelpers
    {
        /// <summary>
        /// creates a image histogram based on the supplied audio sample data
        /// the background color of the image will be whatever the image format uses as background color
        /// </summary>
        /// <param name="data">the sample data</param>
        /// <param name="range">the total amplitude range of the sample data</param>
        /// <param name="height">the height for the generated image</param>
        /// <param name="foreground">the foreground color from the histogram</param>
        /// <param name="background">the background color from the histogram</param>
        /// <param name="format">the image format for the resulting histogram</param>
        /// <returns>byte data representation of an image histogram</returns>
        public static byte[] ConstructHistogram( byte[] data, int range, int height, Color foreground, Color background, ImageFormat format)
        {
            // create a image based on the length of the data and the specified height
            Bitmap bmp = new Bitmap( data.Length, height );

            // scale height of the image with the amplitude range of the sample data
            double heightScale = Convert.ToDouble( height ) / range;

            // generate histogram
            for ( Int32 index = 0; index < data.Length; index++ )
            {
                // scale sample height
                Int32 scaledHeightSample = Convert.ToInt32( Math.Round( (data[index] * heightScale) ) );

                //draw column using half the height of the image since this is just one channel
                DrawColumn( bmp, index, scaledHeightSample, foreground, background, 0, bmp.Height, (bmp.Height / 2.0) );
            }

            // convert histogram bitmap to buffer
            using ( MemoryStream imgStream = new MemoryStream() )
            {
                // save image to buffer
                bmp.Save( imgStream, format );

                // return buffer as byte array
                return imgStream.ToArray();
            }
        }

        /// <summary>
        /// generates an audio histogram image, with two audio channels, based upon the input raw audio level data
        /// the background color of the image will be whatever the image format uses as background color
        /// </summary>
        /// <param name="data">the sample data</param>
        /// <param name="range">the total amplitude range of the sample data</param>
        /// <param name="height">the height for the generated image</param>
        /// <param name="foreground">the foreground color from the histogram</param>
        /// <param name="background">the background color from the histogram</param>
        /// <param name="format">the image format for the resulting histogram</param>
        /// <returns>byte data representation of an image histogram</returns>
        public static byte[] ConstructStereoHistogram( byte[] data, int range, int height, Color foreground, Color background, ImageFormat format)
        {
            // split data
            int split = data.Length / 2;
            // The first half of the data is channel 1 and the rest is channel 2; both are drawn
            // from x = 0 across the same columns.
            byte[] channel1 = data.Take( split ).ToArray();
            byte[] channel2 = data.Skip( split ).ToArray();

            // create a image based on the length of the data and the specified height
            Bitmap bmp = new Bitmap( split, height );

            // scale height of the image with the amplitude range of the sample data
            double heightScale = Convert.ToDouble( (height - 10) / 2 ) / range;

            // calculate y-axes for both audio channels
            double channel1Y = (bmp.Height / 4.0);
            // This is the centre row of the channel 1 band. For height 100 it is 22.5, within rows
            // 0..44, and a zero sample rounds to row 22 under banker's rounding.
            double channel1Max = channel1Y - 2.5;
            // Channel 1 occupies rows [0, height/2 - 5). The 10-row gap between the bands is never
            // painted and keeps the bitmap's initial pixels, which matches the "- 10" in
            // heightScale.
            Int32 channel1Min = 0;
            // This value is the exclusive upper row limit for channel 1, 45 when the height is
            // 100.
            Int32 channel1Height = (Int32)(bmp.Height / 2.0) - 5;

            // generate histogram for channel 1
            for ( Int32 index = 0; index < channel1.Length; index++ )
            {
                // scale sample height
                Int32 scaledHeightSample = Convert.ToInt32( Math.Round( (channel1[index] * heightScale) ) );
                // channel1Max goes in as the channel position (centre), not as a row limit;
                // channel1Height is the exclusive row limit.
                DrawColumn( bmp, index, scaledHeightSample, foreground, background, channel1Min, channel1Height, channel1Max );
            }

            // calculate y-axes for both audio channels
            double channel2Y = (bmp.Height / 4.0) * 3.0 + 2.5;
            // For height 100 this centre is 77.5, inside rows 55..99.
            double channel2Max = channel2Y;
            // Channel 2 starts 5 rows below the middle, mirroring the 5-row margin above it.
            Int32 channel2Min = (Int32)(bmp.Height / 2.0) + 5;
            Int32 channel2Height = bmp.Height;


            // generate histogram for channel 2
            for ( Int32 index = 0; index < channel2.Length; index++ )
            {
                // scale sample height
                Int32 scaledHeightSample = Convert.ToInt32( Math.Round( (channel2[index] * heightScale) ) );
                // Each column is drawn at the same x as channel 1, in the lower band only.
                DrawColumn( bmp, index, scaledHeightSample, foreground, background, channel2Min, channel2Height, channel2Max );
            }

            // convert histogram bitmap to buffer
            using ( MemoryStream imgStream = new MemoryStream() )
            {
                // save image to buffer
                bmp.Save( imgStream, format );

                // return buffer as byte array
                return imgStream.ToArray();
            }
        }

        /// <summary>
        /// draws a vertical column
        /// </summary>
        /// <param name="bmp">the main bitmap</param>
        /// <param name="x">the x position for the columns</param>
        /// <param name="columnHeight">the absolute column height</param>
        /// <param name="foreground">the foreground color of the column</param>
        /// <param name="background">the background color of the column</param>
        /// <param name="columnMin">the minimum height the column should be drawed</param>
        /// <param name="columnMax">the maximum height the column should be drawed</param>
        /// <param name="channelPosition">the channel offset, i.e for mono channel the vertical middle of the image(height/2) or stereo channel eighter 25% or 75% of the image</param>
        private static void DrawColumn( Bitmap bmp, int x, long columnHeight, Color foreground, Color background, int columnMin, int columnMax, double channelPosition )
        {
            // columnHeight is a half-length, and the column spans centre ± columnHeight inclusive.
            // For example, centre 50 and height 10 give rows 40..60, which is 21 pixels.
            Int64 columnStart = Convert.ToInt64( Math.Round( (channelPosition - columnHeight) ) );
            Int64 columnEnd = Convert.ToInt64( Math.Round( (channelPosition + columnHeight) ) );

            // Every row in [columnMin, columnMax) is repainted with foreground or background, and
            // rows outside that range are left as they are.
            for ( Int32 y = columnMin; y < columnMax; y++ )
            {
                if ( y >= columnStart && y <= columnEnd )
                {
                    // fill column area
                    bmp.SetPixel( x, y, foreground );
                }
                else
                {
                    // fill column background
                    bmp.SetPixel( x, y, background );
                }
            }
        }

        /// <summary>
        /// Validates that an stream is in fact an image file. If the image is too large the image will
        /// be resized so it has fewer pixels.
        /// </summary>
        /// <param name="file">Incoming file stream</param>
        /// <param name="minWidth">Minimum width of the image in pixels</param>
        /// <param name="minHeight">Minimum height of the image in pixels</param>
        /// <param name="maxPixelCount">The maximum number of pixels in the image</param>
        /// <param name="format">Format to save the image as. The file will be converted if necessary</param>
        /// <param name="convertedImage">The resulting image saved in the requested format, 
        /// resized if necessary. This stream is null if the validation failed </param>
        /// <returns>Details whether the validation was successful</returns>
        public static ImageValidationResult ValidateAndConvertImageFile(Stream file, int minWidth, int minHeight, int maxPixelCount, ImageFormat format, out Stream convertedImage)
        {
            // The result stays Success unless a dimension check or a load failure changes it.
            ImageValidationResult result = ImageValidationResult.Success;            
            // convertedImage is only assigned on the success path.
            convertedImage = null;

            // Only ArgumentException, which Image.FromStream raises for data it cannot read as an
            // image, is mapped to InvalidFile; other exceptions propagate.
            try
            {
                // Attempt to load image
                using ( Image fromStream = Image.FromStream( file ) )
                {
                    // Check minimum dimensions
                    if ( fromStream.Width < minWidth || fromStream.Height < minHeight )
                    {
                        // The minimum size is checked on the original dimensions, before any
                        // resize.
                        result = ImageValidationResult.InvalidDimensions;
                    }
                    else
                    {
                        // This stays null when no resize is needed, so the original image is saved
                        // instead.
                        Image toSave = null;

                        // Too big, needs to get smaller
                        if ( fromStream.Width * fromStream.Height > maxPixelCount )
                        {
                            // Resizing keeps the aspect ratio and lands near maxPixelCount;
                            // rounding can leave it slightly above.
                            toSave = ResizeImageByPixelCount( fromStream, maxPixelCount );
                        }

                        // Save in the requested file format
                        convertedImage = new MemoryStream();
                        ( toSave ?? fromStream ).Save( convertedImage, format );
                        // The stream is rewound so the caller can read from the start; the caller
                        // owns it.
                        convertedImage.Position = 0;
                    }
                }
            }
            // Attempted to load a image file but failed
            catch ( ArgumentException )
            {
                result = ImageValidationResult.InvalidFile;
            }

            return result;
        }

        /// <summary>
        /// Performs an image resize to a new width and height, preserving resolution
        /// </summary>
        /// <param name="image"> The image to resize </param>
        /// <param name="width"> The desired width </param>
        /// <param name="height"> The desired height </param>
        /// <returns> The resized image </returns>
        public static Bitmap ResizeImage(Image image, int width, int height)
        {
            // The destination covers the whole new bitmap, so any aspect change comes from the
            // width and height the caller passes.
            Rectangle destRect = new Rectangle( 0, 0, width, height );
            // The caller owns and disposes the returned bitmap.
            Bitmap destImage = new Bitmap( width, height );

            // Preserve the resolution of the origin
            destImage.SetResolution( image.HorizontalResolution, image.VerticalResolution );

            using ( var graphics = Graphics.FromImage( destImage ) )
            {
                // SourceCopy writes source pixels, including alpha, directly instead of blending
                // them with the blank destination.
                graphics.CompositingMode = CompositingMode.SourceCopy;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

                // TileFlipXY mirrors the source beyond its edges, so bicubic sampling at the
                // border does not blend in empty pixels and darken the edges.
                using ( var wrapMode = new ImageAttributes() )
                {
                    // Make sure objects at the edges blend
                    wrapMode.SetWrapMode( WrapMode.TileFlipXY );

                    // Rescale
                    graphics.DrawImage( image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode );
                }
            }

            return destImage;
        }

        /// <summary>
        /// Resize the image by supplying a target pixelCount
        /// </summary>
        /// <param name="image">Image to be resized</param>
        /// <param name="targetPixelCount">The target pixel count. Image height and width will be computed accordingly</param>
        /// <returns>Reference to the newly created image</returns>
        public static Bitmap ResizeImageByPixelCount(Image image, int targetPixelCount)
        {
            // Compute scaling factor
            double factor = Math.Sqrt( (double)targetPixelCount / (double)(image.Width * image.Height) );

            // Compute dimensions of result
            int width = (int)Math.Round( factor * image.Width );
            // Both sides use the same factor, so the aspect ratio is kept. For example, 4000x3000
            // is 12M pixels, and a target of 3M gives factor 0.5, so the result is 2000x1500.
            int height = (int)Math.Round( factor * image.Height );

            // Resize
            return ResizeImage( image, width, height );
        }
    }
}
