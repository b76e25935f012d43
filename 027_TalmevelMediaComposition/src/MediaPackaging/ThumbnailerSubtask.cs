/*
 * Generates JPEG thumbnails for the packager's event targets that belong to one media stream and
 * collects their sanitized image paths for publishing. Init picks this stream's targets that have
 * a valid video file and gives each its own child progress node. Run then produces the images and
 * flags every target in the task as packaged. Each target gets images either at a fixed interval
 * from the highest-bitrate video file or at the times of its de-duplicated events. The media
 * engine's thumbnailer is tried first, and the fallback thumbnailer is used if that throws; the
 * resulting paths accumulate in publishableWebFiles.
 */
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Data;
using Talmevel.Data.Core.Models;
using Talmevel.Log.Application;
using Talmevel.Log.Operation;
using Talmevel.Media.Common.Encoding;
using Talmevel.Media.Common.Thumbnailing;
using Talmevel.Media.Thumbnailing;
using Talmevel.Numerics;
using Talmevel.Server.Services;
using Talmevel.Settings;
using Talmevel.Shared;
using Talmevel.Shared.Locations;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Storage.Scratch;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using EventTargetType = Talmevel.Data.EventTargetType;
using MediaFile = Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile;

namespace Talmevel.Media.Composition.MediaPackaging
{
    /// <summary>
    /// Packager subtask for one stream. Call Init before Run, because UnfinishedTasks is only
    /// created in Init and GenerateMediaThumbnails iterates it.
    /// </summary>
    public class ThumbnailerSubtask : IMediaPackagerSubtask
    {
        protected ActivityLog ActivityLog;
        private IMediaEngine mediaEngine;
        protected MediaPackagerTask MediaPackagerTask;
        protected MediaStream MediaStream;
        protected IOperationLogClient operationLogger;
        protected ScratchSpace OutputScratch;
        protected PanrRemuxTaskRegistry panrRemuxTaskRegistry;
        /// <summary>
        /// Root progress node for the whole subtask. Init creates one child node from it for each
        /// selected target.
        /// </summary>
        protected ProgressNode progressNode;
        protected ScratchSpace SourceScratch;
        /// <summary>
        /// Pairs of a target and its child progress node, filled by Init. Only targets whose
        /// StreamID equals this stream's Id and that have a valid video file are added.
        /// </summary>
        protected List<Tuple<PackagerEventTarget, ProgressNode>> UnfinishedTasks;
        /// <summary>
        /// Grows across targets: after each target succeeds, either path its image paths are
        /// appended here. If a target fails in both thumbnailers, the paths already added for
        /// earlier targets stay in the list.
        /// </summary>
        protected List<string> publishableWebFiles = new List<string>();

        /// <summary>
        /// Set to null in the constructor and never assigned elsewhere in this class; the protected
        /// setter leaves it to derived types.
        /// </summary>
        public IReadOnlyList<string> PublishableDataFiles { get; protected set; }

        public IReadOnlyList<string> PublishableWebFiles
        {
            get { return publishableWebFiles; }
        }

        /// <summary>
        /// Used only after the primary thumbnailer throws. It returns (imageFile, timestamp,
        /// keyframeTimestamp) tuples instead of Thumbnail objects.
        /// </summary>
        protected Thumbnailer FallbackThumbnailer { get; }

