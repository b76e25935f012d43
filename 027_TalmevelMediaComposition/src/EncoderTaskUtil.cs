/*
 * Downloads every object under a content-store folder to a local directory, and selects from a set
 * of media files those of one stream that carry audio or video content. PullFolder maps each
 * object key to a local path by stripping the folder prefix from it. Each selector filters by
 * stream id and a non-empty content list, sorts with a comparer, then reverses the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Talmevel.Media.Composition.Comparers;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Storage.ContentStore.Common;
using IContentStore = Talmevel.Storage.ContentStore.Common.IContentStore;

namespace Talmevel.Media.Composition
{
	public static class EncoderTaskUtil
	{
        public static int PullFolder(IContentStore contentStore, string sourceFolder, string destinationFolder)
        {
            // A single trailing slash is appended so that the prefix length used below also covers
            // the separator; for example, "media\clips" becomes "media/clips/".
            sourceFolder = sourceFolder.Replace('\\', '/');
            if ((!sourceFolder.EndsWith(@"\")) && (!sourceFolder.EndsWith(@"/")))
            {
                sourceFolder += "/";
            }

            int objectCount = 0;

            foreach (ObjectInfo o in contentStore.EnumerateSubFolder(sourceFolder, true, false))
            {
                string objectKey = o.ObjectKey;
                // This step expects each enumerated key to start with the normalized prefix. For
                // the key "media/clips/x/1.mp4", the subpath is "x/1.mp4", which keeps nested
                // folders under destinationFolder.
                string subpath = objectKey.Substring(sourceFolder.Length);
                string destinationPath = Path.Combine(destinationFolder, subpath);

                contentStore.GetObject(objectKey, destinationPath);
                objectCount++;
            }
            // The count is zero when the folder has no objects.
            return objectCount;
        }

        public static List<MediaFile> SelectAudioFiles(Guid streamId, IEnumerable<MediaFile> files)
        {
            List<MediaFile> result = new List<MediaFile>();

            // A null input returns an empty list.
            if (files != null)
            {
                foreach (MediaFile mediaFile in files)
                {
                    if (mediaFile.AudioContents != null && mediaFile.AudioContents.Count > 0 && streamId == mediaFile.StreamId)
                        result.Add(mediaFile);
                }
                // Reversing after the sort gives the comparer's descending order; List.Sort is
                // unstable, so equal items have no fixed order.
                result.Sort(AudioBitrateComparer.Instance);
                result.Reverse();
            }

            return result;
        }

        public static List<MediaFile> SelectVideoFiles(Guid streamId, IEnumerable<MediaFile> files)
        {
            List<MediaFile> result = new List<MediaFile>();

            if (files != null)
            {
                foreach (MediaFile mediaFile in files)
                {
                    if (mediaFile.VideoContents != null && mediaFile.VideoContents.Count > 0 && streamId == mediaFile.StreamId)
                        result.Add(mediaFile);
                }
                result.Sort(VideoBitrateComparer.Instance);
                result.Reverse();
            }

            return result;
        }
	}
}
