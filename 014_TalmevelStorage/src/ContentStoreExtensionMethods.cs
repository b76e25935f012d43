using Talmevel.Shared;
using Talmevel.Shared.Helpers;
using Talmevel.Shared.Locations;
using Talmevel.Shared.SafeTimer;
using Talmevel.LoggerLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimerCallback = Talmevel.Shared.SafeTimer.TimerCallback;

namespace Talmevel.Storage
{
    public static class ContentStoreExtensionMethods
    {
        private static readonly string[] ValidBackendVideoExtensions = Settings.Default.ValidVideoBackendTypes.CommaSplit();
        private static readonly string[] ValidBackendAudioExtensions = Settings.Default.ValidBackendAudioFileTypes.CommaSplit();
        private static readonly string[] ValidTranscriptionAudioExtensions = Settings.Default.ValidTranscriptionAudioFileTypes.CommaSplit();
        private static readonly string[] BitrateDecoratedFileTypes = Settings.Default.BitrateDecoratedFileTypes.CommaSplit();
        private static readonly IEnumerable<string> DefaultIgnorableExtensions = new string[] { ".partial", "Thumbs.db" };

        /// <summary>
        /// This method provides a handy way to determine if a given object is a file that we're pretty certain we don't want
        /// to follow when walking folders. At the moment we're just concerned with Partial files and thumbnail files
        /// created by Windows Explorer. The logic of which objects should be ignored
        /// should be placed in here as opposed to being scattered all over the place.
        /// </summary>
        /// <param name="objectKey">The objectKey you're checking to see if we should ignore.</param>
        /// <returns>True if the given object is one we should ignore, False otherwise.</returns>
        public static bool IsIgnorableObject(string objectKey)
        {
            return IsIgnorableObject(objectKey, null);
        }