        public ThumbnailerSubtask(IProgressNodeBuilder progressNodeBuilder,
            MediaPackagerTask mediaPackagerTask,
            MediaStream mediaStream, ScratchSpace outputScratch, ScratchSpace sourceScratch,
            IOperationLogClient operationLogger,
            ActivityLog activityLog,
            IMediaEngine mediaEngine,
            PanrRemuxTaskRegistry panrRemuxTaskRegistry,
            Thumbnailer fallbackThumbnailer)
        {
            // The progress node builder, activity log, media engine and fallback thumbnailer are
            // not checked here. The activity log may be null because every use goes through
            // ?.Invoke.
            ChkArg.IsNotNull(mediaPackagerTask, nameof(mediaPackagerTask));
            ChkArg.IsNotNull(mediaStream, nameof(mediaStream));
            ChkArg.IsNotNull(outputScratch, nameof(outputScratch));
            ChkArg.IsNotNull(sourceScratch, nameof(sourceScratch));
            ChkArg.IsNotNull(operationLogger, nameof(operationLogger));
            ChkArg.IsNotNull(panrRemuxTaskRegistry, nameof(panrRemuxTaskRegistry));

            this.MediaPackagerTask = mediaPackagerTask;
            this.MediaStream = mediaStream;
            this.OutputScratch = outputScratch;
            this.SourceScratch = sourceScratch;
            this.operationLogger = operationLogger;
            this.ActivityLog = activityLog;
            this.mediaEngine = mediaEngine;
            this.panrRemuxTaskRegistry = panrRemuxTaskRegistry;

            this.PublishableDataFiles = null;
            this.FallbackThumbnailer = fallbackThumbnailer;

            // Without a builder, a standalone node with weight 1.0 is used, so progressNode is
            // never null after construction.
            progressNode = progressNodeBuilder?.CreateNode() ?? new ProgressNode(1.0);
        }

        /// <summary>
        /// Initialize the list of tasks to be processed from the given eventTargets
        /// </summary>
        public void Init()
        {
            UnfinishedTasks = new List<Tuple<PackagerEventTarget, ProgressNode>>();
            foreach(PackagerEventTarget target in MediaPackagerTask.EventTargets)
            {
                // A null StreamID is skipped explicitly, so the comparison with the stream Id only
                // matches real ids.
                if(target.StreamID == null || target.StreamID != MediaStream.Id)
                {
                    // Ignore event targets not for current Stream
                    continue;
                }
                // Only valid media files are considered. A target for this stream with no video
                // file is left out entirely, so it produces no thumbnails and no files.
                MediaFile videoFile = MediaFile.GetHighestBitrateVideoMediaFile(MediaStream.MediaFiles.Where((MediaFile x) => { return x.IsValidMediaFile; }), target.StreamID);
                if(videoFile != null)
                {
                    UnfinishedTasks.Add(Tuple.Create(target, progressNode?.CreateNode()));
                }
            }
        }

