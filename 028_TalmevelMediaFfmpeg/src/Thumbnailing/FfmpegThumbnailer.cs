/*
 * Makes still images from a video by running ffmpeg once per thumbnail: each run seeks to the
 * thumbnail's PTS, keeps the first decoded frame, resizes it and writes one image file.
 * CreateThumbnail checks its arguments and does a single run on the caller's thread.
 * CreateThumbnails starts one run per thumbnail on the heavy-process scheduler and blocks until
 * all of them end. Both paths go through CreateThumbnailInternal, which builds the command line,
 * creates the output folder, runs ffmpeg and checks the result, using the FfmpegUtil made in the
 * constructor for the binary path and the resize clause.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Talmevel.Common;
using Talmevel.Common.Media;
using Talmevel.Common.Tasks;
using Talmevel.Media.Common.Encoding;
using Talmevel.Media.Common.Thumbnailing;
using Talmevel.Numerics.Int2;
using Talmevel.Platform;
using Talmevel.Shared.Media.ProgressTracking;

namespace Talmevel.Media.Ffmpeg.Thumbnailing
{
    /// <summary>
    /// Class used for creating thumbnails using FFmpeg
    /// </summary>
    public class FfmpegThumbnailer : IThumbnailer
    {
        /// <summary>
        /// ffmpeg configuration instance holding version specific configuration
        /// 
        /// this configuration instance is the basis of comparison for all operations
        /// </summary>
        public FfmpegConfig FfmpegConfig { get; }

        /// <summary>
        /// Utility class for Ffmpeg calls.
        /// </summary>
        public FfmpegUtil FfmpegUtil { get; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FfmpegThumbnailer" /> class.
        /// </summary>
        /// <param name="ffmpegConfig">The ffmpeg config instance to be used for version specific operation arg generation,
        /// as well as FFmpeg version installation requirements.</param>
        public FfmpegThumbnailer(FfmpegConfig ffmpegConfig)
        {
            FfmpegConfig = ffmpegConfig;
            // FfmpegUtil is built from the same config, so the ffmpeg path and resize clause used
            // later follow that config.
            FfmpegUtil = new FfmpegUtil(ffmpegConfig);            
        }
        
        /// <inheritdoc />
        public void CreateThumbnail(
            CancellationToken cancellationToken,
            ProgressTracker progressTracker,
            Thumbnail thumbnail,
            string sourceVideoFile,
            ImageEncoderProperties imageEncoderProperties,
            Size imageSize,
            ResizeMode resizeMode)
        {
            ChkArg.FileExists(sourceVideoFile, nameof(sourceVideoFile));
            ChkArg.IsNotNull(thumbnail, nameof(thumbnail));
            // The image path must be non-blank because CreateThumbnailInternal reads its directory
            // and checks its extension.
            ChkArg.IsNotNullOrWhiteSpace(thumbnail.ImageFile, "{0}.{1}", nameof(thumbnail), nameof(thumbnail.ImageFile));
            ChkArg.IsNotNull(imageEncoderProperties, nameof(imageEncoderProperties));
            ChkArg.IsNotNull(imageSize, nameof(imageSize));

            // A single thumbnail always gets the existence check, so a run that writes no image is
            // an error here.
            CreateThumbnailInternal(
                cancellationToken,
                progressTracker,
                sourceVideoFile,
                imageEncoderProperties,
                imageSize,
                resizeMode,
                thumbnail,
                throwIfThumbnailFileNotExist: true);
        }
        
        /// <inheritdoc />
        public void CreateThumbnails(
            CancellationToken cancellationToken, 
            IProgressNodeBuilder progress,
            string sourceVideoFile,
            ImageEncoderProperties imageEncoderProperties,
            Size imageSize,
            ResizeMode resizeMode,
            IReadOnlyList<Thumbnail> thumbnails)
        {
            ChkArg.FileExists(sourceVideoFile, nameof(sourceVideoFile));
            ChkArg.IsNotNull(imageEncoderProperties, nameof(imageEncoderProperties));
            ChkArg.IsNotNull(imageSize, nameof(imageSize));
            ChkArg.IsNotNull(thumbnails, nameof(thumbnails));

            // Arrays are sized to the thumbnail count; with an empty list no task starts and
            // WaitAll returns at once.
            Task[] tasks = new Task[thumbnails.Count];

            // These are independent units of work, match the progress trackers 1:1 with tasks.
            ProgressTracker[] progressTrackers = new ProgressTracker[thumbnails.Count];
            for (int index = 0; index < thumbnails.Count; index++)
            {
                // When progress is null every tracker is null, and CreateThumbnailInternal then
                // skips marking completion.
                progressTrackers[index] = progress?.CreateTracker(1);
            }

            TaskFactory heavyTaskFactory = new TaskFactory(TaskSchedulers.HeavyProcess.ConcurrentScheduler);
            for (int index = 0; index < thumbnails.Count; index++)
            {
                // Declaring the thumbnail inside the loop gives each lambda its own copy instead
                // of a shared loop variable.
                Thumbnail thumbnail = thumbnails[index];
                // Only the last index gets false; with three thumbnails, indexes 0 and 1 are
                // checked and index 2 is not.
                bool throwIfThumbnailFileNotExist = index < (tasks.Length - 1); // First N-1 thumbnails will always have matching images.
                tasks[index] = heavyTaskFactory.StartNew(
                    (object progressTracker) =>
                    {
                        CreateThumbnailInternal(
                            cancellationToken,
                            (ProgressTracker)progressTracker,
                            sourceVideoFile,
                            imageEncoderProperties,
                            imageSize,
                            resizeMode,
                            thumbnail,
                            throwIfThumbnailFileNotExist);
                    },
                    progressTrackers[index]);
            }

            // Blocks until every task ends; if any task threw, WaitAll throws an
            // AggregateException after all have finished.
            Task.WaitAll(tasks);
        }

        private void CreateThumbnailInternal(
            CancellationToken cancellationToken,
            ProgressTracker progress,
            string sourceVideoFile,
            ImageEncoderProperties imageEncoderProperties,
            Size imageSize,
            ResizeMode resizeMode,
            Thumbnail thumbnail,
            bool throwIfThumbnailFileNotExist)
        {
            // Backslashes become forward slashes, and UnlexArg quotes the paths so they survive as
            // single command-line arguments.
            sourceVideoFile = TerminalUtil.UnlexArg(sourceVideoFile.Replace("\\", "/"));
            string outputFile = TerminalUtil.UnlexArg(thumbnail.ImageFile.Replace("\\", "/"));

            // select=eq(n\,0) keeps only frame 0 after the seek; the backslash stops ffmpeg's
            // filter parser from reading the comma as a filter separator.
            string scaleClause = "-vf select=eq(n\\,0)," + FfmpegUtil.ResizeClause(imageSize, resizeMode);
            string qScaleClause = QscaleClause(imageEncoderProperties);
            // ffmpeg chooses the output format from the file extension, so the name must match the
            // encoder's image type.
            string expectedFileExtension = "." + imageEncoderProperties.ImageType.FilenameExtension();
            ChkExpect.IsTrue(
                thumbnail.ImageFile.EndsWith(expectedFileExtension),
                "Expected the filename extension \"{0}\" at the end of the filename:  {1}",
                expectedFileExtension,
                thumbnail.ImageFile);

            // If the directory doesn't exist yet, FFmpeg will NOT create it, it will fail when it attempts to save the image.
            // Make sure the output directory exists
            Directory.CreateDirectory(Path.GetDirectoryName(thumbnail.ImageFile));

            var thumbnailRunner = new ProcessRunner(
                new TimeSpan(1, 0, 0),
                cancellationToken: cancellationToken);

            // -y overwrites an existing image and -vframes 1 stops after one frame;
            // FormattableString.Invariant keeps the -ss seconds in dot-decimal form under any
            // culture.
            ProcessResult result = thumbnailRunner.Run(
                FfmpegUtil.FfmpegTalmevelPath,
                FormattableString.Invariant($"-y -hide_banner -loglevel warning -ss {thumbnail.Pts.TotalSeconds} -i {sourceVideoFile} {scaleClause} -vframes 1 {qScaleClause} {outputFile}"));

            // A timeout or a cancellation yields a result type other than
            // FinishedWithoutCancelling, and is thrown together with the result text.
            if (result.Type != ProcessResultType.FinishedWithoutCancelling || result.ExitCode != 0)
            {
                throw new InvalidOperationException($"An error occurred while creating a thumbnail.\n{result}");
            }

            if (throwIfThumbnailFileNotExist)
            {
                ChkExpect.FileExists(thumbnail.ImageFile, "{0}.{1}\n{2}", nameof(thumbnail), nameof(thumbnail.ImageFile), result);
            }

            if (progress != null)
            {
                // Completion is marked only after a successful run; any throw leaves the tracker
                // incomplete.
                progress.MarkAsComplete();
            }
        }
        
        /// <summary>
        /// Returns an empty clause for types other than JPEG; for JPEG, quality in (0, 1] maps to a
        /// -qscale:v value where a lower number means a better image.
        /// </summary>
        private static string QscaleClause(ImageEncoderProperties encoderProperties)
        {
            string clause = "";
            if (encoderProperties.ImageType == ImageType.Jpeg)
            {
                ChkExpect.IsTrue(
                    (encoderProperties.Quality > 0) && (encoderProperties.Quality <= 1),
                    "The lossy encoder quality was outside the expected range of (0, 1], value was {0}.",
                    encoderProperties.Quality);

                int qScaleSetting = 1;
                if (encoderProperties.Quality >= 0.5)
                {
                    // (int)(0.5 + x) rounds to the nearest integer here: Q = 1 gives 10 - 8 = 2, Q
                    // = 0.75 gives 10 - 4 = 6, and Q = 0.5 gives 10.
                    qScaleSetting = 10 - (int)(0.5 + ((encoderProperties.Quality - 0.5) * 16));
                }
                else
                {
                    // Q = 0.4 gives 30 - 13 = 17 and Q = 0.2 gives 30; below 0.2 the inner term is
                    // negative and the cast truncates toward zero, so Q = 0.05 gives 39, and
                    // values near 0 are capped at 40.
                    qScaleSetting = Math.Min(40, 30 - (int)(0.5 + ((encoderProperties.Quality - 0.2) * 66.6667)));
                }

                clause = string.Format("-qscale:v {0}", qScaleSetting);
            }

            return clause;
        }        
    }
}
