using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Common.Tasks;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media.Composition.MediaPackaging
{
    // This class contains a Dictionary mapping the locations of source Panr MediaFile objects to RegisteredPanrRemuxTask objects.
    public class PanrRemuxTaskRegistry
    {
        private CancellationToken cancellationToken;
        
        private IMediaEngine mediaEngine;
        
        // Setting it to true will have the remux operation delete the original source once it completes.
        private bool tryDeleteSourceFileAfterRemux;

        private readonly Dictionary<string, RegisteredPanrRemuxTask> mappings = new Dictionary<string, RegisteredPanrRemuxTask>();

        public PanrRemuxTaskRegistry(IMediaEngine mediaEngine, CancellationToken cancellationToken, bool tryDeleteSourceFileAfterRemux)
        {
            ChkArg.IsNotNull(mediaEngine, "mediaEngine");

            this.mediaEngine = mediaEngine;
            this.cancellationToken = cancellationToken;
            this.tryDeleteSourceFileAfterRemux = tryDeleteSourceFileAfterRemux;
        }

        /// <summary>
        /// Returns the single shared remux task for this file's standardized path, starting it on
        /// the first request only, so repeated or concurrent calls never remux the same file twice.
        /// </summary>
        public Task<MediaFile> GetRemuxTask(MediaFile originalPanrFile)
        {
            ChkArg.IsNotNull(originalPanrFile, "originalPanrFile");
            ChkArg.IsNotNullOrWhiteSpace(originalPanrFile.Location, "{0}.{1}", "originalPanrFile", "Location");
            ChkArg.AreEqual(ContainerType.RAWSAMPLE, originalPanrFile.ContainerType, "The input file must be a valid PANR file.");

            // Keys on the standardized path so that different spellings of one location map to one
            // task; TryDeleteAllRemuxSources also deletes by this key.
            string key = PathHelpers.StandardizePath(originalPanrFile.Location);

            RegisteredPanrRemuxTask registration = null;

            // The lookup and the insert must happen under one lock, or two callers could both miss
            // and start two remuxes of the same source.
            lock (this.mappings)
            {
                if (!this.mappings.TryGetValue(key, out registration))
                {
                    // Runs on the heavy-process concurrent scheduler so remuxes run in parallel
                    // off the caller's thread.
                    TaskFactory factory = new TaskFactory(TaskSchedulers.HeavyProcess.ConcurrentScheduler);

                    Task<MediaFile> task = factory.StartNew(() =>
                    {
                        return this.DoRemuxOperation(originalPanrFile);
                    });

                    registration = new RegisteredPanrRemuxTask(originalPanrFile, task);

                    this.mappings[key] = registration;
                }
            }

            // A task that faulted or was cancelled stays registered, so later calls get the same
            // failed task rather than a retry.
            return registration.RemuxTask;
        }

        /// <summary>
        /// Replaces any PANR references in the MediaFile list with m4v files in a threadsafe matter.
        /// </summary>
        /// <param name="mediaFiles"></param>
        public void ReplacePanrFilesWithRemuxedFiles(List<MediaFile> mediaFiles)
        {
            ChkArg.IsNotNull(mediaFiles, "mediaFiles");

            // Kick off remuxing operations.
            foreach (MediaFile mediaFile in mediaFiles)
            {
                if (mediaFile.ContainerType == ContainerType.RAWSAMPLE)
                {
                    this.GetRemuxTask(mediaFile);
                }
            }

            // Wait and replace. No need to be threadsafe, as we don't even use the mediaFiles in the task pool.
            for (int i = 0; i < mediaFiles.Count; i++)
            {
                MediaFile mediaFile = mediaFiles[i];

                if (mediaFile.ContainerType == ContainerType.RAWSAMPLE)
                {
                    // Blocks until the remux finishes; a failed or cancelled remux surfaces here
                    // as an AggregateException.
                    mediaFiles[i] = this.GetRemuxTask(mediaFile).Result;
                }
            }
        }

        // Attempts to delete the original PANR file of every remuxed file in the registry.  Returns list of files that still exist.
        // This is a process that makes no gaurantees about which files were deleted successfully versus not, and is only meant to cleanup
        //   any extra files that were remuxed in the current breadth.
        public LinkedList<string> TryDeleteAllRemuxSources()
        {
            LinkedList<string> remainingFiles = new LinkedList<string>();

            lock (this.mappings)
            {
                foreach (var mapping in this.mappings)
                {
                    // Only successfully finished tasks are taken, so no source is deleted while a remux may
                    // still be reading it or when no remuxed output was produced.
                    if (mapping.Value.RemuxTask.Status == TaskStatus.RanToCompletion)
                    {
                        // A delete that throws leaves the path in the returned list; a path
                        // already gone counts as removed.
                        remainingFiles.AddLast(mapping.Key); // By taking a snapshot, we don't lock the mappings for the duration of any file delete attempts.
                    }
                }
            }

            LinkedListNode<string> nodeToRemove = null;

            LinkedListNode<string> node = remainingFiles.First;

            while (node != null)
            {
                if (File.Exists(node.Value))
                {
                    try
                    {
                        File.Delete(node.Value);

                        nodeToRemove = node;
                    }
                    catch (Exception)
                    {
                        // Do nothing.
                    }
                }
                else // This file does not exist
                {
                    nodeToRemove = node;
                }

                // The next node is captured before removal, since a removed node no longer links
                // to the rest of the list.
                node = node.Next;

                // Remove node from list if it's been successfully deleted. This is done after advancing because it modifies the LinkedList.
                if (nodeToRemove != null)
                {
                    remainingFiles.Remove(nodeToRemove);

                    nodeToRemove = null;
                }
            }

            return remainingFiles;
        }

        /// <summary>
        /// Performs the remux operation.
        /// </summary>
        /// <param name="originalPanrFile"></param>
        /// <returns></returns>
        private MediaFile DoRemuxOperation(MediaFile originalPanrFile)
        {
            // Files with audio become audio-only .m4a and the rest video-only .m4v; the two
            // booleans passed to RemuxFiles follow the same choice.
            string extension = (originalPanrFile.HasAudio) ? ".m4a" : ".m4v";

            // The extension is appended, not swapped, so "a.panr" becomes "a.panr.m4v" beside the
            // source.
            string outputFilePath = originalPanrFile.Location + extension;

            // Checked before the remux starts, so a cancelled run does no work for tasks still
            // queued.
            this.cancellationToken.ThrowIfCancellationRequested();

            MediaFile outputFile = this.mediaEngine.RemuxFiles(
                null, // May want to eventually link up this progress tracker with the mediaEngine within the FileStagingStage.
                new MediaFile[] { originalPanrFile },
                outputFilePath,
                !originalPanrFile.HasAudio,
                originalPanrFile.HasAudio,
                this.cancellationToken
            );

            // Carries the source's detection result over, because the remuxed file replaces the
            // source in callers' lists.
            outputFile.DetectionResult = originalPanrFile.DetectionResult;

            // delete input file, if tryDeleteSourceFileAfterRemux is true.
            if (this.tryDeleteSourceFileAfterRemux)
            {
                // Cancellation here skips the delete and faults the task even though the output
                // file was already written.
                this.cancellationToken.ThrowIfCancellationRequested();

                try
                {
                    // A failed delete is ignored and the remux still succeeds;
                    // TryDeleteAllRemuxSources can retry it later.
                    File.Delete(originalPanrFile.Location);
                }
                catch (Exception)
                {
                    // do nothing
                }
            }

            return outputFile;
        }
    }
}
