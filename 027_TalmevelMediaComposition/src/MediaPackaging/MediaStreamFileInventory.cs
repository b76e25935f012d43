using Talmevel.Common;
using Talmevel.Common.Media.ObjectModel;
using Talmevel.Media.Extensions;
using Talmevel.Media.MediaDetection;
using Talmevel.Platform;
using Talmevel.Shared;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Talmevel.Media.Composition.MediaPackaging
{
    // This class holds MediaFile lists and has methods to detect and sanitize media, optionally in
    // multiple threads. We encapsulate this code here in the interest of modularity.
    // It also keeps track of how the files are classified within the Inventory.
    public class MediaStreamFileInventory
    {
        /// <summary>
        /// The four lists never share a file: Add and AfterAsynchronousDetection put each file into
        /// exactly one of them.
        /// </summary>
        protected readonly List<MediaFile> audioOnly = new List<MediaFile>();
        protected readonly List<MediaFile> audioVideo = new List<MediaFile>();
        protected readonly List<MediaFile> videoOnly = new List<MediaFile>();
        protected readonly List<MediaFile> undetected = new List<MediaFile>();
        public IReadOnlyList<MediaFile> AudioOnly { get { return audioOnly; } }
        public IReadOnlyList<MediaFile> AudioVideo { get { return audioVideo; } }
        public IReadOnlyList<MediaFile> VideoOnly { get { return videoOnly; } }
        public IReadOnlyList<MediaFile> Undetected { get { return undetected; } }

        /// <summary>
        /// Adds the given media file to the appropriate inventory based on its AudioContents and VideoContents.
        /// </summary>
        /// <param name="mediaFile"></param>
        public void Add(MediaFile mediaFile)
        {
            ChkArg.IsNotNull(mediaFile, nameof(mediaFile));
            // A null contents list counts the same as an empty one, so a file with neither ends up
            // in the undetected list.
            var hasAudioContents = mediaFile.AudioContents != null && mediaFile.AudioContents.Count > 0;
            var hasVideoContents = mediaFile.VideoContents != null && mediaFile.VideoContents.Count > 0;
            if (hasAudioContents && hasVideoContents)
            {
                audioVideo.Add(mediaFile);
            }
            else if (hasAudioContents)
            {
                audioOnly.Add(mediaFile);
            }
            else if (hasVideoContents)
            {
                videoOnly.Add(mediaFile);
            }
            else
            {
                undetected.Add(mediaFile);
            }
        }

        /// <summary>
        /// Updates the lookup lists after asynchronous media detection is finished
        /// </summary>
        public void AfterAsynchronousDetection()
        {
            // Everything is pooled back into the undetected list first, because detection may have
            // changed the contents of files that were already classified; each file is then placed
            // again from its current contents.
            undetected.AddRange(audioOnly);
            audioOnly.Clear();
            undetected.AddRange(audioVideo);
            audioVideo.Clear();
            undetected.AddRange(videoOnly);
            videoOnly.Clear();

            // Move detected checking mediaFile.AudioContents because the media type has been detected
            for (var i = undetected.Count - 1; i >= 0; i--)
            {
                var file = undetected[i];
                var hasAudioContents = file.AudioContents != null && file.AudioContents.Count > 0;
                var hasVideoContents = file.VideoContents != null && file.VideoContents.Count > 0;
                if (hasAudioContents || hasVideoContents)
                {
                    undetected.RemoveAt(i);
                }
                if (hasAudioContents && hasVideoContents)
                {
                    audioVideo.Add(file);
                }
                else if (hasAudioContents)
                {
                    audioOnly.Add(file);
                }
                else if (hasVideoContents)
                {
                    videoOnly.Add(file);
                }
            }
        }

        /// <summary>
        /// Returns a new list, so adding to or removing from the result does not change the
        /// inventory.
        /// </summary>
        public List<MediaFile> AllFiles()
        {
            var ret = new List<MediaFile>();
            ret.AddRange(audioOnly);
            ret.AddRange(audioVideo);
            ret.AddRange(videoOnly);
            ret.AddRange(undetected);
            return ret;
        }

        /// <summary>
        /// Returns the live lists rather than copies, so the callers that remove entries through it
        /// change the inventory itself. The order is audio only, audio video, video only,
        /// undetected.
        /// </summary>
        public List<List<MediaFile>> AllLists()
        {
            return new List<List<MediaFile>> { audioOnly, audioVideo, videoOnly, undetected };
        }

        /// <summary>
        /// A section of the MPT outlier logic (further notated by the @MPT_Outlier comment)
        /// Due to this sections placement it will only run when the requirements to convert to Audio Stream outlined below are met.
        /// Essentially it renames a audio video stream to an audio stream when there are no other indications that the responsible
        /// services collected the video portion of the stream.
        ///
        /// It will do the following:
        /// 1. Rename the DV file of the only audio file to AUDIO, moving it to the output folder when it lies in the source folder.
        /// 2. Rename the undetected files of the stream by prefixing the media stream id with "old.".
        /// </summary>
        /// <param name="mediaStream"></param>
        /// <param name="sourceFolder"></param>
        /// <param name="outputFolder"></param>
        public List<string> ChangeStreamToAudioOnly(MediaStream mediaStream, string sourceFolder, string outputFolder)
        {
            var renamedFilesUnderSourceFolder = new List<string>();

            MediaFile audioFile = null;
            // We need to have exactly one audio only Media File and no other kinds of Media
            // for this routine to make sense.
            if (AudioOnly.Count == 1 && AudioVideo.Count == 0 && VideoOnly.Count == 0)
            {
                audioFile = AudioOnly[0];
            }
            else
            {
                throw new InvalidOperationException("Expected to have exactly one file with only audio content.");
            }

            var dirPath = Path.GetDirectoryName(audioFile.Location);
            var fileName = audioFile.Location.RemoveFolderFromPath();

            // @MPT_Guarantee Sees filenames with DV a.k.a. AUXVIDEO a.k.a BASE and renames them to AUDIO.
            var newFileName = Regex.Replace(fileName, "DV".ToLowerInvariant(), "AUDIO".ToLowerInvariant(), RegexOptions.IgnoreCase);

            // A name without "dv" keeps its location, and then nothing is added to the returned
            // list.
            if (fileName != newFileName)
            {
                //Rename the DV Media to AUDIO.
                string newName = FileUtil.JoinPath(dirPath, newFileName);

                // The containment test uses the new name, which lies in the same folder as the
                // current file, so it decides whether the file currently lies under the source
                // folder.
                bool isInOriginalSourceFolder = new DirectoryInfo(sourceFolder).Contains(new FileInfo(newName), StringComparison.OrdinalIgnoreCase);
                if (isInOriginalSourceFolder)
                {
                    // we want to make sure we don't move our content in the input folder as it will be deleted
                    string originalSourceRelativeName = Talmevel.Platform.FileUtil.RelativizePath(newName, sourceFolder);

                    // We don't know whether we can or can't write to the source folder, so we need to assume that it is not possible.
                    newName = Path.Combine(outputFolder, originalSourceRelativeName);
                }

                // When the move fails with an IOException the file is copied instead, so the
                // source copy stays in place. Exceptions of other types are not caught.
                try
                {
                    // If we're on the same drive, this will be much faster.
                    File.Move(audioFile.Location, newName);
                }
                catch (IOException)
                {
                    // if we can't move the file, we copy it to where it should go
                    File.Copy(audioFile.Location, newName);
                }

                audioFile.Location = newName;
                // The returned list holds the new location. The caller adds it to
                // PublishableDataFiles.
                renamedFilesUnderSourceFolder.Add(audioFile.Location);
            }

            // @MPT_Outlier
            // Below forces the resulting media stream to audio. Tag the media stream name with its curated type
            mediaStream.Name = "AUDIO";

            // Rename the remaining media files so they don't conflict with the remaining outputs.
            foreach (MediaFile file in this.Undetected)
            {
                // Undetected files keep their folder, and each occurrence of the stream id in the
                // name gets the prefix "old.", so the ScanFolder pattern built from the stream id
                // and the name no longer matches them. These moves have no copy fallback.
                dirPath = Path.GetDirectoryName(file.Location);
                fileName = file.Location.RemoveFolderFromPath();
                var originalId = mediaStream.Id.ToString();
                // The stream id is used as a regex pattern; a Guid string has no regex
                // metacharacters.
                newFileName = Regex.Replace(fileName, originalId, "old." + originalId, RegexOptions.IgnoreCase);
                string newPath = FileUtil.JoinPath(dirPath, newFileName);

                File.Move(file.Location, newPath);
            }

            return renamedFilesUnderSourceFolder;
        }

        /// <summary>
        /// Performs media detection on the MediaFiles, determines which list of AllLists it belongs in, and updates
        /// the MediaStream.IsValid property.
        /// </summary>
        /// <param name="progressNodeBuilder">the progress node to hang the child node from</param>
        /// <param name="mediaDetector">The media detector to use for the detection</param>
        /// <param name="singleThreaded">When true, do not return until all detection tasks are complete</param>
        /// <param name="force">if true, forces the method to detect media even if the MediaFile already has detected contents</param>
        public List<MediaDetectionSubtask> Detect(IProgressNodeBuilder progressNodeBuilder, IMediaDetector mediaDetector, bool singleThreaded, bool force)
        {
            // Both paths end with AfterAsynchronousDetection, so the lists are only reclassified
            // once every subtask has finished.
            List<MediaDetectionSubtask> detectionTasks = null;
            if (singleThreaded)
            {
                detectionTasks = PrepareDetectionSubtasks(progressNodeBuilder, mediaDetector, force);
                foreach (var subtask in detectionTasks)
                {
                    subtask.Run();
                }
            }
            else
            {
                detectionTasks = new List<MediaDetectionSubtask>();
                var taskGroup = DetectAsynchronously(progressNodeBuilder, mediaDetector, force);
                foreach (var task in taskGroup)
                {
                    // Wait rethrows a failed detection as an AggregateException, and the remaining
                    // tasks are then not awaited.
                    task.Wait();
                    // The "as" cast gives null if a subtask does not return a
                    // MediaDetectionSubtask, so the returned list can contain nulls.
                    detectionTasks.Add(task.Result as MediaDetectionSubtask);
                }
            }

            AfterAsynchronousDetection();
            return detectionTasks;
        }

        /// <summary>
        /// Performs media detection on the MediaFiles asynchronously.
        /// It is the responsibility of the calling method to perform the inventory lookup after all tasks are complete.
        /// </summary>
        /// <param name="progressNodeBuilder">the progress node to hang the child node from</param>
        /// <param name="mediaDetector">The media detector to use for the detection</param>
        /// <param name="force">if true, forces the method to detect media even if the MediaFile already has detected contents</param>
        public List<Task<IMediaPackagerSubtask>> DetectAsynchronously(IProgressNodeBuilder progressNodeBuilder, IMediaDetector mediaDetector, bool force)
        {
            var ret = new List<Task<IMediaPackagerSubtask>>();
            // The subtasks are prepared before any task starts. Each lambda captures the loop
            // variable, which C# 5 and later give a fresh copy per iteration.
            foreach (var subtask in PrepareDetectionSubtasks(progressNodeBuilder, mediaDetector, force))
            {
                ret.Add(Task.Run(() => subtask.Run()));
            }
            return ret;
        }

        /// <summary>
        /// Gets the list of all correct and usable media files
        /// </summary>
        /// <returns>List of Mediafile</returns>
        public List<MediaFile> GetValidMediaFiles(bool streamIsPrimary)
        {
            var validMediaFiles = new List<MediaFile>();

            // All media is considered for validation when the StreamIsPrimary is true this means there is no other stream to combine into audio / video and we
            // need to accept an AudioOnly result.
            if (streamIsPrimary)
            {
                validMediaFiles.AddRange(AudioOnly);
            }

            validMediaFiles.AddRange(AudioVideo);
            validMediaFiles.AddRange(VideoOnly);

            return validMediaFiles;
        }

        protected List<MediaDetectionSubtask> PrepareDetectionSubtasks(IProgressNodeBuilder progressNodeBuilder, IMediaDetector mediaDetector, bool force)
        {
            var ret = new List<MediaDetectionSubtask>();

            foreach (var list in AllLists())
            {
                foreach (var file in list)
                {
                    // With force set, every file in every list is detected again, including files
                    // that already have contents.
                    var doDetection = force;
                    if (!doDetection)
                    {
                        // Only detect media whose contents are still unknown.
                        var hasAudioContents = file.AudioContents != null && file.AudioContents.Count > 0;
                        var hasVideoContents = file.VideoContents != null && file.VideoContents.Count > 0;
                        doDetection = !hasAudioContents && !hasVideoContents;
                    }

                    if (doDetection)
                    {
                        var subtask = new MediaDetectionSubtask(progressNodeBuilder, mediaDetector, file);
                        ret.Add(subtask);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Removes EDIT streams from the working lists.
        /// If the EDIT tag appears in a names for real and should be processed, don't call this method. Remove it from the input instead.
        /// </summary>
        public void RemoveEditStreams()
        {
            foreach (var files in AllLists())
            {
                RemoveEditStreams(files);
            }
        }

        public static void RemoveEditStreams(List<MediaFile> mediaFiles)
        {
            // Omit MediaFile entries that have just the EDIT flag
            // We may need to filter this out earlier, but this should catch all cases
            for (int i = mediaFiles.Count - 1; i >= 0; i--)
            {
                var file = mediaFiles[i];
                // Matching is done by tag in the file location, so any name carrying the EDIT tag
                // is removed, whatever its contents.
                if (MediaTypesHelper.FilenameContainsTag("EDIT", file.Location))
                {
                    mediaFiles.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Removes all media files that are replaceable by a swap media file.
        /// This is done so the Media Packager doesn't select the replaceable file because we are overwritng it.
        /// We are looking to overrite the replaceableFile.
        /// </summary>
        public void RemoveSwapReplacables()
        {
            foreach (var files in AllLists())
            {
                RemoveSwapReplacables(files);
            }
        }

        /// <summary>
        /// Removes all media files that are replaceable by a swap media file.
        /// This is done so the Media Packager doesn't select the replaceable file because we are overwritng it.
        /// We are looking to overrite the replaceableFile.
        /// </summary>
        public static void RemoveSwapReplacables(List<MediaFile> mediaFiles)
        {
            List<String> replaceableFilenames = new List<String>();

            // create the replaceable file list.
            foreach (MediaFile mediaFile in mediaFiles)
            {
                String replaceableFile = SwapReplacableFilename(mediaFile.Location);

                if (replaceableFile != null)
                {
                    // The comparison ignores case on both sides because both strings are lowered
                    // with the invariant culture.
                    replaceableFilenames.Add(replaceableFile.ToLowerInvariant());
                }
            }

            // remove the replaceable files from the list.
            foreach (string replacableFilename in replaceableFilenames)
            {
                for (int i = 0; i < mediaFiles.Count; i++)
                {
                    var file = mediaFiles[i].Location.ToLowerInvariant();

                    if (replacableFilename == file)
                    {
                        mediaFiles.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Performs sanitation on our working lists of MediaFiles and sets the Location accordingly.
        /// </summary>
        /// <param name="csArgs"></param>
        /// <param name="sessionId"></param>
        /// <param name="sourceScratch">required</param>
        /// <param name="outputScratch">required</param>
        /// <param name="sanitizerFactory"></param>
        /// <param name="sequence"></param>
        /// <param name="operationLogger">required</param>
        public SanitizationSubtask Sanitize(ContentStoreArgumentsWithoutPassword csArgs, Guid sessionId, ScratchSpace sourceScratch, ScratchSpace outputScratch, ISanitizerFactory sanitizerFactory, List<SanitizerType> sequence, Talmevel.Log.Operation.IOperationLogClient operationLogger)
        {
            var subtask = new SanitizationSubtask(this, sessionId, csArgs, sourceScratch, outputScratch, sanitizerFactory, sequence, operationLogger);
            // Runs synchronously; the subtask receives the inventory and updates the file
            // locations in it.
            subtask.Run();
            return subtask;
        }

        /// <summary>
        /// Build a list of MediaFile objects based on the contents of input folder and the specified MediaStream.
        /// </summary>
        /// <param name="mediaStream"></param>
        /// <param name="folderToScan"></param>
        /// <param name="unlistPanrWhenM4Available">Unless your usage is specifically excluded, leave this option as true.</param>
        /// <returns></returns>
        public static MediaStreamFileInventory ScanFolder(MediaStream mediaStream, string folderToScan, bool unlistPanrWhenM4Available)
        {
            var inventory = new MediaStreamFileInventory();

            // The pattern is lowered, and the pattern "*{id}.{name}*" matches for example
            // "x123.audio.mp4" for id 123 and name AUDIO; only the top level of the folder and of
            // its transcodecache subfolder is searched.
            var searchPattern = $"*{mediaStream.Id}.{mediaStream.Name}*".ToLowerInvariant();
            IEnumerable<string> files = Directory.GetFiles(folderToScan, searchPattern, SearchOption.TopDirectoryOnly);

            // Also look for matching files in the transcodecache subfolder.
            var transcodecachePath = Path.Combine(folderToScan, "transcodecache");
            if (Directory.Exists(transcodecachePath))
            {
                files = files.Concat(Directory.GetFiles(transcodecachePath, searchPattern, SearchOption.TopDirectoryOnly));
            }

            foreach (var file in files)
            {
                var extension = Path.GetExtension(file);
                // A file already listed on the stream is matched by file name only, ignoring case,
                // and its location is replaced by the path found on disk, so the existing
                // MediaFile object is reused.
                var foundMediaFile = mediaStream.MediaFiles.Where(mf => Path.GetFileName(mf.Location).Equals(Path.GetFileName(file), StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (foundMediaFile != null)
                {
                    // We will use the litteral (unescaped) file path so downstream programs can find the file. 
                    foundMediaFile.Location = file;
                    inventory.undetected.Add(foundMediaFile);

                }
                else
                {
                    // Exclude log files.
                    var containerType = ContainerTypeHelper.GetContainerTypeFromExtension(extension);
                    // Files that are not listed but match the pattern become new MediaFiles,
                    // except for files whose extension is a log file type.
                    if (containerType != ContainerType.LogFile)
                    {
                        var mediaFile = new MediaFile
                        {
                            ContainerType = containerType,
                            Id = TalmevelGuid.NewGuid(),
                            Location = file,
                            MediaStream = mediaStream
                        };
                        inventory.undetected.Add(mediaFile);
                    }
                }
            }

            if (unlistPanrWhenM4Available)
            {
                UnlistPanrWhenM4Available(inventory.undetected);
            }

            return inventory;
        }

        /// <summary>
        /// Returns the filename without its _swapaudio/_swapvideo/_swapmedia tag, or null if it has none.
        /// </summary>
        /// <param name="swapFilename"></param>
        /// <param name="removedString"></param>
        /// <returns></returns>
        public static string SwapReplacableFilename(string swapFilename, out String removedString)
        {
            // Only the name without its extension is tested for the suffix, so "a_swapaudio.mp4"
            // gives "a.mp4".
            var filenameNoExtension = swapFilename.RemoveExtension();
            // A name ending in a dot keeps that dot as its extension when it is put back together.
            var extension = swapFilename.EndsWith(".") ? "." : Path.GetExtension(swapFilename);

            string replaceableFilename = null;
            removedString = null;

            // The test is on "swapaudio" without the underscore, but the underscore is still taken
            // off when the name is rebuilt; for "aswapaudio.mp4" this also removes the "a" before
            // "swap".
            if (filenameNoExtension.EndsWith("swapaudio"))
            {
                removedString = "_swapaudio";
            }
            else if (filenameNoExtension.EndsWith("swapvideo"))
            {
                removedString = "_swapvideo";
            }
            else if (filenameNoExtension.EndsWith("swapmedia"))
            {
                removedString = "_swapmedia";
            }

            if (removedString != null)
            {
                // cancatenation is faster than string replace.
                replaceableFilename = filenameNoExtension.Remove(filenameNoExtension.Length - removedString.Length) + extension;
            }

            return replaceableFilename;
        }

        /// <summary>
        /// Returns the filename without its _swapaudio/_swapvideo/_swapmedia tag, or null if it has none.
        /// </summary>
        /// <param name="swapFilename"></param>
        /// <returns></returns>
        public static string SwapReplacableFilename(string swapFilename)
        {
            String removedString;
            return MediaStreamFileInventory.SwapReplacableFilename(swapFilename, out removedString);
        }

        public static void UnlistPanrWhenM4Available(List<MediaFile> mediaFiles)
        {
            var m4aPaths = new List<string>();
            var m4vPaths = new List<string>();
            var panraPaths = new HashSet<string>();
            var panrvPaths = new HashSet<string>();

            foreach (var mediaFile in mediaFiles)
            {
                var extension = Path.GetExtension(mediaFile.Location).ToLowerInvariant();
                var fileNameNoExtension = mediaFile.Location.RemoveExtension().ToLowerInvariant();

                if (extension == ".m4a")
                {
                    m4aPaths.Add(fileNameNoExtension);
                }
                else if (extension == ".m4v")
                {
                    m4vPaths.Add(fileNameNoExtension);
                }
                else if (extension == ".panra")
                {
                    panraPaths.Add(fileNameNoExtension);
                }
                else if (extension == ".panrv")
                {
                    panrvPaths.Add(fileNameNoExtension);
                }
            }

            // Only filter out .panra if there is a matching .m4a, and .panrv is only filtered out if there is a matching .m4v
            panraPaths = new HashSet<string>(panraPaths.Intersect(m4aPaths));
            panrvPaths = new HashSet<string>(panrvPaths.Intersect(m4vPaths));

            if (panraPaths.Count > 0 || panrvPaths.Count > 0)
            {
                // Iterate in reverse so we can unlist panra & panrv
                for (int i = mediaFiles.Count - 1; i >= 0; i--)
                {
                    var mediaFile = mediaFiles[i];
                    if (mediaFile.Location.EndsWith(".panra", StringComparison.OrdinalIgnoreCase))
                    {
                        var fileNameNoExtension = mediaFile.Location.RemoveExtension().ToLowerInvariant();
                        if (panraPaths.Contains(fileNameNoExtension))
                        {
                            mediaFiles.RemoveAt(i);
                        }
                    }
                    else if (mediaFile.Location.EndsWith(".panrv", StringComparison.OrdinalIgnoreCase))
                    {
                        var fileNameNoExtension = mediaFile.Location.RemoveExtension().ToLowerInvariant();
                        if (panrvPaths.Contains(fileNameNoExtension))
                        {
                            mediaFiles.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determine the validity of the provided MediaStream.
        /// </summary>
        /// <param name="mediaStream"></param>
        /// <returns>Returns a MediaStateValidationResult representing how the media stream should be handled after validation.</returns>
        public MediaStreamValidationResult ValidateMediaStream(MediaStream mediaStream)
        {
            MediaStreamValidationResult mediaValidationResult = MediaStreamValidationResult.Unknown;
            // IsValid is cleared at the start and only set again for a result other than Invalid,
            // so the stream is never left with an earlier value.
            mediaStream.IsValid = false;
            // MPT_Guarantee A stream with any video content is valid and used as the validation source going forward.
            // There is one edge case here where we will mark secondary as valid and have other problems downstream, but our other media processing logic has the same complication
            // and should take precedence for a primary / secondary stream which we classify in the next block.
            if (AudioVideo.Count > 0 || VideoOnly.Count > 0)
            {
                mediaValidationResult = MediaStreamValidationResult.Valid;
            }
            // MPT_Guarantee Sees a primary Stream with only AUDIO and considers it to be valid.
            else if (mediaStream.IsPrimary && VideoOnly.Count == 0 && AudioVideo.Count == 0 && AudioOnly.Count > 0)
            {
                var hasVideoStillFiles = false;
                // Undetected files at or above the minimum size from settings count as leftover
                // video. A file that is missing makes the FileInfo.Length call throw.
                foreach (var file in Undetected)
                {
                    var fileInfo = new FileInfo(file.Location);
                    if (fileInfo.Length >= Talmevel.Settings.SettingsProvider<Properties.Settings>.Default.MediaPackagerMinFileSizeBytes)
                    {
                        hasVideoStillFiles = true;
                        break;
                    }
                }

                if (hasVideoStillFiles)
                {
                    //If there was an AUDIO file and a video file, and the stream is primary, we consider it invalid.
                    mediaValidationResult = MediaStreamValidationResult.Invalid;
                }
                else if (AudioOnly.Count == 1)
                {
                    mediaValidationResult = MediaStreamValidationResult.ConvertToAudioOnly;
                }
                else
                {
                    mediaValidationResult = MediaStreamValidationResult.Valid;
                }
            }
            else
            {
                mediaValidationResult = MediaStreamValidationResult.Invalid;
            }

            ChkExpect.AreNotEqual(mediaValidationResult, MediaStreamValidationResult.Unknown, "{0} should never have an unknown output.", "ValidateMediaStream");
            if (mediaValidationResult != MediaStreamValidationResult.Invalid)
            {
                mediaStream.IsValid = true;
            }

            return mediaValidationResult;
        }
    }
}