        /// <summary>
        /// Generate the thumbnails associated with the event Targets in this Task
        /// </summary>
        protected void GenerateMediaThumbnails(CancellationToken cancellationToken)
        {
            // foreach eventTarget, generate a new sub-folder and thumbnails
            foreach (Tuple<PackagerEventTarget, ProgressNode> task in UnfinishedTasks)
            {
                PackagerEventTarget eventTarget = task.Item1;
                ProgressNode progress = task.Item2;

                // Only these five target types may reach this loop. Init does not filter by type,
                // so any other type fails this expectation.
                ChkExpect.IsTrue(eventTarget.Type == EventTargetType.PrimaryVideoFile
                    || eventTarget.Type == EventTargetType.PrimaryStreamEvents
                    || eventTarget.Type == EventTargetType.SecondaryStreamEvents
                    || eventTarget.Type == EventTargetType.SecondaryTimelineEvents
                    || eventTarget.Type == EventTargetType.SecondaryPlaylistEvents, $"Unexpected event type for this task: {eventTarget.Type}");
                ChkExpect.IsNotNull(eventTarget.StreamID);

                // Collected per target and appended to publishableWebFiles only after one of the
                // two paths succeeds. This way a partly failed primary attempt never leaks paths.
                List<string> webFiles = new List<string>();
                try
                {
                    List<Thumbnail> thReturn;
                    // Opens an operation log entry for this stream, using the stream duration in
                    // seconds. SucceededAsync is only reached when processing completes without
                    // throwing.
                    using (OperationLogBuilder operation = operationLogger.BeginOperation(OperationType.MediaPackager_Thumbnailer, eventTarget.StreamID, MediaStream.Duration.TotalSeconds))
                    {
                        if (eventTarget.Type == EventTargetType.PrimaryVideoFile)
                        {
                            thReturn = ProcessPrimaryVideoEventTarget(eventTarget, cancellationToken, progress);
                        }
                        else
                        {
                            thReturn = ProcessEventBasedEventTarget(eventTarget, cancellationToken, progress);
                        }

                        // Only the last thumbnail is checked on disk. If its image file is
                        // missing, that entry is dropped; all earlier entries are published as
                        // returned.
                        var lastTh = thReturn.LastOrDefault();
                        if (lastTh != null)
                        {
                            // check if lastTh is well generated, if not remove it since Ui doesn't need the last thumbnail even if it is not there
                            string lastFile = lastTh.ImageFile;
                            if (!File.Exists(lastFile))
                            {
                                // remove lastTh
                                thReturn.RemoveAt(thReturn.Count - 1);
                            }
                        }
                        // Each image path is passed through PathHelpers.SanitizePath before it is
                        // stored for publishing.
                        webFiles.AddRange(thReturn.Select(t => PathHelpers.SanitizePath(t.ImageFile)));
                        operation.SucceededAsync();
                    }
                }
                catch(Exception thumbnailException)
                {
                    // Anything the primary path added before throwing is discarded, so only
                    // fallback results are published for this target.
                    webFiles.Clear();

                    // Fall back to old thumbnailer
                    ProgressTracker tracker = progress.CreateTracker();
                    try
                    {
                        // Logged under a separate operation type, so fallback runs are told apart
                        // from primary runs. The original exception is logged as part of the
                        // fallback success event.
                        using (OperationLogBuilder fallbackOperation = operationLogger.BeginOperation(OperationType.MediaPackager_Thumbnailer_Otter, eventTarget.StreamID, MediaStream.Duration.TotalSeconds))
                        {
                            List<(string imageFile, TimeSpan timestamp, int keyframeTimestamp)> fallbackReturn;
                            if (eventTarget.Type == EventTargetType.PrimaryVideoFile)
                            {
                                fallbackReturn = ProcessPrimaryVideoEventTargetUsingOldThumbnailer(eventTarget);
                            }
                            else
                            {
                                fallbackReturn = ProcessEventBasedEventTargetUsingOldThumbnailer(eventTarget);
                            }

                            webFiles.AddRange(fallbackReturn.Select(t => PathHelpers.SanitizePath(t.imageFile)));
                            // The fallback thumbnailer takes no progress node, so the target's
                            // progress is marked complete in one step once it returns.
                            tracker.MarkAsComplete();
                            fallbackOperation.SucceededAsync();
                        }

                        ApplicationLogger.LogSafe(EventDefinition.MediaPackager_ThumbnailFallbackSucceeded, eventTarget.StreamID ?? Guid.Empty, thumbnailException);
                    }
                    catch(Exception fallbackException)
                    {
                        // Both failures are kept in one exception. Rethrowing through
                        // ExceptionDispatchInfo keeps the captured stack trace, and the throw
                        // leaves the loop, so later targets are not processed.
                        AggregateException aggregateException = new AggregateException(thumbnailException,fallbackException);
                        ApplicationLogger.LogSafe(EventDefinition.MediaPackager_ThumbnailFallbackFailed, eventTarget.StreamID ?? Guid.Empty, aggregateException);

                        // Throw both the original and the fallback exception so the package task fails with the original error message included.
                        ExceptionDispatchInfo.Capture(aggregateException).Throw();
                    }
                }
                // Reached only after a successful primary or fallback run for this target.
                publishableWebFiles.AddRange(webFiles);
            } // foreach

        } // GenerateMediaThumbnails

