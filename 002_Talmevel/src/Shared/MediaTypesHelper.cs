/*
 * Maps file names to media file types, builds web storage names for media files, and splits file
 * names into prefix, tag and suffix. MediaFileTypeFromFilename is the core: IsMp4Type and
 * IsAudioOrVideoType classify a name through it. The WebStorage methods chain prefix builders into
 * filename builders that append the type as an extension. EncodeTargetTypes fixes the container
 * type each encode target uses, and MediaQualityLevels holds serializable bitrate, pixel and
 * framerate bounds. The three private type lists are exposed only through read-only wrappers.
 */
namespace Talmevel.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.Serialization;

    // Basic information on supported mime types:
    // https://en.wikipedia.org/wiki/Comparison_of_audio_coding_formats
    // https://en.wikipedia.org/wiki/DjVu
    // https://en.wikipedia.org/wiki/Tag_image_file_format
    // https://www.loc.gov/preservation/digital/formats/fdd/fdd000330.shtml
    // https://docs.microsoft.com/en-us/previous-versions/windows/desktop/ms694193(v%3Dvs.85)

    public static class EncodeTargetTypes
    {
        /// <summary>
        /// Podcast and tablet targets share the same split: mp4 for legacy and download output and
        /// hls for streaming, while audio podcasts use mp4 and the legacy audio target uses mp3.
        /// </summary>
        public static readonly MediaFileType PodcastLegacyFileType = MediaFileType.mp4;
        public static readonly MediaFileType VideoDownloadPodcastFileType = MediaFileType.mp4;
        public static readonly MediaFileType VideoStreamingPodcastFileType = MediaFileType.hls;
        public static readonly MediaFileType TabletLegacyFileType = MediaFileType.mp4;
        public static readonly MediaFileType VideoDownloadTabletFileType = MediaFileType.mp4;
        public static readonly MediaFileType VideoStreamingTabletFileType = MediaFileType.hls;
        public static readonly MediaFileType AudioPodcastFileType = MediaFileType.mp4;
        public static readonly MediaFileType LegacyAudioPodcastFileType = MediaFileType.mp3;
    }

    // All info on parameters taken from Media Encoding & Preview Development Notebook
    [DataContract]
    public class MediaQualityLevels
    {
        /// <summary>
        /// Under DataContract serialization only members marked DataMember are written, so each
        /// bound needs the attribute to survive a round trip. The audio group holds only min and
        /// max bitrate, while the primary, secondary and podcast video groups also hold pixel,
        /// framerate, stream count and resolution factor settings.
        /// </summary>
        [DataMember]
        public int AudioMinBPS { get; set; }

        [DataMember]
        public int AudioMaxBPS { get; set; }

        [DataMember]
        public int PrimaryVideoMinBPS { get; set; }

        [DataMember]
        public int PrimaryVideoMaxBPS { get; set; }

        [DataMember]
        public int PrimaryVideoMinPixels { get; set; }

        [DataMember]
        public int PrimaryVideoMaxPixels { get; set; }

        [DataMember]
        public double PrimaryVideoMinFramerate { get; set; }

        [DataMember]
        public double PrimaryVideoMaxFramerate { get; set; }

        [DataMember]
        public int PrimaryVideoMBRStreamCount { get; set; }

        [DataMember]
        public double PrimaryVideoMBResolutionFactor { get; set; }

        [DataMember]
        public int SecondaryVideoMinBPS { get; set; }

        [DataMember]
        public int SecondaryVideoMaxBPS { get; set; }

        [DataMember]
        public int SecondaryVideoMinPixels { get; set; }

        [DataMember]
        public int SecondaryVideoMaxPixels { get; set; }

        [DataMember]
        public double SecondaryVideoMinFramerate { get; set; }

        [DataMember]
        public double SecondaryVideoMaxFramerate { get; set; }

        [DataMember]
        public int SecondaryVideoMBRStreamCount { get; set; }

        [DataMember]
        public double SecondaryVideoMBResolutionFactor { get; set; }

        // Used by Podcast & Tablet
        [DataMember]
        public int PodcastVideoMinBPS { get; set; }

        [DataMember]
        public int PodcastVideoMaxBPS { get; set; }

        [DataMember]
        public int PodcastVideoMinPixels { get; set; }

        [DataMember]
        public int PodcastVideoMaxPixels { get; set; }

        [DataMember]
        public double PodcastVideoMinFramerate { get; set; }

        [DataMember]
        public double PodcastVideoMaxFramerate { get; set; }

        [DataMember]
        public int PodcastVideoMBRStreamCount { get; set; }

        [DataMember]
        public double PodcastVideoMBResolutionFactor { get; set; }
    }

    public static class MediaTypesHelper
    {
        // This list controls what media types should be shown to the user in the scheduler UI
        private static List<MediaFileType> supportedCanonicalMediaTypes =
            new List<MediaFileType>()
            {
                MediaFileType.mp4
            };

        // Master Media type list - used by soap services, blocking incoming invalid types.
        private static List<MediaFileType> supportedEditStreamMediaTypes =
            new List<MediaFileType>()
            {
                MediaFileType.hls,
                MediaFileType.mp4
            };

        /// <summary>
        /// Legacy counterpart of the edit stream list: hls is absent, and unknown is accepted
        /// alongside mp4.
        /// </summary>
        private static List<MediaFileType> supportedEditStreamMediaTypesLegacy =
            new List<MediaFileType>()
            {
                MediaFileType.mp4,
                MediaFileType.unknown
            };

        // Doesn't include some lesser known media types, such as:
        // OGG, AVS, BPG, MJ2, DJV, DJVU, TGA, JXR, AVIF
        public static bool IsMp4Type(string filename)
        {
            // The filename path maps m4v and m4a extensions to mp4 before this check, so a name
            // such as clip.m4a returns true through the mp4 case.
            return IsMp4Type(MediaFileTypeFromFilename(filename));
        }

        public static bool IsMp4Type(MediaFileType mediaFileType)
        {
            return mediaFileType == MediaFileType.m4a ||
                   mediaFileType == MediaFileType.m4v ||
                   mediaFileType == MediaFileType.mp4;
        }

        public static ReadOnlyCollection<MediaFileType> GetSupportedCanonicalMediaTypes()
        {
            // ReadOnlyCollection wraps the list rather than copying it, so callers cannot add or
            // remove types through the result.
            return new ReadOnlyCollection<MediaFileType>(supportedCanonicalMediaTypes);
        }

        public static ReadOnlyCollection<MediaFileType> GetSupportedEditStreamMediaTypes()
        {
            return new ReadOnlyCollection<MediaFileType>(supportedEditStreamMediaTypes);
        }

        public static ReadOnlyCollection<MediaFileType> GetSupportedEditStreamMediaTypesLegacy()
        {
            return new ReadOnlyCollection<MediaFileType>(supportedEditStreamMediaTypesLegacy);
        }

        // Specifically, returns false for hist, manifest, or unknown file types.
        // Returns true in all other scenarios.
        public static bool IsAudioOrVideoType(string filename)
        {
            var mediaFileType = MediaTypesHelper.MediaFileTypeFromFilename(filename);
            // Any other parsed type counts as audio or video, including ism, rawsample and mp3; a
            // null or empty name does not return false but throws from MediaFileTypeFromFilename.
            if (mediaFileType == MediaFileType.manifest || mediaFileType == MediaFileType.unknown || mediaFileType == MediaFileType.hist)
            {
                return false;
            }
            return true;
        }

        public static MediaFileType MediaFileTypeFromFilename(string filename)
        {
            // An empty name is rejected with ArgumentNullException just like null.
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException();
            }

            // Only the text after the last dot decides most cases, and a name with no dot keeps
            // the whole lowercased name as its single piece; for example, "Lecture.MP4" gives the
            // pieces "lecture" and "mp4".
            List<string> pieces = new List<string>(filename.ToLower().Split('.'));
            // Check for our special ism MediaFileType
            if (pieces.Last() == "ismv" || pieces.Last() == "isma")
            {
                return MediaFileType.ism;
            }

            // Check for our special hist MediaFileType
            if (filename.ToLower().EndsWith(".HIST.dat".ToLower()))
            {
                // The full name is compared case-insensitively, so "a.Hist.DAT" matches even
                // though its last piece is only "dat".
                return MediaFileType.hist;
            }

            // Not sure why this special case only applies to ISMs, but this is how the original code was structured
            if (pieces.Last().Contains(MediaFileType.ism.ToString()))
            {
                // The ismv and isma check must stay ahead of this one, since both contain ism and
                // would otherwise come back as manifest; "x.ism" or "x.ismc" lands here.
                return MediaFileType.manifest;
            }

            // Special case for media formats with '.mp4' extensions
            if (pieces.Last() == MediaFileType.m4v.ToString() || pieces.Last() == MediaFileType.m4a.ToString())
            {
                return MediaFileType.mp4;
            }
            else if (pieces.Last() == "panra" || pieces.Last() == "panrv")
            {
                // The panra and panrv extensions share the rawsample type.
                return MediaFileType.rawsample; 
            }

            try
            {
                // Parses the last piece against the enum names, ignoring case; "x.mp3" gives mp3,
                // while an extension matching no name makes Enum.Parse throw and falls through to
                // unknown.
                return (MediaFileType)Enum.Parse(typeof(MediaFileType), pieces.Last(), true);
            }
            catch
            {
                return MediaFileType.unknown;
            }
        }

        public static string WebStorageMediaFilePrefix(Guid deliveryID, Guid fileID)
        {
            // Delegates with no parent session, giving "{deliveryID}-{fileID}" with no folder
            // part.
            return WebStorageMediaFilePrefix(null, deliveryID, fileID);
        }

        public static string WebStorageMediaFilePrefix(Guid? parentSessionID, Guid deliveryID, Guid fileID)
        {
            string webStorageFilePrefix = null;

            if (parentSessionID.HasValue)
            {
                // A parent session becomes a folder ahead of the name, joined with a backslash, as
                // in "{session}\{delivery}-{file}".
                webStorageFilePrefix = string.Format("{0}\\{1}-{2}", parentSessionID.Value, deliveryID, fileID);
            }
            else
            {
                webStorageFilePrefix = string.Format("{0}-{1}", deliveryID, fileID);
            }

            return webStorageFilePrefix;
        }

        public static string WebStorageMediaFilename(Guid deliveryID, Guid fileID, MediaFileType mediaFiletype)
        {
            return WebStorageMediaFilename(null, deliveryID, fileID, mediaFiletype);
        }

        public static string WebStorageMediaFilename(string webStoragePrefix, MediaFileType mediaFileType)
        {
            // The argument check rules out ism before any name is built, so smooth streaming
            // output needs a different naming path.
            ChkArg.IsTrue(MediaFileType.ism != mediaFileType, "Method does not support SSF MediaFileType. Use alternative method for obtaining WebStorageMediaFilename");
            if (mediaFileType == MediaFileType.hls)
            {
                // HLS output is a folder named like a file that holds master.m3u8; prefix "S\d-f"
                // gives "s\d-f.hls\master.m3u8". The whole string is lowercased, prefix included.
                return string.Format("{0}.{1}\\master.m3u8", webStoragePrefix, mediaFileType).ToLower();
            }
            return string.Format("{0}.{1}", webStoragePrefix, mediaFileType).ToLower();
        }

        public static string WebStorageMediaFilename(Guid? parentSessionID, Guid deliveryID, Guid deliveryFileID, MediaFileType mediaFiletype)
        {
            string fileName = MediaTypesHelper.WebStorageMediaFilePrefix(parentSessionID, deliveryID, deliveryFileID);
            return MediaTypesHelper.WebStorageMediaFilename(fileName, mediaFiletype);
        }

        public static string WebStorageMediaFilename(Guid? parentSessionID, Guid deliveryID, Guid deliveryFileID, string mediaFileTag, MediaFileType mediaFiletype)
        {
            // The tag sits between prefix and extension, so tag AUDIO with mp4 yields
            // "{delivery}-{file}.audio.mp4" after lowercasing.
            string fileName = String.Join(".", MediaTypesHelper.WebStorageMediaFilePrefix(parentSessionID, deliveryID, deliveryFileID), mediaFileTag);
            return MediaTypesHelper.WebStorageMediaFilename(fileName, mediaFiletype);
        }

        public static string GetFilenamePrefix(string filepath)
        {
            // Keeps the directory and drops everything from the first dot of the file name onward.
            return Win32.PathCombine(Win32.GetDirectoryName(filepath), GetFilenamePrefixWithoutPath(filepath));
        }

        public static string GetFilenamePrefixAndTag(string filepath)
        {
            return Win32.PathCombine(Win32.GetDirectoryName(filepath), GetFilenamePrefixAndTagWithoutPath(filepath));
        }

        public static string GetFilenamePrefixAndTagWithoutPath(string filepath)
        {
            string filename = Win32.GetFileName(filepath);
            string tag = GetTagFromFilename(filename);

            int index = 0;
            if (string.IsNullOrEmpty(tag))
            {
                index = filename.IndexOf('.');
            }
            else
            {
                // The cut falls just after the first case-insensitive occurrence of the tag;
                // "abc-AUDIO.x.mp4" finds AUDIO at 4, making the index 9 and the result
                // "abc-AUDIO".
                index = filename.IndexOf(tag, StringComparison.InvariantCultureIgnoreCase) + tag.Length;
            }

            // An index of 0, from a name starting with a dot, keeps the whole name, as does -1
            // when no dot exists.
            if (index > 0)
            {
                return filename.Remove(index);
            }

            return filename;
        }

        public static string GetFilenamePrefixWithoutPath(string filepath)
        {
            string filename = Win32.GetFileName(filepath);
            int index = filename.IndexOf(".", StringComparison.InvariantCultureIgnoreCase);
            if (index > 0)
            {
                return filename.Remove(index);
            }
            return filename;
        }

        public static string GetFilenameSuffix(string filepath)
        {
            string filename = Win32.GetFileName(filepath);
            // Adding one turns a missing dot (-1) into 0, which fails the test below and returns
            // the whole name; "a.b.mp4" returns "b.mp4", everything after the first dot.
            int index = filename.IndexOf(".", StringComparison.InvariantCultureIgnoreCase) + 1;

            if (index > 0)
            {
                return filename.Substring(index);
            }

            return filename;
        }

        public static string GetTagFromFilename(string filepath)
        {
            string filename = Win32.GetFileName(filepath);

            // Checks run in a fixed order and the first hit wins, so a name containing both AUDIO
            // and SCREEN reports AUDIO. A match can be a substring anywhere in the name, not only
            // a whole segment.
            if (0 <= filename.IndexOf("AUDIO", StringComparison.InvariantCultureIgnoreCase))
            {
                return "AUDIO";
            }

            if (0 <= filename.IndexOf("DV", StringComparison.InvariantCultureIgnoreCase))
            {
                return "DV";
            }

            if (0 <= filename.IndexOf("OBJECT", StringComparison.InvariantCultureIgnoreCase))
            {
                return "OBJECT";
            }

            if (0 <= filename.IndexOf("SCREEN", StringComparison.InvariantCultureIgnoreCase))
            {
                return "SCREEN";
            }

            if (0 <= filename.IndexOf("SLIDES", StringComparison.InvariantCultureIgnoreCase))
            {
                return "SLIDES";
            }

            if (0 <= filename.IndexOf("EDIT", StringComparison.InvariantCultureIgnoreCase))
            {
                return "EDIT";
            }
                
            // Null means no known tag, which GetFilenamePrefixAndTagWithoutPath treats as a cut at
            // the first dot.
            return null;
        }

        public static bool FilenameContainsTag(string tag, string filepath)
        {
            // Unlike GetTagFromFilename, this searches the whole path, directories included, and
            // compares ordinally rather than with the invariant culture.
            return 0 <= filepath.IndexOf(tag, StringComparison.OrdinalIgnoreCase);
        }

        public static string WebStorageLegacyTabletFilePrefix(Guid? parentSessionID, Guid deliveryID, Guid viewerFileID)
        {
            string webStorageFilePrefix = null;

            if (parentSessionID.HasValue)
            {
                // Same layout as WebStorageMediaFilePrefix, with the tablet target name appended
                // as a third hyphenated part.
                webStorageFilePrefix = string.Format("{0}\\{1}-{2}-{3}", parentSessionID.Value, deliveryID, viewerFileID, MediaTargetType.tablet);
            }
            else
            {
                webStorageFilePrefix = string.Format("{0}-{1}-{2}", deliveryID, viewerFileID, MediaTargetType.tablet);
            }

            return webStorageFilePrefix;
        }

        public static string WebStorageLegacyTabletFilename(Guid? parentSessionID, Guid deliveryID, Guid viewerFileID)
        {
            string webStorageFilename = null;

            if (parentSessionID.HasValue)
            {
                // Appends the legacy tablet type as the extension, giving
                // "{delivery}-{viewer}-tablet.mp4"; unlike WebStorageMediaFilename, the result is
                // not lowercased.
                webStorageFilename = string.Format("{0}\\{1}-{2}-{3}.{4}", parentSessionID.Value, deliveryID, viewerFileID, MediaTargetType.tablet, EncodeTargetTypes.TabletLegacyFileType);
            }
            else
            {
                webStorageFilename = string.Format("{0}-{1}-{2}.{3}", deliveryID, viewerFileID, MediaTargetType.tablet, EncodeTargetTypes.TabletLegacyFileType);
            }

            return webStorageFilename;
        }
    }
}
