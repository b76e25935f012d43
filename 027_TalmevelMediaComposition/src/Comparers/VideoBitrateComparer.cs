/*
 * Orders media files in ascending order by the bitrate of their first video content. A file
 * without that bitrate sorts before all others. That covers a null file, no video contents and a
 * null bitrate. Such files compare equal to each other.
 */
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media.Composition.Comparers
{
    public class VideoBitrateComparer : System.Collections.Generic.IComparer<MediaFile>
    {
        public static readonly VideoBitrateComparer Instance = new VideoBitrateComparer();

        public int Compare(MediaFile x, MediaFile y)
        {
            var xContent = x != null && x.VideoContents != null && x.VideoContents.Count > 0 ? x.VideoContents[0] : null;
            var yContent = y != null && y.VideoContents != null && y.VideoContents.Count > 0 ? y.VideoContents[0] : null;

            bool isXInvalid = xContent == null || xContent.Bitrate == null;
            bool isYInvalid = yContent == null || yContent.Bitrate == null;
            if (isXInvalid && isYInvalid)
            {
                return 0;
            }

            if (isXInvalid)
            {
                return -1;
            }

            if (isYInvalid)
            {
                return 1;
            }

            // Both bitrates are non-null by this point, so these lifted comparisons act on real
            // values.
            if (xContent.Bitrate < yContent.Bitrate)
            {
                return -1;
            }
            else if (xContent.Bitrate > yContent.Bitrate)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
