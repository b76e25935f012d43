namespace Talmevel.Storage
{
    using global::Talmevel.Common;
    using global::Talmevel.Common.Helpers;
    using global::Talmevel.Common.SafeTimer;
    using global::Talmevel.Log.Application;
    using global::Talmevel.Settings;
    using global::Talmevel.Shared;
    using global::Talmevel.Shared.Helpers;
    using global::Talmevel.Shared.Locations;
    using global::Talmevel.Storage.ContentStore.Common;
    using global::Talmevel.Storage.Scratch;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Extension methods to the IContentStore class
    /// </summary>
    public static class ContentStoreExtensionMethods
    {
        /// <summary>
        /// These arrays are read once, when the class is first used, so a setting changed later at
        /// run time has no effect until the process restarts.
        /// </summary>
        private static string[] ValidBackendVideoExtensions = StringHelpers.CommaSplit(SettingsProvider<global::Talmevel.Storage.ContentStore.Common.Settings>.Default.ValidVideoBackendTypes);
        private static string[] ValidBackendAudioExtensions = StringHelpers.CommaSplit(SettingsProvider<global::Talmevel.Storage.ContentStore.Common.Settings>.Default.ValidBackendAudioFileTypes);
        private static string[] ValidTranscriptionAudioExtensions = StringHelpers.CommaSplit(SettingsProvider<global::Talmevel.Storage.ContentStore.Common.Settings>.Default.ValidTranscriptionAudioFileTypes);
        /// <summary>
        /// Lookups into this array compare against extension.ToLower(), so an entry written in
        /// upper case in the setting would never match.
        /// </summary>
        private static string[] BitrateDecoratedFileTypes = StringHelpers.CommaSplit(SettingsProvider<global::Talmevel.Storage.ContentStore.Common.Settings>.Default.BitrateDecoratedFileTypes);

        /// <summary>
        /// Entries are matched as suffixes of the whole key, not as true extensions; "Thumbs.db"
        /// works only because it is a full file name at the end of the key.
        /// </summary>
        private static IEnumerable<string> DefaultIgnorableExtensions = new string[] { ".partial", "Thumbs.db" };

        /// <summary>
        /// What files might we normally expect to see but should not be considered relevant to a folder/etc, such as .partial
        /// files that never get renamed, or Thumbs.db files. Includes some defaults in addition the the passed in list.
        /// </summary>
        /// <param name="objectKey">The key of the object we are working on.</param>
        /// <returns>If this extension is ignorable</returns>
        /// <seealso cref="ContentStoreExtensionMethods.IsIgnorableObject(ObjectInfo, IEnumerable{string})"/>
        public static bool IsIgnorableObject(string objectKey)
        {
            return IsIgnorableObject(objectKey, null);
        }

        /// <param name="objectKey">The key of the object we are working on.</param>
        /// <param name="ignorableExtensions">The list of extensions in addition to the default, like .partial, Thumbs.db</param>
        /// <returns>If this extension is ignorable</returns>
        /// <seealso cref="ContentStoreExtensionMethods.IsIgnorableObject(ObjectInfo, IEnumerable{string})"/>
        public static bool IsIgnorableObject(string objectKey, IEnumerable<string> ignorableExtensions)
        {
            // A null list is treated as empty, so the defaults still apply.
            if (ignorableExtensions == null)
            {
                ignorableExtensions = new string[0];
            }

            // The defaults are always added, so a caller cannot stop .partial or Thumbs.db keys
            // from being ignored.
            ignorableExtensions = ignorableExtensions.Concat(DefaultIgnorableExtensions);

            // The suffix match ignores case, so "LECTURE.PARTIAL" is ignored as well.
            return ignorableExtensions.Any(ext => objectKey.EndsWith(ext, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// What files might we normally expect to see but should not be considered relevant to a folder/etc, such as .partial
        /// files that never get renamed, or Thumbs.db files. Includes some defaults in addition the the passed in list.
        /// </summary>
        /// <param name="objectInfo">The object we are working on.</param>
        /// <returns>If this extension is ignorable</returns>
        /// <seealso cref="ContentStoreExtensionMethods.IsIgnorableObject(ObjectInfo, IEnumerable{string})"/>
        public static bool IsIgnorableObject(ObjectInfo objectInfo)
        {
            return IsIgnorableObject(objectInfo.ObjectKey);
        }

        /// <summary>
        /// What files might we normally expect to see but should not be considered relevant to a folder/etc, such as .partial
        /// files that never get renamed, or Thumbs.db files. Includes some defaults in addition the the passed in list.
        /// </summary>
        /// <param name="objectInfo">The object we are working on.</param>
        /// <param name="ignorableExtensions">The list of extensions in addition to the default, like .partial, Thumbs.db</param>
        /// <returns>If this extension is ignorable</returns>
        /// <seealso cref="ContentStoreExtensionMethods.IsIgnorableObject(ObjectInfo, IEnumerable{string})"/>
        public static bool IsIgnorableObject(this ObjectInfo objectInfo, IEnumerable<string> ignorableExtensions)
        {
            return IsIgnorableObject(objectInfo.ObjectKey, ignorableExtensions);
        }

        /// <summary>
        /// Returns true if objectKey is in one of the ObjectKeys contained in folders.  objectKey must start with one of the
        /// values in folders in order to return true.
        /// </summary>
        public static bool IsInFolders(this string objectKey, IEnumerable<string> folders)
        {
            // The prefix match is case-sensitive and does not check a path separator, so folder
            // "a/b" also matches the key "a/bc/file".
            return folders != null && folders.Any(fold => objectKey.StartsWith(fold));
        }

        /// <summary>
        /// Returns true if objectKey is in one of the ObjectKeys contained in standardizedFolderObjectKeys.  objectKey must start
        /// with one of the values in standardizedFolderObjectKeys in order to return true. This version also standardizes the object key (which
        /// standardizes the path).
        /// </summary>
        public static bool IsInFoldersIgnoreCase(this string objectKey, IEnumerable<string> standardizedFolderObjectKeys)
        {
            // Only the object key is standardized here; the folder keys must already be
            // standardized by the caller or prefixes may fail to match.
            string standardizedObjectKey = PathHelpers.StandardizePath(objectKey);
            return standardizedFolderObjectKeys != null && standardizedFolderObjectKeys.Any(fold => standardizedObjectKey.StartsWith(fold, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Lists the files directly in a folder (not its subfolders, nor folder objects).
        /// </summary>
        public static IEnumerable<ObjectInfo> EnumerateSubFolder(this IContentStore contentStore, string subFolderKey)
        {
            return contentStore.EnumerateSubFolder(subFolderKey, false, false);
        }

        /// <summary>
        /// Copies a folder from a talmevel store to the local path
        /// </summary>
        /// <param name="contentStore">The content store to copy from</param>
        /// <param name="folderKey">The folder on the content store to copy</param>
        /// <param name="localPath">The local path to copy the folder to</param>
        /// <param name="heartbeat">Takes no parameters and is run once for every content store object copied</param>
        /// <returns>The number of content store objects that were copied, but not the number of bytes</returns>
        public static long CopyFolderToLocalPath(this IContentStore contentStore, string folderKey, string localPath, SafeTimer.TimerCallback heartbeat = null)
        {
            long objectCount = 0;

            // Objects are fetched in parallel up to MaxNumberFileIOThreads (default 2), so the
            // heartbeat may be called from several threads at once and must tolerate that.
            Parallel.ForEach(
                contentStore.EnumerateSubFolder(folderKey, true, false), 
                new ParallelOptions() { MaxDegreeOfParallelism = SettingsProvider<global::Talmevel.Storage.ContentStore.Common.Settings>.Default.MaxNumberFileIOThreads }, 
                objectInfo =>
                {
                    if (heartbeat != null)
                    {
                        heartbeat();
                    }

                    // Ignorable objects are neither fetched nor counted, but they still trigger a
                    // heartbeat.
                    if (!IsIgnorableObject(objectInfo))
                    {
                        // The local file path is built by removing the folderKey prefix from the
                        // object key and joining the rest onto localPath, so the subfolder layout
                        // is kept.
                        contentStore.GetObject(objectInfo.ObjectKey, Win32.PathCombine(localPath, Win32.StripPathPrepend(folderKey, objectInfo.ObjectKey)));

                        // everything but Interlocked is more expensive than this simple addition
                        Interlocked.Increment(ref objectCount);
                    }
                });

            ApplicationLogger.Log(EventDefinition.ContentStoreExtensionMethods_CopyFolderToLocalPath, null, contentStore.ContentStoreType, objectCount, folderKey, localPath);

            // A last heartbeat after the loop signals that the whole folder is done, even when the
            // folder was empty.
            if (heartbeat != null)
            {
                heartbeat();
            }

            return objectCount;
        }

        /// <summary>
        /// Copies a folder from a local path to a talmevel store
        /// </summary>
        /// <param name="contentStore">The content store to copy to</param>
        /// <param name="folderKey">The folder on the talmevel store to copy to</param>
        /// <param name="localPath">The local path to copy from</param>
        /// <param name="overwrite">If we should overwrite files which already exist</param>
        /// <returns>Number of objects moved</returns>
        public static long CopyLocalPathToFolder(this IContentStore contentStore, string folderKey, string localPath, bool overwrite)
        {
            long objectsCopied = 0;

            // Only files with Archive, Normal or Temporary attributes are picked up, and
            // directories are excluded, so empty local folders create nothing in the store.
            foreach (Win32.NativeFileSystemInfo fileOrDirectory in Win32.GetFileSystemEntries(
                localPath,
                "*",
                SearchOption.AllDirectories,
                StringComparison.InvariantCultureIgnoreCase,
                FileAttributes.Archive | FileAttributes.Normal | FileAttributes.Temporary,
                FileAttributes.Directory))
            {
                // The destination key is the file's path relative to localPath, joined under
                // folderKey.
                var targetFilename = Win32.PathCombine(folderKey, Win32.StripPathPrepend(localPath, fileOrDirectory.Path));

                bool performPut = overwrite;
                // Without overwrite, a file is uploaded only when the destination is missing or
                // its length differs; a changed file of the same size is left alone.
                if (!performPut)
                {
                    ObjectInfo destinationFileObjectInfo = contentStore.GetObjectInfo(targetFilename);
                    performPut = 
                        destinationFileObjectInfo == null 
                            || destinationFileObjectInfo.Length != fileOrDirectory.Win32NativeData.FileSize;
                }

                if (performPut)
                {
                    contentStore.PutObject(targetFilename, fileOrDirectory.Path);
                    ++objectsCopied;
                }
            }

            ApplicationLogger.Log(EventDefinition.ContentStoreExtensionMethods_CopyLocalPathToFolder, null, contentStore.ContentStoreType, objectsCopied, localPath, folderKey);

            return objectsCopied;
        }

        /// <summary>
        /// Copies a folder from one talmevel store to another talmevel store
        /// </summary>
        /// <param name="sourceContentStore">The source store to copy from</param>
        /// <param name="sourceFolderKey">The folder to copy</param>
        /// <param name="targetFolderKey">The root of where to copy it</param>
        /// <param name="targetContentStore">The destination store</param>
        /// <param name="scratchSpace">Scratch space to use for intermediary files</param>
        /// <param name="overwrite">Flag indicating if we should overwrite existing files of the same name.</param>
        /// <param name="fileExtensionsToSkip">A list of file extensions to skip when copying</param>
        /// <param name="cancelEvent">The cancel event to be watched</param>
        /// <returns>The number of files that were copied</returns>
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
            
            // Both folder keys are conditioned the same way as each input key below, so that
            // prefix stripping on the input key lines up.
            var conditionedSourceFolderKey = FileLocations.ConditionUrlStemPreserveCase(sourceFolderKey);
            var conditionedTargetFolderKey = FileLocations.ConditionUrlStemPreserveCase(targetFolderKey);

            if (fileExtensionsToSkip != null)
            {
                foreach (var fileExtension in fileExtensionsToSkip)
                {
                    // An empty entry is rejected up front, because an empty suffix would match
                    // every key and skip the whole folder.
                    ChkArg.IsNotNullOrEmpty(fileExtension, "fileExtension within fileExtensionsToSkip");
                }
            }

            var sourceObjects = sourceContentStore.EnumerateSubFolder(sourceFolderKey, true, false);
            bool cancelled = false;
            long filesCopied = 0;
            long filesSkipped = 0;
            long filesTotal = 0;
            // The enumeration is walked three times in total, by Count, by Sum and by the loop, so
            // the store may be listed more than once.
            long totalFiles = sourceObjects.Count();
            long filesSkippedByBytes = 0;
            long filesCopiedByBytes = 0;
            long filesTotalByBytes = 0;
            // These totals include ignorable objects, so they can exceed the copied plus skipped
            // figures that are logged.
            long totalBytes = sourceObjects.Sum(oi => oi.Length);

            foreach (var currentInputObject in sourceObjects)
            {
                // Cancellation is checked only between objects; a copy already under way is
                // allowed to finish.
                if (cancelEvent.WaitOne(0))
                {
                    cancelled = true;
                    break;
                }

                // Ignorable objects are left out of the skipped count and the byte counts
                // altogether.
                if (IsIgnorableObject(currentInputObject))
                {
                    continue;
                }

                var inputKey = currentInputObject.ObjectKey;

                bool shouldSkip = false;
                if (fileExtensionsToSkip != null)
                {
                    foreach (var fileExtension in fileExtensionsToSkip)
                    {
                        // Both sides are lower-cased, so the extension match ignores case.
                        if (inputKey.ToLowerInvariant().EndsWith(fileExtension.ToLowerInvariant()))
                        {
                            shouldSkip = true;
                            break;
                        }
                    }
                }

                // Example: a source folder "a/src", a target "b/dst" and an input "a/src/x/f.mp4"
                // give the output key "b/dst/x/f.mp4".
                var outputKey = conditionedTargetFolderKey + "/" + Win32.StripPathPrepend(conditionedSourceFolderKey, FileLocations.ConditionUrlStemPreserveCase(inputKey));

                bool performCopy = overwrite;
                // The destination is looked up only when overwrite is off and the file is not
                // already being skipped, which saves a store call for skipped files.
                if (!performCopy && !shouldSkip)
                {
                    ObjectInfo destinationObjectInfo = targetContentStore.GetObjectInfo(outputKey);
                    performCopy = destinationObjectInfo == null || destinationObjectInfo.Length != currentInputObject.Length;
                }

                if (performCopy && !shouldSkip)
                {
                    // Each object goes through a local scratch file, because the two stores may be
                    // different kinds of store.
                    var objectFileNameAndPath = scratchSpace.GetFullPath(inputKey);
                    sourceContentStore.GetObject(inputKey, objectFileNameAndPath);
                    targetContentStore.PutObject(outputKey, objectFileNameAndPath);
                    ++filesCopied;
                    filesCopiedByBytes += currentInputObject.Length;
                }
                else
                {
                    ++filesSkipped;
                    filesSkippedByBytes += currentInputObject.Length;
                }

                ++filesTotal;

                filesTotalByBytes += currentInputObject.Length;
            }

            // LogSafe is used for the summary, so a logging failure here does not hide the copy
            // result.
            ApplicationLogger.LogSafe(
                EventDefinition.ContentStoreExtensionMethods_CopyFolderToContentStore, 
                sourceContentStore.ContentStoreType.ToString(),
                cancelled ? "cancelled" : "completed",
                filesCopied,
                totalFiles,
                filesSkipped,
                filesCopiedByBytes,
                totalBytes,
                filesSkippedByBytes,
                sourceFolderKey,
                targetFolderKey);

            return filesCopied;
        }

        /// <summary>
        /// Whether the partial panr VOD file is below the minimum expected size
        /// </summary>
        public static bool IsTinyPanrFile(ObjectInfo objectInfo, long minPanrFileSize)
        {
            // Only .panra and .panrv files can count as tiny; any other type is never treated as
            // too small, whatever its size.
            return (objectInfo.Length < minPanrFileSize) &&
                   (objectInfo.ObjectKey.EndsWith(".panra", StringComparison.InvariantCultureIgnoreCase) ||
                    objectInfo.ObjectKey.EndsWith(".panrv", StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Find the max bitrate MBR stream and return its filename, or null if not found.
        /// </summary>
        private static string FindMaxBitrateMBRStream(IContentStore contentStore, string qualifiedPath, string extension, long minPanrFileSize)
        {
            // The path is conditioned before it is used as a prefix and for the directory listing,
            // so both work on the same form.
            qualifiedPath = FileLocations.ConditionUrlStem(qualifiedPath);
            string path = Win32.GetDirectoryName(qualifiedPath);

            // get the current filelist for the backend folder of the session
            var backendFiles = contentStore.EnumerateSubFolder(path)
                .Where(obj => (obj.ObjectKey.StartsWith(qualifiedPath, StringComparison.InvariantCultureIgnoreCase))
                              && ! IsTinyPanrFile(obj, minPanrFileSize))
                .ToList();
            var fileList = backendFiles.Select(objectInfo => objectInfo.ObjectKey);

            // find the file with the max anticipated bitrate
            string strBestFile = FileHelpers.FindMaxBitrateFilename(fileList, extension);
            // The chosen name is mapped back to the listed object by exact, case-sensitive key; if
            // there is no match, null is returned.
            var mbrFile = backendFiles.Where(objectInfo => objectInfo.ObjectKey.Equals(strBestFile)).FirstOrDefault();
            if (mbrFile != null)
            {
                // The key is returned with backslashes, not with the forward slashes used in the
                // store.
                return mbrFile.ObjectKey.Replace("/", "\\");
            }

            return null;
        }

        /// <summary>
        /// Find the right video file
        /// </summary>
        public static string FindVideoFile(this IContentStore contentStore, string qualifiedPath, long minPanrFileSize)
        {
            var foundPath = "";

            // An exact path that exists is returned as is, without checking its extension.
            if (contentStore.FileExists(qualifiedPath))
            {
                foundPath = qualifiedPath;
            }
            else if (!qualifiedPath.EndsWith("AUDIO", StringComparison.CurrentCultureIgnoreCase))
            {
                foundPath = FindFileByExtension(contentStore, qualifiedPath, ValidBackendVideoExtensions, minPanrFileSize);
            }

            if (!string.IsNullOrEmpty(foundPath))
            {
                return foundPath;
            }
            else
            {
                throw new FileNotFoundException("Could not find a video file matching " + qualifiedPath);
            }
        }

        /// <summary>
        /// Find the right audio file
        /// </summary>
        public static string FindAudioFile(this IContentStore contentStore, string qualifiedPath, long minPanrFileSize)
        {
            var foundPath = FindFileByExtension(contentStore, qualifiedPath, ValidBackendAudioExtensions, minPanrFileSize);

            if (string.IsNullOrEmpty(foundPath))
            {
                throw new FileNotFoundException("Could not find an audio file matching " + qualifiedPath);
            }
            else
            {
                return foundPath;
            }
        }

        /// <summary>
        /// Find an audio file to use as input for Video-to-Text transcription.
        /// </summary>
        public static string FindAudioFileForTranscription(this IContentStore contentStore, string qualifiedPath)
        {
            // A minimum size of 0 means no panr file is ever treated as tiny for transcription.
            var foundPath = FindFileByExtension(contentStore, qualifiedPath, ValidTranscriptionAudioExtensions, 0);

            if (string.IsNullOrEmpty(foundPath))
            {
                throw new FileNotFoundException("Could not find a transcription audio file matching " + qualifiedPath);
            }
            else
            {
                return foundPath;
            }
        }

        /// <summary>
        /// Find a file with one of the extensions provided.  Pass validExtensions in preferred order
        /// </summary>
        private static string FindFileByExtension(this IContentStore contentStore, string qualifiedPath, IEnumerable<string> validExtensions, long minPanrFileSize)
        {
            string returnString = null;

            // The first extension in the list that finds a file wins, so the order of the setting
            // sets the preference.
            foreach (var extension in validExtensions)
            {
                // see if the filetype (extension) requires a special max bitrate selection
                if (BitrateDecoratedFileTypes.Contains(extension.ToLower()))
                {
                    var bestBitrateFile = FindMaxBitrateMBRStream(contentStore, qualifiedPath, extension, minPanrFileSize);
                    if (!string.IsNullOrEmpty(bestBitrateFile))
                    {
                        returnString = bestBitrateFile;
                        break;
                    }
                }
                else if (contentStore.FileExists(qualifiedPath + extension))
                {
                    returnString = qualifiedPath + extension;
                    break;
                }
            }

            return returnString;
        }

        /// <summary>
        /// Given a list of MediaFileExtensions to check, returns the first one that exists for
        /// the file with path qualifiedPath
        /// </summary>
        /// <param name="fileTypes">List of file types to check</param>
        /// <param name="qualifiedPath">Path to the file with no extension</param>
        /// <returns>A valid extension for qualifiedPath</returns>
        public static MediaFileType FindExistingFileExtension(this IContentStore contentStore, string qualifiedPath, params MediaFileType[] fileTypes)
        {
            foreach (MediaFileType fileType in fileTypes)
            {
                // The enum value's name is used as the extension after a dot, so the enum member
                // names must match the file extensions.
                if (contentStore.FileExists(String.Format("{0}.{1}", qualifiedPath, fileType)))
                {
                    return fileType;
                }
            }
            // An empty fileTypes list always throws.
            throw new FileNotFoundException("Could not find a file matching any of the provided extensions");
        }

        /// <summary>
        /// Finds a file in a content store directory that ends with a string, ignoring file extensions.
        /// </summary>
        /// <returns>If no matching file is found, returns null</returns>
        public static ObjectInfo FindFileWithEndingIgnoringExtension(this IContentStore contentStore, string directory, string fileNameEnding)
        {
            // If several files match, the first one in enumeration order is returned.
            return GetFilesWithEndingIgnoringExtension(contentStore, directory, fileNameEnding).FirstOrDefault();
        }

        /// <summary>
        /// Finds any files in a content store directory that end with a string, ignoring file extensions, and removes them
        /// </summary>
        public static void DeleteFilesWithSameEndingIgnoringExtension(this IContentStore contentStore, string directory, string fileNameEnding)
        {
            foreach (var file in GetFilesWithEndingIgnoringExtension(contentStore, directory, fileNameEnding))
            {
                contentStore.DeleteObject(file.ObjectKey);
            }
        }

        /// <summary>
        /// Return a list of files in a directory ending in a given string, case insensitive, completely ignoring extensions.
        /// </summary>
        /// <param name="contentStore">The content store object we're enumerating folders inside</param>
        /// <param name="directory">the folder to list out</param>
        /// <param name="fileNameEnding">the ending we're filtering for.  This can include extensions, or dots (.) inside it,
        ///     but they will be ignored.</param>
        private static IEnumerable<ObjectInfo> GetFilesWithEndingIgnoringExtension(
            this IContentStore contentStore, 
            string directory, 
            string fileNameEnding)
        {
            // The ending's extension is removed before comparing, so "_x.mp4" and "_x.wav" match
            // the same files.
            var fileNameEndingNoExtension = Win32.GetFileNameWithoutExtension(fileNameEnding);
            // Only the last extension of each key is removed before the case-insensitive suffix
            // comparison.
            return contentStore.EnumerateSubFolder(directory).Where(file => Win32.GetFileNameWithoutExtension(file.ObjectKey).EndsWith(fileNameEndingNoExtension, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
