/*
 * Runs media detection on one media file and writes the outcome back onto that same MediaFile
 * object. Run checks that the file exists, then handles it in one of two ways: files below a
 * configured minimum size are marked Invalid without being probed, and larger files get the
 * detector's result copied onto MediaFile while their HLSIncompatible flag is kept. Some valid
 * raw-sample files have a shortest track duration that is negative or over fourteen days; for
 * these, the span between the end and start wall times in the file's leading header becomes the
 * duration of every audio and video content. If that span is also out of range, the file is marked
 * Invalid instead. Invalid outcomes are logged once, and the shared progress tracker is marked
 * complete at the end.
 */
using Talmevel.Common;
using Talmevel.Common.Utilities;
using Talmevel.Log.Application;
using Talmevel.Media.MediaDetection;
using Talmevel.Media.Misc;
using Talmevel.Media.Composition.MediaPackaging.Panr;
using Talmevel.Settings;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared.ObjectModel.V1.TimedObjects;
using Talmevel.Platform;
using System;
using System.Collections.Generic;
using System.IO;

namespace Talmevel.Media.Composition.MediaPackaging
{
    public class MediaDetectionSubtask : IMediaPackagerSubtask
    {
        public IMediaDetector MediaDetector { get; protected set; }

        public MediaFile MediaFile { get; }

        public IReadOnlyList<string> PublishableDataFiles { get; }

        public IReadOnlyList<string> PublishableWebFiles { get; }

        protected ProgressTracker progress;

        /// <summary>
        /// Upper bound, in ticks, for a believable duration, applied to both the detected track
        /// duration and the header wall-time span; fourteen days is 12,096,000,000,000 ticks.
        /// </summary>
        public static readonly long TicksPerTwoWeeks = TimeSpan.FromDays(14).Ticks;

        public MediaDetectionSubtask(IProgressNodeBuilder progressNodeBuilder, IMediaDetector mediaDetector, MediaFile mediaFile)
        {
            ChkExpect.IsNotNull(mediaDetector, nameof(mediaDetector));
            ChkExpect.IsNotNull(mediaFile, nameof(mediaFile));
            ChkExpect.IsNotNull(mediaFile.Location, "{0}.{1}", nameof(mediaFile), nameof(mediaFile.Location));

            this.MediaDetector = mediaDetector;
            this.MediaFile = mediaFile;

            // Without a builder a standalone tracker of weight 1.0 is created, so progress is
            // non-null right after construction; Run still checks for null.
            this.progress = progressNodeBuilder?.CreateTracker(1.0) ?? new ProgressTracker(1.0);
        }

        public void Init()
        {
            progress.ProgressWeight = 0.0;
        }