        /// <summary>
        /// Process the thumbnails for this primary video file event target.
        /// </summary>
        /// <param name="eventTarget"></param>
        /// <param name="progress"></param>
        private List<Thumbnail> ProcessPrimaryVideoEventTarget(PackagerEventTarget eventTarget, CancellationToken cancellationToken, IProgressNodeBuilder progress)
        {
            // Requires a non-null StreamID and ThumbnailInterval and a PrimaryVideoFile type.
            // These are checked before any file lookup.
            ChkArg.IsNotNull(eventTarget, nameof(eventTarget));
            ChkArg.IsNotNull(eventTarget.StreamID, nameof(eventTarget.StreamID));
            ChkArg.IsNotNull(eventTarget.ThumbnailInterval, $"{nameof(eventTarget)}.{nameof(eventTarget.ThumbnailInterval)}");
            ChkArg.AreEqual(eventTarget.Type, EventTargetType.PrimaryVideoFile, nameof(eventTarget.Type));
            ChkExpect.IsNotNull(OutputScratch);

            // Picks the highest-bitrate valid video file for the stream. With none, an empty list
            // is returned and nothing is written.
            var videoFile = MediaFile.GetHighestBitrateVideoMediaFile(MediaStream.MediaFiles.Where((MediaFile x) => { return x.IsValidMediaFile; }), eventTarget.StreamID);
            if (videoFile == null)
            {
                return new List<Thumbnail>();
            }

            ChkExpect.IsTrue(Path.IsPathRooted(videoFile.Location), "Path is not rooted: " + videoFile.Location);
            // RAWSAMPLE files are swapped for the output of the registered remux task. The call
            // blocks on .Result until that task finishes.
            if (videoFile.ContainerType == ContainerType.RAWSAMPLE)
            {
                videoFile = panrRemuxTaskRegistry.GetRemuxTask(videoFile).Result;
            }

            // Thumbnails are taken every ThumbnailInterval and shrunk to fit. Each file is written
            // as prefix, then an index chosen by CreatePeriodicThumbnails, then the JPEG
            // extension, inside the target's ThumbFolder in output scratch.
            return Thumbnail.CreatePeriodicThumbnails(
                cancellationToken: cancellationToken,
                thumbnailer: mediaEngine.Thumbnailer,
                videoFile: videoFile,
                imageEncoderProperties: new ImageEncoderProperties(ImageType.Jpg, MediaPackagerTask.ThumbnailImageQuality),
                ptsInterval: eventTarget.ThumbnailInterval.Value,
                resizeMode: ResizeMode.ShrinkToFit,
                progress: progress,
                filenamePrefix: Path.Combine(OutputScratch.GetFullPath(eventTarget.ThumbFolder), FileLocations.ThumbnailFilenamePrefix),
                filenameSuffix: '.' + ImageTypeExtensionMethods.FilenameExtension(ImageType.Jpg));

        }

        /// <summary>
        ///  Process the thumbnails for this event based event target. 
        /// </summary>
        /// <param name="eventTarget"></param>
        /// <param name="progress"></param>
        private List<Thumbnail> ProcessEventBasedEventTarget(PackagerEventTarget eventTarget, CancellationToken cancellationToken, IProgressNodeBuilder progress)

