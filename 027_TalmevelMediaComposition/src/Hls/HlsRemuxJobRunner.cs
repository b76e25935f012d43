/*
 * Runs an HLS remux by starting one native remux job per stream variant, waiting for all of them,
 * then rewriting each variant playlist and writing a master playlist that lists them. Run first
 * checks its inputs and that each bandwidth is unique, because each variant's output folder is
 * named after its bandwidth. Start serialises a variant job to JSON, passes it to
 * NativeJob.StartHlsRemux and wraps the returned handle in a JobManager, whose JobStoppedEvent Run
 * waits on. Every JobManager is disposed after the wait. Any job that is not in the Succeeded
 * state makes Run throw a MediaException marked for a retry with fresh temporary files.
 */
using Talmevel.Common;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.Common.Hls;
using Talmevel.Media.Composition.NativeApi;
using Talmevel.Media.Composition.NativeJob;
using Talmevel.Platform;
using Talmevel.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace Talmevel.Media.Composition.Hls
{
    /// <summary>
    /// Executes a HLS remux job, as defined by the HlsRemxJob.
    /// </summary>
    public static class HlsRemuxJobRunner
    {
        /// <summary>
        /// Executes the remux job.
        /// </summary>
        /// <param name="timeLimit"></param>
        /// <param name="hlsRemuxJob"></param>
        /// <param name="hlsProbe"></param>
        public static void Run(TimeSpan timeLimit, HlsRemuxJob hlsRemuxJob, IHlsProbe hlsProbe)
        {
            ChkExpect.IsNotNullOrEmpty(hlsRemuxJob.MasterPlaylistFilename, "MasterPlaylistFilename");
            ChkExpect.IsNotNullOrEmpty(hlsRemuxJob.OutputFolder, "OutputFolder");
            ChkExpect.IsNotNullOrEmpty(hlsRemuxJob.Variants, "Variants");
            ChkExpect.IsNotNull(hlsProbe, "hlsProbe");

            // If there are two stream variants with the same bandwidth, something is wrong with MPST.
            var bandwidthCount = (from hlsStreamVariantRemuxInfo in hlsRemuxJob.Variants
                                  select hlsStreamVariantRemuxInfo.MasterPlaylistInfo
                                  into a
                                  group a by a.Bandwidth
                                      into b
                                  select b.Count()).Count();

            // The query groups variants by bandwidth and counts the groups. For example,
            // bandwidths 800000, 800000 and 1200000 give 2 groups for 3 variants, so the check
            // fails.
            ChkExpect.IsTrue(
                hlsRemuxJob.Variants.Count == bandwidthCount,
                "Bandwidths must be unique.");

            // One slot per variant, filled in the same order in which the jobs start.
            var waitHandles = new WaitHandle[hlsRemuxJob.Variants.Count];

            var jobs = new List<JobManager>();

            int numJobsFailed = 0;

            Talmevel.Media.Common.Hls.MasterPlaylist mp;

            try
            {
                // Starts at -1 so that the pre-increment stores the first handle at index 0.
                var handleIndex = -1;               
                foreach (var item in hlsRemuxJob.Variants)
                {
                    // We set the output folder for the individual stream variant here, rather than when the job is created.
                    item.Job.OutputFolder = Path.Combine(hlsRemuxJob.OutputFolder, item.MasterPlaylistInfo.Bandwidth.ToString());

                    // The folder has to be set before Start serialises the job, so a variant at
                    // bandwidth 800000 writes under OutputFolder/800000.
                    var jobManager = HlsRemuxJobRunner.Start(timeLimit, item.Job);

                    jobs.Add(jobManager);

                    waitHandles[++handleIndex] = jobManager.JobStoppedEvent;
                }

                // Whether every job finished is judged afterwards from each JobState, not from the
                // return value of this call.
                WaitHandle.WaitAll(waitHandles, timeLimit);
            }
            finally
            {
                // The finally block also runs when starting a job throws, so every JobManager
                // created so far is disposed. Jobs that did not reach Succeeded are counted as
                // failed.
                foreach (var job_manager in jobs)
                {
                    if (job_manager.JobState != JobState.Succeeded)
                    {
                        ++numJobsFailed;
                    }

                    job_manager.Dispose();
                }

                jobs = null;
            }

            // Gather failed jobs from waitHandles array.
            if (numJobsFailed > 0)
            {
                // For example, with 2 failures the message reads "Native code layer failed to
                // remux 2 stream variants during HLS remux to" followed by the output folder.
                throw new MediaException(
                    string.Format("Native code layer failed to remux {0} stream variants", numJobsFailed) +
                    " during HLS remux to " + hlsRemuxJob.OutputFolder,
                    needsRetryWithFreshTmpFiles: true);
            }

            mp = new Talmevel.Media.Common.Hls.MasterPlaylist();
            mp.Variants = new List<Talmevel.Media.Common.Hls.MasterPlaylistStreamVariant>();
            var mpFileInfo = new FileInfo(Path.Combine(
                hlsRemuxJob.OutputFolder,
                hlsRemuxJob.MasterPlaylistFilename));

            foreach (var item in hlsRemuxJob.Variants)
            {
                FileInfo playlistFileInfo = new FileInfo(Path.Combine(
                    item.Job.OutputFolder,
                    item.Job.PlaylistFilename
                ));

                // A variant job that reported success but left no playlist stops the whole run.
                if (!playlistFileInfo.Exists)
                {
                    throw new FileNotFoundException(playlistFileInfo.FullName);
                }

                // The transformed playlist is written in ASCII to a sibling temporary file. The
                // using block closes both streams before the delete and the move that replace the
                // original.
                var temp = playlistFileInfo.FullName + ".legacy_format";

                using (var reader = new StreamReader(playlistFileInfo.FullName))
                using (var writer = new StreamWriter(temp, false, Encoding.ASCII))
                {
                    HlsUtil.QuickDirtyTransformOfStreamVariantPlaylist(reader, writer);
                }

                // Replace the file
                File.Delete(playlistFileInfo.FullName);
                File.Move(temp, playlistFileInfo.FullName);

                // Name the master playlist properly
                item.MasterPlaylistInfo.Uri =
                    FileUtil.RelativizePath(playlistFileInfo.FullName, hlsRemuxJob.OutputFolder);

                // Entries are added in the order of the variants, each carrying the playlist path
                // produced by FileUtil.RelativizePath against OutputFolder.
                mp.Variants.Add(item.MasterPlaylistInfo);
            }

            // Bandwidths and target durations are recomputed with hlsProbe from the written
            // output, using a token that can never be cancelled, before the master playlist is
            // saved into OutputFolder.
            mp.RecalculateBandwidthsAndTargetDurations(
                hlsProbe,
                null,
                hlsRemuxJob.OutputFolder,
                new CancellationToken());
            mp.Save(mpFileInfo.FullName);
        }

        /// <summary>
        /// Any native result other than PanErr.Success throws an InvalidOperationException that
        /// names the code. Otherwise the handle and timeLimit go to a new JobManager, which the
        /// caller must dispose.
        /// </summary>
        public static JobManager Start(TimeSpan timeLimit, HlsStreamVariantRemuxJob job)
        {
            var jobSerialization = job.ToJson();
            ulong nativeJobHandle;
            var error = NativeApi.NativeJob.StartHlsRemux(
                out nativeJobHandle,
                jobSerialization);

            if (error != Media.Error.PanErr.Success)
            {
                throw new InvalidOperationException(
                    string.Format("Got error code \"{0}\" while trying to start job.", error));
            }

            var jobManager = new JobManager(nativeJobHandle, timeLimit);

            return jobManager;
        }
    }
}
