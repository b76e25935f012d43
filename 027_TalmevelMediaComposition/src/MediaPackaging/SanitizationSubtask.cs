using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

using FileType = Talmevel.Media.Composition.MediaPackaging.MediaStreamFileInventoryType.FileType;
using Talmevel.Log.Operation;
using Talmevel.Storage.Scratch;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Backend.ExternalTranscoder;
using Talmevel.Backend.ServiceTaskWorker;
using Talmevel.Platform;

namespace Talmevel.Media.Composition.MediaPackaging
{
    /// <summary>
    /// This subtask performs a series of transcoding steps based on instructions provided, marking source files
    /// as inactive in the media file inventory in favor of the transcoded content it produces. 
    /// </summary>
    public class SanitizationSubtask : IMediaPackagerSubtask
    {
        /// <summary>
        /// Session's parent folder in content store.
        /// </summary>
        public ContentStoreArguments ContentStoreArgs;

        /// <summary>
        /// File inventory, used for access to transcoded track files and organization layout.
        /// </summary>
        public MediaStreamFileInventory FileInventory;

        /// <summary>
        /// Talmevel log client, for operation logging.
        /// </summary>
        protected IOperationLogClient operationLogger = null;

        /// <summary>
        /// Work space for generated files.
        /// </summary>
        public ScratchSpace OutputScratch;

        public ISanitizerFactory SanitizerFactory;

        /// <summary>
        /// An ordered list of transcoder subtasks to run, produced as necessary by the SessionCompositionTask
        /// but generically extensible for other composition tasks. Duplicates permitted.
        /// </summary>
        public List<SanitizerType> Sequence;

        /// <summary>
        /// Already uploaded, very local originals of sources.
        /// </summary>
        public ScratchSpace SourceScratch;

        /// <summary>
        /// Id of session being processed.
        /// </summary>
        public Guid SessionId;

        /// <summary>
        /// Files (by className) to be uploaded to a data (about) content store folder.
        /// </summary>
        public IReadOnlyList<string> PublishableDataFiles { get; }

        /// <summary>
        /// Files (by className) to be uploaded to a web (access) content store folder.
        /// </summary>
        public IReadOnlyList<string> PublishableWebFiles { get; }

        /// <summary>
        /// Instantiate a transcoder subtask collection.
        /// </summary>
        /// <param name="fileInventory">Inventory containing streamable and segmentable session files.</param>
        /// <param name="sessionId">Id of session to produce output for.</param>
        /// <param name="contentStoreArgs">Valid credentials for session data containers (optional)).</param>
        /// <param name="sourceScratchSpace">Working directory holding the source files.</param>
        /// <param name="outputScratchSpace">Working directory for generated files.</param>
        /// <param name="sanitizerFactory">Factory creating the transcoder for each subtask type.</param>
        /// <param name="sequence">Ordered list of transcoder subtasks to run. Implies that source files must be downloaded.</param>
        /// <param name="operationLogger">Talmevel log client</param>
        public SanitizationSubtask(MediaStreamFileInventory fileInventory, Guid sessionId, ContentStoreArguments contentStoreArgs,
            ScratchSpace sourceScratchSpace, ScratchSpace outputScratchSpace, ISanitizerFactory sanitizerFactory, List<SanitizerType> sequence, IOperationLogClient operationLogger)
        {
            this.FileInventory = fileInventory;
            this.ContentStoreArgs = contentStoreArgs;
            this.SanitizerFactory = sanitizerFactory;
            this.SessionId = sessionId;
            this.SourceScratch = sourceScratchSpace;
            this.OutputScratch = outputScratchSpace;

            // A null sequence becomes empty, so Run does nothing rather than throwing.
            if (sequence == null)
            {
                this.Sequence = new List<SanitizerType>();
            }
            else
            {
                this.Sequence = sequence;
            }

            this.operationLogger = operationLogger;
        }

