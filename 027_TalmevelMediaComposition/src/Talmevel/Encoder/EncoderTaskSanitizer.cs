using Talmevel.Backend.ExternalTranscoder;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Log.Application;
using Talmevel.Log.Operation;
using Talmevel.Media;
using Talmevel.Server.Services;
using Talmevel.Settings;
using Talmevel.Shared;
using Talmevel.Shared.Locations;
using Talmevel.Shared.Media;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared.Slides;
using Talmevel.Shared.Types;
using Talmevel.Storage.Scratch;
using Talmevel.Tasks.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Talmevel.Encoder
{
    /// <summary>
    /// A utility class that creates an Encoder Task by sanitizing the input of another Encoder Task
    /// </summary>
    public static class EncoderTaskSanitizer
    {
        /// <summary>
        /// Creates a sanitized task from the provided encoder task
        /// </summary>
        /// <param name="mediaEngine">
        /// The media engine used for detection and sanitizing.
        /// </param>
        ///
        /// <param name="task">
        ///     The original encode task. The task will not be modified.
        /// </param>
        ///
        /// <param name="progressSettings">
        /// Used for calculating download progress for IIS downloading an IIS file.
        /// </param>
        ///
        /// <param name="sourceScratch">
        /// The original scratch space of the task.
        /// </param>
        /// <returns>
        /// A sanitized copy of the input Encoder Task.
        /// The copy contains updated file paths where necessary.
        /// </returns>

        public static EncoderTask CreateSanitizedTask( IMediaEngine mediaEngine, EncoderTask task, ProgressSettings progressSettings, ScratchSpace sourceScratch )
        {
            var filterPipeline = false;
            Dictionary<TimelineElement, SecondaryVideoStream[]> originalPluginStreams = null;
            // Both maps ignore case, so paths that differ only in letter case share one entry.
            Dictionary<string, MediaFile> mediaFiles = new Dictionary<string, MediaFile>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, MediaFile> swapMediaFiles = new Dictionary<string, MediaFile>(StringComparer.OrdinalIgnoreCase);
            List<TimelineElement> elements = new List<TimelineElement>();
            EncoderTask sanitizedTask = null;

            // Validate input
            ChkArg.IsNotNull(task, "encodeTask");
            ChkArg.IsNotNull(task.TimelineElements, "encodeTask.TimelineElements");
            ChkArg.IsNotNull(task.VideoPodcastSettings, "encoderTask.VideoPodcastSettings");
            if (TaskTypeHelpers.PodcastEncodeTaskTypeIds.Contains(task.TaskType))
            {
                // A podcast encode must produce at least one of download or streaming output. An
                // unset download flag counts as true.
                ChkExpect.IsTrue((task.GenerateDownloadVersionsForPodcast ?? true) || task.GenerateStreamingVersionsForPodcastAndTablet);
            }

            // Convert input path to full path, and create a clone we can work with
            sanitizedTask = task.Clone();
            // Paths are standardized before the ISM step and detection, so map keys and
            // comparisons use the same separator style.
            StandardizePaths(sanitizedTask);

            if (sanitizedTask.VideoPodcastSettings.type == VideoPodcastType.PrimaryOnly || sanitizedTask.VideoPodcastSettings.type == VideoPodcastType.PIP)
            {
                filterPipeline = true;
                originalPluginStreams = new Dictionary<TimelineElement, SecondaryVideoStream[]>();
            }

            // This must run before detection so that detection reads the unpacked local files
            // instead of the streaming-format sources.
            EnsureIsmFilesAreSanitized(mediaEngine, sanitizedTask, progressSettings, sourceScratch);

            // Make sure the file list is fully populated with the MediaFiles that have been previously detected
            // This is an optimization to prevent redundant detection calls
            if (sanitizedTask.MediaFiles != null)
            {
                foreach (var mediaFile in sanitizedTask.MediaFiles)
                {
                    // The first MediaFile for a given location wins, and later duplicates are
                    // ignored.
                    if (mediaFile != null && !mediaFiles.ContainsKey(mediaFile.Location))
                    {
                        mediaFiles.Add(mediaFile.Location, mediaFile);
                    }
                }
            }

            // Sanitize the input streams (renaming paths, running detection, etc.)
            foreach (var element in sanitizedTask.TimelineElements)
            {
                NormalizeAndSetupSwapStream(element);

                var newMediaFiles = new List<MediaFile>();
                newMediaFiles.AddRange(SetMediaFilesForPrimaryStream(mediaEngine, element, mediaFiles));
                newMediaFiles.AddRange(SetMediaFilesAndDurationForSecondaryStreams(mediaEngine, element, mediaFiles));

                // newFiles is a lazy query over swapMediaFiles. It is re-evaluated by Any, by
                // Concat/ToArray and by AddRange, so it must be materialized by Concat before
                // AddRange changes the dictionary.
                var newFiles = newMediaFiles.Where(mf => !swapMediaFiles.ContainsKey(mf.Location));

                if (newFiles.Any())
                {
                    // MediaFiles is already non-null here, because StandardizePaths enumerates it
                    // unconditionally.
                    sanitizedTask.MediaFiles = sanitizedTask.MediaFiles.Concat(newFiles).ToArray();
                    swapMediaFiles.AddRange(newFiles.Select(mf => new KeyValuePair<string, MediaFile>(mf.Location, mf)));
                }


                // Setup expected values for SBS
                if (sanitizedTask.VideoPodcastSettings.type == VideoPodcastType.SideBySide)
                {
                    // This runs on every iteration but always writes the same constants.
                    sanitizedTask.VideoPodcastSettings.pipScaleFactorX = Constants.SideBySideScaleFactorX;
                    sanitizedTask.VideoPodcastSettings.pipScaleFactorY = Constants.SideBySideScaleFactorY;
                }

                // This throws only when neither primary side was detected. An element with one
                // usable side continues, and the unusable side is cleared below.
                if (element.FileAudio == null || element.FileAudio.DetectionResult != DetectionResult.Success)
                {
                    if (element.FileVideo == null || element.FileVideo.DetectionResult != DetectionResult.Success)
                    {
                        throw new MediaException(string.Format("No valid primary audio or video stream found for timeline element!\n\tAudio filename: {0}\n\tVideo filename: {1}",
                                element.FilenameAudio, element.FilenameVideo), true);
                    }
                }

                // Clearing both the filename and the MediaFile keeps later code, which tests
                // either one, consistent.
                if (element.FileAudio != null)
                {
                    // If the mediaFile is not usable then remove it, it will be ignored in later operations
                    if (element.FileAudio.DetectionResult != DetectionResult.Success || element.FileAudio.AudioContents.Count <= 0)
                    {
                        element.FilenameAudio = null;
                        element.FileAudio = null;
                    }
                }

                if (element.FileVideo != null)
                {
                    // If the mediaFile is not usable then remove it, it will be ignored in later operations
                    if (element.FileVideo.DetectionResult != DetectionResult.Success || element.FileVideo.VideoContents.Count <= 0)
                    {
                        element.FilenameVideo = null;
                        element.FileVideo = null;
                    }
                }

                // An element is kept only when it still has segments. The code below still strips
                // or filters its secondaries, which is harmless for a dropped element.
                if (PurgeEmptySegments(element))
                {
                    elements.Add(element);
                }

                // In the filter pipeline the secondaries are set aside and cleared. Later steps,
                // including the frame-rate pick, then see primary streams only.
                if (filterPipeline)
                {
                    originalPluginStreams[element] = element.SecondaryStreams;
                    element.SecondaryStreams = new SecondaryVideoStream[0];
                }
                else
                {
                    // Otherwise, any secondary that is not slides and has no detected video is
                    // dropped.
                    PurgeInvalidSecondaries(element);
                }
            }

            // This must run before TimelineElements is replaced by the kept list. It also expects
            // secondaries to have their final RelativeStart.
            FixBug27651(sanitizedTask);

            sanitizedTask.TimelineElements = elements.ToArray();

            // Resolve '-1' values to actual highest framerate
            if (sanitizedTask.VideoPodcastSettings.type == VideoPodcastType.PrimaryOnly)
            {
                // With a positive configured maximum, both bounds from the quality levels apply.
                // Otherwise only the constant minimum applies and there is no cap. The last
                // argument is true only in the filter pipeline, where secondaries are excluded.
                if (0 < sanitizedTask.MediaQualityLevels.PrimaryVideoMaxFramerate)
                {
                    sanitizedTask.VideoPodcastSettings.fps = GetHighestVideoFramerate(sanitizedTask.TimelineElements, sanitizedTask.MediaQualityLevels.PrimaryVideoMinFramerate, sanitizedTask.MediaQualityLevels.PrimaryVideoMaxFramerate, filterPipeline);
                }
                else
                {
                    sanitizedTask.VideoPodcastSettings.fps = GetHighestVideoFramerate(sanitizedTask.TimelineElements, Constants.MinimumVideoFramerate, null, filterPipeline);
                }
            }

            // Restore the secondaries that were set aside for the filter pipeline.
            if (filterPipeline)
            {
                foreach (var pair in originalPluginStreams)
                {
                    pair.Key.SecondaryStreams = pair.Value;
                }
            }

            return sanitizedTask;
        }

        /// <summary>
        /// A temporary work around for bug 27651 in which a MediaFile.Segment starts at 0
        /// when FilenameVideo or FilenameAudio refer to the same stream and its siblings
        /// have a later start offset
        /// </summary>
        private static readonly double Bug27651FudgeFactor = .005; //A little over 1 frames duration

        /// <summary>
        /// Attempts to standardize all file paths in an encoder task to use Windows-style separators
        /// </summary>
        /// <param name="task">The task containing the paths to fix.</param>
        public static void StandardizePaths(EncoderTask task)
        {
            // Both arrays must be non-null; null entries are skipped.
            foreach (var mediaFile in task.MediaFiles)
            {
                if (mediaFile != null)
                {
                    mediaFile.Location = PathHelpers.StandardizePath(mediaFile.Location);
                }
            }

            foreach (var element in task.TimelineElements)
            {
                if (element != null)
                {
                    element.FilenameAudio = PathHelpers.StandardizePath(element.FilenameAudio);
                    element.FilenameVideo = PathHelpers.StandardizePath(element.FilenameVideo);

                    if (element.FileAudio != null)
                    {
                        element.FileAudio.Location = PathHelpers.StandardizePath(element.FileAudio.Location);
                    }

                    if (element.FileVideo != null)
                    {
                        element.FileVideo.Location = PathHelpers.StandardizePath(element.FileVideo.Location);
                    }
                }
            }
        }

        private static string guidRegex = "[A-F0-9]{8}(?:-[A-F0-9]{4}){3}-[A-F0-9]{12}";

        private static void EnsureIsmFilesAreSanitized(IMediaEngine mediaEngine, EncoderTask task, ProgressSettings progressSettings, ScratchSpace scratch)
        {
            // This map is shared by all calls below. A source location met again, whether from
            // MediaFiles, a primary or a secondary, reuses the first transcode result instead of
            // transcoding again.
            var sanitizedFileMap = new Dictionary<string, MediaFile>();

            for (int i = 0; i < task.MediaFiles.Length; i++)
            {
                string relativePath;
                Guid sessionId;

                var mediaFile = task.MediaFiles[i];

                // Only entries whose path parses as a session path are passed to the ISM step, and
                // they are replaced in place in the array.
                if (mediaFile != null && TryGetRelativePathAndSessionId(mediaFile.Location, out relativePath, out sessionId))
                {
                    task.MediaFiles[i] = EnsureIsmFileIsSanitized(sanitizedFileMap, mediaEngine, task, progressSettings, scratch, sessionId, mediaFile, null);
                }
            }

            foreach (var element in task.TimelineElements)
            {
                element.FileVideo = EnsureIsmFileIsSanitized(sanitizedFileMap, mediaEngine, task, progressSettings, scratch, element.SessionPublicID, element.FileVideo, element.FilenameVideo);
                element.FileAudio = EnsureIsmFileIsSanitized(sanitizedFileMap, mediaEngine, task, progressSettings, scratch, element.SessionPublicID, element.FileAudio, element.FilenameAudio);

                if (element.SecondaryStreams != null)
                {
                    // Slide streams are skipped, so their FileVideo is left untouched.
                    foreach (var secondaryStream in element.SecondaryStreams.Where(te => !te.ContainsSlides)) // Slide images don't need processing
                    {
                        secondaryStream.FileVideo = EnsureIsmFileIsSanitized(sanitizedFileMap, mediaEngine, task, progressSettings, scratch, element.SessionPublicID, secondaryStream.FileVideo, secondaryStream.Filename);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a MediaFile with the path pointing at the sanitized media file.
        /// If the sourceFile is not an ISM then the source file is returned.
        /// If the sourceFile is an ISM then production of the sanitized file will occur and the result will be returned.
        /// For IIS and network file this will result in downloading and unpacking an ISM
        /// For file on disk this will cause repackaging
        /// </summary>
        /// <param name="sanitizedFiles">Dictionary of <original location, sanitized MediaFile> to prevent generation of already sanitized media files for reuse later. </param>
        /// <param name="mediaEngine">The media engine</param>
        /// <param name="task">The encode task</param>
        /// <param name="progressSettings">Used for calculating download progress for IIS downloading an IIS file.</param>
        /// <param name="scratch">The scratch folder to use for working files.</param>
        /// <param name="sessionId">The session id of the file, used for determining path and husk generation</param>
        /// <param name="sourceFile">
        /// Can be null in the case one was not initially provided. If that is the case
        /// the corresponding sourceFileOnDiskFallback must be provided.
        /// </param>
        /// <param name="sourceFileFallback">
        /// This fallback is used only if initial sourceFile is null. It is used to build a
        /// MediaFile to pass along (for a Project path)
        /// </param>
        /// <returns>
        /// A MediaFile in a local directory that can be read.
        /// The CreateMediaFileShell is used to build a MediaFile from the path passed in</returns>
        public static MediaFile EnsureIsmFileIsSanitized(Dictionary<string, MediaFile> sanitizedFiles, IMediaEngine mediaEngine, EncoderTask task, ProgressSettings progressSettings, ScratchSpace scratch, Guid sessionId, MediaFile sourceFile, string sourceFileFallback)
        {
            ChkArg.IsNotNull(sanitizedFiles, nameof(sanitizedFiles));
            ChkArg.IsNotNull(task, nameof(task));
            ChkArg.IsNotNull(scratch, nameof(scratch));

            var sanitizedFile = sourceFile;

            // The ISM extractor to use (one based on where the ISM is stored)
            var extractor = mediaEngine.SanitizerFactory.CreateSanitizer(SanitizerType.Ism, task.GetContentStoreArguments(sessionId), sessionId);

            // With no MediaFile but a filename, a shell built from the filename is checked. If no
            // transcode is needed, the original sourceFile, which may be null, is returned rather
            // than the shell.
            if (sourceFile == null && sourceFileFallback != null)
            {
                sourceFile = extractor.CreateMediaFileShell(sourceFileFallback);
            }

            if (sourceFile != null && extractor.IsTranscodeNeeded(sourceFile))
            {
                // Keys are the source Location, compared case-sensitively here, unlike the lookup
                // maps in CreateSanitizedTask.
                if (sanitizedFiles.ContainsKey(sourceFile.Location))
                {
                    sanitizedFile = sanitizedFiles[sourceFile.Location];
                }
                else
                {
                    extractor.PerformTranscode(null, scratch, sourceFile, out sanitizedFile);
                    sanitizedFiles.Add(sourceFile.Location, sanitizedFile);
                }
            }

            return sanitizedFile;
        }

        /// <summary>
        /// Moves the first segment of a timeline element to the start of a later starting secondary stream,
        /// and closes the gap with the previous timeline element.
        /// </summary>
        /// <param name="encoderTask">The encode task whose timeline elements are adjusted</param>
        private static void FixBug27651(EncoderTask encoderTask)
        {
            TimelineElement previousElement = null;

            ChkArg.IsNotNull(encoderTask, nameof(encoderTask));
            // The elements must be non-empty. This runs on every element, including those
            // PurgeEmptySegments rejected, because the filtered list is assigned only afterwards.
            ChkArg.IsNotNullOrEmpty(encoderTask.TimelineElements, "TimelineElements");

            foreach (var element in encoderTask.TimelineElements)
            {
                if (element.SecondaryStreams != null)
                {
                    // The Where is evaluated lazily, so after one secondary moves
                    // Segments[0].Start, later secondaries are compared against the new start. An
                    // element with no segments is skipped.
                    foreach (var secondary in element.SecondaryStreams.Where(secondary => element.Segments != null && element.Segments.Length > 0 && secondary.RelativeStart > element.Segments[0].Start && !secondary.ContainsSlides))
                    {
                        // A secondary may start no more than Bug27651FudgeFactor seconds after the
                        // first segment. For example, with the segment at 10.000, a stream at
                        // 10.004 passes and one at 10.006 fails the expectation.
                        ChkExpect.IsTrue(secondary.RelativeStart < element.Segments[0].Start + Bug27651FudgeFactor,
                            string.Format("SecondaryVideoStream starts well after timeline's first segment, this is an unexpected scenario. SegmentStart={0}, StreamStart={1}",
                                element.Segments[0].Start, secondary.RelativeStart));

                        // The previous element is stretched only when the two were exactly
                        // contiguous, so that no gap opens. For example, previous End 10.0 and
                        // current Start 10.0 with a secondary at 10.003 both become 10.003.
                        if (previousElement != null && previousElement.Segments.Length > 0 && previousElement.Segments[previousElement.Segments.Count() - 1].End == element.Segments[0].Start)
                        {
                            previousElement.Segments[previousElement.Segments.Count() - 1].End = secondary.RelativeStart;
                        }

                        // The first segment now starts with the secondary, so its leading frames
                        // are trimmed to match.
                        element.Segments[0].Start = secondary.RelativeStart;
                    }
                }

                previousElement = element;
            }
        }

        /// <summary>
        /// Removes SecondaryVideoStreams without video
        /// </summary>
        /// <param name="element">
        /// The TimelineElement whose SecondaryVideoStreams (if any) will be checked for valid file data
        /// </param>
        private static void PurgeInvalidSecondaries(TimelineElement element)
        {
            ChkArg.IsNotNull(element, nameof(element));

            List<SecondaryVideoStream> validSecondaryVideoStreams = new List<SecondaryVideoStream>();

            if (element.SecondaryStreams != null)
            {
                foreach (SecondaryVideoStream stream in element.SecondaryStreams)
                {
                    // We want to keep the stream it's a slide stream, otherwise check the video stream.
                    if (stream.ContainsSlides)
                    {
                        validSecondaryVideoStreams.Add(stream);
                    }
                    else
                    {
                        if (stream.FileVideo != null &&  stream.FileVideo.DetectionResult == DetectionResult.Success &&  stream.FileVideo.VideoContents.Count > 0)
                        {
                            validSecondaryVideoStreams.Add(stream);
                        }
                    }
                }
            }

            element.SecondaryStreams = validSecondaryVideoStreams.ToArray();
        }

        /// <summary>
        /// Removes segments with zero duration, or whose start time is beyond the end of their file
        /// </summary>
        /// <param name="element">
        /// The TimelineElement whose segments (if any) will be checked for a valid duration and valid start time
        /// </param>
        /// <returns>
        /// True if the element has non-zero, non-null list of Segments;
        /// False if the Segments were null, zero-length, or only contained entries that needed to be purged
        /// </returns>
        private static bool PurgeEmptySegments(TimelineElement element)
        {
            var audioDuration = TimeSpan.Zero;      // Includes multi-track audio files
            var videoDuration = TimeSpan.Zero;
            var shortestDuration = TimeSpan.Zero;
            var maxTime = 0.0;
            var valid = true;

            ChkArg.IsNotNull(element, nameof(element));

            if (element.FileAudio != null && element.FileAudio.DetectionResult == DetectionResult.Success)
            {
                audioDuration = element.FileAudio.GetShortestTrackDuration();
            }

            if (element.FileVideo != null && element.FileVideo.DetectionResult == DetectionResult.Success)
            {
                videoDuration = element.FileVideo.GetShortestTrackDuration();
            }

            // This throws when neither side yields a positive duration, even if segments are
            // present.
            if (audioDuration == TimeSpan.Zero && videoDuration == TimeSpan.Zero)
            {
                throw new Exception(string.Format("No valid duration for media in timeline element.\n\tAudio filename: {0}\n\tVideo filename: {1}",
                        element.FilenameAudio, element.FilenameVideo));
            }

            if (audioDuration > TimeSpan.Zero)
            {
                shortestDuration = audioDuration;
            }

            // maxTime is the shortest of the non-zero durations. For example, audio 120 s and
            // video 118.5 s give maxTime 118.5.
            if (videoDuration > TimeSpan.Zero && (shortestDuration == TimeSpan.Zero || videoDuration < shortestDuration))
            {
                shortestDuration = videoDuration;
            }

            maxTime = shortestDuration.TotalSeconds;

            // Omit empty segments and reduce duration of segments if they exceed the max timeline end
            if (element.Segments != null)
            {
                // 19452 - Adding this b/c there are many recordings in the wild that don't have valid start/end for their segment so we want to include the file.
                // We will run a fixup during recorder upload to set the start/end but until old recordings have this fixup is run we need this piece of logic.
                if (element.Segments.Length == 1 && element.Segments[0].Start == element.Segments[0].End)
                {
                    element.Segments[0].End = element.Segments[0].Start + maxTime;
                }
                else if (element.Segments.Length > 1)
                {
                    var goodSegments = new List<DeprecatedSegment>();

                    foreach (var segment in element.Segments)
                    {
                        if (segment.Start >= segment.End)
                        {
                            ApplicationLogger.Log(EventDefinition.EncoderWrapper_ZeroDurationSegmentRemoved);
                        }
                        else if (segment.Start > maxTime)
                        {
                            ApplicationLogger.Log(EventDefinition.EncoderWrapper_InvalidStartTimeSegmentRemoved);
                        }
                        else if (segment.End > maxTime)
                        {
                    
                            // A new value is built because the foreach variable cannot be
                            // assigned. Every field is copied, and only End is replaced.
                            DeprecatedSegment fixedSegment;
                    
                            fixedSegment.Start = segment.Start;
                            fixedSegment.End = maxTime;
                       
                            fixedSegment.StreamPublicID = segment.StreamPublicID;
                            fixedSegment.RelativeStart = segment.RelativeStart;
                            fixedSegment.Offset = segment.Offset;

                            goodSegments.Add(fixedSegment);
                        }
                        else
                        {
                            goodSegments.Add(segment);
                        }
                    }

                    element.Segments = goodSegments.ToArray();

                    // Only this path returns false. A null or zero-length Segments array, or a
                    // single segment, returns true.
                    if (goodSegments.Count == 0)
                    {
                        valid = false;
                    }
                }
            }

            return valid;
        }

        /// <summary>
        /// Use the media engine to detect the media files for the audio and video files associated with an element and store these media files
        /// </summary>
        /// <param name="mediaEngine">Media engine responsible for performing detection</param>
        /// <param name="element">Timeline element containing the audio and video files</param>
        /// <param name="mediaFiles">Collection to use for storing and tracking media files</param>
        private static List<MediaFile> SetMediaFilesForPrimaryStream(IMediaEngine mediaEngine, TimelineElement element, IDictionary<string, MediaFile> mediaFiles)
        {
            List<MediaFile> addedMediaFiles = new List<MediaFile>();

            if (element.FilenameAudio != null)
            {
                // Get/detect audio media file
                string relativeFilePath;
                Guid sessionId;
                if (TryGetRelativePathAndSessionId(element.FilenameAudio, out relativeFilePath, out sessionId))
                {
                    MediaFile mediaFile = null;
                    // A pre-detected file is looked up first by session-relative path, then by
                    // full path. It is reused only if its detection succeeded, and its Location is
                    // rewritten to this element's filename.
                    mediaFiles.TryGetValue(relativeFilePath, out mediaFile);

                    if (mediaFile == null)
                    {
                        mediaFiles.TryGetValue(element.FilenameAudio, out mediaFile);
                    }

                    // Verify that the media file is associated with the same file and is accurate
                    if (mediaFile != null && mediaFile.DetectionResult == DetectionResult.Success)
                    {
                        mediaFile.Location = element.FilenameAudio;
                        element.FileAudio = mediaFile;
                    }
                }
                else
                {
                    sessionId = TalmevelGuid.NewGuid();
                }

                if (element.FileAudio == null)
                {
                    ApplicationLogger.Log(EventDefinition.EncoderWrapper_StartMediaFileDetection_PrimaryAudio, element.FilenameAudio);
                    // Detection runs only when no reusable result was found. The new file is
                    // reported to the caller so that it can be appended to the task's MediaFiles.
                    element.FileAudio = mediaEngine.DetectMediaFile(element.FilenameAudio, string.Empty);
                    addedMediaFiles.Add(element.FileAudio);
                    element.FileAudio.Location = element.FilenameAudio;
                }
            }

            if (element.FilenameVideo != null)
            {
                // Use the same file for audio and video
                if (element.FilenameAudio != null && element.FilenameVideo == element.FilenameAudio)
                {
                    element.FileVideo = element.FileAudio;
                }
                else
                {
                    // Get/detect video media file
                    string relativeFilePath;
                    Guid sessionId;
                    if (TryGetRelativePathAndSessionId(element.FilenameVideo, out relativeFilePath, out sessionId))
                    {
                        MediaFile mediaFile = null;
                        mediaFiles.TryGetValue(relativeFilePath, out mediaFile);

                        if (mediaFile == null)
                        {
                            mediaFiles.TryGetValue(element.FilenameVideo, out mediaFile);
                        }

                        // Verify that the media file is associated with the same file and is accurate
                        if (mediaFile != null && mediaFile.DetectionResult == DetectionResult.Success)
                        {
                            mediaFile.Location = element.FilenameVideo;
                            element.FileVideo = mediaFile;
                        }
                    }
                    else
                    {
                        sessionId = TalmevelGuid.NewGuid();
                    }

                    if (element.FileVideo == null)
                    {
                        ApplicationLogger.Log(EventDefinition.EncoderWrapper_StartMediaFileDetection_PrimaryVideo, element.FilenameVideo);
                        element.FileVideo = mediaEngine.DetectMediaFile(element.FilenameVideo, string.Empty);
                        addedMediaFiles.Add(element.FileVideo);
                        element.FileVideo.Location = element.FilenameVideo;
                    }
                }
            }

            return addedMediaFiles;
        }

        /// <summary>
        /// Use the media engine to detect the media files for any secondary streams associated with an element and store these media files
        /// </summary>
        /// <param name="mediaEngine">Media engine responsible for performing detection</param>
        /// <param name="element">Timeline element containing the secondary streams</param>
        /// <param name="mediaFiles">Collection to use for storing and tracking media files</param>
        private static List<MediaFile> SetMediaFilesAndDurationForSecondaryStreams(IMediaEngine mediaEngine, TimelineElement element, IDictionary<string, MediaFile> mediaFiles)
        {
            List<MediaFile> addedMediaFiles = new List<MediaFile>();

            // Get/detect secondary media file
            if (element.SecondaryStreams != null)
            {
                foreach (var secondary in element.SecondaryStreams)
                {
                    // we dont have any obligation for slides AVIs
                    // The AVIs for slides must be excluded because they do not contain a media file
                    // We should really do a better job of identifying this explicitly
                    if (!secondary.ContainsSlides || !Directory.Exists(secondary.Filename))
                    {
                        MediaFile mediaFile = null;

                        string relativeFilePath;
                        Guid sessionId;
                        if (secondary.ContainsSlides ? TryGetRelativePathAndSessionIdForSlidesAvi(secondary.Filename, out relativeFilePath, out sessionId) : TryGetRelativePathAndSessionId(secondary.Filename, out relativeFilePath, out sessionId))
                        {
                            mediaFiles.TryGetValue(relativeFilePath, out mediaFile);

                            if (mediaFile == null)
                            {
                                mediaFiles.TryGetValue(secondary.Filename, out mediaFile);
                            }

                            // Verify that the media file is associated with the same file and is accurate
                            if (mediaFile != null && mediaFile.DetectionResult == DetectionResult.Success)
                            {
                                mediaFile.Location = secondary.Filename;
                                secondary.FileVideo = mediaFile;
                            }
                        }
                        else
                        {
                            sessionId = TalmevelGuid.NewGuid();
                        }

                        if (secondary.FileVideo == null)
                        {
                            ApplicationLogger.Log(EventDefinition.EncoderWrapper_StartMediaFileDetection_SecondaryVideo, secondary.Filename);
                            // A missing file is not detected, so FileVideo stays null and
                            // PurgeInvalidSecondaries later drops the stream.
                            if (File.Exists(secondary.Filename))
                            {
                                secondary.FileVideo = mediaEngine.DetectMediaFile(secondary.Filename, string.Empty);
                                addedMediaFiles.Add(secondary.FileVideo);
                                secondary.FileVideo.Location = secondary.Filename;
                            }
                        }

                        // The duration of the video stream is updated if the slides do not contain a video stream
                        if (!secondary.ContainsSlides && secondary.FileVideo != null)
                        {
                            secondary.Duration = secondary.FileVideo.GetShortestTrackDuration().TotalSeconds;
                        }
                    }
                }
            }

            return addedMediaFiles;
        }

        /// <summary>
        /// The maximum frame rate present in a video stream in these timeline elements
        /// </summary>
        /// <param name="elements">The timeline elements of the encode task</param>
        /// <param name="minFramerate">Lower bound for the frame rate, if any</param>
        /// <param name="maxFramerate">Upper bound for the frame rate, if any</param>
        /// <param name="primaryOnly">
        ///     If true, the frame rate is calculated based on the primary stream only.
        ///     If false, then the frame rate is calculated based on the primary and the secondary streams.
        /// </param>
        /// <remarks>
        /// Note that it is assumed among other things that all Media objects in the timeline
        /// elements of the encoder task have already been verified to be successfully detected.
        /// </remarks>
        private static double GetHighestVideoFramerate( TimelineElement[] elements, double? minFramerate, double? maxFramerate, bool primaryOnly )
        {
            double frameRate = 0.0;

            ChkArg.IsNotNull( elements, nameof(elements) );
            // A null array is rejected, so at least one timeline element must survive the purge.
            ChkArg.IsLessThan( 0, elements.Count( ), "elements.Count( )" );

            foreach ( TimelineElement element in elements )
            {
                // Save primary stream frame rate
                if (element.FileVideo != null && element.FileVideo.VideoContents.Count > 0)
                {
                    // Only the first video track of each file is read. A null Framerate would
                    // throw on .Value.
                    frameRate = Math.Max( element.FileVideo.VideoContents[ 0 ].Framerate.Value, frameRate );
                }

                // Check all secondary video streams
                if (element.SecondaryStreams != null && !primaryOnly )
                {
                    //All secondary video streams should have the same frame rate, however if they don't
                    //we choose to take the max frame rate just in case, to be consistent with the rest of this function
                    foreach ( var secondaryVideoStream in element.SecondaryStreams )
                    {
                        //We check each MediaFile and record the largest frame rate found
                        if ( false == secondaryVideoStream.ContainsSlides && secondaryVideoStream.FileVideo != null
                            && secondaryVideoStream.FileVideo.VideoContents.Count > 0 )
                        {
                            frameRate = Math.Max( secondaryVideoStream.FileVideo.VideoContents[ 0 ].Framerate.Value, frameRate );
                        }
                    }
                }
            }

            // Limit framrate by user selected forced frame rate
            if (maxFramerate.HasValue)
            {
                // When no stream reported a rate, the maximum is used as the rate itself. A
                // maximum of 0 means no cap.
                if (0.0 >= frameRate)
                {
                    frameRate = maxFramerate.Value;
                }
                else if (0.0 != maxFramerate)
                {
                    frameRate = Math.Min(frameRate, maxFramerate.Value);
                }
            }

            // Limit framerate by an explicitly set lower bound
            if (minFramerate.HasValue && minFramerate.Value > frameRate)
            {
                frameRate = minFramerate.Value;
            }

            return frameRate;
        }

        /// <summary>
        /// Standardizes all paths in the timeline element
        /// and setup the swap media files
        /// </summary>
        private static void NormalizeAndSetupSwapStream(TimelineElement element)
        {
            ChkArg.IsNotNull(element, nameof(element));

            SetupSwapMediaStreams(element);

            if (!String.IsNullOrEmpty(element.FilenameAudio) && MediaFilenameNormalizer.RequiresNormalization(element.FilenameAudio))
            {
                element.FilenameAudio = PathHelpers.StandardizePath(MediaFilenameNormalizer.NormalizeFilename(element.FilenameAudio, true));
            }

            if (!String.IsNullOrEmpty(element.FilenameVideo) && MediaFilenameNormalizer.RequiresNormalization(element.FilenameVideo))
            {
                element.FilenameVideo = PathHelpers.StandardizePath(MediaFilenameNormalizer.NormalizeFilename(element.FilenameVideo, true));
            }

            // Normalize (convert to DFS path) and standardize (use windows separators) media file locations
            if (element.SecondaryStreams != null)
            {
                foreach (var streamInfo in element.SecondaryStreams)
                {
                    // Unlike the primary names, this is called without an empty check, so a
                    // secondary Filename is expected to be set.
                    if (MediaFilenameNormalizer.RequiresNormalization(streamInfo.Filename))
                    {
                        streamInfo.Filename = PathHelpers.StandardizePath(MediaFilenameNormalizer.NormalizeFilename(streamInfo.Filename, true));
                    }
                }
            }
        }

        /// <summary>
        /// Setup the swap streams
        /// </summary>
        /// <param name="element">
        /// The TimelineElement whose media streams (if any) will be checked for swap streams
        /// </param>
        private static void SetupSwapMediaStreams(TimelineElement element)
        {
            // GetSwapMediaStream yields null when there is no swap, and the original name is then
            // kept. Standardizing afterwards makes swapped names use the same separators.
            element.FilenameAudio = EncoderTask.GetSwapMediaStream(element.FilenameAudio, true) ?? element.FilenameAudio;
            element.FilenameAudio = PathHelpers.StandardizePath(element.FilenameAudio);

            element.FilenameVideo = EncoderTask.GetSwapMediaStream(element.FilenameVideo, isAudio: false) ?? element.FilenameVideo;
            element.FilenameVideo = PathHelpers.StandardizePath(element.FilenameVideo);

            foreach (var stream in element.SecondaryStreams ?? Enumerable.Empty<SecondaryVideoStream>())
            {
                stream.Filename = EncoderTask.GetSwapMediaStream(stream.Filename, false) ?? stream.Filename;
                stream.Filename = PathHelpers.StandardizePath(stream.Filename);
            }
        }

        /// <summary>
        /// Attempts to return the 2 pieces of information needed to get the MediaFile from the UI
        /// that has been pre-detected on the full filepath.
        ///
        /// These values are formated in a specific way in the UI so this method parses the information
        /// back out of the full path.  This information is also keyed on in the UI for lookup by the
        /// detection values so some assumptions are made for specific naming conventions.
        ///
        /// fullPath = #:\boo\boo\Talmevel_Staging_RC\Content\xx\yy\2012-04-10\<sessionId>\ismv_2c28fc39.ism
        ///               is what the UI holds on to so that is what is parsed on.
        ///
        /// </summary>
        /// <param name="fullPath">The full path including #:\boo\ stuff</param>
        /// <param name="relativePath">The relative path of the file without Talmevel_Staging_RC so that it can be put in the task to the encoder.</param>
        /// <param name="sessionId">The identifier for the session.</param>
        public static bool TryGetRelativePathAndSessionId( string fullPath, out string relativePath, out Guid sessionId )
        {
            bool success = false;

            relativePath = string.Empty;
            sessionId = Guid.Empty;

            ChkArg.IsNotNull(fullPath, "fullPath");

            if ( fullPath.Trim().Length > 0 )
            {
                // Both separator kinds are split on, so either style works.
                string[] splitPath = fullPath.Split( new[] {Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar} );

                // Scan backward through the path to find a session Guid -- it's usually near the end
                Guid sessionIdInPath = Guid.Empty;
                int sessionIDPosition = splitPath.Length - 1;

                for ( ; sessionIDPosition >= 0; sessionIDPosition-- )
                {
                    // Only the hyphenated "D" form counts as a session id. The scan goes from the
                    // end, so the last such segment wins.
                    if ( Guid.TryParseExact( splitPath[ sessionIDPosition ], "D", out sessionIdInPath ) )
                    {
                        break;
                    }
                }

                // If we found a Guid in the path, and it wasn't the last element, then let's snag this
                if ( sessionIDPosition >= 0 && sessionIDPosition < splitPath.Length - 1 )
                {
                    // We get the rest of the path after the session ID including the other eventID.
                    string pathAfterId = fullPath.Substring( fullPath.LastIndexOf( splitPath[ sessionIDPosition ] ) );

                    // Validate the remaining substring is in the structure we expect
                    Regex filePathRegex = new Regex( @".*[\\\/](?<fileName>" + guidRegex + @"[^\\\/\n]+?)$",
                        RegexOptions.IgnoreCase );
                    success = filePathRegex.Match( pathAfterId ).Success;

                    if ( success )
                    {
                        // We need this portion of the string for the query in the lookup
                        sessionId = sessionIdInPath;
                        // The remainder after the session Id.
                        relativePath = pathAfterId;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Attempts to return the 2 pieces of information needed to get the MediaFile from the UI
        /// that has been pre-detected on the full filepath.
        ///
        /// These values are formated in a specific way in the UI so this method parses the information
        /// back out of the full path.  This information is also keyed on in the UI for lookup by the
        /// detection values so some assumptions are made for specific naming conventions.
        ///
        /// fullPath = #:\boo\boo\Talmevel_Staging_RC\Content\xx\yy\2012-04-10\<sessionId>\<eventId>.eventtarget\ismv_2c28fc39.ism
        ///               is what the UI holds on to so that is what is parsed on.
        ///
        /// </summary>
        /// <param name="fullPath">The full path including #:\boo\ stuff</param>
        /// <param name="relativePath">The relative path of the file without Talmevel_Staging_RC so that it can be put in the task to the encoder.</param>
        /// <param name="sessionId">The identifier for the session.</param>
        public static bool TryGetRelativePathAndSessionIdForSlidesAvi( string fullPath, out string relativePath, out Guid sessionId )
        {
            ChkArg.IsNotNull(fullPath, "fullPath");

            bool success = false;

            relativePath = string.Empty;
            sessionId = Guid.Empty;

            string pathWithSession;
            Guid sessionIdInPath;

            // Start by scanning for the last directory containing a Guid followed by a slash
            // If this works, the result should be a session directory followed by a file.
            success = TryGetRelativePathAndSessionId( fullPath, out pathWithSession, out sessionIdInPath );

            if ( success )
            {
                // The regex to see if we were referring to frames by folder or by segment
                Regex regexByFolder = new Regex( @"(?<streamEventTarget>" + guidRegex + FileLocations.EventTargetFolderTag
                    + @")[\\\/](?<fileName>" + guidRegex + @"[^\\\/\n]+?)$",
                        RegexOptions.IgnoreCase );

                // Verify we are looking at a file relative to an EventTarget folder
                success = regexByFolder.Match( pathWithSession ).Success;

                if ( success )
                {
                    relativePath = pathWithSession;
                    sessionId = sessionIdInPath;
                }
            }

            return success;
        }
    }
}