        {
            ChkArg.IsNotNull(eventTarget, nameof(eventTarget));
            ChkArg.IsNotNull(eventTarget.StreamID, nameof(eventTarget.StreamID));
            // Accepts only the four event-based types; PrimaryVideoFile targets go through
            // ProcessPrimaryVideoEventTarget instead.
            ChkArg.IsTrue(eventTarget.Type == EventTargetType.PrimaryStreamEvents || eventTarget.Type == EventTargetType.SecondaryStreamEvents || eventTarget.Type == EventTargetType.SecondaryTimelineEvents || eventTarget.Type == EventTargetType.SecondaryPlaylistEvents, "Only primary and secondary stream events can be processed");
            ChkExpect.IsNotNull(OutputScratch);

            List<Thumbnail> thumbnails = new List<Thumbnail>();

            // Area cap of 307,200 pixels, passed to EnforceMaximumArea together with the source
            // frame size.
            const int MaxTargetPixels = 640 * 480;

            // With no events, the empty list is returned and no video file is looked up.
            if (eventTarget.Events.Length > 0)
            {
                // De-dup by sequence number, validate time, and sort by time
                List<PackagerEvent> events = new List<PackagerEvent>(eventTarget.Events);
                // Events are sorted by time before de-duplication. As a result, the event kept for
                // a repeated sequence number, and the one that claims time 0, depend on this
                // order.
                events.Sort(PackagerEvent.CompareByTime);
                // Maps sequence number to time in seconds. Each number keeps only the first time
                // seen in sorted order.
                Dictionary<int, double> eventsDictionary = new Dictionary<int, double>();
                foreach (PackagerEvent packagerEvent in events)
                {
                    double sizeCheck;
                    // A repeated sequence number is logged with both the stored time and the new
                    // time, and the new event is dropped.
                    if (eventsDictionary.TryGetValue(packagerEvent.SequenceNumber, out sizeCheck))
                    {
                        ApplicationLogger.Log
                        (
                            EventDefinition.MediaPackagerServiceTaskWorker_SecondaryEventTargetDuplicateSequence,
                            packagerEvent.SequenceNumber,
                            sizeCheck, // Value in the dictionary
                            packagerEvent.Time
                        );
                    }
                    else if (packagerEvent.Time >= 0)
                    {
                        // Events at time 0 or later are kept unchanged, so an event already at 0
                        // can sit beside one remapped to 0.
                        eventsDictionary.Add(packagerEvent.SequenceNumber, packagerEvent.Time);
                    }
                    else if (eventsDictionary.ContainsValue((double)0))
                    {
                        // Ignore thumbnails with negative times, but only if there is another thumbnail at time 0
                        ActivityLog?.Invoke(ActivityAction.MediaPackaging_NegativeTimeEventIgnored, $"Warning -- Negative event time found, ingoring event. time:{packagerEvent.Time}, sequence number{packagerEvent.SequenceNumber}.");
                    }
                    else
                    {
                        // Map negative times to 0 if there is no thumbnail at time zero
                        ActivityLog?.Invoke(ActivityAction.MediaPackaging_NegativeTimeEventFound, $"Warning -- Negative event time found, remapping to 0, was:{packagerEvent.Time}, sequence number{packagerEvent.SequenceNumber}.");
                        // For example, if the sorted events are (seq 1, -2), (seq 2, -1), (seq 3,
                        // 0) and (seq 4, 5), then seq 1 is remapped to 0 and seq 2 is ignored
                        // because 0 is now taken. Seq 3 and seq 4 are kept, giving {1: 0, 3: 0, 4:
                        // 5}.
                        eventsDictionary.Add(packagerEvent.SequenceNumber, (double)0);
                    }
                }

                // Folder and prefix for the image files; each name adds the sequence number, e.g.
                // sequence 7 gives prefix plus "7" plus the JPEG extension.
                string outputFile = Path.Combine(OutputScratch.GetFullPath(eventTarget.ThumbFolder), FileLocations.ThumbnailFilenamePrefix);
                string fileExt = '.' + ImageTypeExtensionMethods.FilenameExtension(ImageType.Jpg);

                foreach (KeyValuePair<int, double> thumbTime in eventsDictionary)
                {
                    // Each Thumbnail only records the planned file path and its time here; the
                    // image is written later by CreateThumbnails.
                    Thumbnail th = new Thumbnail($"{outputFile}{thumbTime.Key}{fileExt}", TimeSpan.FromSeconds(thumbTime.Value));
                    thumbnails.Add(th);
                }

                if (thumbnails.Count > 0)
                {
                    // Unlike Init and the periodic path, this lookup is not limited to valid media
                    // files.
                    var videoFile = MediaFile.GetHighestBitrateVideoMediaFile(MediaStream.MediaFiles, eventTarget.StreamID);
                    if (videoFile != null)
                    {
                        ChkExpect.IsTrue(Path.IsPathRooted(videoFile.Location), "Path is not rooted: {0}", videoFile.Location);

                        if (videoFile.ContainerType == ContainerType.RAWSAMPLE)
                        {
                            videoFile = panrRemuxTaskRegistry.GetRemuxTask(videoFile).Result;
                        }

                        ChkExpect.IsNotNull(videoFile.VideoContents, $"{nameof(videoFile)}.{nameof(videoFile.VideoContents)}");

                        // Only the first video content entry is used. Its width and height must be
                        // present, because they set the output size.
                        var vfc = videoFile.VideoContents.FirstOrDefault();
                        ChkExpect.IsNotNull(vfc, "vfc");
                        ChkExpect.IsNotNull(vfc.Width, $"{nameof(vfc)}.{nameof(vfc.Width)}");
                        ChkExpect.IsNotNull(vfc.Height, $"{nameof(vfc)}.{nameof(vfc.Height)}");

                        Talmevel.Numerics.Int2.Size thresholdedSize = new Talmevel.Numerics.Int2.Size(vfc.Width.Value, vfc.Height.Value)
                            .EnforceMaximumArea(MaxTargetPixels);

                        // The thumbnail list and the time range of this video content are passed
                        // in before CreateThumbnails runs on the same list.
                        Thumbnail.ConstrainThumbnailsByTime(thumbnails, new Talmevel.Numerics.Time.Range(vfc.RelativeStart, vfc.RelativeEnd));

                        // Writes the images for the listed thumbnails, scaled toward the capped
                        // size with ShrinkToFit, and reports to this target's progress node.
                        mediaEngine.Thumbnailer.CreateThumbnails(
                            cancellationToken: cancellationToken,
                            progress: progress,
                            sourceVideoFile: videoFile.Location,
                            imageEncoderProperties: new ImageEncoderProperties(ImageType.Jpg, MediaPackagerTask.ThumbnailImageQuality),
                            imageSize: thresholdedSize,
                            resizeMode: ResizeMode.ShrinkToFit,
                            thumbnails: thumbnails);
                    }
                    else
                    {
                        // With no video file, every media file must carry audio or have timed-out
                        // detection. The thumbnail entries are still returned, but no image is
                        // created for them here.
                        foreach (MediaFile media in MediaStream.MediaFiles)
                        {
                            ChkExpect.IsTrue(media.HasAudio || media.DetectionResult == DetectionResult.TimedOut);
                        }
                    }
                }
                else
                {
                    // Reached only when events existed but none produced a thumbnail entry.
                    ActivityLog?.Invoke(ActivityAction.MediaPackaging_NoThumbnailPointsFound, $"Warning -- skipping thumbnailing for event target. No thumbnail points found.");
                }

            }

            return thumbnails;
        }

