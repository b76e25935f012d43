/*
 * Looks up detected media files by location, treating backslashes and forward slashes alike: both
 * Put and Find turn every backslash into a slash before using the dictionary.
 */
using Talmevel.Common;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using System.Collections.Generic;

namespace Talmevel.Media.MediaDetection
{
    public class MediaFileRegistry
    {
        /// <summary>
        /// Keys use the default comparer, so the match is case-sensitive: C:\x\a.mp4 and C:/x/a.mp4
        /// share a key, but C:/X/a.mp4 does not.
        /// </summary>
        private readonly Dictionary<string, MediaFile> mediaFiles = new Dictionary<string, MediaFile>();

        public MediaFileRegistry()
        {
        }

        public MediaFileRegistry(IEnumerable<MediaFile> mediaFiles)
        {
            Put(mediaFiles);
        }

        public void Put(MediaFile mediaFile)
        {
            ChkArg.IsNotNull(mediaFile, nameof(mediaFile));
            ChkArg.IsNotNull(mediaFile.Location, $"{nameof(mediaFile)}.{nameof(mediaFile.Location)}");

            // Normalize to use forward slashes.
            string location = mediaFile.Location.Replace("\\", "/");

            // A later file with the same normalized location replaces the earlier one.
            mediaFiles[location] = mediaFile;
        }

        public void Put(IEnumerable<MediaFile> mediaFiles)
        {
            ChkArg.IsNotNull(mediaFiles, nameof(mediaFiles));

            foreach (var mediaFile in mediaFiles)
            {
                Put(mediaFile);
            }
        }

        /// <summary>
        /// Find a media file in storage.
        /// </summary>
        /// <param name="location">The media file location.</param>
        public MediaFile Find(string location)
        {
            // Normalize to use forward slashes.
            location = location.Replace("\\", "/");
            MediaFile mediaFile = null;
            // Returns null when no file was put under this location; a null location throws on the
            // Replace call above.
            mediaFiles.TryGetValue(location, out mediaFile);
            return mediaFile;
        }
    }
}
