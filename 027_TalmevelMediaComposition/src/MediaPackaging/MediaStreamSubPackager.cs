using Talmevel.Common;
using Talmevel.Media.MediaDetection;
using Talmevel.Media.Thumbnailing;
using Talmevel.Shared;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talmevel.Server.Services;
using Talmevel.Storage.Scratch;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Log.Operation;

namespace Talmevel.Media.Composition.MediaPackaging
{
    public partial class MediaStreamSubPackager
    {
        protected ActivityLog ActivityLog;
        protected IMediaPackagerComponentFactory componentFactory;
        protected ContentStoreArgumentsWithoutPassword ContentStoreArgs;
        protected IMediaEngine mediaEngine;
        public MediaPackagerTask MediaPackagerTask;
        protected IOperationLogClient operationLogger;
        protected string OutputFolder;
        protected ScratchSpace OutputScratch;
        protected PanrRemuxTaskRegistry panrRemuxTaskRegistry;
        /// <summary>
        /// The progress node of the IMPA e.g. the progress node of the entire packaging operation for this media stream.
        /// </summary>
        protected ProgressNode ProgressNode;
        /// <summary>
        /// This tracker is required so we can notify our parent that this portion of the job is complete when sanitization is required.
        /// </summary>
        protected ProgressTracker ProgressOfTakeFileInventory;
        protected ProgressTracker ProgressOfSanitizeBeforeDetection;
        /// <summary>
        /// This node holds child progress nodes from detecting each MediaFile. This node contains nothing if skipping detection.
        /// </summary>
        protected ProgressNode progressOfDetection;
        protected ProgressTracker ProgressOfSanitizeAfterDetection;
        protected string SourceFolder;
        protected ScratchSpace SourceScratch;
        /// <summary>
        /// The thumbnailer subtask for this media stream, responsible for creating thumbnails from this media stream.
        /// </summary>
        public ThumbnailerSubtask ThumbnailerSubtask;

        /// <summary>
        /// The edit stream creation subtask for this media stream, responsible for creating a .cptfa from this media stream.
        /// </summary>
        public IMediaPackagerSubtask EditStreamCreationSubtask { get; protected set; }

        public MediaStream MediaStream { get; protected set; }

        public ITaskProgress ProgressReporter { get { return ProgressNode; } }

        protected Thumbnailer FallbackThumbnailer { get; }

        // Any files that need to be copied to the export directory
        public List<string> PublishableDataFiles;

        public void Init()
        {
            // Clears the progress children so that calling Init again does not add trackers twice.
            ProgressNode.ThreadUnsafeClear();
            ProgressOfTakeFileInventory = ProgressNode.CreateTracker(ProgressWeights.TakeFileInventory);
            // The sanitizer trackers are weighted by the number of sanitizers, so with no
            // sanitizers, or a null list, the weight is zero.
            var sanitizeBeforeDetectionCount = componentFactory.PreDetectionSanitizers?.Count ?? 0;
            ProgressOfSanitizeBeforeDetection = ProgressNode.CreateTracker(ProgressWeights.SanitizeBeforeDetection * sanitizeBeforeDetectionCount);
            progressOfDetection = ProgressNode.CreateNode(ProgressWeights.Detection);
            var sanitizeAfterDetectionCount = componentFactory.PostDetectionSanitizers?.Count ?? 0;
            ProgressOfSanitizeAfterDetection = ProgressNode.CreateTracker(ProgressWeights.SanitizeAfterDetection * sanitizeAfterDetectionCount);

            // Both subtasks are built here with child nodes of the stream's progress node, before
            // Run needs them.
            EditStreamCreationSubtask = componentFactory.CreateEditStreamSubtask(ProgressNode.CreateNode(ProgressWeights.EditStreamCreation), MediaPackagerTask, MediaStream, OutputScratch, SourceScratch, mediaEngine, operationLogger, panrRemuxTaskRegistry);
            ThumbnailerSubtask = new ThumbnailerSubtask(ProgressNode.CreateNode(ProgressWeights.Thumbnailing), MediaPackagerTask, MediaStream, OutputScratch, SourceScratch, operationLogger, ActivityLog, mediaEngine, panrRemuxTaskRegistry, FallbackThumbnailer);
        }

