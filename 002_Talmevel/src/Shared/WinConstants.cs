using System.Drawing.Imaging;
using System.Windows;

namespace Talmevel.Shared
{
    public class WinConstants
    {
        /// <summary>
        /// Thumbnail output format
        /// </summary>
        public static readonly ImageFormat ThumbnailImageFormat = ImageFormat.Png;

        /// <summary>
        /// 1088 rather than 1080 matches 16-pixel macroblock alignment, since 1088 is 68 × 16.
        /// </summary>
        public static readonly Size WindowsMaxLegacyH264Resolution = new Size(1920, 1088);

        /// <summary>
        /// Windows 10 (DXVA2) has a limitation on the maximum frame dimensions. Go
        /// to https://msdn.microsoft.com/en-us/library/jj128302(v=vs.85).aspx (under
        /// Frame Resolution heading) to view more about this restriction.
        /// </summary>
        public static readonly Size WindowsMaxH264Resolution = new Size(4096, 2304);
    }
}
