using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Shared;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using System;
using System.IO;

namespace Talmevel.Media.Sanitization
{
    public class CorruptionSanitizerUtil
    {
        /// <summary>
        /// The tag that is appended to the file name in front of the extension for sanitized files.
        /// </summary>
        public static readonly string SanitizedFileTag = "sanitized";

        /// <summary>
        /// The suffix that must be at the end of any file name for the file to be considered sanitized.
        /// </summary>
        public static readonly string FilenameSuffix = "_" + SanitizedFileTag + ".m4a";

        /// <summary>
        /// Given the file path for a sanitized media file, yields the filename that the file would have
        /// if it were never sanitized. 
        /// </summary>
        public static string ComposeOriginalFilename(MediaFile sanitizedFile)
        {
            ChkArg.IsNotNull(sanitizedFile, nameof(sanitizedFile));
            ChkArg.IsNotNullOrWhiteSpace(sanitizedFile.Location, "{0}.{1}", nameof(sanitizedFile), nameof(sanitizedFile.Location));
            // Guarantees the stem ends with "_sanitized" in any case, so the Substring length
            // below is never negative.
            ChkExpect.IsTrue(IsTranscodedMediaFile(sanitizedFile),
                             "sanitizedFile.Location is not consistent with the name of a sanitized file.  The current value is:  " + sanitizedFile.Location);

            // Extract the original filename by removing the SanitizedFileTag from the end of the file name
            string originalFilename = Path.GetFileNameWithoutExtension(sanitizedFile.Location);
            string originalFileExtension = "_" + SanitizedFileTag;
            // Drops the 10-character "_sanitized" tag from the stem. For example,
            // "talk.wav_sanitized.MP3" gives "talk.wav", the original name including its
            // extension.
            originalFilename = originalFilename.Substring(0, (originalFilename.Length - originalFileExtension.Length));
            return originalFilename;
        }

        /// <summary>
        /// Composes a filename in the standard convention for Talmevel transcoded media files.
        /// This file name will not have a path, just the file name.
        /// </summary>
        public static string ComposeSanitizedFilename(MediaFile originalFile)
        {
            ChkExpect.IsNotNull(originalFile, nameof(originalFile));
            ChkExpect.IsNotNullOrWhiteSpace(originalFile.Location, "{0}.{1}", nameof(originalFile), nameof(originalFile.Location));

            // Audio and video become MP4, audio only becomes M4A, and video only becomes M4V (the endings
            // CorruptionSanitizerStorageBehavior maps back to the originals). A file with neither throws.
            MediaFileType fileType = MediaFileType.unknown;
            if (originalFile.HasAudio && originalFile.HasVideo)
            {
                fileType = MediaFileType.mp4;
            }
            else if (originalFile.HasAudio)
            {
                fileType = MediaFileType.m4a;
            }
            else if (originalFile.HasVideo)
            {
                fileType = MediaFileType.m4v;
            }
            else
            {
                throw new InvalidOperationException("The media file has no audio or video: " + originalFile.Location);
            }

            string originalFilename = Path.GetFileName(originalFile.Location);
            // The file type is written as its enum name. The original extension stays in the name,
            // so ComposeOriginalFilename can restore it.
            return String.Format("{0}_{1}.{2}",
                                 originalFilename,
                                 SanitizedFileTag,
                                 fileType);
        }

        public static string ComposeSanitizedFilePath(MediaFile originalFile)
        {
            // Places the file in a "transcodecache" folder beside the original. originalFile is
            // not checked here before use.
            return Path.Combine(Path.GetDirectoryName(originalFile.Location), @"transcodecache", ComposeSanitizedFilename(originalFile));
        }

        public static bool IsTranscodedMediaFile(MediaFile mediaFile)
        {
            ChkArg.IsNotNull(mediaFile, nameof(mediaFile));
            ChkArg.IsNotNullOrEmpty(mediaFile.Location, nameof(mediaFile.Location));

            // Checks only the stem, ignoring case, so any extension counts. FilenameSuffix is not
            // used by this check.
            return Path.GetFileNameWithoutExtension(mediaFile.Location).EndsWith($"_{SanitizedFileTag}", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