        /// <summary>
        /// Run a packaging attempt on the media contained in the MediaStream with id == this.MediaStream.Id, and output to outputFolder.
        /// Writes to MediaStream.IsValid that indicates whether this was successful or not.
        /// Note: Clients should inspect <see cref="MediaStream.IsValid"/> to ensure stream was fully validated and not just validated enough for continued processing.
        /// </summary>
        public void Run()
        {
            // Passing true removes .panra/.panrv files when a matching .m4a/.m4v exists.
            var inventory = MediaStreamFileInventory.ScanFolder(MediaStream, SourceFolder, true);

            // PERF Removing the -EDIT files earlier speeds up sanitization and detection, and prevents the media
            // -EDIT files from being accidentally processed.
            inventory.RemoveEditStreams();

            // Remove the media that is replaceable by a swap file
            inventory.RemoveSwapReplacables();
            ProgressOfTakeFileInventory.MarkAsComplete();
            inventory.Sanitize(ContentStoreArgs, MediaPackagerTask.SessionPublicID, SourceScratch, OutputScratch, mediaEngine.SanitizerFactory, componentFactory.PreDetectionSanitizers, operationLogger);
            ProgressOfSanitizeBeforeDetection.MarkAsComplete();

            using (OperationLogBuilder detectionOpLogBuilder = operationLogger.BeginOperation(OperationType.PackageDetectMedia))
            {
                detectionOpLogBuilder.OperationRecord.StreamId = MediaStream.Id;
                // Force is true, so every file is detected again after the first sanitizers, even
                // if it already has contents.
                inventory.Detect(progressOfDetection, mediaEngine.MediaDetector, MediaPackagerTask.SingleThreaded, true);
                detectionOpLogBuilder.SucceededAsync();
            }

            inventory.Sanitize(ContentStoreArgs, MediaPackagerTask.SessionPublicID, SourceScratch, OutputScratch, mediaEngine.SanitizerFactory, componentFactory.PostDetectionSanitizers, operationLogger);
            ProgressOfSanitizeAfterDetection.MarkAsComplete();
            MediaStreamValidationResult validationResult = inventory.ValidateMediaStream(MediaStream);

            // Output the files as needed. Convert to Audio Only will move the file into the correct output folder.
            if (validationResult == MediaStreamValidationResult.ConvertToAudioOnly)
            {
                // Only the renamed audio file is published. The stream has been renamed to AUDIO,
                // but IsValid is left as ValidateMediaStream set it.
                PublishableDataFiles.AddRange(inventory.ChangeStreamToAudioOnly(MediaStream, SourceFolder, OutputFolder) ?? Enumerable.Empty<String>());
            }
            // if the validationResult is Invalid it's likely the media on this stream is not usable, we can continue
            // processing other streams without errors, but we want to exclude this stream from all Session Manager operations.
            else if (validationResult == MediaStreamValidationResult.Invalid)
            {
                MediaStream.IsValid = false;
                return;
            }
            else if (validationResult == MediaStreamValidationResult.Unknown)
            {
                throw new ApplicationException($"There was an error processing media stream {MediaStream.Id}. " +
                    $"Unexpected {typeof(MediaStreamValidationResult).Name}.{validationResult}");
            }
            // MPT_Input_Guarantee: MediaStreamFileInventory.ValidateMediaStream sets the MediaStream.IsValid to true given a valid media input, but we want to set it again since it may have been changed to AudioOnly.
            else if (validationResult == MediaStreamValidationResult.Valid)
            {
                MediaStream.IsValid = true;
            }
            else
            {
                throw new ApplicationException($"There was an error processing media stream {MediaStream.Id}. " +
                    $"Unhandled {typeof(MediaStreamValidationResult).Name}.{validationResult}");
            }

            // We need to filter out any media files that weren't able to be categorized as Audio Only / Audio Video / Video Only
            MediaStream.MediaFiles = inventory.GetValidMediaFiles(MediaStream.IsPrimary);

            // A Media Stream that only consists of misnamed .tmp and .log files is considered invalid..
            if (MediaStream.MediaFiles == null || MediaStream.MediaFiles.Count == 0)
            {
                MediaStream.IsValid = false;
                return;
            }

            // Depending on configuration use legacy repair stream duration method rather than v2
            if (MediaPackagerTask.UseCompositionTimelineMathV2)
            {
                MediaStream.RepairStreamDuration();
            }
            else
            {
                MediaStream.RepairStreamDurationLegacy();
            }

            // Init of the subtasks has to come after the files are replaced and the duration is
            // repaired, since both subtasks are built on this MediaStream.
            EditStreamCreationSubtask.Init();
            ThumbnailerSubtask.Init();
            if (MediaPackagerTask.SingleThreaded)
            {
                EditStreamCreationSubtask.Run();
                ThumbnailerSubtask.Run();
            }
            else
            {
                // Both subtasks run at the same time; WaitAll rethrows their failures together as
                // an AggregateException.
                Task.WaitAll(Task.Run(() => EditStreamCreationSubtask.Run()), Task.Run(() => ThumbnailerSubtask.Run()));
            }
        }

        /// <summary>
        /// The weights are relative: edit stream creation and thumbnailing each weigh 1.0, far more
        /// than the inventory step at 0.01.
        /// </summary>
        public static class ProgressWeights
        {
            // This can be read like "the start of the MediaDetectionSubtask accounts for <progress weight applied tooltip>..."
            public static readonly double TakeFileInventory = 0.01;
            public static readonly double SanitizeBeforeDetection = 0.2;
            // This is a node, and in turn holds child node detection subtask weights.
            public static readonly double Detection = 0.02;
            public static readonly double SanitizeAfterDetection = 0.2;
            public static readonly double EditStreamCreation = 1.0;
            public static readonly double Thumbnailing = 1.0;
        }
    }
}
