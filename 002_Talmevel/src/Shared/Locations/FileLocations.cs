/*
 * Builds relative names and paths for stored media, archives and logs from GUIDs, tags and format
 * strings, and turns free-form sub-paths into normalised slash-separated URL stems. Every member
 * is static and holds no state of its own, apart from the public delegate and expression fields in
 * the nested Linq classes. Folder helpers nest: the per-session overloads put the session id in
 * front of the single-id result, which itself builds on ETFolderName. TaggedFilename runs through
 * a compiled copy of an expression tree, so queries and in-memory code produce the same names.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;

using Talmevel.Shared.AV;
using Talmevel.Shared.Helpers;

namespace Talmevel.Shared.Locations
{
    /// <summary>
    /// Contains static methods to build filenames
    /// </summary>
    public static class FileLocations
    {
        /// <summary>
        /// Returns the Url Stem for the server
        /// </summary>
        public static string ConditionUrlStem(string subPath, params object[] args)
        {
            // String.Format throws FormatException when subPath has braces that don't match args,
            // so literal braces must be doubled.
            subPath = String.Format(subPath, args);
            // Splitting on both '/' and '\' drops leading, trailing and repeated separators. Empty
            // entries are removed before Trim, so a whitespace-only segment still yields an empty
            // part, giving "a//b". Example: "Foo\{0}/ Bar " with "X" becomes "foo/x/bar".
            // SecurityElement.Escape then turns XML-special characters such as & and < into
            // entities.
            var locationParts =
                subPath.Split("/\\".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                .Select(pathSegment => SecurityElement.Escape(pathSegment.Trim().ToLowerInvariant()));
            return String.Join("/", locationParts.ToArray());
        }

        /// <summary>
        /// Same as ConditionUrlStem but keeps the original letter case of each segment.
        /// </summary>
        public static string ConditionUrlStemPreserveCase(string subPath, params object[] args)
        {
            subPath = String.Format(subPath, args);
            var locationParts =
                subPath.Split("/\\".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                .Select(pathSegment => SecurityElement.Escape(pathSegment.Trim()));
            return String.Join("/", locationParts.ToArray());
        }

        /// <summary>
        /// Same splitting, trimming and lower-casing as ConditionUrlStem, but each segment goes
        /// through StringHelpers.SecurityElementUnescape instead of being escaped.
        /// </summary>
        public static string ConditionUrlStemUnescape(string subPath, params object[] args)
        {
            subPath = String.Format(subPath, args);
            var locationParts =
                subPath.Split("/\\".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                .Select(pathSegment => StringHelpers.SecurityElementUnescape(pathSegment.Trim().ToLowerInvariant()));
            return String.Join("/", locationParts.ToArray());
        }

        /// <summary>
        /// Keeps case and passes each segment through StringHelpers.SecurityElementUnescape.
        /// </summary>
        public static string ConditionUrlStemPreserveCaseUnescape(string subPath, params object[] args)
        {
            subPath = String.Format(subPath, args);
            var locationParts =
                subPath.Split("/\\".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                .Select(pathSegment => StringHelpers.SecurityElementUnescape(pathSegment.Trim()));
            return String.Join("/", locationParts.ToArray());
        }


        /// <summary>
        /// Both arguments pass through Win32.API.ConditionPath first, so the prefix test and the
        /// cut compare the conditioned forms, not the raw input.
        /// </summary>
        public static string StripPathPrepend(string prepend, string fullPath)
        {
            prepend = Win32.API.ConditionPath(prepend);
            fullPath = Win32.API.ConditionPath(fullPath);
            // The prefix test ignores case, and a mismatch throws ArgumentException instead of
            // returning the path unchanged.
            if (!fullPath.StartsWith(prepend, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new ArgumentException(String.Format("{0} does not begin with {1}.", fullPath, prepend));
            }
            // Removes prepend.Length characters and then any separators at the start, so the
            // result is relative.
            return fullPath.Substring(prepend.Length).TrimStart('/', '\\');
        }

        public static string HistogramFilename(Guid streamPublicID)
        {
            // Gives "<guid>.HIST.dat", with the GUID in its default hyphenated form.
            return String.Format("{0}{1}", streamPublicID, ".HIST.dat");
        }

        [Obsolete("Use TaggedFilename instead.")]
        public static string SecondaryStreamEditFilename(Guid streamPublicID, string tag, MediaFileType editMediaFileType)
        {
            // Returns "<guid>.<tag>.wmv" for wmv and a master.m3u8 path inside a
            // "<guid>.<tag>.hls" folder for hls. Any media type not handled below returns null.
            if (editMediaFileType == MediaFileType.wmv)
            {
                return String.Format("{0}.{1}.wmv", streamPublicID, tag);
            }
            if (editMediaFileType == MediaFileType.mp4)
            {
                return String.Format("{0}.{1}.mp4", streamPublicID, "EDIT");
            }
            if (editMediaFileType == MediaFileType.hls)
            {
                return String.Format("{0}.{1}.hls\\master.m3u8",
                    streamPublicID,
                    tag);
            }
            return null;
        }

        [Obsolete("Use TaggedFilename instead.")]
        public static string PrimaryStreamEditFilename(Guid streamPublicID, MediaFileType editMediaFileType)
        {
            // The enum value is formatted by its name, so mp4 gives "<guid>.EDIT.mp4". Types other
            // than wmv, mp4 and hls give null.
            if (editMediaFileType == MediaFileType.wmv ||
                editMediaFileType == MediaFileType.mp4)
            {
                return String.Format("{0}.{1}.{2}",
                    streamPublicID,
                    "EDIT",
                    editMediaFileType);
            }

            if(editMediaFileType == MediaFileType.hls)
            {
                return String.Format("{0}.{1}.hls\\master.m3u8",
                    streamPublicID,
                    "EDIT");
            }

            return null;
        }

        public static string TaggedFilename(Guid streamPublicID, string tag)
        {
            // Calls the delegate compiled from Linq.TaggedFilename, giving "<guid>.<tag>".
            return Linq.Compiled.TaggedFilename(streamPublicID, tag);
        }

        public static string ETFolderName(Guid PublicID)
        {
            // Gives "<guid>_ET". The other folder helpers build on this name.
            return PublicID + "_ET";
        }

        public static string ETFolderName(Guid sessionId, Guid eventTargetId) {
            // The session id becomes the parent folder of the event-target folder.
            return Win32.SecurePathCombine(sessionId.ToString(), ETFolderName(eventTargetId));
        }

        public static string ThumbnailFolderName(Guid eventTargetId)
        {
            // Gives the "thumbs" subfolder of the event-target folder, without a session prefix.
            return Win32.PathCombine(ETFolderName(eventTargetId), "thumbs");
        }

        public static string ThumbnailFolderName(Guid sessionId, Guid eventTargetId)
        {
            return Win32.SecurePathCombine(sessionId.ToString(), ThumbnailFolderName(eventTargetId));
        }

        public static string UploadedImagesFolderName(Guid sessionId)
        {
            return Win32.SecurePathCombine(sessionId.ToString(), "uploadedimages");
        }

        /// <summary>
        /// Gives the "images" subfolder of the event-target folder. The overload below adds the
        /// session prefix.
        /// </summary>
        public static string SlideImagesFolderName(Guid eventTargetId)
        {
            return Win32.PathCombine(ETFolderName(eventTargetId), "images");
        }

        public static string SlideImagesFolderName(Guid sessionId, Guid eventTargetId)
        {
            return Win32.SecurePathCombine(sessionId.ToString(), SlideImagesFolderName(eventTargetId));
        }

        public static string GetViewerClientLogFilename(Guid invocationId)
        {
            // Log files go in one shared "viewerClientLogs" folder, named "<invocationId>.json".
            return Win32.SecurePathCombine("viewerClientLogs", String.Format("{0}.json", invocationId.ToString()));
        }

        public static string GetActivityLogArchiveFilename(Guid sessionPublicId)
        {
            // The three archive helpers each put a fixed JSON file name under the session id
            // folder.
            return Win32.SecurePathCombine(sessionPublicId.ToString(), "activityLogArchive.json");
        }

        public static string GetJobArchiveFilename(Guid sessionPublicId)
        {
            return Win32.SecurePathCombine(sessionPublicId.ToString(), "jobArchive.json");
        }

        public static string GetOperationRecordsArchiveFilename(Guid sessionPublicId)
        {
            return Win32.SecurePathCombine(sessionPublicId.ToString(), "operationRecordsArchive.json");
        }

        #region filters

        public static string WebPresenterFilename(string filename)
        {
            // The result keeps only what StringHelpers.GetGuidFromString returns for the name,
            // with ".ppt" added after it.
            return StringHelpers.GetGuidFromString(filename) + ".ppt";
        }
        #endregion filters


        #region New Style Source/Generated movement

        /// <summary>
        /// Subpath to the root of our new source directory
        /// </summary>
        public static string SourceRoot { get { return "source"; } }

        /// <summary>
        /// Subpath to the root of our new generated directory
        /// </summary>
        public static string GeneratedRoot { get { return "generated"; } }

        #region Source Folders
        /// <summary>
        /// Gets the stream publicID using the original source
        /// </summary>
        /// <param name="streamId">Stream PublicID</param>
        /// <returns></returns>
        public static string GetStreamSourcePath(Guid streamId)
        {
            // Gives source/streams/<streamId>. GetStreamGeneratedPath has the same shape under the
            // generated root.
            return Win32.PathCombine(SourceRoot, "streams", streamId.ToString());
        }

        #endregion Source Folders

        #region Generated Folders

        /// <summary>
        /// Gets the stream publicID using the generated source
        /// </summary>
        /// <param name="streamId">Stream PublicID</param>
        /// <returns></returns>
        public static string GetStreamGeneratedPath(Guid streamId)
        {
            return Win32.PathCombine(GeneratedRoot, "streams", streamId.ToString());
        }

        #endregion Generated Folders

        public static string GetTranscriptionRequestGeneratedPath(Guid requestId)
        {
            // Returns a path under SourceRoot, not GeneratedRoot:
            // source/transcription/<requestId>.
            return Win32.PathCombine(SourceRoot, "transcription", requestId.ToString());
        }


        #endregion

        /// <summary>
        /// Holds the tagged-name rule as an expression tree, which a LINQ query provider can
        /// translate, alongside a compiled delegate for in-memory calls.
        /// </summary>
        public static class Linq
        {
            public static System.Linq.Expressions.Expression<Func<Guid, string, string>> TaggedFilename =
                (publicId, tag) => publicId + "." + tag;

            public static class Compiled
            {
                /// <summary>
                /// Compiled once, when Compiled is first initialized. If Linq.TaggedFilename is
                /// reassigned later, this delegate keeps the earlier rule.
                /// </summary>
                public static Func<Guid, string, string> TaggedFilename = Linq.TaggedFilename.Compile();
            }
        }
    }
}