        public IMediaPackagerSubtask Run()
        {
            // Passes the default token, which can never be cancelled, so thumbnailing runs to
            // completion or throws.
            GenerateMediaThumbnails(default);

            // Flags every event target in the packager task, not only the ones Init selected for
            // this stream.
            foreach (PackagerEventTarget eventTarget in MediaPackagerTask.EventTargets)
            {
                // Files are not ready at the time the packager meta data is generated, so we defer that operation until
                // we done with the packaging process and are ready to upload.
                eventTarget.IsPackaged = true;
            }

            // Returns itself so the caller can read PublishableWebFiles from the finished subtask.
            return this;
        }

        /// <summary>
        /// Process the thumbnails for this primary video file event target.
        /// </summary>
        /// <param name="eventTarget"></param>
        private List<(string imageFile, TimeSpan timestamp, int keyframeTimestamp)> ProcessPrimaryVideoEventTargetUsingOldThumbnailer(PackagerEventTarget eventTarget)
        {
            // Fallback for PrimaryVideoFile targets, with the same argument checks as
            // ProcessPrimaryVideoEventTarget.
            List<(string imageFile, TimeSpan timestamp, int keyframeTimestamp)> extractThumbnails = null;

            ChkArg.IsNotNull(eventTarget, nameof(eventTarget));
            ChkArg.IsNotNull(eventTarget.StreamID, nameof(eventTarget.StreamID));
            ChkArg.IsNotNull(eventTarget.ThumbnailInterval, nameof(eventTarget.ThumbnailInterval));
            ChkArg.AreEqual(eventTarget.Type, EventTargetType.PrimaryVideoFile, nameof(eventTarget.Type));
            ChkExpect.IsNotNull(OutputScratch);

            // Only valid video files are considered. With none, an empty list is returned and no
            // images are extracted.
            var videoFile = MediaFile.GetHighestBitrateVideoMediaFile(MediaStream.MediaFiles.Where((MediaFile x) => { return x.IsValidMediaFile; }), eventTarget.StreamID);
            if (videoFile == null)
            {
                extractThumbnails = new List<(string imageFile, TimeSpan timestamp, int keyframeTimestamp)>();

                return extractThumbnails;
            }
            // Here the remux swap happens before the rooted-path check, so the path checked is the
            // remux output for RAWSAMPLE files.
            if (videoFile.ContainerType == ContainerType.RAWSAMPLE)
            {
                videoFile = panrRemuxTaskRegistry.GetRemuxTask(videoFile).Result;
            }
            ChkExpect.IsTrue(Path.IsPathRooted(videoFile.Location), "Path is not rooted: " + videoFile.Location);

            //Find the imagefiles
            extractThumbnails = FallbackThumbnailer.ExtractThumbnails(
                videoFile.Location,
                OutputScratch.GetFullPath(eventTarget.ThumbFolder),
                FileLocations.ThumbnailFilenamePrefix,
                (List<Size>)null,
                ResizeMode.ShrinkToFit,
                (TimeSpan)eventTarget.ThumbnailInterval,
                ThumbnailAccuracy.Default).ToList();

            return extractThumbnails;
        }


