namespace Talmevel.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using Talmevel.Common;
    using Talmevel.Common.Helpers;
    using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
    using Talmevel.Shared.Locations;

    /// <summary>
    /// A utility class to perform various media type operations.
    /// </summary> 
    public static class MediaTypesHelper
    {
        /// <summary>
        /// This is shared static state; callers receive only read-only wrappers so the lists cannot
        /// change after type initialization.
        /// </summary>
        private static readonly List<MediaFileType> supportedCanonicalMediaTypes = new List<MediaFileType>()
        {
            MediaFileType.mp4,
        };

        private static readonly List<MediaFileType> supportedEditStreamMediaTypes = new List<MediaFileType>()
        {
            MediaFileType.hls,
            MediaFileType.mp4
        };

        // Constant values for the previous TimelineMedia entry, also known as
        // supportedEditStreamMediaTypes. Used to convert between legacy and new MR rows.
        private static readonly List<MediaFileType> supportedEditStreamMediaTypesLegacy = new List<MediaFileType>()
        {
            MediaFileType.mp4,
            MediaFileType.unknown
        };

        /// <summary>
        /// Determines if a media type is a MP4 container type, such as m4a, m4v, or mp4.
        /// </summary>
        /// <param name="filename">The media type to examine.</param>
        /// <returns>A value indicating whether the media type is an MP4 container type.</returns>
        public static bool IsMp4Type(string filename)
        {
            return MediaTypesHelper.IsMp4Type(MediaTypesHelper.MediaFileTypeFromFilename(filename));
        }

        /// <summary>
        /// Determines if a media type is a MP4 container type, such as m4a, m4v, or mp4.
        /// </summary>
        /// <param name="mediaFileType">The media type to examine.</param>
        /// <returns>A value indicating whether the media type is an MP4 container type.</returns>
        public static bool IsMp4Type(MediaFileType mediaFileType)
        {
            return (mediaFileType == MediaFileType.m4a || mediaFileType == MediaFileType.m4v || mediaFileType == MediaFileType.mp4);
        }

        /// <summary>
        /// Returns the supported canonical stream media types.
        /// </summary>
        /// <returns>The supported canonical stream media types.</returns>
        public static ReadOnlyCollection<MediaFileType> GetSupportedCanonicalMediaTypes()
        {
            return supportedCanonicalMediaTypes.AsReadOnly();
        }

        /// <summary>
        /// Returns the edit stream media types.
        /// </summary>
        /// <returns>The edit stream media types.</returns>
        public static ReadOnlyCollection<MediaFileType> GetSupportedEditStreamMediaTypes()
        {
            return supportedEditStreamMediaTypes.AsReadOnly();
        }

        /// <summary>
        /// Returns the edit stream media types.
        /// </summary>
        /// <returns>The edit stream media types.</returns>
        public static ReadOnlyCollection<MediaFileType> GetSupportedEditStreamMediaTypesLegacy()
        {
            return supportedEditStreamMediaTypesLegacy.AsReadOnly();
        }


        /// <summary>
        /// Determines whether the specified file is an audio or video file supported
        /// by the Talmevel system, such as a .mp4 or .wmv file.
        /// </summary>
        /// <param name="filename">The name of the file to be examined.</param>
        /// <returns>A value indicating whether the file is an audio or video file.</returns>
        public static bool IsAudioOrVideoType(string filename)
        {
            MediaFileType type = MediaTypesHelper.MediaFileTypeFromFilename(filename);

            // Manifests, histograms and unrecognised extensions are not playable media; every
            // other type counts as audio or video. A null or empty name throws from the call
            // above.
            if (type == MediaFileType.manifest || type == MediaFileType.unknown || type == MediaFileType.hist)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines the type of media from the specified file path. For example, media files ending in .wmv
        /// are of type MediaFileType.wmv, and media files ending in .mp4 are of type MediaFileType.mp4.
        /// </summary>
        /// <param name="filename">The path of the media file.</param>
        /// <returns>A value identifying the type of media file.</returns>
        /// <exception cref="ArgumentNullException">If the specified filename is null or empty.</exception>
        public static MediaFileType MediaFileTypeFromFilename(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException();
            }

            // The name is lower-cased before splitting, so extension matching ignores case. A name
            // with no dot yields a single part, and that whole name is treated as the extension.
            List<string> filenameParts = new List<string>(filename.ToLower().Split(new char[] { '.' }));
            // The smooth-streaming track files .ismv and .isma map to ism and must be checked
            // before the broader "contains ism" test below, which would otherwise call them
            // manifests.
            if ((filenameParts.Last() == "ismv") || (filenameParts.Last() == "isma"))
            {
                return MediaFileType.ism;
            }

            // Histogram check should occur before the check if filename contains 'ism' (all histogram file names seem to
            // contain the string 'ism' in them).
            if (FileLocations.IsHistogramFilename(filename))
            {
                return MediaFileType.hist;
            }

            // Any extension containing "ism" (for example "ism" or "ismc") is classed as a
            // manifest once the track and histogram cases have been ruled out.
            if (filenameParts.Last().Contains("ism"))
            {
                return MediaFileType.manifest;
            }

            // m4v and m4a fold into mp4 here, so this method never returns the m4a or m4v values
            // even though IsMp4Type accepts them.
            if (filenameParts.Last() == "m4v" || filenameParts.Last() == "m4a")
            {
                return MediaFileType.mp4;
            }

            if (filenameParts.Last() == "panra" || filenameParts.Last() == "panrv")
            {
                return MediaFileType.rawsample;
            }

            try
            {
                // The parse ignores case and accepts any enum member name, and also numeric
                // strings, so an extension such as "2" can parse to whichever member has that
                // value.
                return (MediaFileType)Enum.Parse(typeof(MediaFileType), filenameParts.Last(), true);
            }
            catch
            {
                // Any parse failure, for example an extension that is not an enum name, is
                // reported as unknown rather than thrown.
                return MediaFileType.unknown;
            }
        }

        /// <summary>
        /// The file name prefix that ought to be used when uploading new media to the web storage system.
        /// </summary>
        /// <param name="deliveryID">The id of the delivery being uploaded.</param>
        /// <param name="fileID">The id of the file that the media will belong to.</param>
        /// <returns>The appropriate media name prefix.</returns>
        public static string WebStorageMediaFilePrefix(Guid deliveryID, Guid fileID)
        {
            return WebStorageMediaFilePrefix(null, deliveryID, fileID);
        }

        /// <summary>
        /// The file name prefix that ought to be used when uploading new media to the web storage system.
        /// </summary>
        /// <param name="parentSessionID">Session containing this media</param>
        /// <param name="deliveryID">The id of the delivery being uploaded.</param>
        /// <param name="fileID">The id of the file that the media will belong to.</param>
        /// <returns>The appropriate media name prefix.</returns>
        public static string WebStorageMediaFilePrefix(Guid? parentSessionID, Guid deliveryID, Guid fileID)
        {
            string webStoragePrefix = null;
            if (parentSessionID != null)
            {
                // With a session the prefix becomes a subdirectory: "{session}\{delivery}-{file}".
                // The Guids are formatted in the default "D" style.
                webStoragePrefix = Path.Combine(string.Format("{0}", parentSessionID.Value), string.Format("{0}-{1}", deliveryID, fileID));
            }
            else
            {
                webStoragePrefix = string.Format("{0}-{1}", deliveryID, fileID);
            }

            return webStoragePrefix;
        }

        /// <summary>
        /// The file name that ought to be used when uploading new media to the web storage system.
        /// </summary>
        /// <param name="deliveryID">The id of the delivery being uploaded.</param>
        /// <param name="fileID">The id of the file that the media will belong to.</param>
        /// <param name="mediaFiletype">The media file type being uploaded.</param>
        /// <returns>The appropriate media filename.</returns>
        public static string WebStorageMediaFilename(Guid deliveryID, Guid fileID, MediaFileType mediaFiletype)
        {
            return MediaTypesHelper.WebStorageMediaFilename(null, deliveryID, fileID, mediaFiletype);
        }

        /// <summary>
        /// The file name that ought to be used when uploading new media to the web storage system.
        /// </summary>
        /// <param name="webStoragePrefix">The prefix of media filename for the web storage.
        /// Should only use this for adaptive streams (i.e. HLS or ISM)</param>
        /// <param name="mediaFileType">The media file type being uploaded.</param>
        /// <returns>The appropriate media filename.</returns>
        public static string WebStorageMediaFilename(string webStoragePrefix, MediaFileType mediaFileType)
        {
            // ISM is rejected here because its storage name is not produced by this
            // prefix-plus-extension scheme.
            ChkArg.IsTrue(MediaFileType.ism != mediaFileType, "Method does not support SSF MediaFileType. Use alternative method for obtaining WebStorageMediaFilename");

            if (mediaFileType == MediaFileType.hls)
            {
                // HLS is stored as a folder named "{prefix}.hls" that holds master.m3u8, and the
                // returned path points at that playlist.
                return Path.Combine(string.Format("{0}.{1}", webStoragePrefix, mediaFileType), "master.m3u8").ToLower();
            }

            // The whole result is lower-cased, including the prefix and any tag, so names built
            // from mixed-case tags always come out lower case.
            return string.Format("{0}.{1}", webStoragePrefix, mediaFileType).ToLower();
        }

        /// <summary>
        /// The file name that ought to be used when uploading new media to the web storage system.
        /// </summary>
        /// <param name="parentSessionID">Session containing this media</param>
        /// <param name="deliveryID">The id of the delivery being uploaded.</param>
        /// <param name="deliveryFileID">The id of the file that the media will belong to.</param>
        /// <param name="mediaFiletype">The media file type being uploaded.</param>
        /// <returns>The appropriate media filename.</returns>
        public static string WebStorageMediaFilename(Guid? parentSessionID, Guid deliveryID, Guid deliveryFileID, MediaFileType mediaFiletype)
        {
            return MediaTypesHelper.WebStorageMediaFilename(MediaTypesHelper.WebStorageMediaFilePrefix(parentSessionID, deliveryID, deliveryFileID), mediaFiletype);
        }

        /// <summary>
        /// The file name that ought to be used when uploading new media to the web storage system.
        /// </summary>
        /// <param name="parentSessionID">Session containing this media</param>
        /// <param name="deliveryID">The id of the delivery being uploaded.</param>
        /// <param name="deliveryFileID">The id of the file that the media will belong to.</param>
        /// <param name="mediaFileTag">The tag associated with the file being saved.</param>
        /// <param name="mediaFiletype">The media file type being uploaded.</param>
        /// <returns>The appropriate media filename.</returns>
        public static string WebStorageMediaFilename(
            Guid? parentSessionID, 
            Guid deliveryID, 
            Guid deliveryFileID, 
            string mediaFileTag, 
            MediaFileType mediaFiletype)
        {
            // The tag is joined with a dot, for example "{delivery}-{file}.audio.mp4" after
            // lower-casing. A null tag leaves a trailing dot before the extension.
            string webStoragePrefix = String.Join(
                ".",
                MediaTypesHelper.WebStorageMediaFilePrefix(parentSessionID, deliveryID, deliveryFileID), 
                mediaFileTag);
            return MediaTypesHelper.WebStorageMediaFilename(webStoragePrefix, mediaFiletype);
        }

        /// <summary>
        /// Provides a filename prefix from the provided file path, keeping the directory and
        /// stripping everything from the first '.' of the filename away.
        /// E.g. Input:  "C:\webcasts\guid\_WebStorage\webcastiD-guid1-.wmv" Output "C:\webcasts\guid\_WebStorage\webcastiD-guid1-"
        ///      Input:  "C:\webcasts\guid\_WebStorage\webcastid-guid1-.AUDIO.wmv" Output C:\webcasts\guid\_WebStorage\webcastid-guid1-
        ///      Input:  "C:\webcasts\guid\_WebStorage\webcastid-guid1.wmv" Output C:\webcasts\guid\_WebStorage\webcastid-guid1
        /// </summary>
        /// <param name="filepath">The filepath that holds the filename that we want to get the prefix from.</param>
        /// <returns>Returns the filename prefix.</returns>
        public static string GetFilenamePrefix(string filepath)
        {
            return PathHelpers.PathCombine(
                Path.GetDirectoryName(filepath),
                MediaTypesHelper.GetFilenamePrefixWithoutPath(filepath));
        }

        /// <summary>
        /// Provides a filename prefix, including the media format tag if present, from the provided file path.
        /// E.g. Input:  "C:\webcasts\guid\_WebStorage\webcastiD-guid1-.wmv" Output "C:\webcasts\guid\_WebStorage\webcastiD-guid1-"
        ///      Input:  "C:\webcasts\guid\_WebStorage\webcastid-guid1-.AUDIO.wmv" Output C:\webcasts\guid\_WebStorage\webcastid-guid1-.AUDIO
        ///      Input:  "C:\webcasts\guid\_WebStorage\webcastid-guid1.wmv" Output C:\webcasts\guid\_WebStorage\webcastid-guid1
        /// </summary>
        /// <param name="filepath">The filepath that holds the filename that we want to get the prefix from.</param>
        /// <returns>Returns the filename prefix.</returns>
        public static string GetFilenamePrefixAndTag(string filepath)
        {
            return PathHelpers.PathCombine(
                Path.GetDirectoryName(filepath),
                MediaTypesHelper.GetFilenamePrefixAndTagWithoutPath(filepath));
        }

        /// <summary>
        /// Provides a filename prefix, including the media format tag if present, from the provided file path,
        /// without the directory.
        /// E.g. Input:  "C:\webcasts\guid\_WebStorage\webcastiD-guid1-.wmv" Output "webcastiD-guid1-"
        ///      Input:  "C:\webcasts\guid\_WebStorage\webcastid-guid1-.AUDIO.wmv" Output webcastid-guid1-.AUDIO
        ///      Input:  "C:\webcasts\guid\_WebStorage\webcastid-guid1.wmv" Output webcastid-guid1
        /// </summary>
        /// <param name="filepath">The filepath that holds the filename that we want to get the prefix from.</param>
        /// <returns>Returns the filename prefix with the media format tag.</returns>
        public static string GetFilenamePrefixAndTagWithoutPath(string filepath)
        {
            string fileName = Path.GetFileName(filepath);

            string fileTag = GetTagFromFilename(fileName);

            int prefixLength = 0;
            if (string.IsNullOrEmpty(fileTag))
            {
                // Without a tag the prefix ends at the first dot; IndexOf gives -1 when there is
                // no dot, and the guard below then returns the whole name.
                prefixLength = fileName.IndexOf('.');
            }
            else
            {
                // The prefix runs through the first case-insensitive occurrence of the tag.
                // Because GetTagFromFilename matches anywhere, a tag found inside the base name
                // (for example "DV" within a guid) cuts the prefix there.
                prefixLength = fileName.IndexOf(fileTag, StringComparison.InvariantCultureIgnoreCase) + fileTag.Length;
            }

            // A result of 0 (name starting with a dot) or -1 keeps the full file name, because
            // Remove(0) would return an empty string.
            if (prefixLength > 0)
            {
                return fileName.Remove(prefixLength);
            }

            return fileName;
        }

        /// <summary>
        /// Gets the filename prefix without it's path. This is basically everything from the first "." on stripped away.
        /// E.g. Input:  "webcastiD-guid1-.wmv" Output "webcastiD-guid1-"
        ///      Input:  "webcastid-guid1-.AUDIO.wmv" Output webcastid-guid1-
        ///      Input:  "webcastid-guid1.wmv" Output webcastid-guid1
        /// </summary>
        /// <param name="filepath">The filepath that holds the filename that we want to get the prefix from.</param>
        /// <returns>Returns the filename prefix without the path.</returns>
        public static string GetFilenamePrefixWithoutPath(this string filepath)
        {
            string fileName = Path.GetFileName(filepath);
            // A leading dot at index 0 fails the > 0 test, so names such as ".wmv" are returned
            // unchanged.
            int suffixLength = fileName.IndexOf(".", StringComparison.InvariantCultureIgnoreCase);
            if (suffixLength > 0)
            {
                return fileName.Remove(suffixLength);
            }

            return fileName;
        }

        /// <summary>
        /// Gets the filename suffix from a filepath. This is basically everything after the first "." of the filename.
        /// E.g. Input:  "webcastiD-guid1-.wmv" Output "wmv"
        ///      Input:  "webcastid-guid1-.AUDIO.wmv" Output "AUDIO.wmv"
        ///      Input:  "webcastid-guid1-.wmv" Output "wmv"
        /// </summary>
        /// <param name="filepath">The filepathe that holds the filename suffix that we want to get.</param>
        /// <returns>Returns the filename suffix.</returns>
        public static string GetFilenameSuffix(string filepath)
        {
            string fileName = Path.GetFileName(filepath);
            // Adding one makes "no dot" (-1) become 0, which fails the test and returns the whole
            // name, while a dot at index 0 gives 1 and strips it.
            int suffixLength = fileName.IndexOf(".", StringComparison.InvariantCultureIgnoreCase) + 1;
            if (suffixLength > 0)
            {
                return fileName.Substring(suffixLength);
            }

            return fileName;
        }

        /// <summary>
        /// Retrieves and decodes the content type from the specified file name.
        /// </summary>
        /// <param name="filepath">The filename.</param>
        /// <returns>The content type.</returns>
        public static string GetTagFromFilename(string filepath)
        {
            string fileName = Path.GetFileName(filepath);

            // The tags are tested in fixed order and only the first match is returned, so
            // "x.AUDIO.SCREEN.wmv" gives AUDIO. Matching is by substring anywhere in the name, not
            // per segment.
            if (0 <= fileName.IndexOf("AUDIO", StringComparison.InvariantCultureIgnoreCase))
            {
                return "AUDIO";
            }

            if (0 <= fileName.IndexOf("DV", StringComparison.InvariantCultureIgnoreCase))
            {
                return "DV";
            }

            if (0 <= fileName.IndexOf("OBJECT", StringComparison.InvariantCultureIgnoreCase))
            {
                return "OBJECT";
			}

			if (0 <= fileName.IndexOf("SCREEN", StringComparison.InvariantCultureIgnoreCase))
			{
				return "SCREEN";
			}

			if (0 <= fileName.IndexOf("SLIDES", StringComparison.InvariantCultureIgnoreCase))
			{
				return "SLIDES";
			}
	
			if (0 <= fileName.IndexOf("EDIT", StringComparison.InvariantCultureIgnoreCase))
			{
				return "EDIT";
			}

			// Null means no known tag. GetFilenamePrefixAndTagWithoutPath relies on this to fall
			// back to the first dot.
			return null;
        }

        /// <summary>
        /// Determines whether or not the given tag, such as "DV" or "AUDIO" is present in the given file path, ignoring case.
        /// e.g. FilenameContainsTag("AUDIO", "my-course.AUDIO.wmv") is true.
        /// </summary>
        /// <param name="tag">The tag to search for.</param>
        /// <param name="filepath">The path to the file to examine.</param>
        /// <returns>Returns true if the given tag is present in the given file path, false otherwise.</returns>
        public static bool FilenameContainsTag(string tag, string filepath)
        {
            // This uses an ordinal comparison and searches the full path, directories included,
            // whereas GetTagFromFilename looks only at the file name.
            return 0 <= filepath.IndexOf(tag, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Converts legacy MediaFileType into PPN ContainerType
        /// </summary>
        /// <param name="containerType">Container Type</param>
        public static ContainerType? Convert(MediaFileType? containerType)
        {
            ContainerType? containerTypeOut = null;
            // A null input stays null rather than falling into the default mapping below.
            if (containerType != null)
            {
                containerTypeOut = MediaTypesHelper.Convert(containerType.Value);
            }

            return containerTypeOut;
        }

        /// <summary>
        /// Converts legacy MediaFileType into PPN ContainerType
        /// </summary>
        /// <param name="containerType">Container Type</param>
        public static ContainerType Convert(MediaFileType containerType)
        {
            switch (containerType)
            {
                case MediaFileType.wmv:
                    return ContainerType.WMV;
                case MediaFileType.ism:
                    return ContainerType.ISM;
                case MediaFileType.mp4:
                case MediaFileType.m4a:
                case MediaFileType.m4v:
                    return ContainerType.MP4;
                case MediaFileType.mp3:
                    return ContainerType.MP3;
                case MediaFileType.mov:
                    return ContainerType.MOV;
                case MediaFileType.avi:
                    return ContainerType.AVI;
                case MediaFileType.hls:
                    return ContainerType.HLS;
                case MediaFileType.rawsample:
                    return ContainerType.RAWSAMPLE;
                case MediaFileType.webm:
                    return ContainerType.WEBM;
                case MediaFileType.mkv:
                    return ContainerType.MKV;
                // Unknown and any unlisted value such as manifest or hist map to WMV, so the
                // mapping is lossy and does not round-trip.
                case MediaFileType.unknown:
                default:
                    return ContainerType.WMV;
            }
        }

        /// <summary>
        /// Converts PPN ContainerType into legacy MediaFileType
        /// </summary>
        /// <param name="containerType">Container Type</param>
        public static MediaFileType? Convert(ContainerType? containerType)
        {
            MediaFileType? containerTypeOut = null;
            if (containerType != null)
            {
                containerTypeOut = MediaTypesHelper.Convert(containerType.Value);
            }

            return containerTypeOut;
        }

        /// <summary>
        /// Converts PPN ContainerType into legacy MediaFileType
        /// </summary>
        /// <param name="containerType">Container Type</param>
        public static MediaFileType Convert(ContainerType containerType)
        {
            switch (containerType)
            {
                case ContainerType.WMV:
                    return MediaFileType.wmv;
                case ContainerType.ISM:
                    return MediaFileType.ism;
                case ContainerType.MP4:
                    return MediaFileType.mp4;
                case ContainerType.MP3:
                    return MediaFileType.mp3;
                case ContainerType.MOV:
                    return MediaFileType.mov;
                case ContainerType.AVI:
                    return MediaFileType.avi;
                case ContainerType.HLS:
                    return MediaFileType.hls;
                case ContainerType.RAWSAMPLE:
                    return MediaFileType.rawsample;
                case ContainerType.WEBM:
                    return MediaFileType.webm;
                case ContainerType.MKV:
                    return MediaFileType.mkv;
                // WEBM and MKV have legacy values here and in the reverse mapping, so they
                // survive a round trip.
                case ContainerType.Other:
                default:
                    return MediaFileType.wmv;
            }
        }
    }
}
