/*
 * Orders media files by the bitrate of their first audio content, ascending, through a shared
 * stateless instance; VideoAudioBitrateComparer falls back to it when neither file has a video
 * bitrate.
 */
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using System.Collections.Generic;

namespace Talmevel.Media.Composition.Comparers
{
    public class AudioBitrateComparer : IComparer<MediaFile>
    {
        public static readonly AudioBitrateComparer Instance = new AudioBitrateComparer();

        public int Compare(MediaFile x, MediaFile y)
        {
            // Only the first audio content counts; a null file, a null list and an empty list all
            // read as a missing bitrate.
            AudioFileContent xAudioContent = (x?.AudioContents != null && x.AudioContents.Count > 0) ? x.AudioContents[0] : null;
            AudioFileContent yAudioContent = (y?.AudioContents != null && y.AudioContents.Count > 0) ? y.AudioContents[0] : null;

            bool xBitrateMissing = xAudioContent?.Bitrate == null;
            bool yBitrateMissing = yAudioContent?.Bitrate == null;

            // Missing bitrates sort first: two missing compare equal, and a missing one ranks
            // below any present bitrate.
            if (xBitrateMissing && yBitrateMissing)
            {
                return 0;
            }
            else if (xBitrateMissing)
            {
                return -1;
            }
            else if (yBitrateMissing)
            {
                return 1;
            }
            else
            {
                if (xAudioContent.Bitrate < yAudioContent.Bitrate)
                {
                    return -1;
                }
                else if (xAudioContent.Bitrate > yAudioContent.Bitrate)
                {
                    return 1;
                }
                return 0;
            }
        }
    }
}
