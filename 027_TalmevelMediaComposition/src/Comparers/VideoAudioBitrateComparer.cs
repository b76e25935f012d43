/*
 * Orders media files by the bitrate of their first video content, ascending, and only when neither
 * file has a video bitrate does it defer to AudioBitrateComparer.
 */
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using System.Collections.Generic;

namespace Talmevel.Media.Composition.Comparers
{
    public class VideoAudioBitrateComparer : IComparer<MediaFile>
    {
        public static readonly VideoAudioBitrateComparer Instance = new VideoAudioBitrateComparer();

        public int Compare(MediaFile x, MediaFile y)
        {
            // As with audio, a null file, a null or empty VideoContents list, or a null Bitrate on
            // the first entry counts as missing.
            VideoFileContent xVideoContent = (x?.VideoContents != null && x.VideoContents.Count > 0) ? x.VideoContents[0] : null;
            VideoFileContent yVideoContent = (y?.VideoContents != null && y.VideoContents.Count > 0) ? y.VideoContents[0] : null;

            bool xVideoBitrateMissing = xVideoContent?.Bitrate == null;
            bool yVideoBitrateMissing = yVideoContent?.Bitrate == null;

            if (xVideoBitrateMissing && yVideoBitrateMissing)
            {
                // Fallback to comparing audio bitrate, if video bitrate is missing.
                return AudioBitrateComparer.Instance.Compare(x, y);
            }
            else if (xVideoBitrateMissing)
            {
                // A file with a video bitrate always ranks above one without, whatever their audio
                // bitrates are, so a file with only high-bitrate audio still sorts below any file
                // with a video bitrate.
                return -1;
            }
            else if (yVideoBitrateMissing)
            {
                return 1;
            }
            else
            {
                if (xVideoContent.Bitrate < yVideoContent.Bitrate)
                {
                    return -1;
                }
                else if (xVideoContent.Bitrate > yVideoContent.Bitrate)
                {
                    return 1;
                }
                return 0;
            }
        }
    }
}