        /// <summary>
        ///  Process the thumbnails for this event based event target. 
        /// </summary>
        /// <param name="eventTarget"></param>
        private List<(string imageFile, TimeSpan timestamp, int keyframeTimestamp)> ProcessEventBasedEventTargetUsingOldThumbnailer(PackagerEventTarget eventTarget)
        {
            // Fallback for event-based targets. It applies the same sort, duplicate and
            // negative-time rules as ProcessEventBasedEventTarget, so both paths agree on the
            // timestamps.
            List<(string imageFile, TimeSpan timestamp, int keyframeTimestamp)> extractThumbnails = new List<(string imageFile, TimeSpan timestamp, int keyframeTimestamp)>();

            ChkArg.IsNotNull(eventTarget, nameof(eventTarget));
            ChkArg.IsNotNull(eventTarget.StreamID, nameof(eventTarget.StreamID));
            ChkArg.IsTrue(eventTarget.Type == EventTargetType.PrimaryStreamEvents || eventTarget.Type == EventTargetType.SecondaryStreamEvents || eventTarget.Type == EventTargetType.SecondaryTimelineEvents || eventTarget.Type == EventTargetType.SecondaryPlaylistEvents, "Only primary and secondary stream events can be processed");
            ChkExpect.IsNotNull(OutputScratch);

            // With no events, an empty list is returned without calling the fallback thumbnailer.
            if (eventTarget.Events.Length > 0)
            {
                // De-dup by sequence number, validate time, and sort by time
                List<PackagerEvent> events = new List<PackagerEvent>(eventTarget.Events);
                // Sorting by time first means the kept time for a duplicate sequence number, and
                // which negative event claims time 0, follow the sorted order.
                events.Sort(PackagerEvent.CompareByTime);
                Dictionary<int, double> eventsDictionary = new Dictionary<int, double>();
                foreach (PackagerEvent packagerEvent in events)
                {
                    double sizeCheck;
                    // A duplicate sequence number is logged with both times and dropped; the first
                    // time stays in the dictionary.
                    if (eventsDictionary.TryGetValue(packagerEvent.SequenceNumber, out sizeCheck))
                    {
                        ApplicationLogger.Log(EventDefinition.MediaPackagerServiceTaskWorker_SecondaryEventTargetDuplicateSequence, packagerEvent.SequenceNumber,
                            sizeCheck, // Value in the dictionary
                            packagerEvent.Time);
                    }
                    else if (packagerEvent.Time >= 0.0)
                    {
                        eventsDictionary.Add(packagerEvent.SequenceNumber, packagerEvent.Time);
                    }
                    else if (eventsDictionary.ContainsValue(0.0))
                    {
                        // Ignore thumbnails with negative times, but only if there is another thumbnail at time 0
                        ActivityLog?.Invoke(ActivityAction.MediaPackaging_NegativeTimeEventIgnored, $"Warning -- Negative event time found, ingoring event. time:{packagerEvent.Time}, sequence number{packagerEvent.SequenceNumber}.");
                    }
                    else
                    {
                        // Map negative times to 0 if there is no thumbnail at time zero
                        ActivityLog?.Invoke(ActivityAction.MediaPackaging_NegativeTimeEventFound, $"Warning -- Negative event time found, remapping to 0, was:{packagerEvent.Time}, sequence number{packagerEvent.SequenceNumber}.");
                        // The first negative event seen while no entry holds 0 is stored at 0;
                        // negative events after that are ignored.
                        eventsDictionary.Add(packagerEvent.SequenceNumber, (double)0);
                    }
                }

                // The count is always positive once events exist, because the first event in
                // sorted order is always added, at its own time or at 0.
                if (eventsDictionary.Count > 0)
                {
                    var videoFile = MediaFile.GetHighestBitrateVideoMediaFile(MediaStream.MediaFiles, eventTarget.StreamID);
                    if (videoFile != null)
                    {
                        if (videoFile.ContainerType == ContainerType.RAWSAMPLE)
                        {
                            videoFile = panrRemuxTaskRegistry.GetRemuxTask(videoFile).Result;
                        }
                        ChkExpect.IsTrue(Path.IsPathRooted(videoFile.Location), "Path is not rooted: " + videoFile.Location);

                        // The sequence-number-to-time dictionary is passed directly, so the
                        // fallback thumbnailer chooses the images for each event time.
                        extractThumbnails.AddRange(FallbackThumbnailer.ExtractThumbnails(
                            videoFile.Location,
                            OutputScratch.GetFullPath(eventTarget.ThumbFolder),
                            FileLocations.ThumbnailFilenamePrefix,
                            (List<Size>)null,
                            ResizeMode.ShrinkToFit,
                            eventsDictionary,
                            ThumbnailAccuracy.Default));
                    }
                    else
                    {
                        // Without a video file, every media file must have audio or timed-out
                        // detection, and an empty list is returned.
                        foreach (MediaFile media in MediaStream.MediaFiles)
                        {
                            ChkExpect.IsTrue(media.HasAudio || media.DetectionResult == DetectionResult.TimedOut);
                        }
                    }
                }
                else
                {
                    ActivityLog?.Invoke(ActivityAction.MediaPackaging_NoThumbnailPointsFound, $"Warning -- skipping thumbnailing for event target. No thumbnail points found.");
                }

            }

            // Empty unless a video file was found and the fallback thumbnailer returned results.
            return extractThumbnails;
        }
    }
}
