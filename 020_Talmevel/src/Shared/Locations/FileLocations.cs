namespace Talmevel.Shared.Locations
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Net;
    using System.Security;
    using System.Text;

    using Talmevel.Common;
    using Talmevel.Common.Helpers;

    public static partial class FileLocations
    {
        #region Constants & Readonly

        public static readonly string HlsMasterManifestFilename = "master.m3u8";
        public static readonly string HlsVariantPlaylistFilename = "index.m3u8";

        public static readonly string ImportCacheFolderName = "unisoncache";

        private static readonly string ImportFolderName = "import";

        private static readonly string StatsReportFolderName = "_statsreports";

        public static readonly string TaskManifestFolderName = "encodertasks";

        private const string AudioHistFileExt = "hist.dat";

        public static readonly string EventTargetFolderTag = "_ET";

        public static readonly string EventTargetThumbnailFolder = "thumbs";

        public static readonly string ThumbnailFilenamePrefix = "slide";

        public static readonly string UploadedImagesFolder = "uploadedimages";

        public static readonly string EventTargetImagesFolder = "images";

        public static readonly string SourceRoot = "source";

        public static readonly string GeneratedRoot = "generated";

        /// <summary>
        /// Name of the folder used for session data archives in an S3 bucket.
        /// </summary>
        public static readonly string SessionDataArchiveFolderName = "archive";

        private static readonly string MeetingIntegrationDiagnosticLogRoot = "meeting-integration-log";

        private static readonly string ZoomDiagnosticLogType = "zoom";

        private static readonly string TeamsDiagnosticLogType = "teams";

        private static readonly string MeetingImportLogEventDateTimeFormat = "yyyy-MM-dd'T'HH:mm:ss.fff";
        #endregion Constants & Readonly

        #region Public Methods

        #region static

        /// <summary>
        /// Given the path for the url stem, chop it up and reassemble it
        /// The main reasons to use this instead of calling the framework functions
        /// encodings are automatically converted to lower case
        /// 'x.y.z' style extensions do not get the '%' encoding (idempotent)
        /// </summary>
        public static string ConditionUrlStem(string subPath, params object[] args)
        {
            // The stem is always run through string.Format, even when no args are passed. Literal
            // braces must therefore be doubled ("{{" and "}}"). A placeholder with no matching
            // argument throws FormatException.
            subPath = string.Format(subPath, args);

            // Both '/' and '\' count as separators. Empty entries are dropped before Trim runs, so
            // "/A//B\\c/" becomes "a/b/c". A segment of only spaces survives the split and trims
            // to "", which leaves "//" in the result. SecurityElement.Escape replaces only the
            // five XML characters, so "A&B" becomes "a&amp;b". Dots and '%' pass through
            // unchanged.
            var escapedSegments =
                subPath.Split(
                    "/\\".ToCharArray(),
                    StringSplitOptions.RemoveEmptyEntries)
                    .Select(pathSegment => SecurityElement.Escape(
                        pathSegment.Trim().ToLowerInvariant()));

            // No leading or trailing '/' is ever produced. Callers that need a folder form must
            // add the trailing '/' themselves.
            return string.Join("/", escapedSegments.ToArray());
        }

        /// <summary>
        /// Similar to ConditionUrlStem but :
        /// Encodings are not automatically converted to lower case
        /// </summary>
        public static string ConditionUrlStemPreserveCase(string subPath, params object[] args)
        {
            subPath = string.Format(subPath, args);

            var escapedSegments =
                subPath.Split(
                    "/\\".ToCharArray(),
                    StringSplitOptions.RemoveEmptyEntries)
                    .Select(pathSegment => SecurityElement.Escape(
                        pathSegment.Trim()));

            return string.Join("/", escapedSegments.ToArray());
        }

        /// <summary>
        /// Similar to ConditionUrlStem but
        /// unencodes already encoded strings
        /// </summary>
        public static string ConditionUrlStemUnescape(string subPath, params object[] args)
        {
            // Lowercasing happens before unescaping here, so any casing in the input's entity
            // references is lost first.
            subPath = string.Format(subPath, args);

            var escapedSegments =
                subPath.Split(
                    "/\\".ToCharArray(),
                    StringSplitOptions.RemoveEmptyEntries)
                    .Select(pathSegment => StringHelpers.SecurityElementUnescape(
                        pathSegment.Trim().ToLowerInvariant()));

            return string.Join("/", escapedSegments.ToArray());
        }

        public static string StripPathPrepend(string prepend, string fullPath) => PathHelpers.StripPathPrepend(prepend, fullPath);

        /// <summary>
        /// Similar to ConditionUrlStemPreserveCase but
        /// unencodes already encoded strings
        /// </summary>
        public static string ConditionUrlStemPreserveCaseUnescape(string subPath, params object[] args)
        {
            // This is the same as the lowercasing unescape variant, but segment case is kept.
            subPath = string.Format(subPath, args);

            var escapedSegments =
                subPath.Split(
                    "/\\".ToCharArray(),
                    StringSplitOptions.RemoveEmptyEntries)
                    .Select(pathSegment => StringHelpers.SecurityElementUnescape(
                        pathSegment.Trim()));

            return string.Join("/", escapedSegments.ToArray());
        }

        public static string GetDehydrationLogFolder(string dehydratorName)
        {
            // The dehydrator name is lowercased, so "Sidekick" and "sidekick" share one folder.
            return $"dehydration/{dehydratorName}".ToLowerInvariant();
        }

        /// <summary>
        /// Get (possibly fully qualified) object key for ouputting the dehydration log
        /// </summary>
        /// <param name="dehydratorName">The name of the dehydrator app (eg. sidekick)</param>
        /// <param name="date">The date. UTC is assumed.</param>
        /// <returns>The object key (file name + extension including partitions if applicable)</returns>
        public static string GetDehydrationLogObjectKey(string dehydratorName, DateTime? date = null)
        {
            // A supplied date is used as is, without conversion. Only the null case is guaranteed
            // to be UTC.
            DateTime utcDate = date ?? DateTime.UtcNow;

            // This writes year=/month=/day= partition folders with zero-padded parts, so month 3,
            // day 5 gives "month=03/day=05". Ticks count 100 ns units since the start of year 1,
            // so two calls within the same tick produce the same key.
            return
                $"{GetDehydrationLogFolder(dehydratorName)}/year={utcDate.Year:0000}/month={utcDate.Month:00}/day={utcDate.Day:00}/{utcDate.Ticks}.csv"
                    .ToLowerInvariant();
        }

        /// <summary>
        /// Returns the target file name for a media stream
        /// </summary>
        /// <param name="streamPublicId">The stream public ID</param>
        /// <returns>The histogram file name</returns>
        public static string HistogramFilename(Guid streamPublicId)
        {
            return $"{streamPublicId}.{AudioHistFileExt}";
        }

        public static bool IsHistogramFilename(string filename)
        {
            // The suffix is checked without a leading dot. Both "abc.HIST.DAT" and "xhist.dat"
            // match. A null filename throws.
            return filename.ToLowerInvariant().EndsWith(AudioHistFileExt);
        }

        public static string HistogramObjectKey(Guid sessionPublicId, Guid streamPublicId)
        {
            return PathHelpers.PathCombine(SessionFolderObjectKey(sessionPublicId), HistogramFilename(streamPublicId));
        }

        public static string StreamingPodcastFolderObjectKey(
            Guid sessionPublicId,
            Guid deliveryPublicId,
            Guid streamingPodcastFileId,
            MediaFileType mediaFileType)
        {
            // The trailing '/' marks a folder key for IsS3FolderObjectKey:
            // "{session}/{delivery}-{file}.{type}/".
            return (SessionFolderObjectKey(sessionPublicId) + "/" + StreamingPodcastFolderName(deliveryPublicId, streamingPodcastFileId, mediaFileType) + "/").ToLowerInvariant();
        }

        public static string PodcastDownloadObjectKey(Guid sessionPublicId, Guid deliveryPublicId, Guid podcastFileId, MediaFileType mediaFileType)
        {
            return PathHelpers.PathCombine(SessionFolderObjectKey(sessionPublicId), PodcastFileName(deliveryPublicId, podcastFileId, mediaFileType)).ToLowerInvariant();
        }

        public static string StreamingPodcastFolderName(Guid deliveryPublicId, Guid fileId, MediaFileType mediaFileType)
        {
            // The folder takes the same name a podcast file would, extension included, e.g.
            // "{delivery}-{file}.hls".
            return PodcastFileName(deliveryPublicId, fileId, mediaFileType);
        }

        /// <summary>
        /// using the stream and delivery Id, we can get the tagged target folder name.
        /// </summary>
        /// <param name="sessionId">the sessionId being encoded</param>
        /// <param name="deliveryId">the deliveryId being encoded</param>
        /// <param name="fileId">the fileId being encoded</param>
        /// <returns>the output folder name of the file being generated</returns>
        public static string EncodeTargetObjectKeyNoExtension(Guid sessionId, Guid deliveryId, Guid fileId)
        {
            return (SessionFolderObjectKey(sessionId) + "/" + EncodeTargetFileNameNoExtension(deliveryId, fileId)).ToLowerInvariant();
        }

        /// <summary>
        /// using the stream and delivery Id, we can get the tagged target file name without an extension.
        /// </summary>
        /// <param name="deliveryId">the DeliveryId being encoded</param>
        /// <param name="fileId">the fileId being encoded</param>
        /// <returns>the output file name of the file being generated</returns>
        public static string EncodeTargetFileNameNoExtension(Guid deliveryId, Guid fileId)
        {
            return $"{deliveryId}-{fileId}".ToLowerInvariant();
        }

        /// <summary>
        /// using the stream and delivery guids we can go get the file name for the viewer encoding with the specified mediaFileType.
        /// Note: this method does not handle MediaFileType.hls because the file name for an HLS viewer encode is an HLS playlist.
        /// </summary>
        /// <param name="deliveryPublicId">the delivery public Id which is assigned to the delivery while doing encoding</param>
        /// <param name="fileId">the FileId assigned to the file when encoding is done</param>
        /// <param name="mediaFileType">the media file type being encoded</param>
        /// <returns>the podcast file name</returns>
        public static string PodcastFileName(Guid deliveryPublicId, Guid fileId, MediaFileType mediaFileType)
        {
            // The enum name becomes the extension, e.g. "{delivery}-{file}.mp4".
            return $"{EncodeTargetFileNameNoExtension(deliveryPublicId, fileId)}.{mediaFileType}".ToLowerInvariant();
        }

        #region S3 FileNaming Helpers

        public static string UploadTargetObjectKey(bool isSignedUrl, string uploadTargetId, string filename)
        {
            // Path.Combine joins with the platform separator, so on Windows a key can mix
            // separators, as in "_scratch/upload\{id}\{file}". A rooted filename (one starting
            // with '\' or '/') replaces the folder part entirely. Characters invalid in file paths
            // throw ArgumentException.
            return Path.Combine(UploadTargetFolderObjectKey(isSignedUrl, uploadTargetId), filename).ToLowerInvariant();
        }

        public static string UploadTargetFragmentFolderObjectKey(bool isSignedUrl, string uploadTargetId, string filename)
        {
            // The trailing '_' turns the upload's own key into a sibling folder for its fragments,
            // e.g. "…\video.mp4_". Fragment keys then read "…\video.mp4_/3".
            return (UploadTargetObjectKey(isSignedUrl, uploadTargetId, filename) + "_").ToLowerInvariant();
        }

        public static string UploadTargetFragmentObjectKey(bool isSignedUrl, string uploadTargetId, string filename, int fragmentId)
        {
            // The fragment id is formatted culture-invariantly, so fragment keys do not depend on
            // the server's locale.
            return UploadTargetFragmentFolderObjectKey(isSignedUrl, uploadTargetId, filename) + "/"
                + StringHelpers.ToCultureInvariantString(fragmentId).ToLowerInvariant();
        }

        public static bool IsUploadFolderSubKey(string objectKey)
        {
            // This is a case-insensitive prefix test against the '/'-joined constant. Keys built
            // by UploadTargetFolderObjectKey start with that exact constant, whatever separator
            // follows it.
            return objectKey.StartsWith(UploadFolderObjectKey, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Determine if the object key is an S3 folder
        /// S3 use a '/' character to deliminate a folder (see GetS3Key)
        /// </summary>
        /// <param name="objectKey">The object key to determine if it is a folder</param>
        /// <returns>Returns true if the object key is a folder</returns>
        public static bool IsS3FolderObjectKey(string objectKey)
        {
            ChkArg.IsNotNullOrEmpty(objectKey, "objectKey");

            // Either separator marks a folder, matching keys built both with '/' and with
            // Path.Combine on Windows.
            return (objectKey.EndsWith(@"\") || objectKey.EndsWith("/"));
        }

        public static string UploadTargetFolderObjectKey(bool isSignedUrl, string uploadTargetId)
        {
            if (isSignedUrl)
            {
                // Signed-URL targets use the id alone as the folder. They get no "_scratch/upload"
                // prefix, so IsUploadFolderSubKey does not match them unless the id itself starts
                // with that prefix.
                return uploadTargetId.ToLowerInvariant();
            }

            return UploadTargetFolderObjectKey(uploadTargetId);
        }

        public const string UploadFolderObjectKey = "_scratch/upload";

        public static string UploadTargetFolderObjectKey(string uploadTargetId)
        {
            return Path.Combine(UploadFolderObjectKey, uploadTargetId).ToLowerInvariant();
        }

        static public string ImportCacheFolderObjectKey(Guid sessionFileId)
        {
            return PathHelpers.PathCombine(SessionFolderObjectKey(sessionFileId), ImportCacheFolderName);
        }

        public static string ImportCacheFileObjectKey(Guid sessionFileId, Guid streamPublicId, string importFileObjectKey, bool isTrustedRecorder = false)
        {
            return PathHelpers.PathCombine(ImportCacheFolderObjectKey(sessionFileId), ImportCacheFilename(streamPublicId, importFileObjectKey, isTrustedRecorder));
        }

        public static string ImportCacheFilename(Guid streamPublicId, string importFileObjectKey, bool isTrustedRecorder)
        {
            if (isTrustedRecorder)
            {
                // in this mode, the server ingest will send in many versions of the entity ID, so we use the
                // file name (which is the same as its FileLocations.ImportUcsMediaStreamRenditionFileName) instead
                return Path.GetFileName(importFileObjectKey).ToLowerInvariant();
            }
            // The stream id plus the source extension is used: ".../Clip.MP4" becomes
            // "{streamId}.mp4". A key without an extension yields just the Guid.
            return $"{streamPublicId}{Path.GetExtension(importFileObjectKey)}".ToLowerInvariant();
        }

        public static string ImportCacheUcsFilePrefix(Guid streamPublicId)
        {
            return streamPublicId.ToString();
        }

        public static string ImportCacheManifestObjectKey(Guid sessionFileId, Guid streamPublicId)
        {
            return PathHelpers.PathCombine(ImportCacheFolderObjectKey(sessionFileId), ImportUcsSessionManifestFilename(streamPublicId));
        }

        public static string ImportUcsTrustedRecorderFilename(Guid entityId, string importFileObjectKey, bool isRendition)
        {
            if (!isRendition)
            {
                return $"{entityId}{Path.GetExtension(importFileObjectKey)}".ToLowerInvariant();
            }

            // For renditions the whole file name follows the entity id: "720p.MP4" becomes
            // "{entityId}.720p.mp4". Otherwise only the extension is kept.
            return $"{entityId}.{Path.GetFileName(importFileObjectKey).ToLowerInvariant()}";
        }

        public static string ImportUcsSessionManifestFilename(Guid entityId)
        {
            // ".xml" is passed as a file key, and Path.GetExtension(".xml") is ".xml", so the
            // result is "{entityId}.xml".
            return ImportUcsTrustedRecorderFilename(entityId, ".xml", false);
        }

        public static string ImportUcsSessionManifestObjectKey(Guid entityId)
        {
            return ImportFileObjectKey(entityId, ImportUcsSessionManifestFilename(entityId));
        }

        public static string ImportUcsMediaStreamObjectKey(Guid entityId, string mediaStreamFilename)
        {
            string filename = $"{entityId}{Path.GetExtension(mediaStreamFilename)}".ToLowerInvariant();

            return ImportFileObjectKey(entityId, filename);
        }

        /// <summary>
        /// Gets the url comprised of UCS's backup folder in an S3 bucket and a media stream's rendition filename
        /// </summary>
        /// <param name="entityId">The entity record GUID for the rendition</param>
        /// <param name="renditionFilename">The rendition file name</param>
        /// <returns>The path of the UCS backup rendition file as it will be stored in an S3 bucket</returns>
        public static string ImportUcsMediaStreamRenditionObjectKey(Guid entityId, string renditionFilename)
        {
            // This prefixes the entity id to the rendition name, whereas
            // ImportUcsMediaStreamRenditionFileName uses the bare file name under the same folder.
            return PathHelpers.PathCombine(ImportFolderObjectKey(entityId), $"{entityId}.{renditionFilename}").ToLowerInvariant();
        }

        /// <summary>
        /// Returns the path of a rendition in the _scratch/import folder of the entity
        /// </summary>
        /// <param name="entityId">The entity record GUID for the rendition</param>
        /// <param name="renditionFilename">The rendition file name</param>
        /// <returns>The path of the rendition file: _scratch/import/{entityId}/{renditionFilename}</returns>
        public static string ImportUcsMediaStreamRenditionFileName(Guid entityId, string renditionFilename)
        {
            // Only the file-name part of renditionFilename is kept, so any directory in it is
            // discarded.
            return PathHelpers.PathCombine("_scratch", ImportFolderName, entityId.ToString(), Path.GetFileName(renditionFilename)).ToLowerInvariant();
        }

        /// <summary>
        /// Returns the file name of a file located in UCS's backup folder (NOT the server ingest's _scratch/import folder) on a UCS machine
        /// </summary>
        /// <param name="entityId">The entity GUID for the file</param>
        /// <param name="sourceFilename">The original file name</param>
        /// <returns>The path of the UCS backup file as it will be stored on a UCS</returns>
        public static string ImportFileName(Guid entityId, string sourceFilename)
        {
            return $"{entityId}{Path.GetExtension(sourceFilename)}".ToLowerInvariant();
        }

        /// <summary>
        /// Gets the url comprised of UCS's backup folder in an S3 bucket and a media stream's rendition filename
        /// </summary>
        /// <param name="entityId">The entity GUID for the file</param>
        /// <param name="sourceFilename">The original file name</param>
        /// <returns>The path of a file in UCS's backup folder as it will be stored in an S3 bucket</returns>
        public static string ImportFileObjectKey(Guid entityId, string sourceFilename)
        {

            return PathHelpers.PathCombine(ImportFolderObjectKey(entityId), ImportFileName(entityId, sourceFilename)).ToLowerInvariant();
        }

        /// <summary>
        /// Returns the path of the import folder of an entity
        /// </summary>
        /// <param name="entityId">The entity GUID for the file</param>
        /// <returns>The path of the import folder: _scratch/import/{entityId}</returns>
        public static string ImportFolderObjectKey(Guid entityId)
        {
            return PathHelpers.PathCombine("_scratch", ImportFolderName, entityId.ToString()).ToLowerInvariant();
        }

        public static string ImportManifestObjectKey(Guid importFileId)
        {
            // ImportFileName keeps only the extension, so this resolves to
            // "_scratch/import/{id}/{id}.xml". That is the same key
            // ImportUcsSessionManifestObjectKey builds for the same id.
            return ImportFileObjectKey(importFileId, importFileId + ".xml");
        }

        public static string StatsReportFileCsvObjectKey(Guid jobPublicId, string statsReportFilePrefix)
        {
            return PathHelpers.PathCombine(StatsReportFolderName, jobPublicId.ToString(), statsReportFilePrefix + ".csv").ToLowerInvariant();
        }

        public static string StatsReportFileZipObjectKey(Guid jobPublicId, string statsReportFilePrefix)
        {
            return PathHelpers.PathCombine(StatsReportFolderName, jobPublicId.ToString(), statsReportFilePrefix + ".zip").ToLowerInvariant();
        }

        public static string TaskManifestFolderObjectKey(Guid sessionFileId)
        {
            // The result is not lowercased, so manifestFilename keeps its case in
            // TaskManifestObjectKey.
            return PathHelpers.PathCombine(sessionFileId.ToString(), TaskManifestFolderName);
        }

        public static string TaskManifestObjectKey(Guid sessionFileId, string manifestFilename)
        {
            return PathHelpers.PathCombine(TaskManifestFolderObjectKey(sessionFileId), manifestFilename);
        }

        public static string ViewerEncodeHlsObjectKey(Guid sessionPublicId, Guid deliveryPublicId, Guid viewerFileIdPublicId)
        {
            return PathHelpers.PathCombine(SessionFolderObjectKey(sessionPublicId), ViewerEncodeHlsFilename(deliveryPublicId, viewerFileIdPublicId)).ToLowerInvariant();
        }

        public static string ViewerEncodeHlsFilename(Guid deliveryPublicId, Guid viewerFileIdPublicId)
        {
            return PathHelpers.PathCombine(ViewerEncodeHlsFolderName(deliveryPublicId, viewerFileIdPublicId), HlsMasterManifestFilename).ToLowerInvariant();
        }

        public static string ViewerEncodeFilename(Guid deliveryPublicId, Guid viewerFileId, MediaFileType mediaFileType)
        {
            var viewerEncodeFilename = string.Empty;
            // HLS and unspecified both resolve to "{delivery}-{file}.hls/master.m3u8". Other types
            // give "{delivery}-{file}.{type}", which is the same name PodcastFileName builds for
            // the same ids. Changing one pattern without the other would split the two names
            // apart.
            if (mediaFileType == MediaFileType.hls || mediaFileType == MediaFileType.unspecified)
            {
                viewerEncodeFilename = ViewerEncodeHlsFilename(deliveryPublicId, viewerFileId);
            }
            else
            {
                // ViewerEncodeHlsFilename is now a master.m3u8.  This pattern should only apply to other MediaFileTypes.
                viewerEncodeFilename = $"{deliveryPublicId}-{viewerFileId}.{mediaFileType}".ToLowerInvariant();
            }

            return viewerEncodeFilename;
        }

        public static string ViewerEncodeObjectKey(Guid sessionPublicId, Guid deliveryPublicId, Guid viewerFileId, MediaFileType mediaFileType)
        {
            var viewerEncodeFilename = string.Empty;
            // The same HLS-or-unspecified rule as ViewerEncodeFilename applies here, with the
            // session folder in front.
            if (mediaFileType == MediaFileType.hls || mediaFileType == MediaFileType.unspecified)
            {
                viewerEncodeFilename = ViewerEncodeHlsObjectKey(sessionPublicId, deliveryPublicId, viewerFileId);
            }
            else
            {
                // ViewerEncodeHlsObjectKey is now a master.m3u8.  This pattern should only apply to other MediaFileTypes.
                viewerEncodeFilename = PathHelpers.PathCombine(SessionFolderObjectKey(sessionPublicId), ViewerEncodeFilename(deliveryPublicId, viewerFileId, mediaFileType)).ToLowerInvariant();
            }

            return viewerEncodeFilename;
        }

        public static string ViewerEncodeHlsFolderObjectKey(Guid sessionPublicId, Guid deliveryPublicId, Guid viewerFileId)
        {
            return (SessionFolderObjectKey(sessionPublicId) + "/" + ViewerEncodeHlsFolderName(deliveryPublicId, viewerFileId) + "/").ToLowerInvariant();
        }

        public static string ViewerEncodeHlsFolderName(Guid deliveryPublicId, Guid viewerFileIdPublicId)
        {
            return $"{deliveryPublicId}-{viewerFileIdPublicId}.hls".ToLowerInvariant();
        }

        public static string SecondaryStreamHlsFoldername(Guid streamPublicId, string streamTag)
        {
            // The result is not lowercased here, so streamTag keeps its case.
            // SecondaryStreamHlsFolderObjectKey lowercases it.
            return $"{streamPublicId}.{streamTag}.hls".ToFormat();
        }

        public static string SecondaryStreamHlsFolderObjectKey(Guid sessionPublicId, Guid streamPublicId, string streamTag)
        {
            return (SessionFolderObjectKey(sessionPublicId) + "/" + SecondaryStreamHlsFoldername(streamPublicId, streamTag) + "/").ToLowerInvariant();
        }

        public static string SecondaryStreamEditFilename(Guid streamPublicId, string streamTag, MediaFileType? viewerMediaFileType, MediaFileType editMediaFileType)
        {
            if (editMediaFileType == MediaFileType.wmv)
            {
                return $"{streamPublicId}.{streamTag}.wmv";
            }
            else if (editMediaFileType == MediaFileType.mp4)
            {
                // Was this encode for a transcoding WebM delivery, and was the viewer file mp4.
                if (viewerMediaFileType == MediaFileType.mp4)
                {
                    return $"{streamPublicId}.{streamTag}.mp4";
                }

                // When the viewer file is not mp4, the mp4 edit uses the fixed "EDIT" tag instead
                // of streamTag. The uppercase is kept, because this name is not lowercased.
                return $"{streamPublicId}.EDIT.mp4";
            }
            else if(editMediaFileType == MediaFileType.hls)
            {
                return PathHelpers.PathCombine(SecondaryStreamHlsFoldername(streamPublicId, streamTag), HlsMasterManifestFilename);
            }
            // return null so we do not create a local file when we do not want the file
            return null;
        }

        public static string SecondaryStreamFilename(Guid streamPublicId, string streamTag, MediaFileType viewerMediaFileType)
        {
            // Unspecified is treated as HLS below. Any type other than wmv, mp4, hls or
            // unspecified yields null, and that null is passed on to SecondaryStreamObjectKey.
            if (viewerMediaFileType == MediaFileType.wmv)
            {
                return $"{streamPublicId}.{streamTag}.wmv";
            }
            else if (viewerMediaFileType == MediaFileType.mp4)
            {
                return $"{streamPublicId}.{streamTag}.mp4";
            }
            else if (viewerMediaFileType == MediaFileType.hls || viewerMediaFileType == MediaFileType.unspecified)
            {
                return PathHelpers.PathCombine(SecondaryStreamHlsFoldername(streamPublicId, streamTag), HlsMasterManifestFilename);
            }

            // return null so we do not create a local file when we do not want the file
            return null;
        }

        public static string SecondaryStreamObjectKey(Guid sessionPublicId, Guid streamPublicId, string streamTag, MediaFileType mediaFileType)
        {
            return PathHelpers.PathCombine(SessionFolderObjectKey(sessionPublicId), SecondaryStreamFilename(streamPublicId, streamTag, mediaFileType));
        }

        public static string PrimaryStreamEditHlsFoldername(Guid streamPublicId)
        {
            return $"{streamPublicId}.{Tag.PrimaryEditStreamTag}.hls".ToFormat();
        }

        public static string PrimaryStreamEditHlsFolderObjectKey(Guid sessionPublicId, Guid streamPublicId)
        {
            return (SessionFolderObjectKey(sessionPublicId) + "/" + PrimaryStreamEditHlsFoldername(streamPublicId) + "/").ToLowerInvariant();
        }

        public static string PrimaryStreamEditFilename(Guid streamPublicId, MediaFileType editMediaFileType)
        {
            if (editMediaFileType == MediaFileType.wmv || editMediaFileType == MediaFileType.mp4)
            {
                // The enum name supplies the extension, e.g. "{id}.{tag}.mp4". Any type other than
                // wmv, mp4 or hls returns null.
                return $"{streamPublicId}.{Tag.PrimaryEditStreamTag}.{editMediaFileType}";
            }
            else if (editMediaFileType == MediaFileType.hls)
            {
                return PathHelpers.PathCombine(PrimaryStreamEditHlsFoldername(streamPublicId), HlsMasterManifestFilename);
            }

            return null;
        }

        public static string PrimaryStreamEditFileObjectKey(Guid sessionPublicId, Guid streamPublicId, MediaFileType editMediaFileType)
        {
            return PathHelpers.PathCombine(SessionFolderObjectKey(sessionPublicId), PrimaryStreamEditFilename(streamPublicId, editMediaFileType));
        }

        public static string CanonicalMediaFileObjectKey(Guid sessionPublicId, Guid streamPublicId, string streamTag, int bitrate, MediaFileType mediaFileType)
        {
            return PathHelpers.PathCombine(sessionPublicId.ToString().ToLowerInvariant(), CanonicalMediaFilename(streamPublicId, streamTag, bitrate, mediaFileType));
        }

        public static string CanonicalMediaFilename(Guid streamPublicId, string streamTag, int bitrate, MediaFileType mediaFileType)
        {
            // Example: bitrate 1500 and type mp4 give "{stream}.{tag}.1500.mp4", all lowercased,
            // including the tag.
            return $"{streamPublicId}.{streamTag}.{bitrate}.{mediaFileType}".ToLowerInvariant();
        }

        public static string TaggedFilename(Guid streamPublicId, string tag)
        {
            return FileLocations.Linq.Compiled.TaggedFilename(streamPublicId, tag);
        }
        #endregion S3FileNamingHelpers

        public static string EventTargetFolderName(Guid eventTargetFileId)
        {
            // The "_ET" suffix follows the Guid directly: "{eventTargetId}_ET".
            return eventTargetFileId + EventTargetFolderTag;
        }

        public static string EventTargetFolderObjectKey(Guid sessionFileId, Guid eventTargetFileId)
        {
            return PathHelpers.SecurePathCombine(sessionFileId.ToString(), EventTargetFolderName(eventTargetFileId));
        }

        public static string EventTargetFileObjectKey(Guid sessionFileId, Guid eventTargetFileId, string eventTargetFilename)
        {
            return PathHelpers.SecurePathCombine(EventTargetFolderObjectKey(sessionFileId, eventTargetFileId), eventTargetFilename);
        }

        public static string ThumbnailFilename(int thumbnailSequenceNumber)
        {
            // The sequence number is not padded, so "slide7.jpg" sorts after "slide10.jpg" as
            // text.
            return $"{ThumbnailFilenamePrefix}{thumbnailSequenceNumber}.jpg";
        }

        public static string ThumbnailFolder(Guid eventTargetId)
        {
            return PathHelpers.PathCombine(EventTargetFolderName(eventTargetId), EventTargetThumbnailFolder);
        }

        public static string EventTargetThumbnailFolderObjectKey(Guid sessionFileId, Guid eventTargetFileId)
        {
            return PathHelpers.PathCombine(sessionFileId.ToString(), ThumbnailFolder(eventTargetFileId));
        }

        public static string EventTargetThumbnailFileObjectKey(Guid sessionFileId, Guid eventTargetFileId, int thumbnailSequenceNumber)
        {
            return PathHelpers.SecurePathCombine(EventTargetThumbnailFolderObjectKey(sessionFileId, eventTargetFileId), ThumbnailFilename(thumbnailSequenceNumber));
        }

        public static string CustomThumbnailObjectKey(Guid sessionFileId, Guid customThumbnailId, string imageFormatExt)
        {
            return PathHelpers.SecurePathCombine(UploadedImagesFolderObjectKey(sessionFileId), CustomThumbnailFilename(customThumbnailId, imageFormatExt));
        }

        public static string CustomThumbnailFilename(Guid customThumbnailId, string imageFormatExt)
        {
            // The extension is expected without a dot. "png" gives "{id}.png", while ".png" would
            // give "{id}..png".
            return customThumbnailId + "." + imageFormatExt;
        }

        public static string UploadedImagesFolderObjectKey(Guid sessionFileId)
        {
            return PathHelpers.SecurePathCombine(sessionFileId.ToString(), UploadedImagesFolder);
        }

        public static string EventTargetImagesFolderName(Guid eventTargetId)
        {
            return PathHelpers.PathCombine(EventTargetFolderName(eventTargetId), EventTargetImagesFolder);
        }

        public static string EventTargetImagesFolderObjectKey(Guid sessionFileId, Guid eventTargetFileId)
        {
            return PathHelpers.SecurePathCombine(EventTargetFolderObjectKey(sessionFileId, eventTargetFileId), EventTargetImagesFolder);
        }

        public static string EventTargetImageObjectKey(Guid sessionFileId, Guid eventTargetFileId, int sequenceNumber)
        {
            return PathHelpers.SecurePathCombine(EventTargetImagesFolderObjectKey(sessionFileId, eventTargetFileId), EventTargetImageFilename(sequenceNumber));
        }

        public static string EventTargetImageFilename(int sequenceNumber)
        {
            // The "slide" prefix here is written out by hand and must stay equal to
            // ThumbnailFilenamePrefix.
            return $"slide{sequenceNumber}.jpg";
        }

        public static string GetViewerClientLogFilename(Guid invocationId)
        {
            return PathHelpers.SecurePathCombine("viewerClientLogs", $"{invocationId.ToString()}.json");
        }

        public static string GetActivityLogArchiveFilename(Guid sessionFileId)
        {
            return PathHelpers.SecurePathCombine(sessionFileId.ToString(), "activityLogArchive.json");
        }

        public static string GetJobArchiveFilename(Guid sessionFileId)
        {
            return PathHelpers.SecurePathCombine(sessionFileId.ToString(), "jobArchive.json");
        }

        public static string GetOperationRecordsArchiveFilename(Guid sessionFileId)
        {
            return PathHelpers.SecurePathCombine(sessionFileId.ToString(), "operationRecordsArchive.json");
        }

        public static string GetDeferredCopyJobFilename(Guid sessionFileId)
        {
            return PathHelpers.SecurePathCombine(sessionFileId.ToString(), "copyJob.xml");
        }

        /// <summary>
        /// Returns the web presenter filename for the file
        /// </summary>
        /// <param name="filename">The file name for the web presenter</param>
        /// <returns>The web presenter filename</returns>
        public static string WebPresenterFilename(string filename)
        {
            return filename.GetGuidFromString() + ".ppt";
        }

        public static string SessionFolderObjectKey(Guid sessionFileId)
        {
            // Guid.ToString() yields the lowercase hyphenated form. This is why keys built only
            // from Guids and lowercase constants come out lowercase without an explicit
            // ToLowerInvariant.
            return sessionFileId.ToString();
        }

        public static string SessionSubFolderObjectKey(Guid sessionPublicId, string subFolderName)
        {
            var path = $"{sessionPublicId}/{subFolderName}".ToLowerInvariant();
            // A trailing '/' is added unless one of either kind is present. A null subFolderName
            // gives "{session}/".
            if (!(path.EndsWith("\\") || path.EndsWith("/")))
            {
                path += "/";
            }

            return path;
        }

        public static string ConvertPathToMediaFileLocation(string path)
        {
            // Every '/' becomes '\'. A null path throws.
            return path.Replace('/', '\\');
        }

        public static string GetStreamSourcePath(Guid streamId)
        {
            return PathHelpers.PathCombine(SourceRoot, "streams", streamId.ToString());
        }

        public static string GetStreamGeneratedPath(Guid streamId)
        {
            return PathHelpers.PathCombine(GeneratedRoot, "streams", streamId.ToString());
        }

        public static string GetStreamVideoFilePath(Guid sessionId, Guid streamId, string streamTag)
        {
            return PathHelpers.PathCombine(sessionId.ToString(), TaggedFilename(streamId, streamTag));
        }

        public static string GetTranscriptionRequestGeneratedPath(Guid requestId)
        {
            return PathHelpers.PathCombine(SourceRoot, "transcription", requestId.ToString());
        }

        public static bool TryConvertKeynoteSlidePathToSlidePackagerSupportedPath(string fileName, string eventFileDirectory, out string slidePackagerSupportedPath)
        {
            slidePackagerSupportedPath = null;
            bool wasSlidePackagerSupportedPathFound = false;
            // The file name must be bare. A directory with dots in it changes the part count and
            // the method returns false.
            var filenameArray = fileName.Split('.');
            int slideNumber;

            // Keynote exports slide images with file names of the form "slide.N.png", where N is the
            // slide number. Rewrite them to the "slideN.png" form so that other processes recognize them.
            if (3 == filenameArray.Length &&
                filenameArray[0].Equals("slide", StringComparison.InvariantCultureIgnoreCase) &&
                int.TryParse(filenameArray[1], out slideNumber))
            {
                // Drop the separator before the slide number. ie: "slide9.png"
                var foundSlideFileName = fileName.Replace("." + filenameArray[1], slideNumber.ToString());

                // Create the expected slide image path format to be used by saveSlides in PSXP
                slidePackagerSupportedPath = $"{eventFileDirectory}/images/{foundSlideFileName}";

                wasSlidePackagerSupportedPathFound = true;
            }

            return wasSlidePackagerSupportedPathFound;
        }

        // This file contains a list of users devices answers and sent to the sesssion.
        // Does not contain the questions the user is asked, just the user responses.
        public static string GetQuestionListFilePath(Guid sessionId, Guid questionListId, Guid revisionId)
        {
            // No extension is added. GetQuestionListFileExtension supplies ".json", including its
            // dot.
            return PathHelpers.PathCombine(sessionId.ToString(), "question-lists", questionListId.ToString(), revisionId.ToString());
        }

        public static string GetQuestionListFileExtension()
        {
            return ".json";
        }

        public static string GetTranscriptionAudioFilenamePrefix(Guid streamId)
        {
            // The enum name is used, so the prefix reads "{streamId}-transcription".
            return $"{streamId}-{MediaTargetType.transcription}";
        }

        public static string GetTranscriptionAudioFilename(Guid streamId)
        {
            return PathHelpers.PathCombine(GetStreamGeneratedPath(streamId), GetTranscriptionAudioFilenamePrefix(streamId) + ".m4a");
        }

        public static string[] GetTranscriptionAudioSourceFilePaths(Guid sessionId, Guid streamId)
        {
            // The DV-tagged path comes first and the audio-tagged path second. Neither has an
            // extension.
            string[] audioFilePaths =
            {
                PathHelpers.PathCombine(
                    sessionId.ToString(),
                    $"{streamId}.{Tag.DvStreamTag}"),
                PathHelpers.PathCombine(
                    sessionId.ToString(),
                    $"{streamId}.{Tag.AudioStreamTag}"),
            };

            return audioFilePaths;
        }

        public static string GetTranscriptionVideoFilename(Guid requestId, string videoFilename)
        {
            return PathHelpers.PathCombine(GetTranscriptionRequestGeneratedPath(requestId), videoFilename);
        }

        public static string GetTranscriptFilename(Guid streamId, Guid requestId, string provider)
        {
            // The transcript goes under the source root, not the generated root, as
            // "{requestId}_{provider}.xml".
            return PathHelpers.PathCombine(GetStreamSourcePath(streamId), $"{requestId}_{provider}.xml");
        }

        public static string GetAudioDescriptionFilename(Guid sessionId, Guid streamId, Guid audioDescriptionFileId)
        {
            return PathHelpers.PathCombine(
                SessionFolderObjectKey(sessionId),
                "audio-descriptions",
                streamId.ToString(),
                $"{audioDescriptionFileId.ToString()}.xml");
        }

        public static string GetTranscriptionTimelineFilename(Guid requestId)
        {
            return PathHelpers.PathCombine(GetTranscriptionRequestGeneratedPath(requestId), $"{requestId}-timeline.json");
        }

        public static string GetSessionDataArchiveManifestPath(Guid sessionPublicId, Guid archiveFileId)
        {
            // Must be all lowercase for S3 operations
            return PathHelpers.PathCombine(SessionFolderObjectKey(sessionPublicId), SessionDataArchiveFolderName, GetSessionDataArchiveManifestFileName(archiveFileId)).ToLower();
        }

        public static string GetSessionDataArchiveManifestFileName(Guid archiveFileId)
        {
            return $"{archiveFileId}_manifest.json";
        }

        public static string GetSessionDataArchivePath(Guid sessionPublicId, Guid affiliationPublicId, Guid archiveFileId)
        {
            // Must be all lowercase for S3 operations
            return PathHelpers.PathCombine(SessionFolderObjectKey(sessionPublicId), SessionDataArchiveFolderName, GetSessionDataArchiveFileName(archiveFileId, affiliationPublicId)).ToLower();
        }

        public static string GetSessionDataArchiveFileName(Guid archiveFileId, Guid affiliationPublicId)
        {
            // The '_' separators here are what TryParseSessionDataArchivePath splits on. A Guid
            // never contains '_', so the first two parts are always the ids.
            return $"{archiveFileId}_{affiliationPublicId}_archive.zip";
        }

        public static bool TryParseSessionDataArchivePath(string objectKey, out Guid sessionPublicId, out Guid archiveFileId, out Guid affiliationId)
        {
            // The out values are reset before parsing. A false result can still leave earlier outs
            // filled, for example a parsed sessionPublicId when a later part fails. Callers must
            // check the return value before using any of them.
            sessionPublicId = default(Guid);
            archiveFileId = default(Guid);
            affiliationId = default(Guid);

            // The key must split into exactly four '/'-separated parts. The session id is read
            // from index 1 and the file name from index 3, and index 2 is never checked. For
            // example, "prefix/{session}/archive/{archiveId}_{affiliationId}_archive.zip" parses.
            // A three-part "{session}/archive/{file}" key returns false, as does any key that uses
            // '\' as its separator.
            var pathParts = objectKey.Split('/');
            if (pathParts.Length != 4)
            {
                return false;
            }

            if (!Guid.TryParse(pathParts[1], out sessionPublicId))
            {
                return false;
            }

            // Splitting "{archiveId}_{affiliationId}_archive.zip" on '_' gives three parts. Only
            // the first two are parsed as Guids. A manifest name such as
            // "{archiveId}_manifest.json" fails here because "manifest.json" is not a Guid.
            var fileParts = pathParts[3].Split('_');
            if (fileParts.Length < 2)
            {
                return false;
            }

            if (!Guid.TryParse(fileParts[0], out archiveFileId))
            {
                return false;
            }

            if (!Guid.TryParse(fileParts[1], out affiliationId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a file path to where a Zoom diagnostic log file should be saved, including an appended filename for the diagnostic log
        /// </summary>
        /// <param name="affiliationPublicId">Affiliation public ID for affiliation containing where event is being imported to</param>
        /// <param name="zoomAccountId">The AccountId as found in the CreateImportJob request</param>
        /// <param name="meetingId">The meeting ID as found in the CreateImportJobRequest and refreshToken</param>
        /// <param name="recordingUuidAndStartTime">The RecordingUuidAndStartTime, which forms a unique recording key between start times for meetings with the same UUID</param>
        /// <returns></returns>
        public static string GetZoomDiagnosticLogRecordingFolderPath(Guid affiliationPublicId, string zoomAccountId, long meetingId, string recordingUuidAndStartTime)
        {
            // The meeting folder already ends with '/', so the recording key is appended directly.
            // UrlEncode keeps a '/' inside the key in one segment: "ab/c==" becomes
            // "ab%2Fc%3D%3D". A null recording key encodes to null and leaves just the meeting
            // folder.
            return GetZoomDiagnosticLogMeetingFolderPath(affiliationPublicId, zoomAccountId, meetingId) + WebUtility.UrlEncode(recordingUuidAndStartTime);
        }

        /// <summary>
        /// Gets path to where a zoom diagnostic log file should be saved for a given meeting.
        /// </summary>
        /// <param name="affiliationPublicId">Affiliation public ID for affiliation containing where event is being imported to</param>
        /// <param name="zoomAccountId">The AccountId as found in the CreateImportJob request</param>
        /// <param name="meetingId">The meeting ID as found in the CreateImportJobRequest and refreshToken</param>
        /// <returns></returns>
        public static string GetZoomDiagnosticLogMeetingFolderPath(Guid affiliationPublicId, string zoomAccountId, long meetingId)
        {
            // Unlike the recording key, zoomAccountId is inserted without encoding. The "D" format
            // gives the same hyphenated lowercase form as the Teams path's default Guid
            // formatting.
            var zoomDiagnosticLogFolderPath = $@"{MeetingIntegrationDiagnosticLogRoot}/{affiliationPublicId.ToString("D")}/{ZoomDiagnosticLogType}/{zoomAccountId}/";
            return (zoomDiagnosticLogFolderPath + string.Format("{0}/", meetingId));
        }

        /// <summary>
        /// Gets a diagnostic log file path that can be modified to be correctly placed on the user's desktop.
        /// </summary>
        /// <param name="affiliationPublicId">Affiliation public ID for affiliation containing where event is being imported to</param>
        /// <param name="zoomAccountId">The AccountId as found in the CreateImportJob request</param>
        /// <param name="meetingId">The meeting ID as found in the CreateImportJobRequest and refreshToken</param>
        /// <param name="recordingUuidAndStartTime">The RecordingUuidAndStartTime, which forms a unique recording key between start times for meetings with the same UUID</param>
        /// <param name="logTime">Time this log event was logged</param>
        /// <returns></returns>
        public static string GetZoomDiagnosticLogFilePath(Guid affiliationPublicId, string zoomAccountId, long meetingId, string recordingUuidAndStartTime, DateTime logTime)
        {
            var meetingUuidPath = GetZoomDiagnosticLogRecordingFolderPath(affiliationPublicId, zoomAccountId, meetingId, recordingUuidAndStartTime);

            var fileNameWithExtension = GetLogEventFileName(logTime);

            return meetingUuidPath + '/' + fileNameWithExtension;
        }

        private static string GetLogEventFileName(DateTime logTime)
        {
            // The time is converted to UTC first. A DateTime with Kind Unspecified is treated as
            // local time by ToUniversalTime. The colons in the format are encoded, so a time of
            // 14:05:09.123 gives "…T14%3A05%3A09.123.json".
            return WebUtility.UrlEncode(logTime.ToUniversalTime().ToString(MeetingImportLogEventDateTimeFormat)) + ".json";
        }

        /// <summary>
        /// Gets path to where a Teams diagnostic log file should be saved for a given tenant.
        /// </summary>
        /// <param name="affiliationPublicId">Affiliation public ID for affiliation containing where event is being imported to</param>
        /// <param name="teamsTenantId">The Tenant Id as obtained by a user into the Import Settings link and returned in the import settings retrieval call</param>
        /// <returns></returns>
        public static string GetTeamsDiagnosticLogTenantPath(Guid affiliationPublicId, Guid teamsTenantId)
        {
            // The default Guid format here matches the "D" format used on the Zoom side.
            return $@"{MeetingIntegrationDiagnosticLogRoot}/{affiliationPublicId}/{TeamsDiagnosticLogType}/{teamsTenantId}";
        }

        /// <summary>
        /// Gets path to where a Teams diagnostic log file should be saved for a given entity that is unique to the import settings in the tenant
        /// </summary>
        /// <param name="affiliationPublicId">Affiliation public ID for affiliation containing where event is being imported to</param>
        /// <param name="teamsTenantId">The Tenant Id as obtained by a user into the Import Settings link and returned in the import settings retrieval call</param>
        /// <param name="entityPublicId">The unique entity record associated with the import settings that has access to the Tenant Id</param>
        /// <returns></returns>
        public static string GetTeamsDiagnosticLogEntityPath(Guid affiliationPublicId, Guid teamsTenantId, Guid entityPublicId)
        {
            var teamsDiagnosticLogFolderPath = GetTeamsDiagnosticLogTenantPath(affiliationPublicId, teamsTenantId);
            return $"{teamsDiagnosticLogFolderPath}/{entityPublicId}";
        }

        /// <summary>
        /// Gets path to where a Teams diagnostic log file should be saved for a given entity that is unique to the meeting based upon the entity and meeting name.
        /// </summary>
        /// <param name="affiliationPublicId">Affiliation public ID for affiliation containing where event is being imported to</param>
        /// <param name="teamsTenantId">The Tenant Id as obtained by a user into the Import Settings link and returned in the import settings retrieval call</param>
        /// <param name="entityPublicId">The unique entity record associated with the import settings that has access to the Tenant Id</param>
        /// <param name="meetingName">Name of the Teams meeting</param>
        /// <returns></returns>
        public static string GetTeamsDiagnosticLogMeetingPath(Guid affiliationPublicId, Guid teamsTenantId, Guid entityPublicId, string meetingName)
        {
            // WebUtility.UrlEncode leaves '*' unencoded, so it is replaced by hand. A '/' in the
            // meeting name becomes "%2F", so the name stays one path segment. If meetingName is
            // null, the ?. yields null and the path ends with a bare '/'.
            return GetTeamsDiagnosticLogEntityPath(affiliationPublicId, teamsTenantId, entityPublicId) + '/' + WebUtility.UrlEncode(meetingName)?.Replace("*", "%2A");
        }

        /// <summary>
        /// Gets path to where a Teams diagnostic log file should be saved for a given entity that is unique for the recording based upon the entity, meeting name, recording name.
        /// </summary>
        /// <param name="affiliationPublicId">Affiliation public ID for affiliation containing where event is being imported to</param>
        /// <param name="teamsTenantId">The Tenant Id as obtained by a user into the Import Settings link and returned in the import settings retrieval call</param>
        /// <param name="entityPublicId">The unique entity record associated with the import settings that has access to the Tenant Id</param>
        /// <param name="meetingName">Name of the Teams meeting</param>
        /// <param name="recordingName">Name of the recording, such as per day or part that is still video connected</param>
        /// <returns></returns>        
        public static string GetTeamsDiagnosticLogRecordingPath(Guid affiliationPublicId, Guid teamsTenantId, Guid entityPublicId, string meetingName, string recordingName)
        {
            // The recording name is encoded the same way as the meeting name, so it also stays a
            // single segment.
            return GetTeamsDiagnosticLogMeetingPath(affiliationPublicId, teamsTenantId, entityPublicId, meetingName) + '/' + WebUtility.UrlEncode(recordingName)?.Replace("*", "%2A");
        }

        /// <summary>
        /// Gets path to where a Teams diagnostic log file should be saved for a given entity that is unique for the recording based upon the entity, meeting name, recording name.
        /// </summary>
        /// <param name="affiliationPublicId">Affiliation public ID for affiliation containing where event is being imported to</param>
        /// <param name="teamsTenantId">The Tenant Id as obtained by a user into the Import Settings link and returned in the import settings retrieval call</param>
        /// <param name="entityPublicId">The unique entity record associated with the import settings that has access to the Tenant Id</param>
        /// <param name="meetingName">Name of the Teams meeting</param>
        /// <param name="recordingName">Name of the recording, such as per day or part that is still video connected</param>
        /// <param name="logTime">Time this log event was logged</param>
        /// <returns></returns>
        public static string GetTeamsDiagnosticLogRecordingEventFileName(Guid affiliationPublicId, Guid teamsTenantId, Guid entityPublicId, string meetingName, string recordingName, DateTime logTime)
        {
            var teamsDiagnosticLogFolderPath = GetTeamsDiagnosticLogRecordingPath(affiliationPublicId, teamsTenantId, entityPublicId, meetingName, recordingName);
            var fileNameWithExtension = GetLogEventFileName(logTime);

            // The name from GetLogEventFileName is already URL-encoded and is encoded a second
            // time here. ':' therefore ends up as "%253A" in Teams keys, while the Zoom path keeps
            // "%3A". Existing keys depend on whichever form was written.
            return $"{teamsDiagnosticLogFolderPath}/{WebUtility.UrlEncode(fileNameWithExtension)}";
        }

        public static string GetStreamBroadcastFolder(Guid streamId)
        {
            // The "d" format gives the lowercase hyphenated Guid, the same as Guid.ToString().
            return PathHelpers.PathCombine("_rtmp", streamId.ToString("d"));
        }

        #endregion

        #endregion

        /// <summary>
        /// TaggedFilename is exposed as an expression tree so it can be composed into LINQ queries.
        /// Compiled holds the same logic as a delegate for in-memory calls.
        /// </summary>
        public static class Linq
        {
            public static Expression<Func<Guid, string, string>> TaggedFilename;

            static Linq()
            {
                ParameterExpression fileId = Expression.Parameter(typeof(Guid), "fileId");
                ParameterExpression tag = Expression.Parameter(typeof(string), "tag");

                // This builds (fileId, tag) => string.Concat(string.Concat((object)fileId, "."),
                // tag). The Guid is boxed so the object overload of Concat can take it. A null tag
                // is treated as empty by Concat, so the result is "{guid}.". Unlike most names in
                // this class, the result is not lowercased, so the tag keeps its case.
                TaggedFilename =
                    Expression.Lambda<Func<Guid, string, string>>(
                        Expression.Add(
                            Expression.Add(
                                Expression.Convert(
                                    fileId,
                                    typeof(object)),
                                Expression.Constant(".", typeof(string)),
                                typeof(string).GetMethod("Concat", new[] { typeof(object), typeof(object) })
                            ),
                            tag,
                            typeof(string).GetMethod("Concat", new[] { typeof(string), typeof(string) })
                        ),
                        new[] { fileId, tag }
                    );
            }

            public static class Compiled
            {
                /// <summary>
                /// Reading Linq.TaggedFilename here runs the Linq static constructor first, so the
                /// expression exists before Compile is called. The delegate is built once, on first
                /// use of Compiled. Assigning a new Linq.TaggedFilename after that does not change
                /// this delegate.
                /// </summary>
                public static Func<Guid, string, string> TaggedFilename = FileLocations.Linq.TaggedFilename.Compile();
            }
        }
    }
}
