/*
 * Detects a media file's attributes with ffprobe. In the fast mode it reads the stream list, keeps
 * the first audio and first video stream, reads the first frame of each in parallel, then digests
 * each stream's packets in parallel, with each digest given its stream's first-frame task. Every
 * other mode goes straight to the slower FfmpegMediaDetector. A failed fast pass that was not
 * caused by a requested cancellation goes to that same detector when the fallback flag is set, and
 * otherwise the file is marked Damaged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Talmevel.Common;
using Talmevel.Common.Media;
using Talmevel.Common.Media.ObjectModel;
using Talmevel.Log.Application;
using Talmevel.Log.Common;
using Talmevel.Media.MediaDetection;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    /// <summary>
    /// Executes ffmpeg to detect the attributes of a media file.
    /// </summary>
    public class FfprobeMediaDetector : IMediaDetector
    {
        /// <summary>
        /// Configuration for calls to ffmpeg.
        /// </summary>
        public FfmpegConfig FfmpegConfig { get; }

        /// <summary>
        /// Built from the same config as the two drivers. It handles every non-fast mode and, when
        /// the flag allows, fast-pass failures.
        /// </summary>
        private IMediaDetector FallbackMediaDetector { get; }
        private ShowFrames ShowFramesDriver { get; }
        private ShowStreams ShowStreamsDriver { get; }

        /// <summary>
        /// Only decides whether a failed fast pass retries with the fallback detector. Non-fast
        /// modes use the fallback whatever this value is.
        /// </summary>
        private bool UseFallbackMediaDetector { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FfprobeMediaDetector(FfmpegConfig ffmpegConfig)
            : this( true, ffmpegConfig )
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FfprobeMediaDetector( bool useFallbackMediaDetector, FfmpegConfig ffmpegConfig )
        {
            // All three collaborators are built from the one config, so the drivers and the
            // fallback always agree.
            this.UseFallbackMediaDetector = useFallbackMediaDetector;
            this.ShowFramesDriver = new ShowFrames( ffmpegConfig );
            this.ShowStreamsDriver = new ShowStreams( ffmpegConfig );
            this.FallbackMediaDetector = new FfmpegMediaDetector( ffmpegConfig );
            this.FfmpegConfig = ffmpegConfig;
        }

        /// <summary>
        /// Constructor for tests.
        /// </summary>
        public FfprobeMediaDetector( bool useFallbackMediaDetector, ShowFrames showFrames, ShowStreams showStreams )
        {
            ChkArg.IsNotNull( showFrames, "showFrames" );
            ChkArg.IsNotNull( showStreams, "showStreams" );
            // The config and the fallback detector are taken from showFrames alone, so both
            // drivers must carry an equal config for the fast and fallback paths to run ffmpeg the
            // same way.
            ChkArg.AreEqual( showFrames.FfmpegConfig, showStreams.FfmpegConfig, "Inconsistent media detector config" );
            this.UseFallbackMediaDetector = useFallbackMediaDetector;
            this.ShowFramesDriver = showFrames;
            this.ShowStreamsDriver = showStreams;
            this.FallbackMediaDetector = new FfmpegMediaDetector( showFrames.FfmpegConfig );
            this.FfmpegConfig = showFrames.FfmpegConfig;
        }

        /// <summary>
        /// Executes ffprobe to get information on the media file and then analyzes it using the
        /// standard ffprobe media detection algorithm in default mode.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to halt execution in the middle of details collection.</param>
        /// <param name="progressNode">Node to report progress.</param>
        /// <param name="inputFile">Input file to process.</param>
        /// <returns>A <see cref="MediaFile"/> describing the contents of the media.</returns>
        public MediaFile DetectMediaFile(
            CancellationToken cancellationToken,
            IProgressNodeBuilder progressNode,
            string inputFile,
            MediaDetectionOptions options)
        {
            ChkArg.IsNotNull( options, "options" );
            // Any mode other than the fast one is delegated whole, with the caller's builder
            // turned into a single tracker of weight 1.0. The fallback flag is not consulted here.
            if ( options.Mode != MediaDetectionMode.FastShowStreamsAndFrames)
            {
                return this.FallbackMediaDetector.DetectMediaFile(
                    inputFile,
                    progressNode?.CreateTracker(1.0),
                    options,
                    cancellationToken );
            }

            ProgressTracker progShowStreams = null;
            ProgressTracker progFirstAudioFrame = null;
            ProgressTracker progFirstVideoFrame = null;
            ProgressTracker progAudioPackets = null;
            ProgressTracker progVideoPackets = null;
            // The node is split into five trackers: 0.05 each for the stream listing and the two
            // first-frame reads, and 1.0 for each packet pass. Those two packet passes carry most
            // of the reported progress.
            ProgressNode myNode = progressNode?.CreateNode( 1.0 );
            if (progressNode != null)
            {
                progShowStreams = myNode?.CreateTracker( 0.05 );
                progFirstAudioFrame = myNode?.CreateTracker( 0.05 );
                progFirstVideoFrame = myNode?.CreateTracker( 0.05 );
                progAudioPackets = myNode?.CreateTracker( 1.0 );
                progVideoPackets = myNode?.CreateTracker( 1.0 );
            }

            // This runs before the try block, so whatever it raises reaches the caller rather than
            // becoming a Damaged result or triggering the fallback.
            ChkArg.FileExists( inputFile, "inputFile" );

            // Pre-filled with a container type guessed from the extension and with empty content
            // lists. If the fast pass fails and no fallback replaces it, this object is returned
            // as Damaged.
            MediaFile mediaFile = new MediaFile
            {
                Id = TalmevelGuid.NewGuid(),
                ContainerType = ContainerTypeHelper.GetContainerTypeFromExtension( Path.GetExtension( inputFile ) ),
                Location = inputFile,
                AudioContents = new List<AudioFileContent>(),
                VideoContents = new List<VideoFileContent>(),
                Size = new FileInfo( inputFile ).Length,
            };

            try
            {
                // run ffprobe with "-show_stream" to get all basic stream info
                MediaDescriptor mediaDescriptor = this.ShowStreamsDriver.Execute( inputFile, null, cancellationToken );

                // A listing with no container is treated as damage at once. This path neither
                // tries the fallback nor completes any tracker.
                if ( mediaDescriptor.ContainerDescriptor == null )
                {
                    mediaFile.DetectionResult = DetectionResult.Damaged;
                    return mediaFile;
                }

                progShowStreams?.MarkAsComplete();

                AudioStreamDescriptor audioStreamDescriptor = null;
                VideoStreamDescriptor videoStreamDescriptor = null;
                // Keeps only the first audio and the first video stream, and stops as soon as both
                // are found. For streams [video 0, audio 1, audio 2], it takes video 0 and audio
                // 1, then breaks on the second item.
                foreach ( IStreamDescriptor descriptor in mediaDescriptor.StreamDescriptors )
                {
                    if ( audioStreamDescriptor == null && descriptor.IsAudio )
                    {
                        audioStreamDescriptor = (AudioStreamDescriptor)descriptor;
                        if ( videoStreamDescriptor != null )
                        {
                            break;
                        }
                    }
                    if ( videoStreamDescriptor == null && descriptor.IsVideo )
                    {
                        videoStreamDescriptor = (VideoStreamDescriptor)descriptor;
                        if ( audioStreamDescriptor != null )
                        {
                            break;
                        }
                    }
                }

                // First-frame failures are logged and give null instead of failing detection. The
                // tracker is completed even when there is no audio stream, so progress still
                // reaches its end.
                Task<FrameDescriptor> firstAudioFrameTask = Task.Run( () =>
                {
                    FrameDescriptor firstAudioFrame = null;
                    if ( audioStreamDescriptor != null )
                    {
                        try
                        {
                            firstAudioFrame = this.ShowFramesDriver.ExecuteFirstFrame(
                                inputFile, audioStreamDescriptor.Index.ToString() );
                        }
                        catch (Exception exception)
                        {
                            ApplicationLogger.LogSafe(
                                EventDefinition.MediaDetector_FailedUnpackFirstAudioFrame,
                                inputFile,
                                exception );
                        }
                    }
                    progFirstAudioFrame?.MarkAsComplete();
                    return firstAudioFrame;
                } );

                // Mirrors the audio task for the first video stream, with the same logging, null
                // result and tracker completion.
                Task<FrameDescriptor> firstVideoFrameTask = Task.Run( () =>
                {
                    FrameDescriptor firstVideoFrame = null;
                    if ( videoStreamDescriptor != null )
                    {
                        try
                        {
                            firstVideoFrame = this.ShowFramesDriver.ExecuteFirstFrame(
                                inputFile, videoStreamDescriptor.Index.ToString() );
                        }
                        catch (Exception exception)
                        {
                            ApplicationLogger.LogSafe(
                                EventDefinition.MediaDetector_FailedUnpackFirstVideoFrame,
                                inputFile,
                                exception );
                        }
                    }
                    progFirstVideoFrame?.MarkAsComplete();
                    return firstVideoFrame;
                } );

                // A missing stream leaves its task null and completes its packet tracker at once,
                // so the later wait skips it.
                Task<MediaFileContent> audioPacketsTask = null;
                Task<MediaFileContent> videoPacketsTask = null;
                if ( audioStreamDescriptor == null )
                {
                    progAudioPackets?.MarkAsComplete();
                }
                else
                {
                    // The first-frame task itself is passed, not its result, so starting the
                    // packet digest does not wait for the frame read here.
                    audioPacketsTask = Task.Run( () =>
                    {
                        return FfprobePacketDigestor.Digest(
                            cancellationToken, inputFile, audioStreamDescriptor, firstAudioFrameTask, progAudioPackets, this.FfmpegConfig, options );
                    } );
                }
                if ( videoStreamDescriptor == null )
                {
                    progVideoPackets?.MarkAsComplete();
                }
                else
                {
                    // Same as the audio digest, fed the video stream and its own first-frame task.
                    videoPacketsTask = Task.Run( () =>
                    {
                        return FfprobePacketDigestor.Digest(
                            cancellationToken, inputFile, videoStreamDescriptor, firstVideoFrameTask, progVideoPackets, this.FfmpegConfig, options );
                    } );
                }

                // GetAwaiter().GetResult() rethrows a digest's own exception rather than an
                // AggregateException, so an InvalidDataException is caught just below. Audio is
                // awaited first; if it throws, the video result is never collected.
                try
                {
                    if ( audioPacketsTask != null )
                    {
                        mediaFile.AudioContents.Add( audioPacketsTask.GetAwaiter().GetResult() as AudioFileContent );
                        // The task has already completed here, so Result only back-links the
                        // content to its file.
                        audioPacketsTask.Result.MediaFile = mediaFile;
                    }

                    if ( videoPacketsTask != null )
                    {
                        mediaFile.VideoContents.Add( videoPacketsTask.GetAwaiter().GetResult() as VideoFileContent );
                        videoPacketsTask.Result.MediaFile = mediaFile;
                    }

                    mediaFile.DetectionResult = DetectionResult.Success;
                }
                catch ( InvalidDataException ide )
                {
                    // Invalid data inside a digest counts as damage and is logged, but the
                    // fallback is not tried.
                    mediaFile.DetectionResult = DetectionResult.Damaged;
                    ApplicationLogger.LogSafe( EventDefinition.MediaDetector_DetectionFailed, new LoggableFileInfo( inputFile, true ), ide );
                }
            }
            catch ( OperationCanceledException ) when ( cancellationToken.IsCancellationRequested )
            {
                // Only a cancellation the caller asked for propagates. An
                // OperationCanceledException without a requested cancellation falls through to the
                // fallback or the generic handler.
                throw;
            }
            catch ( Exception fastException ) when ( this.UseFallbackMediaDetector )
            {
                // The tracker is created on the caller's builder, not under this method's node,
                // and its weight of 1000 makes the fallback dominate overall progress. It is null
                // when no builder was given.
                ProgressTracker fallbackTracker = progressNode?.CreateTracker( 1000.0 );
                // Mark progress nodes as finished because they won't report progress correctly.
                if ( myNode != null )
                {
                    // Only direct children that are trackers are completed, which closes the five
                    // fast-pass trackers wherever they stopped.
                    foreach ( ITaskProgress iTaskProgressNode in myNode.Children )
                    {
                        if ( iTaskProgressNode is ProgressTracker progressTracker )
                        {
                            progressTracker.MarkAsComplete();
                        }
                    }
                }

                try
                {
                    // The fallback's result replaces the pre-filled file entirely. Its success is
                    // logged with the fast-pass exception that caused the retry.
                    mediaFile = this.FallbackMediaDetector.DetectMediaFile(
                        inputFile, fallbackTracker, options, cancellationToken );
                    ApplicationLogger.LogSafe( EventDefinition.MediaDetector_FallbackSucceeded,
                        mediaFile.DetectionResult.ToString(), new LoggableFileInfo( inputFile, true ), fastException );
                }
                catch ( OperationCanceledException ) when ( cancellationToken.IsCancellationRequested )
                {
                    // A requested cancellation during the fallback propagates as well.
                    throw;
                }
                catch ( Exception fallbackException )
                {
                    // When both paths fail, the pre-filled file is returned as Damaged, and both
                    // exceptions are logged together.
                    mediaFile.DetectionResult = DetectionResult.Damaged;
                    AggregateException combinedException = new AggregateException(
                        "The fast media detector failed, as did the slow fallback.", fastException, fallbackException );
                    ApplicationLogger.LogSafe( EventDefinition.MediaDetector_FallbackFailed, new LoggableFileInfo( inputFile, true ), combinedException );
                }
            }
            catch ( Exception exception )
            {
                // Reached when the fallback is disabled. Any fast-pass error then ends as a
                // Damaged result instead of an exception.
                mediaFile.DetectionResult = DetectionResult.Damaged;
                ApplicationLogger.LogSafe( EventDefinition.MediaDetector_DetectionFailed, new LoggableFileInfo( inputFile, true ), exception );
            }

            return mediaFile;
        }

        /// <summary>
        /// IMediaDetector compatibility.  To get a <see cref="IProgressNodeBuilder"/> to pass as container, please use
        /// <see cref="DetectMediaFile(CancellationToken,IProgressNodeBuilder,string,MediaDetectionOptions)"/>
        /// </summary>
        public MediaFile DetectMediaFile( string inputFile, ProgressTracker progressTracker, MediaDetectionOptions options, CancellationToken cancellationToken )
        {
            // Passing no builder disables all internal progress, so the caller's tracker jumps
            // straight to complete once detection returns.
            MediaFile result = DetectMediaFile( cancellationToken, null, inputFile, options );
            progressTracker?.MarkAsComplete();
            return result;
        }
    }
}
