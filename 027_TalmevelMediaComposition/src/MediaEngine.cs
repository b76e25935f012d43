/*
 * Runs the engine's media jobs on collaborators built from one FfmpegConfig: media detection,
 * placeholder video generation, straight, podcast and primary viewer composition encodes, remuxing
 * into MP4 files or HLS folders, and canonical conversion. The encode methods share one pipeline:
 * an EncoderTask becomes a CompositionJob through CompositionEncoderTask, its video targets are
 * adjusted, panrv/panra sources are remuxed to MP4, the timeline is time-constrained and
 * corrected, and EncoderHelpers.RunCompositionJob renders it. The rendered files are then detected
 * again and passed to RemuxFiles or RemuxFilesToHls to build the final containers. Intermediate
 * files go to a ScratchSpace that each call creates and disposes itself.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Common.Media;
using Talmevel.Common.Media.ObjectModel;
using Talmevel.Common.Utilities;
using Talmevel.Log.Common;
using Talmevel.Media.Common.AudioSignals;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.Common.Encoding;
using Talmevel.Media.Common.Hls;
using Talmevel.Media.Common.Thumbnailing;
using Talmevel.Media.Composition.AudioSignals;
using Talmevel.Media.Composition.Analysis;
using Talmevel.Media.Composition.Data.V1;
using Talmevel.Media.Composition.Misc;
using Talmevel.Media.Composition.Hls;
using Talmevel.Media.Composition.Sanitization;
using Talmevel.Media.Ffmpeg;
using Talmevel.Media.Ffmpeg.Hls;
using Talmevel.Media.Ffmpeg.MediaDetector;
using Talmevel.Media.Ffmpeg.Thumbnailing;
using Talmevel.Media.MediaDetection;
using Talmevel.Media.Thumbnailing;
using Talmevel.Media.Properties;
using Talmevel.Numerics.Int2;
using Talmevel.Numerics.Time;
using Talmevel.Server.Services;
using Talmevel.Settings;
using Talmevel.Shared;
using Talmevel.Shared.Locations;
using Talmevel.Shared.Media;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;
using Talmevel.Tasks.Common;

#endregion

namespace Talmevel.Media.Composition
{
    /// <summary>
    /// Implements IMediaEngine. The detector, sanitizer factory, HLS probe, thumbnailer and remux
    /// utility are created once in the constructor and shared by every call on the instance.
    /// </summary>
    public class MediaEngine : IMediaEngine
    {
        /// <summary>
        /// Has a protected internal setter, so the encoder built in the constructor can be
        /// replaced. ConvertToCanonical and CreateAudioHistogram are the members that delegate to
        /// it.
        /// </summary>
        public IEncoder Encoder { get; protected internal set; }
        /// <summary>
        /// Starts from the DefaultProgressUpdateInterval application setting and can be changed per
        /// instance.
        /// </summary>
        public TimeSpan ProgressUpdateInterval { get; set; } = SettingsProvider<Properties.Settings>.Default.DefaultProgressUpdateInterval;
        public FfmpegConfig FfmpegConfig { get; }
        /// <summary>
        /// Performs the ffmpeg remuxes used by RemuxFiles and RemuxFilesToHls. It has no setter,
        /// unlike Encoder and MediaDetector.
        /// </summary>
        private FfmpegUtil FfmpegUtil { get;  }
        /// <summary>
        /// Each composition encode passes this factory to a new AudioGainCache, so a replacement
        /// factory affects the gain handling of later encodes.
        /// </summary>
        public IVolumeNormalizerFactory VolumeNormalizerFactory { get; internal set; } = new VolumeNormalizerFactory();

        /// <summary>
        /// Every collaborator gets the same FfmpegConfig, so all ffmpeg and ffprobe work by this
        /// engine uses one configuration.
        /// </summary>
        public MediaEngine(FfmpegConfig ffmpegConfig)
        {
            // Kept so that later encodes can build Thumbnailer instances with the same
            // configuration.
            this.FfmpegConfig = ffmpegConfig;
            this.Encoder = new FfmpegEncoder(ffmpegConfig);
            this.SanitizerFactory = new SanitizerFactory(ffmpegConfig);
            this.MediaDetector = new FfprobeMediaDetector(ffmpegConfig);
            this.HlsProbe = new HlsProbe(ffmpegConfig);
            this.Thumbnailer = new FfmpegThumbnailer(ffmpegConfig);
            this.FfmpegUtil = new FfmpegUtil(ffmpegConfig);
        }

        public IHlsProbe HlsProbe { get; }

        /// <summary>
        /// Also used by EncoderHelpers.RunCompositionJob and by every post-encode detection in this
        /// class, so replacing it changes how all outputs are read back.
        /// </summary>
        public IMediaDetector MediaDetector { get; protected internal set; }

        public ISanitizerFactory SanitizerFactory { get; }

        public IThumbnailer Thumbnailer { get; }

        /// <summary>
        /// Only the local path is handed to the detector, with standard detection options.
        /// </summary>
        public MediaFile DetectMediaFile(string localFilePath, string contentStoreObjectKey, CancellationToken token)
        {
            return this.MediaDetector.DetectMediaFile(localFilePath, null, MediaDetectionOptions.Standard, token);
        }

        /// <summary>
        /// Renders a low-bitrate placeholder video of the given size and duration and writes it as
        /// an MP4, an HLS folder, or both.
        /// </summary>
        public void GenerateEmptyVideo
            (TimeSpan duration
            , Size size

            // If null, an empty hls folder will still be created
            , string mp4File
            , string hlsFolder
            , ProgressTracker encodeProgress
            , IProgressNodeBuilder hlsRemuxProgress
            , bool useFfmpegForHlsRemux
            , bool useFragmentedHls)
        {
            // A zero or negative duration is rejected before anything is written.
            ChkArg.IsTrue(duration > TimeSpan.Zero, "The duration should be greater than zero.");
            ChkArg.IsNotNull(size, nameof(size));
            // At least one output is required. If only an HLS folder is given, the MP4 is still
            // produced as an intermediate file in scratch space.
            ChkExpect.IsTrue(mp4File != null || hlsFolder != null, "Neither an mp4 file nor an hls folder was given.");
            // Stays null when the caller supplies an MP4 path, so the finally block has nothing to
            // dispose in that case.
            ScratchSpace scratch = null;
            try
            {
                if (mp4File == null)
                {
                    // The temporary MP4 lives in this scratch space and is used only as the HLS
                    // remux source.
                    scratch = new ScratchSpace();
                    mp4File = Path.Combine(scratch.Path, "encode.mp4");
                }

                // One H.264 target at 2 fps, constant bitrate of 204800 with a cap of 409600,
                // CAVLC entropy coding, no B-frames and very low quality. The GOP length in
                // milliseconds is rounded to the nearest whole value from the H264GopDuration
                // setting, for example 2000.4 ms gives 2000 and 2000.5 ms gives 2001.
                EncodingTarget encodingTarget = new EncodingTarget
                    ( "video_0"
                    , null
                    , new VideoEncodingTarget
                        ( bitrate: 204800
                        , bitrateMode: VideoBitrateMode.ConstantBitrate
                        , codec: VideoCodec.H264
                        , entropyMode: VideoEntropyMode.Cavlc
                        , framerate: 2f
                        , gopDuration: (int)(.5 + SettingsProvider<Talmevel.Media.Properties.Settings>.Default.H264GopDuration.TotalMilliseconds)
                        , level: EncodeSink.Defaults.H264Level
                        , maxBitrate: 409600
                        , profile: EncodeSink.Defaults.H264Profile
                        , quality: EncodingQuality.VeryLow
                        , size: VideoSize.From(size)
                        , useBframes: false
                        ));
                // The segment duration setting is rounded to the nearest whole second: 6.4 s gives
                // (int)6.9 = 6 and 6.5 s gives 7. The container carries only the single video
                // target, identified by its id.
                ContainerTarget containerTarget = new ContainerTarget(MediaContainerType.Mp4, mp4File, new List<string> { encodingTarget.Id }, (int)(.5 + SettingsProvider<Talmevel.Media.Properties.Settings>.Default.HlsSegmentDuration.TotalSeconds));
                // The timeline takes the target's size and the duration converted to nanoseconds.
                // No clips are added to it.
                CompositionJob job = new CompositionJob(new List<ContainerTarget> { containerTarget }, new List<EncodingTarget> { encodingTarget }, new Timeline(encodingTarget.Video.Size, Talmevel.Numerics.Time.Util.TimeSpanToNanos(duration)));
                // Progress is reported only when an encode tracker is supplied. Both session and
                // delivery ids are passed as Guid.Empty.
                EncoderHelpers.RunCompositionJob(nameof(GenerateEmptyVideo), job, encodeProgress?.ToProgressSettings(), Guid.Empty, Guid.Empty, this.MediaDetector);
                // A header-only detection is enough, because the result is used only as the HLS
                // remux input.
                var mp4 = this.MediaDetector.DetectMediaFile(mp4File, null, MediaDetectionOptions.HeaderOnly, default);
                if (hlsFolder == null)
                {
                    // When no HLS folder is wanted, the HLS progress branch is completed at once
                    // so that any parent progress can still reach its end.
                    hlsRemuxProgress?.CreateTracker()?.MarkAsComplete();
                }
                else
                {
                    // Audio is omitted. The remux honours the caller's ffmpeg and fragmented-HLS
                    // flags, and fragmented output needs ffmpeg.
                    RemuxFilesToHls(hlsRemuxProgress, new[] { mp4 }, hlsFolder, true, default, useFfmpegForHlsRemux, new LoggingContext(), useFragmentedHls);
                }
            }
            finally
            {
                // Runs whether or not encoding succeeded, so the scratch space created for a
                // temporary MP4 is always released.
                SafeDisposable.Dispose(scratch);
            }
        }

        /// <summary>
        /// Speedily construct a single file from a set of files that share the same container type and a synchronized timeline.
        /// </summary>
        /// <param name="sourceFiles">The files to remux.</param>
        /// <param name="targetType">The type of file to create.</param>
        /// <param name="outputFilePrefix">The path stem to use when creating the target file location.</param>
        /// <returns>Returns the full path to the remuxed file.</returns>
        public string PerformStraightEncode(ProgressTracker progressTracker, IEnumerable<MediaFile> sourceFiles, MediaQualityLevels mediaQualityLevels, MediaFileType targetType, string outputFilePrefix, bool useFfmpegForHlsRemux, bool useBframes, VideoEntropyMode videoEntropyMode, bool useFragmentedHls)
        {
            // Every intermediate file goes under this scratch space. Only the final destination,
            // which is built from the caller's prefix, stays after the call.
            using (ScratchSpace scratch = new ScratchSpace())
            {
                // A caller without a tracker gets a private one, so the composition run always has
                // progress settings to report to.
                progressTracker = progressTracker ?? new ProgressTracker();

                // The extension is taken from the enum name, so only the two values that give a
                // usable path are accepted.
                ChkArg.IsTrue(targetType == MediaFileType.mp4 || targetType == MediaFileType.hls, $"Only MP4 and HLS output are currrently supported, request for {targetType} was received");
                // The extension comes from the enum name. For MP4 the path ends in ".mp4", and for
                // HLS it is a folder path ending in ".hls".
                string destinationFile = $"{outputFilePrefix}.{targetType}";

                // Preconditions
                ChkArg.IsNotNullOrEmpty(sourceFiles, nameof(sourceFiles));
                // A source holding both audio and video counts once in each tally. For example, a
                // single A/V MP4 gives audio 1, video 1 and a sum of 2.
                int audioFileCount = sourceFiles.Count(f => f.HasAudio);
                int videoFileCount = sourceFiles.Count(f => f.HasVideo);
                ChkArg.IsGreaterThanOrEqualTo(1, audioFileCount, $"Cannot remux multiple audio files together, found {audioFileCount}");
                ChkArg.IsGreaterThanOrEqualTo(1, videoFileCount, $"Cannot remux multiple video files together, found {videoFileCount}");
                ChkArg.IsGreaterThan(audioFileCount + videoFileCount, 0, $"Remux sources must have at least one audio or video file, found {audioFileCount + videoFileCount}");
                sourceFiles.ForEach(file => ChkArg.IsNotNull(file.Location, "Could not find filefile.Location"));
                ChkArg.IsNotNullOrWhiteSpace(destinationFile, nameof(destinationFile));
                // The destination is checked before any encoding, so an existing output fails fast
                // and no render time is spent.
                ChkArg.IsFalse(File.Exists(destinationFile), "Destination file must not exist: " + destinationFile);

                // When several sources qualify, the first source with audio and the first with
                // video are chosen. A single A/V file can be both.
                MediaFile audioFile = sourceFiles.Where(f => f.HasAudio).FirstOrDefault();
                MediaFile videoFile = sourceFiles.Where(f => f.HasVideo).FirstOrDefault();
                // The stream id and container type are taken from the audio file when there is
                // one, and otherwise from the video file. Guid.Empty and ContainerType.None act as
                // "not found" and are rejected.
                Guid streamId = (audioFile != null ? audioFile.StreamId : videoFile?.StreamId) ?? Guid.Empty;
                ChkArg.IsNotGuidEmpty(streamId, "Could not find a stream id for the provided media files, which is currently required");
                ContainerType containerType = (audioFile != null ? audioFile.ContainerType : videoFile?.ContainerType) ?? ContainerType.None;
                ChkArg.AreNotEqual(containerType, ContainerType.None, $"Could not find a valid container type for the input files. Found {containerType}");
                // With separate audio and video files, both must share one container type and one
                // stream id so that they can form a single timeline element.
                if (audioFile != null && videoFile != null)
                {
                    ChkArg.AreEqual(audioFile.ContainerType, videoFile.ContainerType, $"Currently only identical containers can be used for the encode source. Found {audioFile.ContainerType} and {videoFile.ContainerType}");
                    ChkArg.AreEqual(audioFile.StreamId, videoFile.StreamId, $"Currently only identical containers can be used for the encode source. Found {audioFile.ContainerType} and {videoFile.ContainerType}");
                }

                // A single timeline element that plays the chosen audio and video unchanged.
                // Volume normalisation is disabled and lower-bitrate purging is off.
                TimelineElement straightRemuxTimelineElement = new TimelineElement()
                {
                    FileAudio = audioFile,
                    FilenameAudio = audioFile?.Location,
                    FilenameVideo = videoFile?.Location,
                    FileVideo = videoFile,
                    PrimaryLowerBitratePurged = false,
                    NormalizeVolume = false,
                    StreamPublicID = streamId,
                    Type = MediaTypesHelper.Convert(containerType),
                    Segments = new[]
                    {
                        new Talmevel.Shared.Types.DeprecatedSegment
                        {
                            // The segment starts at zero and runs for the duration given by
                            // GetShortestTrackDuration over all sources. For audio of 60.2 s and
                            // video of 60.0 s, that trims both to the shared 60.0 s span if the
                            // shortest track is used.
                            Start = 0,
                            End = MediaFile.GetShortestTrackDuration(sourceFiles).TotalSeconds,
                            Offset = null,
                            RelativeStart = 0,
                            StreamPublicID = streamId,
                        }
                    },
                };

                // A synthetic viewer-encode task with no delivery, no parent session and no
                // content store. The CompositionEncoderTask conversion below reads its quality
                // settings, media files and timeline elements.
                EncoderTask task = new EncoderTask()
                {
                    AllowSlidesAndSecondaryInSameSegment = false,
                    ContentStoreArguments = null,
                    DebugOverrideContentStoreArguments = null,
                    DeliveryID = 0,
                    DeliveryPublicID = Guid.Empty,
                    EditEncodeQualitySettings = H264EncoderConfigurationSettings.QUALITY_FACTOR_Video_HQWithLowerNoise,
                    EnableHLSExternalAudio = false,
                    FastPodcastEncodeSettings = null,
                    GenerateDownloadVersionsForPodcast = false,
                    GenerateStreamingVersionsForPodcastAndTablet = false,
                    MediaFiles = sourceFiles.ToArray(),
                    MediaQualityLevels = mediaQualityLevels,
                    OutputTypes = new List<MediaFileType>() { MediaFileType.mp4 },
                    ParentSessionPublicID = Guid.Empty,
                    SecondaryEditHLSStreamExists = false,
                    TaskType = TaskTypeIds.ViewerEncode,
                    TimelineElements = new[] { straightRemuxTimelineElement },
                    TranscriptionRequestJobId = null,
                    VideoEncodeQualitySettings = H264EncoderConfigurationSettings.QUALITY_FACTOR_Video_Mobile,
                    VideoPodcastSettings = new VideoPodcastSettings { type = VideoPodcastType.PrimaryEncoding },
                    VSPVideoBitrate = 0,
                };
                // Separate scratch outputs are created for audio (m4a) and video (mp4), but only
                // for the kinds of media that are present. A null path tells the composition job
                // to skip that output.
                string audioFilePath = audioFile != null ? scratch.UniqueFilePath(MediaFileType.m4a.ToString()) : null;
                string videoFilePath = videoFile != null ? scratch.UniqueFilePath(MediaFileType.mp4.ToString()) : null;
                // The job is built with the scratch folder as its working path, plus a fresh
                // thumbnailer and a fresh gain cache for this call.
                CompositionJob job = Talmevel.Media.Composition.Analysis.CompositionEncoderTask.FromEncoderTask(scratch.Path, null, task, this, new Thumbnailer(FfmpegConfig), new AudioGainCache(this.VolumeNormalizerFactory)).CompositionJob(audioFilePath, videoFilePath);

                // Overwrite bframes and cabac settings that were set with QUALITY_FACTOR_Video_Mobile
                foreach (EncodingTarget encodingTarget in job.Encodings)
                {
                    // Audio-only targets have no Video section, so they keep their settings.
                    if (encodingTarget.Video != null)
                    {
                        encodingTarget.Video.UseBframes = useBframes;
                        encodingTarget.Video.EntropyMode = videoEntropyMode;
                    }
                }

                // Convert panrv and panra files to mp4
                RemuxCompositionJobPanrFiles(scratch, task.MediaFiles, job);

                // Time must be constrained before invoking WorkaroundNonzeroPtsBegin()
                Dictionary<string, MediaDiscovery> mediaDiscoveries = new Dictionary<string, MediaDiscovery>();
                // An empty discovery map is passed in. Unlike the primary viewer encode, this
                // method does not use it afterwards.
                job.Timeline.ConstrainTimeByFileSources(mediaDiscoveries);
                // Maps each source location to its MediaFile for the nonzero-PTS correction. A
                // repeated location keeps the later file.
                var remuxedDecodedSourceFile = new Dictionary<string, MediaFile>();
                // Construct a dictionary of MediaFiles.
                foreach (MediaFile sourceFile in task.MediaFiles ?? new MediaFile[0])
                {
                    remuxedDecodedSourceFile[sourceFile.Location] = sourceFile;
                }
                // Runs after time constraining, as the preceding comment requires.
                job.Timeline.WorkaroundNonzeroPtsBegin(scratch, this, remuxedDecodedSourceFile);

                // This is the only step that reports to the caller's tracker. The remuxes below
                // run without progress.
                EncoderHelpers.RunCompositionJob(nameof(PerformStraightEncode), job, progressTracker.ToProgressSettings(), task.ParentSessionPublicID, task.DeliveryPublicID, this.MediaDetector);

                // If the audio/video exists, detect media from it
                List<MediaFile> mediaFiles = new List<MediaFile>();
                // The outputs are read back from disk so that the remux works from their actual
                // track data and not from the planned targets.
                if (audioFilePath != null)
                {
                    mediaFiles.Add(this.MediaDetector.DetectMediaFile(audioFilePath, null, MediaDetectionOptions.Standard, default));
                }
                if (videoFilePath != null)
                {
                    mediaFiles.Add(this.MediaDetector.DetectMediaFile(videoFilePath, null, MediaDetectionOptions.Standard, default));
                }

                // Both branches combine the separate audio and video results into the caller's
                // destination. The HLS branch returns the manifest path, but this method still
                // returns the folder path.
                if (targetType == MediaFileType.mp4)
                {
                    RemuxFiles(null, mediaFiles, destinationFile, omitAudio: false, omitVideo: false, token: default);
                }
                else if (targetType == MediaFileType.hls)
                {
                    RemuxFilesToHls(null, mediaFiles, destinationFile, omitAudio: false, token: default, useFfmpeg: useFfmpegForHlsRemux, loggingContext: new LoggingContext(), fragmented: useFragmentedHls);
                }
                else
                {
                    // Unreachable after the target-type check above, but it keeps the branches
                    // exhaustive.
                    throw new NotImplementedException($"Only hls and mp4 output are currently supported");
                }

                return destinationFile;
            }
        }

        /// <summary>
        /// Renders a podcast from an encoder task, then remuxes the result into an MP4 download
        /// and/or an HLS streaming folder. It returns every file it created and reports through the
        /// out parameters what was produced.
        /// </summary>
        public IEnumerable<string> PerformPodcastEncode
            ( EncoderTask task
            , bool enforceColorimetryOnGesTimeline
            , ProgressSettings progressSettings
            , ScratchSpace scratch
            , string audioPodcastFilePrefix
            , string videoPodcastFilePrefix
            , bool useFfmpegForHlsRemux
            , bool useBframes
            , VideoEntropyMode videoEntropyMode
            , double bitrateScalarForCabacWithBframes
            , bool useFragmentedHls
            , out MediaFileType videoDownloadPodcastType
            , out MediaFileType? videoStreamingPodcastType
            , out MediaFileType? audioPodcastType
            , out PodcastDetails podcastDetails
            )
        {
            // scratch1 holds only the remuxed panr sources. The composition job itself works under
            // the caller's scratch path.
            using (ScratchSpace scratch1 = new ScratchSpace())
            {
                ChkArg.IsNotNull(task, nameof(task));
                ChkArg.IsNotNull(videoPodcastFilePrefix, nameof(videoPodcastFilePrefix));

                // The out parameters are set before any early return, so callers always get
                // defined values: unknown, null, null and Uninitialized when nothing is encoded.
                var filesCreated = new List<string>();
                videoDownloadPodcastType = MediaFileType.unknown;
                videoStreamingPodcastType = null;
                audioPodcastType = null;
                podcastDetails = PodcastDetails.Uninitialized;

                // This code is highly dependent on the type and only supports this type at the moment.
                ChkExpect.AreEqual(EncodeTargetTypes.VideoStreamingPodcastFileType, MediaFileType.hls, "Only HLS streaming files are supported");
                // This code is highly dependent on the type and only supports this type at the moment.
                ChkExpect.AreEqual(EncodeTargetTypes.VideoDownloadPodcastFileType, MediaFileType.mp4, "Only MP4 downloadable output files are supported");

                // A task without timeline elements, or without any audio or video tracks, yields
                // an empty list and no encode.
                if (task.TimelineElements.Length == 0 || (!task.HasAudioTracks && !task.HasVideoTracks))
                {
                    return filesCreated;
                }
                CompositionEncoderTask compositionTask = Talmevel.Media.Composition.Analysis.CompositionEncoderTask.FromEncoderTask(scratch.Path, null, task, this, new Thumbnailer(FfmpegConfig), new AudioGainCache(this.VolumeNormalizerFactory));
                // This is checked again after conversion, because the composition task may find no
                // usable audio or video even though the task reported tracks.
                if (!compositionTask.ContainsAudio && !compositionTask.ContainsVideo)
                {
                    return filesCreated;
                }

                // The flags combine. A task with both kinds of media ends up with AudioOnly and
                // VideoOnly set together.
                if (compositionTask.ContainsAudio)
                {
                    podcastDetails |= PodcastDetails.AudioOnly;
                }

                if (compositionTask.ContainsVideo)
                {
                    podcastDetails |= PodcastDetails.VideoOnly;
                }
                string audioDestinationFile = null;
                string videoDestinationFile = null;

                // A separate audio podcast is published only when a prefix is given. Its file, for
                // example "prefix.mp4", is the only audio output added to the returned list.
                if (compositionTask.ContainsAudio && !String.IsNullOrEmpty(audioPodcastFilePrefix))
                {
                    ChkExpect.AreEqual(EncodeTargetTypes.AudioPodcastFileType, MediaFileType.mp4, nameof(EncodeTargetTypes.AudioPodcastFileType));
                    audioPodcastType = EncodeTargetTypes.AudioPodcastFileType;   // valid extensions are m4v or m4a
                    audioDestinationFile = $"{audioPodcastFilePrefix}.{MediaFileType.mp4}";
                    filesCreated.Add(audioDestinationFile);
                }

                // Without an audio prefix, the audio still has to be rendered so it can be muxed
                // into the video outputs. It goes to "<videoPrefix>.m4a", which is not reported as
                // a created file.
                if (compositionTask.ContainsAudio && audioDestinationFile == null)
                {
                    audioDestinationFile = videoPodcastFilePrefix + ".m4a";
                }

                if (compositionTask.ContainsVideo)
                {
                    // m4v extension is used by HLS folder publishing (see GenClient::Publish) which looks for
                    // video_podcast.m4v to generate the relative URL that points to the podcast.
                    videoDestinationFile = videoPodcastFilePrefix + ".m4v";
                }

                // The job gets one output per media kind. A null destination means that kind is
                // not rendered.
                var job = compositionTask.CompositionJob(audioDestinationFile, videoDestinationFile);

                // Overwrite bframes and cabac settings that were set with QUALITY_FACTOR_Video_Mobile
                foreach (EncodingTarget encodingTarget in job.Encodings)
                {
                    if (encodingTarget.Video != null)
                    {
                        encodingTarget.Video.UseBframes = useBframes;
                        encodingTarget.Video.EntropyMode = videoEntropyMode;

                        // CABAC with B-frames scales the target bitrate, rounded to the nearest
                        // integer. For example, 1,000,000 × 1.25 gives (int)(1,250,000.5) =
                        // 1,250,000.
                        if (useBframes && videoEntropyMode == VideoEntropyMode.Cabac)
                        {
                            // Checked only when scaling applies, so a non-positive scalar is
                            // harmless for other settings.
                            ChkExpect.IsTrue(bitrateScalarForCabacWithBframes > 0, "The bitrate scalar for cabac with b-frames must be a positive number.");
                            encodingTarget.Video.Bitrate = (int)(.5 + encodingTarget.Video.Bitrate * bitrateScalarForCabacWithBframes);
                        }
                    }
                }

                // Convert panrv and panra files to mp4
                if (!task.UsePanrForGstreamerEncode)
                {
                    // Skipped when the task asks for panr files to be used directly by the
                    // GStreamer encode.
                    RemuxCompositionJobPanrFiles(scratch1, task.MediaFiles, job);
                }

                // Time must be constrained before the timeline is scanned for errors
                Dictionary<string, MediaDiscovery> mediaDiscoveries = new Dictionary<string, MediaDiscovery>();
                job.Timeline.ConstrainTimeByFileSources(mediaDiscoveries);

                // Any invalid projection aborts before rendering, with the count in the message.
                int invalidTimeProjectionCount = job.Timeline.CheckForInvalidTimeProjections();
                if (invalidTimeProjectionCount > 0)
                {
                  throw new ApplicationException($"Detected {invalidTimeProjectionCount} invalid time projections.");
                }

                // There's been a request to enforce a specific colorimetry matching on the request timeline, e.g. for viewer source files with a known colorimetry.
                job.EnforceColorimetryOnGesTimeline = enforceColorimetryOnGesTimeline;

                // Progress goes straight to the caller's settings. The remuxes after it report
                // nothing.
                EncoderHelpers.RunCompositionJob(nameof(PerformPodcastEncode), job, progressSettings, task.ParentSessionPublicID, task.DeliveryPublicID, this.MediaDetector);

                // Each rendered file is detected so the remux gets full track metadata. The video
                // is listed before the audio in the remux inputs.
                var audio = audioDestinationFile != null ? MediaDetector.DetectMediaFile(audioDestinationFile, null, MediaDetectionOptions.Standard, default) : null;
                var video = videoDestinationFile != null ? MediaDetector.DetectMediaFile(videoDestinationFile, null, MediaDetectionOptions.Standard, default) : null;
                var mediaFiles = new List<MediaFile>();
                if (video != null)
                {
                    mediaFiles.Add(video);
                }
                if (audio != null)
                {
                    mediaFiles.Add(audio);
                }

                // 2.0 bug 19429: always generate SD downloads (and 1.8 backwards compatibility)
                if (task.GenerateDownloadVersionsForPodcast ?? true)
                {
                    // Runs when GenerateDownloadVersionsForPodcast is true or unset, since a null
                    // value is treated as true. The download is "<videoPrefix>.mp4" and combines
                    // video and audio.
                    string mp4Path = $"{videoPodcastFilePrefix}.{MediaFileType.mp4}";
                    RemuxFiles(null, mediaFiles, mp4Path, omitAudio: false, omitVideo: false, token: default);
                    // Only from video downloads (m4v)
                    videoDownloadPodcastType = EncodeTargetTypes.VideoDownloadPodcastFileType;
                    filesCreated.Add(mp4Path);
                }

                // Streaming output goes to the folder "<videoPrefix>.hls". Every file under it, in
                // any subfolder, is added to the returned list.
                if (task.GenerateStreamingVersionsForPodcastAndTablet)
                {
                    string hlsPath = videoPodcastFilePrefix + ".hls";
                    RemuxFilesToHls(null, mediaFiles, hlsPath, omitAudio: false, token: default, useFfmpeg: useFfmpegForHlsRemux, loggingContext: new LoggingContext { SessionPublicId = task.ParentSessionPublicID }, fragmented: useFragmentedHls);
                    var hlsFiles = Directory.EnumerateFiles(hlsPath, "*", SearchOption.AllDirectories);
                    foreach (string hlsFile in hlsFiles)
                    {
                        filesCreated.Add(hlsFile);
                    }
                    // Set only after the HLS remux has finished without throwing.
                    videoStreamingPodcastType = EncodeTargetTypes.VideoStreamingPodcastFileType;
                }

                return filesCreated;
            }
        }

        /// <summary>
        /// Copies a single-track source into an m4a or m4v container and reports one progress
        /// update when it is done.
        /// </summary>
        public string PerformRemuxRawSampleFile(MediaFile sourceFile, ProgressSettings progressSettings, ScratchSpace sourceScratch, string outputPrefix)
        {
            ChkArg.IsNotNull(sourceFile, nameof(sourceFile));
            // A private tracker, so that completion can be turned into a percentage for the
            // optional callback below.
            ProgressTracker progress = new ProgressTracker(1, 0);

            // A source with a null track list counts as zero tracks of that kind.
            int audioContentCount = sourceFile?.AudioContents?.Count ?? 0;
            int videoContentCount = sourceFile?.VideoContents?.Count ?? 0;
            // Exactly one track in total is allowed: one audio and no video, or one video and no
            // audio.
            ChkExpect.IsTrue((audioContentCount == 1 || videoContentCount == 1) && (audioContentCount + videoContentCount == 1), "Source should have exactly one audio track or exactly one video track.");
            ChkExpect.IsTrue(audioContentCount + videoContentCount == 1, "The source file cannot have more than one track.");

            // The extension follows the track kind. With prefix "out", an audio track gives
            // "out.m4a" and a video track gives "out.m4v".
            string outIsFullPath = outputPrefix + (audioContentCount == 1 ? ".m4a" : ".m4v");
            this.RemuxFiles(progress, new[] { sourceFile }, outIsFullPath, false, false, default);
            if (progressSettings != null && progressSettings.Callback != null)
            {
                // Tracker progress is scaled to a percentage, so a completed remux reports 100 if
                // the tracker reads 1 on completion.
                progressSettings.Callback(new EncodeProgress((float)(progress.Progress * 100), DateTime.UtcNow));
            }
            return outIsFullPath;
        }

        /// <summary>
        /// Speedily construct a single file from a set of files that share the same container type and a synchronized timeline.
        /// </summary>
        /// <param name="sources">The files to remux.</param>
        /// <param name="destFile">The file to create.</param>
        /// <param name="omitAudio">Whether to omit all audio streams.</param>
        /// <param name="omitVideo">Whether to omit all video streams.</param>
        public MediaFile RemuxFiles(ProgressTracker progress, IEnumerable<MediaFile> sources, string destFile, bool omitAudio, bool omitVideo, CancellationToken token)
        {
            // Preconditions
            ChkArg.IsNotNullOrEmpty(sources, nameof(sources));
            // These tallies count sources with each media kind, and a source with both counts in
            // each. They also decide below which track lists are copied to the result.
            int audioFileCount = sources.Count(f => f.HasAudio);
            int videoFileCount = sources.Count(f => f.HasVideo);
            ChkArg.IsGreaterThanOrEqualTo(1, audioFileCount, $"Cannot remux multiple audio files together, found {audioFileCount}");
            ChkArg.IsGreaterThanOrEqualTo(1, videoFileCount, $"Cannot remux multiple video files together, found {videoFileCount}");
            ChkArg.IsGreaterThan(audioFileCount + videoFileCount, 0, $"Remux sources must have at least one audio or video file, found {audioFileCount + videoFileCount}");
            sources.ForEach(file => ChkArg.IsNotNull(file.Location, "Could not find filefile.Location"));
            ChkArg.IsNotNullOrWhiteSpace(destFile, nameof(destFile));
            // The destination must not already exist, even though the remux below overwrites it
            // (ffmpeg -y). A leftover file from an earlier run is therefore rejected instead
            // of being silently replaced.
            ChkArg.IsFalse(File.Exists(destFile), "Destination file must not exist: " + destFile);

            // Only the source paths reach ffmpeg, and timestamps are not preserved. Progress moves
            // only from not started to complete.
            this.FfmpegUtil.Remux(sources.Select(mf => mf.Location).ToArray(), destFile, omitAudio: omitAudio, omitVideo: omitVideo, preserveTimestamps: false);
            progress?.MarkAsComplete();

            // The result is built from the sources' metadata and not by detecting the new file.
            // The container type comes from the destination extension, and the track lists come
            // from the first matching source.
            MediaFile mediaFile = new MediaFile();
            mediaFile.Location = destFile;
            mediaFile.ContainerType = ContainerTypeHelper.GetContainerTypeFromExtension(Path.GetExtension(destFile));

            if (audioFileCount > 0 && !omitAudio)
            {
                // Deep clones are used, so changing the returned track data does not change the
                // source MediaFile objects.
                mediaFile.AudioContents = sources.First(mf => mf.HasAudio).AudioContents.Select(ac => ac.DeepClone()).ToList();
            }

            if (videoFileCount > 0 && !omitVideo)
            {
                mediaFile.VideoContents = sources.First(mf => mf.HasVideo).VideoContents.Select(vc => vc.DeepClone()).ToList();
            }

            return mediaFile;
        }

        /// <summary>
        /// Builds an HLS folder from the sources and returns the path of its master manifest. M4V
        /// inputs are first remuxed to MP4 copies in scratch space.
        /// </summary>
        public string RemuxFilesToHls(IProgressNodeBuilder progressNode, IEnumerable<MediaFile> sourceFiles, string destFolder, bool omitAudio, CancellationToken token, bool useFfmpeg, LoggingContext loggingContext, bool fragmented)
        {
            ChkArg.IsNotNull(sourceFiles, nameof(sourceFiles));
            ChkArg.IsNotNullOrWhiteSpace(destFolder, nameof(destFolder));
            ChkArg.IsNotNull(loggingContext, nameof(loggingContext));
            // The fragmented MP4 variant exists only in the ffmpeg path, so this combination is
            // rejected before any work starts.
            ChkArg.IsFalse(fragmented && !useFfmpeg, $"Fragmented mp4 is only available when using ffmpeg.");

            // Destination manifest path
            string manifestPath = Path.Combine(destFolder, FileLocations.HlsMasterManifestFilename);

            // Working on clones lets the M4V rewrite below change Location and ContainerType
            // without touching the caller's objects.
            List<MediaFile> sourceFilesExtracted = sourceFiles.Select(mf => mf.DeepCloneWithoutMediaStream()).ToList();
            // Checked after cloning, so an empty source list fails here with a clear argument
            // error.
            ChkArg.IsNotNullOrEmpty(sourceFilesExtracted, nameof(sourceFilesExtracted));

            // Transform all ".m4v" paths to ".mp4"
            using (ScratchSpace scratch = new ScratchSpace())
            {
                foreach (MediaFile mediaFile in sourceFilesExtracted)
                {
                    // Only M4V inputs are converted. Every other container is handed to the HLS
                    // step as it is.
                    if (mediaFile.ContainerType == ContainerType.M4v)
                    {
                        string dst_ext = ".mp4";
                        string filename = Path.GetFileNameWithoutExtension(mediaFile.Location);
                        // The copy keeps the source's base name with an .mp4 extension inside this
                        // call's scratch space, which exists until the HLS step below is done.
                        string mp4File = scratch.GetFullPath($"{filename}{dst_ext}");
                        RemuxFiles(null, new[] { mediaFile }, destFile: mp4File, omitAudio: false, omitVideo: false, token: token);
                        mediaFile.Location = mp4File;
                        mediaFile.ContainerType = ContainerType.MP4;
                    }
                }

                // The ffmpeg path gets the HLS probe and the caller's progress node and logging
                // context.
                if (useFfmpeg)
                {
                    this.FfmpegUtil.RemuxToMixedHls(token, progressNode, sourceFilesExtracted, destFolder, omitAudio, this.HlsProbe, true, loggingContext, fragmented);
                }
                else
                {
                    // The alternative path builds a mixed HLS remux job and runs it under a
                    // timeout.
                    var job = HlsRemuxJob.ForMixedHlsRemux(sourceFilesExtracted.ToList(), omitAudio, destFolder);
                    // The timeout is 20 s plus a tenth of the longest track among the sources. For
                    // a 600 s source that is 20 + 60 = 80 s.
                    var timeout = TimeSpan.FromSeconds(20 + sourceFilesExtracted.Max(mf => mf.GetLongestTrackDuration()).TotalSeconds / 10);

                    // Progress here has only two states: a tracker is created before the run and
                    // marked complete after it.
                    ProgressTracker prog = progressNode?.CreateTracker();
                    HlsRemuxJobRunner.Run(timeout, job, this.HlsProbe);
                    prog?.MarkAsComplete();
                }
            }

            // Both paths must leave the master manifest in the destination folder. The returned
            // value is that file's path, not the folder's.
            ChkExpect.IsTrue(File.Exists(manifestPath), $"After remuxing manifest path did not exist at location {manifestPath}");
            return manifestPath;
        }

        /// <summary>
        /// Converts one input into the requested canonical outputs, detects them, and returns the
        /// surviving file paths together with their MediaFile descriptions.
        /// </summary>
        public (IEnumerable<string>, IEnumerable<MediaFile>) ConvertToCanonical(MediaInputConfig mediaInput, IEnumerable<IMediaOutputConfig> mediaOutputConfigs, MediaDetectionOptions mediaDetectionOptions, IProgressNodeBuilder progressBuilder, CancellationToken token)
        {
            // Encoder has a setter, so it is checked here along with the arguments.
            ChkExpect.IsNotNull(this.Encoder, nameof(this.Encoder));
            ChkArg.IsNotNull(mediaInput, nameof(mediaInput));
            ChkArg.IsNotNull(mediaInput.File, $"{nameof(mediaInput)}.{nameof(mediaInput.File)}");
            ChkArg.IsNotNullOrEmpty(mediaOutputConfigs, nameof(mediaOutputConfigs));
            ChkArg.IsNotNull(progressBuilder, nameof(progressBuilder));

            // Create sequential progress trackers for our two steps, canonicalization and detection
            ProgressNode encodeProgress = progressBuilder.CreateNode(SettingsProvider<Properties.Settings>.Default.CanonicalizeEncodeStepProgressWeight);
            // Encoding and detection get sequential progress nodes, weighted by two application
            // settings.
            ProgressNode detectProgress = progressBuilder.CreateNode(SettingsProvider<Properties.Settings>.Default.CanonicalizeDetectionStepProgressWeight);

            // Histogram tracking
            var histOutputs = new HashSet<string>();
            // Histogram outputs are collected first so that detection can skip them, since they
            // are not media files.
            foreach (var hist in mediaOutputConfigs.Where(c => c is AudioHistogramOutputConfig))
            {
                histOutputs.Add(hist.OutputFilePath);
            }

            // Perform the actual encoding operation
            var generatedFiles = this.Encoder.ConvertToCanonical(mediaInput, mediaOutputConfigs, encodeProgress, token).ToList();

            // Do a sanity check that the correct number of output files were created
            ChkExpect.AreEqual(generatedFiles.Count, mediaOutputConfigs.Count(), "The count of encode targets generated does not match the number that was expected.");

            // We perform detection on each of the encoder outputs
            var mediaFiles = MediaDetectorHelper.DetectMany(this.MediaDetector, mediaDetectionOptions, generatedFiles.Where(outfile => !histOutputs.Contains(outfile)).ToList(), detectProgress);

            // Ensure that all the encode outputs we generated were successfully mediadetected
            var failures = mediaFiles.Where(mediaFile => mediaFile.DetectionResult != DetectionResult.Valid);
            // Any output that is not detected as Valid aborts the call, and the message lists the
            // failed locations.
            ChkExpect.IsTrue(failures == null || !failures.Any(), "Some files failed mediadetection. Failed files:" + string.Join(",", failures.Select(r => r.Location)));

            // Assert that all of the video files are HLS compatible if the output was one
            // of the remux types

            if (mediaOutputConfigs.Any(outputConfig => outputConfig is VideoRemuxOutputConfig && (outputConfig as VideoRemuxOutputConfig).OutputIsHlsIncompatible))
            {
                // If any remux config marks its output as HLS-incompatible, every detected file
                // with video is flagged, not only that config's output.
                mediaFiles.Where(mf => mf.HasVideo).ForEach(mf => mf.HLSIncompatible = true);
            }

            // Create a deduped set of MediaFiles that are known to be HLS compatible
            var mediaFilesDeduped = MediaFile.DeduplicateIdenticalBitrates(mediaFiles).ToList();
            // Locations of the files that survive deduplication of identical bitrates. Generated
            // files outside this set are dropped from the result.
            var dedupedFilePaths = new HashSet<string>(mediaFilesDeduped.Select(mf => mf.Location));

            // Prepare the results for return to the caller as the deduped set of generated mp4 encodes that do not contain HLS incompatible tracks, plus histograms
            var finalGeneratedFiles = generatedFiles.Where(gf => dedupedFilePaths.Contains(gf) || FileLocations.IsHistogramFilename(gf)).ToList();
            // The path list keeps the encoder's order. It holds deduplicated media outputs plus
            // any file that IsHistogramFilename recognises.
            return (finalGeneratedFiles, mediaFilesDeduped);
        }

        public void CreateAudioHistogram(MediaFile sourceFile, string outputHistFile, IProgressNodeBuilder progressBuilder)
        {
            // Passes the work straight to the encoder.
            Encoder.CreateAudioHistogram(sourceFile, outputHistFile, progressBuilder);
        }

        /// <summary>
        /// Renders the primary viewer MP4 from an encoder task, directly under the caller's path
        /// prefix. It then returns a MediaFile for each container in the job.
        /// </summary>
        public IEnumerable<MediaFile> PerformPrimaryViewerEncode(ProgressTracker progressTracker, EncoderTask encoderTask, bool enforceColorimetryOnGesTimeline, string outputFullPathPrefix, MediaFileType targetMediaFileType, bool useBframes, VideoEntropyMode videoEntropyMode, double bitrateScalarForCabacWithBframes)
        {
            // scratch1 holds the remuxed panr copies and the nonzero-PTS workaround files. The
            // encode outputs themselves go beside outputFullPathPrefix.
            using (ScratchSpace scratch1 = new ScratchSpace())
            {
                ChkArg.IsNotNull(encoderTask, nameof(encoderTask));
                ChkArg.IsNotNullOrWhiteSpace(outputFullPathPrefix, nameof(outputFullPathPrefix));
                // The prefix must include a directory, and that directory is created if it is
                // missing before the job writes into it.
                ChkArg.IsNotNullOrWhiteSpace(Path.GetDirectoryName(outputFullPathPrefix), "outputFullPathPrefix must have a directory, was: " + outputFullPathPrefix);   // Let the Directory.CreateDirectory() handle the checking of the directory path validity
                Directory.CreateDirectory(Path.GetDirectoryName(outputFullPathPrefix));   // Ensure the folder exists
                ChkArg.IsTrue(targetMediaFileType == MediaFileType.mp4, $"targetMediaFileType must be mp4, was {targetMediaFileType}");

                // Maps source locations to MediaFiles for WorkaroundNonzeroPtsBegin. A null
                // MediaFiles list gives an empty map, and a repeated location keeps the later
                // file.
                var decodedSources = new Dictionary<string, MediaFile>();
                foreach (MediaFile sourceFile in encoderTask.MediaFiles ?? new MediaFile[0])
                {
                    decodedSources[sourceFile.Location] = sourceFile;
                }
                // The job's working path is the output directory, and its outputs are named from
                // the full prefix.
                var job = Talmevel.Media.Composition.Analysis.CompositionEncoderTask.FromEncoderTask(Path.GetDirectoryName(outputFullPathPrefix), null, encoderTask, this, new Thumbnailer(this.FfmpegConfig), new AudioGainCache(this.VolumeNormalizerFactory)).CompositionJob(outputFullPathPrefix);

                // Overwrite bframes and cabac settings that were set with QUALITY_FACTOR_Video_Mobile
                foreach (EncodingTarget encodingTarget in job.Encodings)
                {
                    if (encodingTarget.Video != null)
                    {
                        encodingTarget.Video.UseBframes = useBframes;
                        encodingTarget.Video.EntropyMode = videoEntropyMode;

                        // Same rounding rule as in the podcast encode: the bitrate is multiplied
                        // by the scalar and rounded to the nearest integer.
                        if (useBframes && videoEntropyMode == VideoEntropyMode.Cabac)
                        {
                            ChkExpect.IsTrue(bitrateScalarForCabacWithBframes > 0, "The bitrate scalar for cabac with b-frames must be a positive number.");
                            encodingTarget.Video.Bitrate = (int)(.5 + encodingTarget.Video.Bitrate * bitrateScalarForCabacWithBframes);
                        }
                    }
                }

                // Convert panrv and panra files to mp4
                RemuxCompositionJobPanrFiles(scratch1, encoderTask.MediaFiles, job);

                // Time must be constrained before invoking Timeline.CrossfadeAllAdjacentVisualClipsByLayer()
                Dictionary<string, MediaDiscovery> mediaDiscoveries = new Dictionary<string, MediaDiscovery>();
                // This discovery map is passed on to the crossfade and backfade steps below, so
                // the same map goes through all three calls.
                job.Timeline.ConstrainTimeByFileSources(mediaDiscoveries);

                // Some source media does not have zero PTS at the beginning in an hls-ready mp4 file (remux).
                // This can cause an obvious and major AV sync problem. Until Compositor supports that, the solution (hack) is to stick an A/V file before the start of the media.
                job.Timeline.WorkaroundNonzeroPtsBegin(scratch1, this, decodedSources);

                // Mitigate source file frame duration and end frame duplication issues with 20 ms cross-fades. Do this before this.EnforceExactPresentationOfFfmpegOutputs()
                job.Timeline.CrossfadeAllAdjacentVisualClipsByLayer(mediaDiscoveries, Constants.CrossfadeDuration, true);
                // Follows the crossfades and uses the same crossfade duration constant.
                job.Timeline.BackfadeIfAppropriate(mediaDiscoveries, Constants.CrossfadeDuration);

                // There's been a request to enforce a specific colorimetry matching on the request timeline, e.g. for viewer source files with a known colorimetry.
                job.EnforceColorimetryOnGesTimeline = enforceColorimetryOnGesTimeline;

                // The caller's tracker must not be null here, because its progress settings are
                // read directly.
                EncoderHelpers.RunCompositionJob(nameof(PerformPrimaryViewerEncode), job, progressTracker.ToProgressSettings(), encoderTask.ParentSessionPublicID, encoderTask.DeliveryPublicID, this.MediaDetector);

                // Each container file named by the job is detected with standard options and no
                // content store key.
                return job.Containers.Select(s => this.DetectMediaFile(s.Filename, null, token: default));
            }
        }

        public IEnumerable<string> PerformPodcastFastpathRemux(ScratchSpace scratch, ProgressSettings progressSettings, MediaFile audioMediaFile, string audioOutputPrefix, MediaFile videoMediaFile, string videoOutputPrefix)
        {
            throw new NotImplementedException("BUGBUG 91194:(Media-side) Implement the core viewer encode worker");
        }

        /// <summary>
        /// This compensates for the lack of support in mojocomposition for panr files.
        /// In EncoderHelpers.RunCompositionJob() and for viewer encodes, the timeline decoders always deliver corrected PCM or MC.
        /// Consequently, they cannot be used in the remux pipeline. Temporarily, they must be remuxed
        /// to avoid errors.
        /// </summary>
        private void RemuxCompositionJobPanrFiles(ScratchSpace scratch, IEnumerable<MediaFile> mediaFiles, CompositionJob compositionJob)
        {
            // Each file source in the job's timeline is checked, and the matching ones are
            // repointed in place to an MP4 copy.
            foreach (FileSource source in compositionJob.Timeline.Sources)
            {
                // The extension check ignores case, so ".PANRV" matches as well.
                if (source.FileName.EndsWith(".panrv", StringComparison.OrdinalIgnoreCase) || source.FileName.EndsWith(".panra", StringComparison.OrdinalIgnoreCase))
                {
                    // The media file list is only needed, and only checked, when a panr source is
                    // actually present.
                    ChkExpect.IsNotNull(mediaFiles, nameof(mediaFiles));
                    // The match is by exact, case-sensitive location string. The first matching
                    // MediaFile is used.
                    var mediaFile = mediaFiles.Where(mf => mf.Location == source.FileName).FirstOrDefault();

                    if (mediaFile == null)
                    {
                        // A panr source with no matching MediaFile stops the job before any remux,
                        // naming the file.
                        throw new ApplicationException($"Failed to find the media file \"{source.FileName}\".");
                    }

                    // For some reason, Gq264 and flash only work with ".mp4"
                    const string dst_ext = ".mp4";
                    string filename = Path.GetFileNameWithoutExtension(source.FileName);
                    // The copy keeps the panr file's base name with an .mp4 extension in the given
                    // scratch space. The caller must keep that space alive until the job has run.
                    string mp4File = scratch.GetFullPath($"{filename}{dst_ext}");

                    // RemuxFiles rejects an existing destination, so two panr sources that share a
                    // base name cannot both be copied into the same scratch space.
                    RemuxFiles(null, new[] { mediaFile }, destFile: mp4File, omitAudio: false, omitVideo: false, token: default);
                    // The timeline now reads the MP4 copy, and later steps such as time
                    // constraining see that path in place of the panr file.
                    source.FileName = mp4File;
                }
            }
        }
    }
}
