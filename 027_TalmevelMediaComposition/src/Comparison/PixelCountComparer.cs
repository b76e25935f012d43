using System.Collections.Generic;
using Talmevel.Media.Composition.Analysis;

namespace Talmevel.Media.Composition.Comparison
{
    /// <summary>
    /// Orders sizes by their pixel count, ascending; an entry without a size sorts first.
    /// </summary>
    public class PixelCountComparer : IComparer<VideoSizeAndDuration>
    {
        public static readonly PixelCountComparer Instance = new PixelCountComparer();

        public int Compare(VideoSizeAndDuration x, VideoSizeAndDuration y)
        {
            long? xPixels = x?.VideoSize?.Product();
            long? yPixels = y?.VideoSize?.Product();
            if (xPixels == null || yPixels == null)
            {
                return (xPixels != null).CompareTo(yPixels != null);
            }
            return xPixels.Value.CompareTo(yPixels.Value);
        }
    }
}