        /// <summary>
        /// Moves the MediaFile to a subfolder in the {sessionId}/transcodecache directory.
        /// </summary>
        /// <param name="mediaFile"></param>
        protected void MoveToTranscodedSubfolder(MediaFile mediaFile)
        {
            // A null file is ignored.
            if(mediaFile != null)
            {
                FileInfo original = new FileInfo(mediaFile.Location);
                FileInfo dest = new FileInfo(this.OutputScratch.GetFullPath(Path.Combine(this.SessionId.ToString(), @"transcodecache", Path.GetFileName(mediaFile.Location))));
                // Skipped when the file is already at the cache path, since deleting the
                // destination would then delete the file itself.
                if(!PlatformUtil.PathsAreEqual(original, dest))
                {
                    // The destination folder is created, and any older file there removed, because
                    // MoveTo fails when the target exists.
                    dest.Directory.Create();
                    dest.Delete();
                    original.MoveTo(dest.FullName);
                    // Updates the location so later steps and the "transcodecache" check see the
                    // moved file.
                    mediaFile.Location = dest.FullName;
                }
            }
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Init() { }

        /// <summary>
        /// Perform all transcoding steps identified by the Sequence property.
        /// </summary>
        /// <returns>This subtask.</returns>
        public IMediaPackagerSubtask Run()
        {
            // Process each transcoder subtask in sequence, with support for multiple processor instances.
            foreach (var subtaskType in this.Sequence)
            {
                RunSanitizer(subtaskType);
            }

            return this;
        }

        /// <summary>
        /// Runs one transcoder over every inventory list, replacing each transcoded file with its
        /// output in the inventory.
        /// </summary>
        protected void RunSanitizer(SanitizerType subtaskType) {
            IExternalTranscoder sanitizer = SanitizerFactory.CreateSanitizer(subtaskType, ContentStoreArgs, SessionId);

            List<MediaFile> processing = new List<MediaFile>();
            List<MediaFile> finished = new List<MediaFile>();
            List<MediaFile> newFiles = new List<MediaFile>();

            FileInventory.AllFiles();
            foreach (List<MediaFile> fileList in FileInventory.AllLists()) {
                finished.Clear();
                processing.Clear();

                lock (fileList) {
                    // Works on a copy so that the lock is not held during long transcodes and the
                    // list is not changed while it is being walked.
                    processing.AddRange(fileList);
                }
                foreach (MediaFile file in processing) {
                    MediaFile transcoded = null;
                    // Files already under transcodecache are outputs of earlier steps and are
                    // never transcoded again by a later step.
                    if (!file.Location.Contains("transcodecache")) {
                        if (sanitizer.IsTranscodeNeeded(file)) {
                            OperationResult result = sanitizer.PerformTranscode(this.operationLogger, this.SourceScratch, file, out transcoded);
                            if (!result.OperationSucceeded) {
                                // Any failed transcode stops the whole sequence for the session;
                                // files already transcoded in this step are not yet added to the
                                // inventory.
                                throw new InvalidOperationException(
                                    string.Format(
                                        "{0} sanitization failed{1} unexpectedly for session {2}, file {3}",
                                        subtaskType, result.FailureSubState.HasValue ? string.Format(" with sub-state {0}", result.FailureSubState.Value) : "", SessionId, file.Location),
                                    result.Ex
                                );
                            }
                        }
                        // A file that needs no transcode leaves transcoded null and stays in its
                        // list unchanged.
                        if (transcoded != null) {
                            MoveToTranscodedSubfolder(transcoded);
                            finished.Add(file);
                            newFiles.Add(transcoded);
                        }
                    }
                }
                if (finished.Count > 0) {
                    lock (fileList) {
                        foreach (MediaFile finishedFile in finished) {
                            fileList.Remove(finishedFile);
                        }
                    }
                }
            }

            // New files are added only after every list is walked, so this step never picks up its
            // own outputs.
            foreach (MediaFile file in newFiles) {
                FileInventory.Add(file);
            }
        }
    }
}
