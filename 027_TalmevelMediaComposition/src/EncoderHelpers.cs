namespace Talmevel.Media.Composition
{
    using Talmevel.Backend.ExternalTranscoder;
    using Talmevel.Common;
    using Talmevel.Common.Helpers;
    using Talmevel.Common.Media;
    using Talmevel.Log.Application;
    using Talmevel.Log.Common;
    using Talmevel.Log.Operation;
    using Talmevel.Media.Composition.Data.V1;
    using Talmevel.Media.Composition.Misc;
    using Talmevel.Media.Composition.NativeApi;
    using Talmevel.Media.Composition.NativeJob;
    using Talmevel.Media.ContentRetrieval;
    using Talmevel.Media.Ffmpeg;
    using Talmevel.Media.Logging;
    using LogLevel = Talmevel.Media.Logging.LogLevel;
    using Talmevel.Media.MediaDetection;
    using Talmevel.Media.Sanitization;
    using Talmevel.Numerics.Time;
    using Talmevel.Platform;
    using Talmevel.Server.Services;
    using Talmevel.Settings;
    using Talmevel.Shared;
    using Talmevel.Shared.Helpers;
    using Talmevel.Shared.Locations;
    using Talmevel.Shared.Media;
    using Talmevel.Shared.Media.ProgressTracking;
    using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
    using Talmevel.Storage.ContentStore.Async;
    using Talmevel.Storage.ContentStore.Common;
    using Talmevel.Storage.Scratch;
    using Talmevel.Tasks.Common;
    using Talmevel.WCFLib;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.ExceptionServices;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Helpers all for encoder functionality
    /// </summary>
    public class EncoderHelpers
    {
        /// <summary>
        /// List of extensions to ignore when copying session objects down to the scratch space
        /// </summary>
        public static readonly IEnumerable<string> IgnorableExtensions = new string[]
        {
            "filestate",
            "dat",
            "xml",
            "jpg",
            "ism",
            "ismc"
        };
        /// <summary>
        /// List of filenames to ignore when copying session objects down to the scratch space
        /// </summary>
        public static readonly HashSet<string> IgnorableFilenames = new HashSet<string>()
        {
            "operationrecordsarchive.json",
            "activitylogarchive.json",
            "jobarchive.json"
        };
        /// <summary>
        /// Copies the session to the scratch space, and then updates the paths in the encoder task accordingly
        /// </summary>
        public static async Task<EncoderTask> CopySessionToLocalAndUpdateTaskAsync(ISanitizerFactory sanitizerFactory, ScratchSpace scratch, IAsyncContentStoreFactory asyncContentStoreFactory, EncoderTask task, IOperationRecordSender operationRecordSender, EncoderTask.CopySessionFilter primaryBitrateFilter, EncoderTask.CopySessionFilter secondaryBitrateFilter, CancellationToken cancellationToken)
        {
            // collect all streamIds from the timeline elements, because we need them for later filtering (to remove redundant videos)
            HashSet<Guid> streamIds = new HashSet<Guid>();
            
            ChkArg.IsNotNull(scratch, "scratch");
            ChkArg.IsNotNull(task, "task");
            ChkArg.IsNotNull(task.ContentStoreArguments, "task.ContentStoreArguments");

            // Assumption: task.ContentStoreArguments must have entries for every Session that the task references
            for (int index = 0; index < task.TimelineElements.Length; index++)
            {
                var el = task.TimelineElements[index];

                //This used to do all lstreams via EnumerateSubFolderAsync but that used to take 15+minutes to fetch the filename related to an lstream. Now we use FindVideoFilesAsync instead which takes ~7.5 seconds to run.
                var sessionPath = el.SessionPublicID.ToString();
                streamIds.Add(el.StreamPublicID);

                using (var contentStore = TaskWorkerHelpers.OpenDataContentStore(task, asyncContentStoreFactory, el.SessionPublicID))
                {
                    // This is quite contrived: FilePrefix is supposed to have session id prefixed all the time, but sometimes it doesn't
                    // In such cases, we manually prepend here as a band aid measure to make it work since the FindFilesAync following only look
                    // at the session folder
                    if (el.FilePrefix == null || !el.FilePrefix.Contains(sessionPath))
                    {
                        // Prefixes the session id so the find calls below, which only search
                        // inside the session folder, can resolve the prefix; a null prefix becomes
                        // just the session folder.
                        el.FilePrefix = PathHelpers.PathCombine(sessionPath, el.FilePrefix);
                    }

                    try
                    {
                        // A lookup failure is logged and left as null here; the element only fails
                        // below when both audio and video are missing.
                        el.FilenameVideo = await contentStore.FindVideoFileAsync(el.FilePrefix, SettingsProvider<Properties.Settings>.Default.MediaPackagerMinFileSizeBytes, cancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        ApplicationLogger.Log(EventDefinition.EncoderWrapper_NoVideoFound, e, el.FilePrefix);
                    }

                    try
                    {
                        el.FilenameAudio = await contentStore.FindAudioFileAsync(el.FilePrefix, SettingsProvider<Properties.Settings>.Default.MediaPackagerMinFileSizeBytes, cancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        ApplicationLogger.Log(EventDefinition.EncoderWrapper_NoAudioFound, e, el.FilePrefix);
                    }

                    // Both audio and video files must not be false
                    if (string.IsNullOrEmpty(el.FilenameAudio) && string.IsNullOrEmpty(el.FilenameVideo))
                    {
                        // At least one of audio or video must resolve, otherwise the element
                        // cannot be composed and the whole task stops.
                        throw new System.IO.InvalidDataException(string.Format(EventDefinition.EncoderWrapper_NoAudioOrVideoFound.Message, el.FilePrefix));
                    }

                    // SliceNSplice support: This code locates slides and triggers their download from CS to the scratch space
                    if (el.SecondaryStreams != null)
                    {
                        for (int secondaryStreamIndex = 0; secondaryStreamIndex < el.SecondaryStreams.Length; ++secondaryStreamIndex)
                        {
                            SecondaryVideoStream secondaryVideo = el.SecondaryStreams[secondaryStreamIndex];
                            streamIds.Add(secondaryVideo.PublicID);

                            // only if the StreamingEncodeTask.UseGstreamerForPodcastEncode is set, we don't need to 
                            // bring down the slidesAVI file and just let inspectpxr enumerate to the slideshow folder instead
                            if (task.UseGstreamerForPodcastEncode &&
                                secondaryVideo.ContainsSlides &&
                                TaskTypeHelpers.PodcastEncodeTaskTypeIds.Contains(task.TaskType) &&
                                task.VideoPodcastSettings.type != VideoPodcastType.Gstreamer_Backup)
                            {
                                // In the Gstreamer podcast path the secondary filename becomes the
                                // slide image folder and no AVI is looked up;
                                // CopySessionFilesToScratchSpace downloads that folder from the
                                // web store.
                                secondaryVideo.Filename = ContentFolders.SlideImageFolder(null, el.SessionPublicID, secondaryVideo.PublicID);
                                continue;
                            }

                            string secondaryFileQualifiedPath;
                            if (secondaryVideo.Filename.Contains(sessionPath))
                            {
                                // FilePrefix is supposed to have session id prefixed all the time, but sometimes it doesn't
                                // In such cases, we manually prepend here as a band aid measure to make it work since the FindFilesAying following only look
                                // at the session folder
                                secondaryFileQualifiedPath = secondaryVideo.Filename;
                            }
                            else
                            {
                                secondaryFileQualifiedPath = PathHelpers.PathCombine(sessionPath, secondaryVideo.Filename);
                            }

                            try
                            {
                                // for secondary video file names (slide.avi) update them with a reliable full path info (downloaded from CS instead of directly read from deliveryjob XML
                                secondaryVideo.Filename = await contentStore.FindVideoFileAsync(secondaryFileQualifiedPath, SettingsProvider<Properties.Settings>.Default.MediaPackagerMinFileSizeBytes, cancellationToken).ConfigureAwait(false);
                            }
                            catch (Exception e)
                            {
                                ApplicationLogger.Log(EventDefinition.EncoderWrapper_SecondaryVideoNotFound, e, secondaryFileQualifiedPath);
                                // Unlike primary audio and video, a missing secondary stream is
                                // fatal; rethrowing through ExceptionDispatchInfo keeps the
                                // original stack trace.
                                ExceptionDispatchInfo.Capture(e).Throw();
                            }
                        }
                    }
                }                
            }

            // Remove redundant .panropen files from the task.MediaFiles
            // redundant here means .panropen's in composition/panr, _ndw or _corrupt sessions folders that are not involved in choosing the 
            // the audio/video/slide video files that matter to this encode instance
            task.MediaFiles = task.MediaFiles.Where(mf => streamIds.Contains(Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile.GetStreamIdFromFilename(mf.Location)))
                                             .ToArray();

            await CopySessionFilesToScratchSpace(sanitizerFactory, scratch, task, asyncContentStoreFactory, operationRecordSender, primaryBitrateFilter, secondaryBitrateFilter, cancellationToken).ConfigureAwait(false);

            foreach (var te in task.TimelineElements)
            {
                // Use the fully qualified path.
                if (!String.IsNullOrEmpty(te.FilenameVideo))
                {
                    te.FilenameVideo = scratch.GetFullPath(te.FilenameVideo);
                }

                if (!String.IsNullOrEmpty(te.FilenameAudio))
                {
                    te.FilenameAudio = scratch.GetFullPath(te.FilenameAudio);
                }

                // FilePrefix is always made absolute, even where both filenames were empty, since
                // MakeLocal and later prefix matching expect scratch paths.
                te.FilePrefix = scratch.GetFullPath(te.FilePrefix);
                if (te.SecondaryStreams != null)
                {
                    foreach (var ss in te.SecondaryStreams)
                    {
                        ss.Filename = scratch.GetFullPath(ss.Filename);
                    }
                }
            }
            // Must run after every timeline path above is made absolute and after the copy, so
            // MakeLocal sees the scratch layout the files now have.
            task.MakeLocal(scratch.Path, primaryBitrateFilter, secondaryBitrateFilter);

            // ensure that only the mediafiles that were actually copied make it into the 
            // final task
            task.MediaFiles = task.MediaFiles.Where(mf => File.Exists(mf.Location)).ToArray();

            // pre-load DetectionResult caches in each media file so that they get serialized into XML
            foreach (var mediaFile in task.MediaFiles)
            {
                // Reading DetectionResult forces its cache to fill so it is serialized with the
                // task; the local is only there to make the read a statement.
                var result = mediaFile.DetectionResult;
            }

            task.Bug10164WorkAround();

            return task;
        }

        /// <summary>
        /// Copy relevant session objects down to the scratch space.
        ///
        /// Two major limitations currently: 
        ///
        /// Only works with Encode Tasks, because it currently uses the EncoderTask api to designate which bitrate of primary and 
        /// seconday streams should be copied. The code needs to be assimilated to not use EncoderTask api's, and use an 
        /// independent api, so that it can be used with other jobs.
        ///
        /// Only works with content store data folders, because it only uses the before initialized IAsyncContentStore[] task
        /// array. For example, JobResults are not saved to these data folders.
        /// </summary>
        private static async Task CopySessionFilesToScratchSpace(ISanitizerFactory sanitizerFactory, ScratchSpace scratch, EncoderTask task, IAsyncContentStoreFactory asyncContentStoreFactory, IOperationRecordSender operationRecordSender, EncoderTask.CopySessionFilter primaryBitrateFilter, EncoderTask.CopySessionFilter secondaryBitrateFilter, CancellationToken cancellationToken)
        {
            // Only encode task types are allowed, because bitrate selection relies on the
            // EncoderTask filters.
            ChkArg.AreNotEqual(task.TaskType, TaskTypeIds.UnisonEncode, "EncoderHelper.CopySessionFilesToScratchSpace is not to be used with Unison Encode Jobs");
            ChkArg.AreNotEqual(task.TaskType, TaskTypeIds.MediaImportCore, "EncoderHelper.CopySessionFilesToScratchSpace is not to be used with Media Import Jobs");
            ChkArg.AreNotEqual(task.TaskType, TaskTypeIds.IntegrationMediaImportCore, "EncoderHelper.CopySessionFilesToScratchSpace is not to be used with Integration Import Jobs");
            ChkArg.AreNotEqual(task.TaskType, TaskTypeIds.MediaPackaging, "EncoderHelper.CopySessionFilesToScratchSpace is not to be used with Media Packaging Jobs");
            ChkArg.AreNotEqual(task.TaskType, TaskTypeIds.SlideImportCore, "EncoderHelper.CopySessionFilesToScratchSpace is not to be used with Slide Import Jobs");

            HashSet<Guid> sessionPublicIds = new HashSet<Guid>();
            // tuple of sessionId, streamIds for a set of distinct slideshows that we need to download
            var distinctSlideshows = new HashSet<Tuple<Guid, Guid>>();

            // Collect all sessionIds as well as all streams that contain slides
            foreach (var te in task.TimelineElements)
            {
                sessionPublicIds.Add(te.SessionPublicID);

                if (te.SecondaryStreams != null)
                {
                    foreach (var ss in te.SecondaryStreams)
                    {
                        if (ss.ContainsSlides)
                        {
                            var slideshow = Tuple.Create(te.SessionPublicID, ss.PublicID);
                            distinctSlideshows.Add(slideshow);
                        }
                    }
                }
            }

            //HACK: This whole thing assumes that the sessionids of the content store array are the same as the session ids of the task timeline elements. this is currently true for all
            // concrete implementations, but it is a bad assumption.

            foreach (Guid sessionId in sessionPublicIds)
            {
                // These session subfolders hold data no encode needs, so they are never enumerated
                // or copied.
                var excludedDirectories = new[]
                {
                    FileLocations.SessionSubFolderObjectKey(sessionId, FileLocations.ImportCacheFolderName),
                    FileLocations.SessionSubFolderObjectKey(sessionId, FileLocations.TaskManifestFolderName),
                    FileLocations.SessionSubFolderObjectKey(sessionId, "asr-caption"),
                    FileLocations.SessionSubFolderObjectKey(sessionId, "ocr-output"),
                    FileLocations.SessionSubFolderObjectKey(sessionId, "question-lists")
                };
                string localSessionFolder = scratch.GetFullPath(sessionId.ToString());
                var preferredContentStoreType = task.ContentStoreArguments[sessionId].PreferredContentStoreType;
                using (var copyToScratchRecordEntry = new OperationRecordSendEntry(operationRecordSender, OperationType.CopyToScratch, sessionId.ToString(), preferredContentStore: preferredContentStoreType))
                using (var contentStore = TaskWorkerHelpers.OpenDataContentStore(task, asyncContentStoreFactory, sessionId))
                {

                    var objectList = await contentStore.EnumerateSubFolderAsync(
                        sessionId.ToString(),
                        recursive: true,
                        includeFolderObjects: false,
                        ignorableFolderObjectKeys: excludedDirectories,
                        cancellationToken: cancellationToken).ConfigureAwait(false);

                    long numBytesCopied = 0;

                    var sanitizationSources = sanitizerFactory.GetAllSanitizationSources(task.ContentStoreArguments[sessionId], sessionId);

                    var objectListFiltered = FilterObjectListForCopy(
                        objectList, 
                        task.TimelineElements, 
                        EncoderHelpers.IgnorableFilenames, 
                        EncoderHelpers.IgnorableExtensions, 
                        primaryBitrateFilter,
                        secondaryBitrateFilter,
                        sanitizationSources);

                    foreach (var objectInfo in objectListFiltered)
                    {
                        // single out the slides AVI for Gstreamer backup case and skip processing
                        if (task.UseGstreamerForPodcastEncode && TaskTypeHelpers.PodcastEncodeTaskTypeIds.Contains(task.TaskType) &&
                            task.VideoPodcastSettings.type != VideoPodcastType.Gstreamer_Backup && IsSlidesAvi(objectInfo.ObjectKey))
                        {
                            continue;
                        }

                        // The byte count records the size of each object that is copied; it goes
                        // into the operation record, not a disk check.
                        numBytesCopied += objectInfo.Length;
                        // The session id is stripped from the object key and the rest is rooted
                        // under the local session folder, so scratch mirrors the store layout.
                        string outFilepath = PathHelpers.PathCombine(localSessionFolder, PathHelpers.StripPathPrepend(sessionId.ToString(), objectInfo.ObjectKey));
                        await contentStore.GetObjectAsync(objectInfo.ObjectKey, outFilepath, cancellationToken).ConfigureAwait(false);
                    }

                    copyToScratchRecordEntry.SizeInBytes = numBytesCopied;
                    copyToScratchRecordEntry.Succeeded();
                }

            }

            // if the StreamingEncodeTask.UseGstreamerForPodcastEncode is set, we don't need to 
            // bring down the slidesAVI file and just let inspectpxr enumerate to the slideshow folder instead
            if (task.UseGstreamerForPodcastEncode &&
                TaskTypeHelpers.PodcastEncodeTaskTypeIds.Contains(task.TaskType) &&
                task.VideoPodcastSettings.type != VideoPodcastType.Gstreamer_Backup)
            {
                foreach (var item in distinctSlideshows)
                {
                    var sessionId = item.Item1;
                    var slideStreamId = item.Item2;
                    string localSessionFolder = scratch.GetFullPath(sessionId.ToString());
                    var preferredContentStoreType = task.ContentStoreArguments[sessionId].PreferredContentStoreType;
                    using (var copyToScratchRecordEntry = new OperationRecordSendEntry(operationRecordSender, OperationType.CopyToScratch, $"{{{sessionId},{slideStreamId}}}", preferredContentStore: preferredContentStoreType))
                    using (var contentStore = TaskWorkerHelpers.OpenWebContentStore(task, asyncContentStoreFactory, sessionId))
                    {
                        string dirRelativePath = ContentFolders.SlideImageFolder(null, sessionId, slideStreamId);
                        // The session path of the object isn't native.
                        dirRelativePath = dirRelativePath.Replace('\\', '/');

                        var objectList = await contentStore.EnumerateSubFolderAsync(
                            dirRelativePath,
                            recursive: true,
                            includeFolderObjects: false, cancellationToken: cancellationToken).ConfigureAwait(false);

                        long numBytesCopied = 0;

                        foreach (var objectInfo in objectList)
                        {
                            numBytesCopied += objectInfo.Length;
                            string outFilepath = PathHelpers.PathCombine(localSessionFolder, PathHelpers.StripPathPrepend(sessionId.ToString(), objectInfo.ObjectKey));
                            await contentStore.GetObjectAsync(objectInfo.ObjectKey, outFilepath, cancellationToken).ConfigureAwait(false);
                        }

                        copyToScratchRecordEntry.SizeInBytes = numBytesCopied;
                        copyToScratchRecordEntry.Succeeded();
                    }
                }
            }
        }

        /// <summary>
        /// This method will download a set of streams from the session folder. If secondary streamIds are set, then only those streams, plus primary streams,
        /// will be copied. Otherwise, all streams will be copied.
        /// </summary>
        public static List<ObjectInfo> FilterObjectListForCopy(IEnumerable<ObjectInfo> allObjects, TimelineElement[] timelineElements, HashSet<string> ignorableFilenames, IEnumerable<string> ignorableExtensions, EncoderTask.CopySessionFilter primaryBitrateFilter, EncoderTask.CopySessionFilter secondarybitrateFilter, IEnumerable<IExternalTranscoderCanonicalSource> sanitizationSources)
        {
            List<ObjectInfo> objectListFiltered = new List<ObjectInfo>();

            // First filter out these default files
            IEnumerable<ObjectInfo> objInfos =
                allObjects.Where(objectInfo => !objectInfo.IsIgnorableObject(ignorableExtensions)
                    && objectInfo.IsFile // LAME HACK: download process may be faster on folders
                    && !objectInfo.IsTinyPanrFile(SettingsProvider<Properties.Settings>.Default.MediaPackagerMinFileSizeBytes)  // LAME HACK: Filter out disconnect panrs
                    && (ignorableFilenames?.Contains(Path.GetFileName(objectInfo.ObjectKey)) != true));

            try
            {
                if (sanitizationSources != null)
                {
                    // Side effect: timeline element filenames are switched to the sanitized
                    // variants before grouping happens.
                    var sanitizedFiles = IdentifyUnsanitizedObjects(objInfos, timelineElements, sanitizationSources);

                    // remove any files that would occupy the same space as the unsanitized version
                    objInfos = objInfos.Where(o => !sanitizedFiles.Keys.Contains(Path.GetFileName(o.ObjectKey).ToLower()));
                }

                HashSet<string> streamsToDelete = new HashSet<string>();

                //build a list of all object names with the same prefix and file extension
                Dictionary<string, List<string>> fileNamesByPrefixExt = new Dictionary<string, List<string>>();
                foreach (ObjectInfo objInfo in objInfos)
                {
                    //get the prefix and extension; if there is not extension we don't have any way to sort it
                    var prefix = objInfo.ObjectKey.GetFilenamePrefixWithoutPath();
                    var ext = Path.GetExtension(objInfo.ObjectKey);

                    // if it doesn't have any period characters other than the .ext part at the end, then there
                    // is nothing to compare it to and it doesn't need any sanitization.
                    // The issue is that there are some files that have a transformation applied to them, but only once and so they aren't actually corrupt.
                    // In those cases, the original and the transformed versions are partially distinguished by the value of the
                    // bitrate within the file itself. So we need to make sure we don't filter out files here, because then the decision about which is the 
                    // best one will be less reliable. It is common that the transformed files are deeper in the tree (e.g. corrupt_et under session_et)
                    // so it is important not to filter based on the path.
                    if (!string.IsNullOrEmpty(ext)
                        && Path.GetFileNameWithoutExtension(objInfo.ObjectKey).Contains('.')
                        && objInfo.ObjectKey.FilenameHasBitrate())
                    {
                        // The key is the lowercase prefix plus extension, so variants with
                        // different bitrates or folders fall into one group.
                        var fileKey = (prefix + ext).ToLower();

                        List<string> fileList;
                        if (fileNamesByPrefixExt.TryGetValue(fileKey, out fileList))
                        {
                            //we have duplicates, check if they are corrupt files, and if so remove the bad choice
                            if (objInfo.ObjectKey.EndsWith(CorruptionSanitizerUtil.FilenameSuffix))
                            {
                                //strip off the corrupt suffix and retrieve the actual extension on the file
                                var destPath = objInfo.ObjectKey.Substring(0, objInfo.ObjectKey.Length - CorruptionSanitizerUtil.FilenameSuffix.Length);
                                var destExt = Path.GetExtension(destPath);

                                //only panra and m4a files are handled
                                var isPanra = false;
                                if (destExt == ".panra")
                                {
                                    isPanra = true;
                                }
                                else if (destExt != ".m4a")
                                {
                                    // Corrupt variants of other types are not grouped at all, and
                                    // since they are never added to a list they are simply copied
                                    // as-is later.
                                    continue;
                                }

                                //get the common prefix, which will be the objectkey part before the extension / suffix
                                var commonPrefix = destPath.Substring(0, destPath.Length - destExt.Length);

                                //check if the fileList currently has a reference to a the original file
                                var originalFile = fileList.FirstOrDefault(x => x.StartsWith(commonPrefix));
                                if (originalFile != null)
                                {
                                    //for a corrupted panra, the original is redundant, so throw away the original
                                    if (isPanra)
                                    {
                                        // For panra the repaired file replaces the original, so
                                        // the original is marked for exclusion and removed from
                                        // the bitrate contest.
                                        streamsToDelete.Add(originalFile);
                                        fileList.Remove(originalFile);

                                    }
                                    else //for a corrupted M4A, any previous version makes it redundant, so throw away the corrupt version
                                    {
                                        // For m4a the earlier variant is kept and the
                                        // corrupt-suffixed one is excluded.
                                        streamsToDelete.Add(objInfo.ObjectKey);
                                        continue;
                                    }
                                }

                            }

                            //since we couldn't throw away the old file for whatever reason, rather add to the list and find the best one later
                            fileList.Add(objInfo.ObjectKey);
                        }
                        else
                        {
                            //this is the first time we have seen this file name prefix ext, so create a list with the current file in it
                            fileList = new List<string>() { objInfo.ObjectKey };
                            fileNamesByPrefixExt.Add(fileKey, fileList);
                        }
                    }
                }

                // Create a set containing the media prefixes of each stream
                // This speeds up AVInspect file staging by downloading files as they are found
                // Instead of downloading files at the very end
                HashSet<string> mediaStreamPrefixes = new HashSet<string>();
                foreach (TimelineElement childTimelineElement in timelineElements)
                {
                    // Stream prefixes are lowercased so primary matching ignores case; an element
                    // with a null FilePrefix throws, and the catch below then falls back to
                    // copying everything.
                    string mediaFilePathPrefix = childTimelineElement.FilePrefix.GetFilenamePrefixWithoutPath().ToLowerInvariant();
                    mediaStreamPrefixes.Add(mediaFilePathPrefix);
                }

                foreach (ObjectInfo objInfo in objInfos)
                {
                    //Primary streams are assocated with a stream of the same FilePrefix in one of the timeline elements
                    //There will be a single directory higher than the bitrate directory
                    //so the file prefix will be be like sessionGUID/Primary_et, and the <streamGUID> dir will be under Primary_et
                    // According to SettingsProvider<Settings>.Default.Property_Media_EncodeForWeb_BitrateNumberThreshold -- currently define the lower stream to be anything below 1200kb. This can be used to define primary stream as well
                    //so there will be a single directory higher than the bitrate directory

                    string mediaFilePathPrefix = objInfo.ObjectKey.GetFilenamePrefixWithoutPath();
                    string pathExtension = Path.GetExtension(objInfo.ObjectKey);

                    // Objects whose prefix matches a timeline element take the primary filter;
                    // everything else, slides included, takes the secondary filter.
                    EncoderTask.CopySessionFilter filterMode = mediaStreamPrefixes.Contains(mediaFilePathPrefix?.ToLowerInvariant())
                        ? primaryBitrateFilter : secondarybitrateFilter;

                    // if it is on the master list of files to delete, don't include it
                    if (streamsToDelete.Contains(objInfo.ObjectKey))
                    {
                        continue;
                    }
                    
                    // With HighestBitrateOnly, ungrouped files are kept and a grouped file is kept
                    // only when it has the maximum bitrate in its group, compared
                    // case-insensitively.
                    if (filterMode == EncoderTask.CopySessionFilter.HighestBitrateOnly)
                    {
                        // No extension to match against, so include it in the file list
                        if (string.IsNullOrEmpty(pathExtension))
                        {
                            objectListFiltered.Add(objInfo);
                            continue;
                        }

                        // if we are only grabbing the highest bitrate files, check that this is
                        // that file from its group
                        var fileKey = (mediaFilePathPrefix + pathExtension).ToLower();
                        List<string> allMatchingFiles;
                        if (!fileNamesByPrefixExt.ContainsKey(fileKey))
                        {
                            objectListFiltered.Add(objInfo);                            
                            continue;
                        }

                        allMatchingFiles = fileNamesByPrefixExt[fileKey];
                        if (FileHelpers.FindMaxBitrateFilename(allMatchingFiles, pathExtension).Equals(objInfo.ObjectKey, StringComparison.CurrentCultureIgnoreCase))
                        {
                            objectListFiltered.Add(objInfo);
                            continue;
                        }

                        continue;
                    }
                    else if (filterMode == EncoderTask.CopySessionFilter.ExcludeAllMediaFiles)
                    {
                        continue;
                    }

                    objectListFiltered.Add(objInfo);
                }

                return objectListFiltered;
            }
            catch (Exception e)
            {
                // Ignore exceptions as the decision to filter should not affect encode
                ApplicationLogger.LogSafe(EventDefinition.EncoderHelper_FilterCopyDownException, e);
                // return everything if there's an exception
                return objInfos.ToList();
            }
        }

        /// <summary>
        /// This method locates any files within the session that are possibly corrupt and updates the filename to the transformed version instead
        /// </summary>
        public static Dictionary<string, string> IdentifyUnsanitizedObjects(IEnumerable<ObjectInfo> objects, TimelineElement[] timelineElements, IEnumerable<IExternalTranscoderCanonicalSource> sanitizationSources)
        {
            ChkArg.IsNotNull(objects, nameof(objects));
            ChkArg.IsNotNull(timelineElements, nameof(timelineElements));
            ChkArg.IsNotNull(sanitizationSources, nameof(sanitizationSources));

            var corruptOriginalToCorruptTransform = new Dictionary<string, string>();

            foreach (var candidateFile in objects)
            {
                var file = new MediaFile(candidateFile.ObjectKey.SanitizePath());
                foreach (var source in sanitizationSources)
                {
                    if (source.IsTranscodedMediaFile(file))
                    {
                        var corruptOriginalFilename = source.ComposeOriginalFilename(file);
                        // Add throws if two objects map to the same original name, and the
                        // exception reaches FilterObjectListForCopy's fallback.
                        corruptOriginalToCorruptTransform.Add(corruptOriginalFilename, file.Location);
                    }
                }
            }

            if (corruptOriginalToCorruptTransform.Count > 0)
            {
                // update the timeline elements to use the sanitized versions
                foreach (var element in timelineElements)
                {
                    String replacementPath;
                    if (element.FilenameAudio != null)
                    {
                        // The lookup uses a lowercase bare filename, matching how the map keys are
                        // composed.
                        var corruptOriginalFilename = Path.GetFileName(element.FilenameAudio).ToLower();
                        if (corruptOriginalToCorruptTransform.TryGetValue(corruptOriginalFilename, out replacementPath))
                        {
                            element.FilenameAudio = replacementPath;
                        }
                    }

                    if (element.FilenameVideo != null)
                    {
                        var corruptOriginalFilename = Path.GetFileName(element.FilenameVideo).ToLower();
                        if (corruptOriginalToCorruptTransform.TryGetValue(corruptOriginalFilename, out replacementPath))
                        {
                            element.FilenameVideo = replacementPath;
                        }
                    }

                    if (element.SecondaryStreams != null)
                    {
                        foreach (var secondaryVideo in element.SecondaryStreams)
                        {
                            if (secondaryVideo.Filename != null)
                            {
                                var corruptOriginalFilename = Path.GetFileName(secondaryVideo.Filename).ToLower();
                                if (corruptOriginalToCorruptTransform.TryGetValue(corruptOriginalFilename, out replacementPath))
                                {
                                    secondaryVideo.Filename = replacementPath;
                                }
                            }
                        }
                    }
                }
            }

            return corruptOriginalToCorruptTransform;
        }

        /// <summary>
        /// this function will test if the file is the Gstreamer-compatible slides AVI
        /// </summary>
        public static bool IsSlidesAvi(string filepath)
        {
            // The extension check is case sensitive, but the "_et" parent folder check is not.
            return filepath.EndsWith(".slides.avi") &&
                   Path.GetDirectoryName(filepath).EndsWith("_et", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Download the AudioHistogram.np for the given encoder task from the content store to the given local directory
        /// </summary>
        /// <param name="cancellationToken"> The CancellationToken to use for the download </param>
        /// <param name="destFolder"> The directory to copy the AudioHistogram.np file </param>
        /// <param name="encoderTask"> The encoder task </param>
        /// <param name="contentStoreFactory"> The factory pattern object to access the content store </param>
        /// <returns> List of tasks to wait on for the downloads to complete </returns>
        public static List<Task> PullAudioHistogramsForVolumeNormalizationAsync(CancellationToken cancellationToken, string destFolder, EncoderTask encoderTask, IAsyncContentStoreFactory contentStoreFactory)
        {
            ChkExpect.IsNotNullOrWhiteSpace(destFolder, nameof(destFolder));
            ChkExpect.IsNotNull(encoderTask, nameof(encoderTask));
            ChkExpect.IsNotNull(contentStoreFactory, nameof(contentStoreFactory));

            var ret = new List<Task>();
            IEnumerable<string> histogramPaths = encoderTask.GetAudioHistogramsForVolumeNormalization();
            foreach (var histogramPath in histogramPaths ?? Enumerable.Empty<string>())
            {
                cancellationToken.ThrowIfCancellationRequested();

                var parentFolderName = Path.GetDirectoryName(histogramPath);
                // The histogram path's parent must be a session id guid; for example
                // "<guid>/AudioHistogram.np" gives that guid. Paths that don't parse are logged
                // and skipped.
                if (!Guid.TryParse(parentFolderName, out var sessionId))
                {
                    ApplicationLogger.LogSafe(EventDefinition.EncodeTask_FailedToParseSessionIdFromHistFilePath, histogramPath, null);
                    continue;
                }

                var sessionArgs = encoderTask.GetContentStoreArguments(sessionId);
                string histFileDestPath = Path.Combine(destFolder, histogramPath);
                var webstore = contentStoreFactory.GetWebContentStore(sessionArgs);
                // do these downloads in parallel
                ret.Add(webstore.GetObjectWithoutRetryAsync(histogramPath, histFileDestPath, cancellationToken));
            }

            return ret;
        }

        /// <summary>
        /// Given an encoder task, remux any applicable panra files.
        /// </summary>
        /// <param name="mediaEngine"> Media engine </param>
        /// <param name="sourceScratch"> Scratch space </param>
        /// <param name="encoderTask"> Encoder task </param>
        /// <param name="progressSettings"> Progress settings </param>
        /// <param name="operationRecordSender"> Operation record sender </param>
        /// <param name="operationType"> Operation type </param>
        public static void RemuxPanraFiles(
            IMediaEngine mediaEngine,
            ScratchSpace sourceScratch,
            EncoderTask encoderTask,
            ProgressSettings progressSettings,
            IOperationRecordSender operationRecordSender,
            OperationType operationType)
        {
            var mediaFiles = encoderTask.MediaFiles;
            foreach (var mediaFile in mediaFiles)
            {
                // Only panra files whose name matches a timeline audio file are remuxed; all other
                // media is left alone.
                if (mediaFile.Location.EndsWith(".panra", StringComparison.OrdinalIgnoreCase))
                {
                    var matchingTimelineElements = encoderTask.TimelineElements
                        .Where(te => te.FilenameAudio != null
                            && Path.GetFileName(te.FilenameAudio) == Path.GetFileName(mediaFile.Location))
                        .ToList();
                    if (matchingTimelineElements.Any())
                    {
                        // Create one entry for the first litestream we find
                        // We assume any further litestreams found are the same or before
                        // So do not duplicate entries

                        string workingDir = sourceScratch.Path;

                        // if the location of the media file is already on the local system, we want to remux 
                        // in the same directory so that we don't need to transfer the file to somewhere else.
                        if (PathUtil.FolderContainsPath(workingDir, mediaFile.Location))
                        {
                            // Remuxing beside a file already on scratch keeps the output where it
                            // is and avoids a move.
                            workingDir = Path.GetDirectoryName(mediaFile.Location);
                        }

                        using (var recordSendEntry = new OperationRecordSendEntry(
                            operationRecordSender,
                            operationType,
                            mediaFile.StreamId))
                        {
                            string unmuxPath = PathHelpers.PathCombine(workingDir, Path.GetFileNameWithoutExtension(mediaFile.Location));

                            mediaFile.Location = mediaEngine.PerformRemuxRawSampleFile(
                                mediaFile,
                                progressSettings,
                                sourceScratch,
                                unmuxPath);

                            // The remuxed output is MPEG-4, so the container type is updated to
                            // keep detection and composition consistent with the new location.
                            mediaFile.ContainerType = Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.ContainerType.MP4;

                            foreach (var matchingTimelineElement in matchingTimelineElements)
                            {
                                // Every element that shares this audio file is repointed at the
                                // remuxed output.
                                matchingTimelineElement.FilenameAudio = mediaFile.Location;
                            }

                            recordSendEntry.Succeeded();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Run the provided composition job. If there is an exception while running any wmvs, it will attempt to re-encode those wmvs
        /// and run the job again. Any unexpected exception will be thrown.
        /// </summary>
        /// <param name="jobTypeName"> The input type name used in logging </param>
        /// <param name="compositionJob"> The job to execute </param>
        /// <param name="progressSettings"> The progress setting of the encode task that the job is a part of </param>
        /// <param name="sessionId"> The session id of the encode task that the job is a part of </param>
        /// <param name="deliveryId"> The delivery id of the encode task that the job is a part of </param>
        /// <param name="mediaDetector"> The media detector to use with re-encoding wmvs</param>
        public static void RunCompositionJob(
            string jobTypeName,
            CompositionJob compositionJob,
            ProgressSettings progressSettings,
            Guid sessionId,
            Guid deliveryId,
            IMediaDetector mediaDetector)
        {
            ChkExpect.IsNotNull(mediaDetector, nameof(mediaDetector));
            ChkExpect.IsNotNull(compositionJob, nameof(compositionJob));
            ChkExpect.IsNotNull(compositionJob.Timeline, "{0}.{1}", nameof(compositionJob), nameof(compositionJob.Timeline));
            ChkExpect.IsNotNull(compositionJob.Timeline.Sources, "{0}.{1}.{2}", nameof(compositionJob), nameof(compositionJob.Timeline), nameof(compositionJob.Timeline.Sources));

            // The fallback is armed only for jobs with wma or wmv sources; any other failure
            // propagates unchanged through the exception filter.
            bool containsWmvSources = compositionJob.Timeline.Sources.Any(a => a.FileName.EndsWith(".wma") || a.FileName.EndsWith(".wmv"));

            try
            {
                RunCompositionJobWithoutRetry(jobTypeName, compositionJob, progressSettings, sessionId, deliveryId);
            }
            catch (Exception ex) when (containsWmvSources)
            {
                AggregateException aggregateException = null;
                try
                {
                    // This is because if we fail, we will retry the entire job which will give us duplicate progress.
                    // We SHOULD be just tracking duplicate progress (showing the user more progress bars), but this
                    // is safer while we are supposedly at RTM
                    progressSettings?.Callback(new EncodeProgress(0, DateTime.UtcNow));

                    foreach (var source in compositionJob.Timeline.Sources)
                    {
                        if (source.FileName.EndsWith(".wmv") || source.FileName.EndsWith(".wma"))
                        {
                            var info = mediaDetector.DetectMediaFile(source.FileName);

                            var newName = source.FileName + ".mp4";

                            // Encode the wmv file to an mp4 with ffmpeg or similar and change the composition job timeline to use that instead
                            // This needs to be specifically done with ffmpeg and won't work with gstonewire
                            var inName = source.FileName.Replace("\\", "/");
                            var outName = newName.Replace("\\", "/");
                            // The timeout is ten times the longest track; for example a 30 minute
                            // track allows 5 hours of re-encode.
                            var result = new ProcessRunner(timeout: TimeSpan.FromTicks(info.GetLongestTrackDuration().Ticks * 10)).Run(
                                new FfmpegUtil(FfmpegConfig.Default).FfmpegEncodePath,
                                $"-i \"{inName}\" \"{outName}\"");

                            if (result.Type != ProcessResultType.Exited || result.ExitCode != 0)
                            {
                                throw new InvalidOperationException($"There was a problem re-encoding a WMV file.\n{result}");
                            }

                            // The timeline source is repointed at the mp4 so the retry reads the
                            // re-encoded file.
                            source.FileName = newName;
                        }
                    }

                    RunCompositionJobWithoutRetry(jobTypeName, compositionJob, progressSettings, sessionId, deliveryId);
                }
                catch (AggregateException e2)
                {
                    // Inner exceptions are flattened so the original failure and each retry
                    // failure sit side by side.
                    List<Exception> exceptions = new List<Exception>() { ex };
                    exceptions.AddRange(e2.InnerExceptions);
                    aggregateException = new AggregateException("Failed attempt to retry CompositionJob.", exceptions);
                }
                catch (Exception e2)
                {
                    aggregateException = new AggregateException(
                        "Failed attempt to retry CompositionJob.",
                        new List<Exception>() { ex, e2 });
                }

                if (aggregateException == null)
                {
                    // We were able to complete without exception.
                    // We want this to be easy to set off alarms, but we don't want this exception to cause job retry
                    ApplicationLogger.LogSafe(EventDefinition.MediaComposition_WmvFallbackSucceeded, sessionId, jobTypeName, ex);
                }
                else
                {
                    // Send an alarm to our telemetry and fail the job.
                    ApplicationLogger.LogSafe(EventDefinition.MediaComposition_WmvFallbackFailed, sessionId, jobTypeName, aggregateException);
                    // The aggregate always holds the original failure first, followed by the retry
                    // failures.
                    throw aggregateException;
                }
            }
        }

        /// <summary>
        /// Helper method that will run a CompositionJob that performs a specific type of media encoding task.
        /// </summary>
        /// <param name="jobTypeName"> The input type name  </param>
        /// <param name="compositionJob"> The job to execute </param>
        /// <param name="progressSettings"> The progress setting of the encode task that the job is a part of </param>
        /// <param name="sessionId"> The session id of the encode task that the job is a part of </param>
        /// <param name="deliveryId"> The delivery id of the encode task that the job is a part of </param>
        public static void RunCompositionJobWithoutRetry(string jobTypeName, CompositionJob compositionJob, ProgressSettings progressSettings, Guid sessionId, Guid deliveryId)
        {
            ChkExpect.IsNotNullOrWhiteSpace(jobTypeName, nameof(jobTypeName));
            ChkExpect.IsNotNull(compositionJob, nameof(compositionJob));

            var jobTypeNameLower = jobTypeName.ToLower();

            NativeLoggerWrapper.Instance.Log(
                LogLevel.Info,
                $"Starting {jobTypeNameLower} encode job for session {sessionId} "
                + $"and delivery {deliveryId}");

            // The watcher is built around the timeline duration, which is in nanoseconds, and it
            // signals StagnationDetectedEvent when progress stalls.
            var progressWatcher = new ProgressWatcher(
                Constants.ProgressWatcherTimeWindow,
                Constants.ProgressWatcherInitialBlindTime,
                Util.TimeSpanFromNanos(compositionJob.Timeline.Duration),
                Constants.PodcastProgressWatcherWorstRatio);

            using (progressWatcher)
            using (var encJobMgr = compositionJob.Start())
            {
                encJobMgr.StartMonitor(
                    progressSettings,
                    TimeSpan.FromMilliseconds(500),
                    progressWatcher);

                var handles = new[]
                {
                    encJobMgr.JobStoppedEvent,
                    progressWatcher.StagnationDetectedEvent
                };

                var waitTime = compositionJob.UpperTimeLimit;

                // WaitAny returns 0 when the job stops, 1 when stagnation is detected, or
                // WaitTimeout once UpperTimeLimit passes.
                var handleIndex = WaitHandle.WaitAny(handles, waitTime);

                // jobStoppedEvent (0) or stagnation (1)
                if (handleIndex == WaitHandle.WaitTimeout)
                {
                    var encJobTimedOut = $"{jobTypeName} encode job timed out after {progressWatcher.ElapsedTime.TotalHours} hours "
                        + $"for session {sessionId} and delivery "
                        + $"{deliveryId}.";

                    NativeLoggerWrapper.Instance.Log(
                        LogLevel.Error,
                        encJobTimedOut);

                    // A timeout is marked retryable, because a slow run may finish on a later
                    // attempt.
                    throw new MediaException(encJobTimedOut, shouldRetry: true);
                }
                else if (handleIndex == 1)
                {
                    var encJobStagnated = $"{jobTypeName} encode job stagnated after {progressWatcher.ElapsedTime.TotalHours} hours "
                        + $"at {encJobMgr.Position} / {encJobMgr.Duration} while processing session "
                        + $"{sessionId} and delivery {deliveryId}.";

                    NativeLoggerWrapper.Instance.Log(
                        LogLevel.Error,
                        encJobStagnated);

                    // Stagnation is marked not retryable, since a stall at the same position is
                    // expected to happen again.
                    throw new MediaException(encJobStagnated, shouldRetry: false);
                }
                else if (encJobMgr.JobState == JobState.Succeeded)
                {
                    NativeLoggerWrapper.Instance.Log(
                        LogLevel.Info,
                        jobTypeName +
                        $" encode job succeeded for session {sessionId} and delivery {deliveryId} after " +
                        $"{progressWatcher.ElapsedTime.TotalHours} hours.");
                }
                else
                {
                    NativeLoggerWrapper.Instance.Log(
                        LogLevel.Error,
                        $"{jobTypeName} encode job failed for session {sessionId} " +
                        $"and delivery {deliveryId} after " +
                        $"{progressWatcher.ElapsedTime.TotalHours} hours.");

                    // A job that stops in any state other than Succeeded is treated as a retryable
                    // native failure.
                    throw new MediaException(jobTypeName + " encode job failed from native code layer with state " + $"{encJobMgr.JobState}.", shouldRetry: true);
                }
            }
        }
    }
}