        /// <summary>
        /// This method provides a handy way to determine if a given object is a file that we're pretty certain we don't want
        /// to follow when walking folders. At the moment we're just concerned with Partial files and thumbnail files
        /// created by Windows Explorer. The logic of which objects should be ignored
        /// should be placed in here as opposed to being scattered all over the place.
        /// </summary>
        /// <param name="objectKey">The objectKey you're checking to see if we should ignore.</param>
        /// <param name="ignorableExtensions">Any additional file extensions we want to not follow.</param>
        /// <returns>True if the given object is one we should ignore, False otherwise.</returns>
        public static bool IsIgnorableObject(string objectKey, IEnumerable<string> ignorableExtensions)
        {
            if (ignorableExtensions == null)
            {
                ignorableExtensions = new string[0];
            }
            // The defaults are always appended, so a caller can only add ignorable suffixes, never
            // remove ".partial" or "Thumbs.db". EndsWith means "Thumbs.db" also matches a key like
            // "xThumbs.db".
            ignorableExtensions = ignorableExtensions.Concat(DefaultIgnorableExtensions);
            return ignorableExtensions.Any(ext => objectKey.EndsWith(ext, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// This method provides a handy way to determine if a given object is a file that we're pretty certain we don't want
        /// to follow when walking folders. At the moment we're just concerned with Partial files and thumbnail files
        /// created by Windows Explorer. The logic of which objects should be ignored
        /// should be placed in here as opposed to being scattered all over the place.
        /// </summary>
        /// <param name="objectInfo">The objectInfo you're checking to see if we should ignore.</param>
        /// <returns>True if the given object is one we should ignore, False otherwise.</returns>
        public static bool IsIgnorableObject(ObjectInfo objectInfo)
        {
            return IsIgnorableObject(objectInfo.ObjectKey, null);
        }

        /// <summary>
        /// This method provides a handy way to determine if a given object is a file that we're pretty certain we don't want
        /// to follow when walking folders. At the moment we're just concerned with Partial files and thumbnail files
        /// created by Windows Explorer. The logic of which objects should be ignored
        /// should be placed in here as opposed to being scattered all over the place.
        /// </summary>
        /// <param name="objectInfo">The objectInfo you're checking to see if we should ignore.</param>
        /// <param name="ignorableExtensions">Any additional file extensions we want to not follow.</param>
        /// <returns>True if the given object is one we should ignore, False otherwise.</returns>
        public static bool IsIgnorableObject(ObjectInfo objectInfo, IEnumerable<string> ignorableExtensions)
        {
            return IsIgnorableObject(objectInfo.ObjectKey, ignorableExtensions);
        }

        /// <summary>
        /// Checks whether the specified object is in any of the given folders.
        /// </summary>
        public static bool IsInFolders(string objectKey, IEnumerable<string> folders)
        {
            // This is a prefix test without a separator check, so the folder "a/b" also matches
            // "a/bc/file". The comparison is ordinal and case-sensitive. A null folder list gives
            // false.
            return folders != null && folders.Any(fold => objectKey.StartsWith(fold));
        }

        /// <summary>
        /// Checks whether the specified object is in any of the given folders, ignoring case comparison.
        /// </summary>
        public static bool IsInFoldersIgnoreCase(string objectKey, IEnumerable<string> folders)
        {
            return folders != null && folders.Any(fold => objectKey.StartsWith(fold, StringComparison.InvariantCultureIgnoreCase));
        }

        public static long CopyFolderToLocalPath(this IContentStore contentStore, string folderKey, string localPath, TimerCallback heartbeat = null)
        {
            long objectCount = 0;
            var parallelOptions = new ParallelOptions() { MaxDegreeOfParallelism = Settings.Default.MaxNumberFileIOThreads };
            // The body runs on several threads at once. Because of that, the counter is updated
            // only through Interlocked, and heartbeat must tolerate concurrent calls.
            Parallel.ForEach(contentStore.EnumerateSubFolder(folderKey, true), parallelOptions, objectInfo =>
            {
                if (heartbeat != null)
                    heartbeat();

                if (!IsIgnorableObject(objectInfo))
                {
                    contentStore.GetObject(objectInfo.ObjectKey, Win32.PathCombine(localPath, FileLocations.StripPathPrepend(folderKey, objectInfo.ObjectKey)));
                    // This overload returns a file count, while the overload taking
                    // ignorableFolders returns bytes. Callers must not mix the two up.
                    Interlocked.Increment(ref objectCount);
                }
            });
            Logger.Log(EventDefinition.ContentStoreExtensionMethods_CopyFolderToLocalPath, contentStore.ContentStoreType, objectCount, folderKey, localPath);

            // A final heartbeat after all workers have finished covers the time spent logging and
            // ends the operation with a fresh signal.
            if (heartbeat != null)
                heartbeat();

            return objectCount;
        }

        /// <summary>
        /// Get all the subfolders and files of a folder and copy that to a local path as a bunch of individual files
        /// </summary>
        /// <param name="contentStore">content store to copy from</param>
        /// <param name="folderKey">the folder key to copy from (the hierarchy will be preserved)</param>
        /// <param name="localPath">the local path to copy to</param>
        /// <param name="ignorableFolders">folders to ignore in the copy</param>
        /// <param name="ignorableExtensions">extensions to ignore in the copy</param>
        /// <param name="heartbeat">an optional safe timer callback to call while this function is underway</param>
        public static long CopyFolderToLocalPath(this IContentStore contentStore, string folderKey, string localPath, IEnumerable<string> ignorableFolders, IEnumerable<string> ignorableExtensions = null, TimerCallback heartbeat = null)
        {
            long totalTransferredBytes = 0;
            var parallelOptions = new ParallelOptions() { MaxDegreeOfParallelism = Settings.Default.MaxNumberFileIOThreads };
            // ignorableFolders is applied by the enumeration itself, while ignorableExtensions is
            // checked per object below.
            Parallel.ForEach(contentStore.EnumerateSubFolder(folderKey, true, ignorableFolders), parallelOptions, objectInfo =>
            {
                if (heartbeat != null)
                    heartbeat();

                if (!IsIgnorableObject(objectInfo, ignorableExtensions))
                {
                    contentStore.GetObject(objectInfo.ObjectKey, Win32.PathCombine(localPath, FileLocations.StripPathPrepend(folderKey, objectInfo.ObjectKey)));
                    // The byte total comes from the listing length, not from what GetObject
                    // actually wrote.
                    Interlocked.Add(ref totalTransferredBytes, objectInfo.Length);
                }
            });

            Logger.Log(EventDefinition.ContentStoreExtensionMethods_CopyFolderToLocalPath2, contentStore.ContentStoreType, totalTransferredBytes, folderKey, localPath);

            if (heartbeat != null)
                heartbeat();

        return totalTransferredBytes;
        }

        /// <summary>
        /// Uploads the local path to the given folder key
        /// </summary>
        /// <param name="contentStore">the content store to upload to</param>
        /// <param name="folderKey">the target folder</param>
        /// <param name="localPath">the local path to upload from</param>
        /// <param name="overwrite">whether to overwrite files in the store with the same name as files in the local path</param>
        /// <returns>How many files were uploaded</returns>
        public static long CopyLocalPathToFolder(this IContentStore contentStore, string folderKey, string localPath, bool overwrite)
        {
            long count = 0;
            // Directories are excluded by the attribute filter, so only file entries are uploaded.
            // The relative layout comes from stripping localPath from each path.
            foreach (var file in Win32.GetFileSystemEntries(localPath, "*", SearchOption.AllDirectories, StringComparison.InvariantCultureIgnoreCase, FileAttributes.Archive | FileAttributes.Normal | FileAttributes.Temporary, FileAttributes.Directory))
            {
                var folderKeyPath = Win32.PathCombine(folderKey, FileLocations.StripPathPrepend(localPath, file.Path));
                // An upload happens when overwrite is set, when the object is missing (a null
                // length never equals the file size), or when the sizes differ. A file of equal
                // size is treated as already present.
                if (overwrite || (contentStore.GetObjectInfo(folderKeyPath)?.Length != file.Win32NativeData.FileSize))
                {
                    contentStore.PutObject(folderKeyPath, file.Path);
                    // This runs sequentially, so a plain increment is enough here, unlike the
                    // parallel download methods.
                    count++;
                }
            }
            Logger.Log(EventDefinition.ContentStoreExtensionMethods_CopyLocalPathToFolder, contentStore.ContentStoreType, count, localPath, folderKey);
            return count;
        }

        /// <summary>
        /// Copies a folder with its sub-directories and files recursively from one content store to a destination location in another content store
        /// </summary>
        /// <param name="sourceFolderKey">Folder to be copied</param>
        /// <param name="targetFolderKey">Destination location</param>
        /// <param name="scratchSpace">Temporary folder</param>
        /// <param name="overwrite">overwrite existing file or skip if already exists</param>
        /// <param name="fileExtensionsToSkip">fileExtensionsToSkip contain file types to be skipped during copying</param>
        /// <param name="cancelEvent">Waithandle</param>
        /// <returns>Count of files copied</returns>
        public static long CopyFolderToContentStore(
            this IContentStore sourceContentStore,
            string sourceFolderKey,
            string targetFolderKey,
            IContentStore targetContentStore,
            ScratchSpace scratchSpace,
            bool overwrite,
            IEnumerable<string> fileExtensionsToSkip,
            WaitHandle cancelEvent)
        {
            ChkArg.IsNotNull(sourceContentStore, nameof(sourceContentStore));
            ChkArg.IsNotNullOrEmpty(sourceFolderKey, nameof(sourceFolderKey));
            ChkArg.IsNotNullOrEmpty(targetFolderKey, nameof(targetFolderKey));
            ChkArg.IsNotNull(targetContentStore, nameof(targetContentStore));
            ChkArg.IsNotNull(scratchSpace, nameof(scratchSpace));
            ChkArg.IsNotNull(cancelEvent, nameof(cancelEvent));
            // sourceFolder is used only to build target keys. Enumeration and the log still use
            // the raw sourceFolderKey.
            var sourceFolder = FileLocations.ConditionUrlStemPreserveCase(sourceFolderKey);
            var targetFolder = FileLocations.ConditionUrlStemPreserveCase(targetFolderKey);

            if (fileExtensionsToSkip != null)
            {
                foreach (var fileExtension in fileExtensionsToSkip)
                {
                    // Empty entries are rejected up front because an empty suffix would match
                    // every key and silently skip the whole folder.
                    ChkArg.IsNotNullOrEmpty(fileExtension, $"{nameof(fileExtension)} within {nameof(fileExtensionsToSkip)}");
                }
            }

            var filesToCopy = sourceContentStore.EnumerateSubFolder(sourceFolderKey, true);

            bool cancelled = false;
            long filesCopied = 0;
            long filesSkipped = 0;
            long filesCounted = 0;
            // filesToCopy is enumerated three times: Count, Sum and the loop. If
            // EnumerateSubFolder is lazy, each pass may list the store again, and a change in
            // between makes the logged totals disagree with the loop.
            long filesToCopyCount = filesToCopy.Count();
            long filesCopiedBytes = 0;
            long filesSkippedBytes = 0;
            long filesCountedBytes = 0;
            // totalBytes and filesToCopyCount include ignorable objects, which the loop leaves out
            // of every other counter. So copied plus skipped can be less than the total logged.
            long totalBytes = filesToCopy.Sum(oi => oi.Length);
            foreach (var file in filesToCopy)
            {
                // WaitOne(0) polls without blocking. Cancellation is only seen between files, so a
                // transfer in progress always runs to the end before the loop stops.
                if (cancelEvent.WaitOne(0))
                {
                    cancelled = true;
                    break;
                }

                if (!ContentStoreExtensionMethods.IsIgnorableObject(file))
                {
                    string filePath = file.ObjectKey;

                    // Check if file needs to be skipped based on extension.
                    bool skipFile = false;
                    if (fileExtensionsToSkip != null)
                    {
                        foreach (var fileExtension in fileExtensionsToSkip)
                        {
                            // Extension matching is a plain case-insensitive suffix test, so a
                            // leading dot is not needed. For example, "mp4" also matches
                            // "clip.mp4".
                            if (filePath.ToLowerInvariant().EndsWith(fileExtension.ToLowerInvariant()))
                            {
                                skipFile = true;
                                break;
                            }
                        }
                    }

                    // Both sides are conditioned the same way before the source prefix is
                    // stripped. Otherwise separator or case differences would leave the prefix in
                    // place and nest the full source path under the target.
                    var targetFile = $"{targetFolder}/{FileLocations.StripPathPrepend(sourceFolder, FileLocations.ConditionUrlStemPreserveCase(filePath))}";
                    // Every object yields exactly one copy or skip and adds to the counters. With
                    // overwrite set, the target lookup is not made at all. Without it, a target
                    // that is missing gives a null length, which never equals file.Length, so the
                    // file is copied. A target of the same length counts as up to date, even if
                    // its content differs.
                    bool copyIt = overwrite || (!skipFile && (targetContentStore.GetObjectInfo(targetFile)?.Length != file.Length));
                    // skipFile is tested again here because copyIt can be true from overwrite
                    // alone. A skipped extension is therefore never copied, even when overwrite is
                    // set.
                    if (copyIt && !skipFile)
                    {
                        // Each file passes through local scratch space, downloaded from the source
                        // and then uploaded to the target. There is no direct store-to-store copy.
                        // The scratch path is keyed by the source object key.
                        var tmp = scratchSpace.GetFullPath(filePath);
                        sourceContentStore.GetObject(filePath, tmp);
                        targetContentStore.PutObject(targetFile, tmp);
                        ++filesCopied;
                        filesCopiedBytes += file.Length;
                    }
                    else
                    {
                        ++filesSkipped;
                        filesSkippedBytes += file.Length;
                    }
                    ++filesCounted;
                    filesCountedBytes += file.Length;
                }
            }

            Logger.LogSafe(
                EventDefinition.ContentStoreExtensionMethods_CopyFolderToContentStore,
                sourceContentStore.ContentStoreType.ToString(),
                cancelled ? "cancelled" : "completed",
                filesCopied,
                filesToCopyCount,
                filesSkipped,
                filesCopiedBytes,
                totalBytes,
                filesSkippedBytes,
                sourceFolderKey,
                targetFolderKey);

            return filesCopied;
        }

        /// <summary>
        /// Returns true if the object is being treated as a videofile (eg .panra or .panrv), and is small enough (&lt; MinPanrFileSize bytes) that it's considered to be a "null panrv"
        /// </summary>
        public static bool IsTinyPanrFile(ObjectInfo objectInfo, long minPanrFileSize)
        {
            // Only .panra and .panrv files are filtered by size. Other extensions are never
            // considered tiny. Passing 0 disables the filter, since no length is below 0.
            return (objectInfo.Length < minPanrFileSize) && (objectInfo.ObjectKey.EndsWith(".panra", StringComparison.InvariantCultureIgnoreCase) || objectInfo.ObjectKey.EndsWith(".panrv", StringComparison.InvariantCultureIgnoreCase));
        }

        private static string FindMaxBitrateMBRStream(IContentStore contentStore, string qualifiedPath, string extension, long minPanrFileSize)
        {
            qualifiedPath = FileLocations.ConditionUrlStem(qualifiedPath);
            string folder = Win32.GetDirectoryName(qualifiedPath);

            // The listing is not recursive. A key only has to start with qualifiedPath, so
            // siblings with longer names can also be candidates. ToList is needed because objects
            // is scanned twice below.
            var objects = contentStore.EnumerateSubFolder(folder, false).Where(objectInfo => objectInfo.ObjectKey.StartsWith(qualifiedPath, StringComparison.InvariantCultureIgnoreCase) && !ContentStoreExtensionMethods.IsTinyPanrFile(objectInfo, minPanrFileSize)).ToList();
            IEnumerable<string> objectKeys = objects.Select(objectInfo => objectInfo.ObjectKey);
            string strBestFile = FileHelpers.FindMaxBitrateFilename(objectKeys, extension);
            // This is an exact, case-sensitive match against the key that FindFileByExtension
            // returned. If it names nothing in the list, the result is null.
            ObjectInfo bestFileObjectInfo = objects.Where(objectInfo => objectInfo.ObjectKey.Equals(strBestFile)).FirstOrDefault();
            if (bestFileObjectInfo != null)
            {
                // Keys are returned with backslash separators. Callers get a Windows-style path
                // rather than the raw object key.
                return bestFileObjectInfo.ObjectKey.Replace("/", "\\");
            }
            return null;
        }

        public static string FindVideoFile(this IContentStore contentStore, string qualifiedPath, long minPanrFileSize)
        {
            string strFoundFile = "";
            // An exact existing key wins outright. A path ending in "AUDIO" is never resolved by
            // extension, so if it does not exist as given, this throws.
            if (contentStore.Exists(qualifiedPath))
            {
                strFoundFile = qualifiedPath;
            }
            else if (!qualifiedPath.EndsWith("AUDIO", StringComparison.CurrentCultureIgnoreCase))
            {
                strFoundFile = contentStore.FindFileByExtension(qualifiedPath, ValidBackendVideoExtensions, minPanrFileSize);
            }
            if (!string.IsNullOrEmpty(strFoundFile))
                return strFoundFile;
            throw new FileNotFoundException("Could not find a video file matching " + qualifiedPath);
        }

        public static string FindAudioFile(this IContentStore contentStore, string qualifiedPath, long minPanrFileSize)
        {
            string foundFilePath = contentStore.FindFileByExtension(qualifiedPath, ValidBackendAudioExtensions, minPanrFileSize);
            if (string.IsNullOrEmpty(foundFilePath))
                throw new FileNotFoundException("Could not find an audio file matching " + qualifiedPath);
            return foundFilePath;
        }

        public static string FindAudioFileForTranscription(this IContentStore contentStore, string qualifiedPath)
        {
            // Passing 0 as the size threshold means no tiny-file filtering is applied for
            // transcription audio.
            string foundFilePath = contentStore.FindFileByExtension(qualifiedPath, ValidTranscriptionAudioExtensions, 0);
            if (string.IsNullOrEmpty(foundFilePath))
                throw new FileNotFoundException("Could not find a transcription audio file matching " + qualifiedPath);
            return foundFilePath;
        }

        private static string FindFileByExtension(this IContentStore contentStore, string qualifiedPath, IEnumerable<string> validExtensions, long minPanrFileSize)
        {
            string strFoundFile = null;
            // The order of validExtensions sets the priority: the first extension that yields a
            // file wins. Bitrate-decorated types pick the highest-bitrate stream, while other
            // types need an exact qualifiedPath plus extension.
            foreach (string extension in validExtensions)
            {
                // The extension is lowercased before lookup, so the configured decorated types
                // must be listed in lowercase to match.
                if (BitrateDecoratedFileTypes.Contains(extension.ToLower()))
                {
                    string strBestFile = ContentStoreExtensionMethods.FindMaxBitrateMBRStream(contentStore, qualifiedPath, extension, minPanrFileSize);
                    if (!string.IsNullOrEmpty(strBestFile))
                    {
                        strFoundFile = strBestFile;
                        break;
                    }
                }
                else if (contentStore.Exists(qualifiedPath + extension))
                {
                    strFoundFile = qualifiedPath + extension;
                    break;
                }
            }
            // The result is null when nothing matches. The public Find methods turn null or empty
            // into FileNotFoundException.
            return strFoundFile;
        }

        public static MediaFileType FindExistingFileExtension(this IContentStore contentStore, string qualifiedPath, params MediaFileType[] fileTypes)
        {
            foreach (var fileType in fileTypes)
            {
                // The enum's name is used as the extension, so the order of fileTypes sets the
                // preference. An empty array always throws.
                if (contentStore.Exists($"{qualifiedPath}.{fileType}"))
                {
                    return fileType;
                }
            }

            throw new FileNotFoundException("Could not find a file matching any of the provided extensions");
        }

        /// <summary>
        /// Finds a file with a given name ending(i.e. _TalmevelDeliveryRequest_Main.pieces), searching a given directory.
        /// </summary>
        /// <param name="directory">The directory we will search within</param>
        /// <param name="fileNameEnding">The expected ending of the filename</param>
        /// <returns>An ObjectInfo of the first file we find matching the extension</returns>
        public static ObjectInfo FindFileWithEndingIgnoringExtension(this IContentStore contentStore, string directory, string fileNameEnding)
        {
            return contentStore.GetFilesWithEndingIgnoringExtension(directory, fileNameEnding).FirstOrDefault();
        }

        /// <summary>
        /// Deletes files with a given name ending from a given directory.
        /// </summary>
        /// <param name="directory">The directory we will search for files within</param>
        /// <param name="fileNameEnding">The expected ending of the filename</param>
        public static void DeleteFilesWithSameEndingIgnoringExtension(this IContentStore contentStore, string directory, string fileNameEnding)
        {
            foreach (var file in contentStore.GetFilesWithEndingIgnoringExtension(directory, fileNameEnding))
            {
                contentStore.DeleteObject(file.ObjectKey);
            }
        }

        /// <summary>
        /// Returns a collection of items matching the given file name ending from a given directory.
        /// </summary>
        /// <param name="directory">The directory we will add the search to</param>
        /// <param name="fileNameEnding">The expected ending of the filename</param>
        /// <returns>An collection of the objects found in the given directory matching the file name ending</returns>
        private static IEnumerable<ObjectInfo> GetFilesWithEndingIgnoringExtension(this IContentStore contentStore, string directory, string fileNameEnding)
        {
            // Only the final extension of the ending is removed. For example, "_Main.pieces"
            // becomes "_Main", which then matches "x_Main.json" as well.
            var fileNameEndingNoExtension = Win32.GetFileNameWithoutExtension(fileNameEnding);

            // Enumeration is lazy and non-recursive. When deleting, objects are removed while the
            // listing is still being read.
            var filesFound = contentStore.EnumerateSubFolder(directory, false).Where(file =>
            {
                var fileNameWithoutExtension = Win32.GetFileNameWithoutExtension(file.ObjectKey);
                return fileNameWithoutExtension.EndsWith(fileNameEndingNoExtension, StringComparison.InvariantCultureIgnoreCase);
            });

            return filesFound;
        }
    }
}
