/*
 * Runs media detection for one file or many. For many files, each file gets its own task and, when
 * a progress builder is given, its own tracker. The blocking form waits on the tasks that the
 * async form starts.
 */
using Talmevel.Common;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Talmevel.Media.MediaDetection
{
    public static class MediaDetectorHelper
    {
        /// <summary>
        /// The shorter forms the composition engine (027) calls: no progress, standard detection and no cancellation unless
        /// given.
        /// </summary>
        public static MediaFile DetectMediaFile(this IMediaDetector mediaDetector, string mediaFilePath, ProgressTracker progressTracker = null, MediaDetectionOptions options = null)
        {
            // A null options argument becomes a fresh Standard instance.
            return mediaDetector.DetectMediaFile(mediaFilePath, progressTracker, options ?? MediaDetectionOptions.Standard, CancellationToken.None);
        }

        public static List<MediaFile> DetectMany(IMediaDetector mediaDetector,
                                                MediaDetectionOptions options,
                                                IReadOnlyList<string> files,
                                                IProgressNodeBuilder progress)
        {
            var tasks = DetectManyAsync(mediaDetector, options, files, progress);
            // Waits for every task; if any detection threw, WaitAll throws an AggregateException
            // and no list is returned. Otherwise results keep the order of files.
            Task.WaitAll(tasks);

            return tasks.Select(x => x.Result).ToList();
        }

        public static Task<MediaFile>[] DetectManyAsync(IMediaDetector mediaDetector,
                                                        MediaDetectionOptions options,
                                                        IReadOnlyList<string> files,
                                                        IProgressNodeBuilder progress)
        {
            ChkArg.IsNotNull(mediaDetector, nameof(mediaDetector));
            ChkArg.IsNotNull(files, nameof(files));

            // There is one tracker per file, each weighted 1.0, created before any task starts, so
            // each task finds its tracker ready by index.
            ProgressTracker[] progressTrackers = progress != null ? new ProgressTracker[files.Count] : null;
            if (progress != null)
            {
                for (int i = 0; i < files.Count; i++)
                {
                    progressTrackers[i] = progress.CreateTracker(1.0);
                }
            }

            System.Func<int, MediaFile> detectFunc = (int idx) =>
            {
                // new CancellationToken() can never be canceled, so a started detection runs to
                // the end.
                return mediaDetector.DetectMediaFile(files[idx], progressTrackers?[idx], options, new CancellationToken());
            };

            Task<MediaFile>[] tasks = new Task<MediaFile>[files.Count];
            var taskFactory = new TaskFactory();
            // The index goes in as task state rather than as a captured i, since a for-loop
            // variable is shared by all iterations and may have moved on before the lambda runs.
            for (int i = 0; i < files.Count; i++)
            {
                // Pass the index as the task state. The VS debugger displays the state
                // in the Parallel Stacks and Parallel Tasks windows, which helps in following logic flow.
                tasks[i] = taskFactory.StartNew((object idx) => { return detectFunc((int)idx); }, i);
            }

            // With no files there are no tasks or trackers, so one tracker is created and
            // completed at once to mark the progress node as done.
            if (files.Count == 0 && progress != null)
            {
                progress.CreateTracker(1.0).MarkAsComplete();
            }

            return tasks;
        }
    }
}