        /// <summary>
        /// Marked unsafe only because sizeof is taken on the header struct. Exceptions from the
        /// existence check and from detection are caught, turn the file Invalid and set
        /// exceptionLogged, which suppresses the second NotValid log entry.
        /// </summary>
        public unsafe IMediaPackagerSubtask Run()
        {
            bool exceptionLogged = false;

            try
            {
                ChkExpect.FileExists(MediaFile.Location, "this.{0}.{1}", nameof(this.MediaFile), nameof(MediaFile.Location));

                if (progress != null)
                {
                    progress.Progress = 0.0;
                }

                // Saved before either branch because copying the detector's result onto MediaFile
                // may replace this flag; it is written back afterwards.
                bool hlsIncompatible = MediaFile.HLSIncompatible;

                FileInfo fileInfo = new FileInfo(MediaFile.Location);

                // Undersized files never reach the detector, and their contents are cleared so an
                // Invalid file carries no audio or video entries.
                if (fileInfo.Length < SettingsProvider<Properties.Settings>.Default.MediaPackagerMinFileSizeBytes)
                {
                    MediaFile.DetectionResult = DetectionResult.Invalid;

                    MediaFile.AudioContents = null;
                    MediaFile.VideoContents = null;
                }
                else
                {
                    // The detector reports its progress through this subtask's tracker.
                    ObjectUtil.MemberwiseMimic(MediaDetector.DetectMediaFile(MediaFile.Location, progress), MediaFile);
                }

                MediaFile.HLSIncompatible = hlsIncompatible;
            }
            catch (Exception ex)
            {
                MediaFile.DetectionResult = DetectionResult.Invalid;

                ApplicationLogger.LogSafe(EventDefinition.MediaDetector_DetectionFailed, new Log.Common.LoggableFileInfo(MediaFile.Location, true), ex);
                exceptionLogged = true;
            }

            // At times, legacy children do not have their durations set which leads
            // to them appearing to have a duration of 0 seconds. The impact of this is that any session with a 
            // video that has a legacy child will appear to be 0 seconds if their associated video's results are stitched.
            // To resolve this, we can use the durations for a .panr's start and end wall time to set the durations
            // of its child .ply files.
            if (MediaFile.ContainerType == ContainerType.RAWSAMPLE && MediaFile.DetectionResult == DetectionResult.Valid)
            {
                TimeSpan panrDuration = MediaFile.GetShortestTrackDuration();
                // A detected duration of -1 tick or of 15 days enters the recovery path; 3 hours
                // skips it and keeps the detected durations.
                if (panrDuration.Ticks < 0 || panrDuration.Ticks > MediaDetectionSubtask.TicksPerTwoWeeks)
                {
                    // corrupted .panr that's possible for legacy children.
                    try
                    {
                        // Reads exactly the struct's size from the start of the file and maps the
                        // bytes onto it; a read or mapping failure falls to the catch and marks
                        // the file Invalid.
                        PanrHeaderCommon panr = MarshalUtil.ByteArrayToStructure<PanrHeaderCommon>(
                            FileUtil.ReadExactly(MediaFile.Location, sizeof(PanrHeaderCommon)));
                        // The wall times are used as ticks, e.g. start 1,000 and end
                        // 36,000,001,000 give 36,000,000,000 ticks, one hour, which passes the
                        // range check.
                        long endWallTimeSelfHealing = panr.EndWallTime - panr.StartWallTime;
                        if (endWallTimeSelfHealing < 0 || endWallTimeSelfHealing > MediaDetectionSubtask.TicksPerTwoWeeks)
                        {
                            MediaFile.DetectionResult = DetectionResult.Invalid;
                        }
                        else
                        {
                            panrDuration = TimeSpan.FromTicks(endWallTimeSelfHealing);
                        }
                    }
                    catch
                    {
                        MediaFile.DetectionResult = DetectionResult.Invalid;
                    }

                    // Only the two Invalid assignments above can change the result here, so
                    // contents are overwritten only when the header span was usable; every content
                    // gets the same duration.
                    if (MediaFile.DetectionResult == DetectionResult.Valid)
                    {
                        if (MediaFile.HasAudio)
                        {
                            foreach (AudioFileContent a in MediaFile.AudioContents)
                            {
                                a.Duration = panrDuration;
                            }
                        }

                        if (MediaFile.HasVideo)
                        {
                            foreach (VideoFileContent v in MediaFile.VideoContents)
                            {
                                v.Duration = panrDuration;
                            }
                        }
                    }
                }
            }

            // Covers the size rejection, detector-reported non-valid results and header failures,
            // logging the result's name.
            if (MediaFile.DetectionResult != DetectionResult.Valid && !exceptionLogged)
            {
                ApplicationLogger.LogSafe(EventDefinition.MediaDetector_NotValid, MediaFile.DetectionResult.ToString(), new Log.Common.LoggableFileInfo(MediaFile.Location, true));
            }

            if (progress != null)
            {
                // Reached after caught failures as well, so the tracker finishes even for Invalid
                // files.
                progress.MarkAsComplete();
            }

            return this;
        }
    }
}
