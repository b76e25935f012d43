/*
 * The media engine contract, a facade that hands out sub-services (sanitizer factory, HLS probe,
 * media detector, volume normalizer factory, thumbnailer). It also offers detection, empty-video
 * generation, straight, podcast and primary-viewer encodes, remuxing to files or HLS, canonical
 * conversion and audio histograms. Progress goes to a tracker, a node builder or progress
 * settings, and only some members take a cancellation token.
 */
using System;
using System.Collections.Generic;
using Talmevel.Settings;
using Talmevel.Numerics.Int2;
using Talmevel.Media.Common.Encoding;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Shared;
using Talmevel.Shared.Media;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using System.Threading;
using Talmevel.Media.Error;
using Talmevel.Media.Logging;
using Talmevel.Backend.ExternalTranscoder;
using Talmevel.Media.MediaDetection;
using Talmevel.Media.Common.Thumbnailing;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Media.Common.AudioSignals;
using Talmevel.Media.Common.Hls;

namespace Talmevel.Media
{
    /// <summary>
    /// Corruption is 0 and so is the default value, and the aliases resolve to the two real
    /// members.
    /// </summary>
    public enum SanitizerType
    {
        Corruption,
        IsmFormat,

        // The names the composition engine (027) uses.
        CorruptionSanitizer = Corruption,
        ISMSanitizer = IsmFormat,
        Ism = IsmFormat,
    }

    public interface ISanitizerFactory
    {
        /// <summary>
        /// A sanitizer is returned as an IExternalTranscoder, so callers use IsTranscodeNeeded,
        /// PerformTranscode and StorageBehavior, all scoped to the given content store arguments
        /// and session.
        /// </summary>
        IExternalTranscoder CreateSanitizer(SanitizerType sanitizerType, ContentStoreArguments contentStoreArgs, Guid sessionId);
        /// <summary>
        /// These sources recognize transcoded files and rebuild their original filenames for the
        /// given store and session.
        /// </summary>
        List<IExternalTranscoderCanonicalSource> GetAllSanitizationSources(ContentStoreArguments contentStoreArgs, Guid sessionId);
        /// <summary>
        /// Unlike the other two members, this one needs no content store arguments or session.
        /// </summary>
        List<Common.Sanitization.ISanitizerStorageBehavior> GetAllStorageBehaviors();
    }

    public interface IMediaEngine
    {
        ISanitizerFactory SanitizerFactory { get; }

        IHlsProbe HlsProbe { get; }

        IMediaDetector MediaDetector { get; }

        IVolumeNormalizerFactory VolumeNormalizerFactory { get; }

        IThumbnailer Thumbnailer { get; }

        /// <summary>
        /// The Obsolete attribute makes each call site compile with a warning. Its message limits
        /// use to cases where the result is not placed in the database.
        /// </summary>
        [Obsolete("Must only be used in situations that do not place the media file in the DB. See tfs-79344")]
        MediaFile DetectMediaFile(string localPath, string contentStoreObjectKey, CancellationToken token = default);

        /// <summary>
        /// It takes both an MP4 path and an HLS folder, with separate progress for the encode and
        /// for the HLS remux. The flags choose ffmpeg for the remux and fragmented HLS.
        /// </summary>
        void GenerateEmptyVideo(TimeSpan duration, Size size, string mp4File, string hlsFolder, ProgressTracker encodeProgress, IProgressNodeBuilder hlsRemuxProgress, bool useFfmpegForHlsRemux, bool useFragmentedHls);

        string PerformStraightEncode(
            ProgressTracker progressTracker,
            IEnumerable<MediaFile> sourceFiles,
            MediaQualityLevels mediaQualityLevels,
            MediaFileType targetType,
            string outputFilePrefix,
            bool useFfmpegForHlsRemux,
            bool useBframes,
            VideoEntropyMode videoEntropyMode,
            bool useFragmentedHls);

        /// <summary>
        /// Out parameters are always assigned on a normal return, but the streaming and audio
        /// podcast types are nullable, so callers must check them before use.
        /// </summary>
        IEnumerable<string> PerformPodcastEncode(
            Server.Services.EncoderTask encoderTask,
            bool enforceColorimetryOnGesTimeline,
            ProgressSettings progressSettings,
            Talmevel.Storage.Scratch.ScratchSpace scratch,
            string audioPodcastFilePrefix,
            string videoPodcastFilePrefix,
            bool useFfmpegForHlsRemux,
            bool useBframes,
            VideoEntropyMode videoEntropyMode,
            double bitrateScalarForCabacWithBframes,
            bool useFragmentedHls,
            out MediaFileType videoDownloadPodcastType,
            out MediaFileType? videoStreamingPodcastType,
            out MediaFileType? audioPodcastType, // could be the same as the above types
            out PodcastDetails podcastDetails);

        IEnumerable<MediaFile> PerformPrimaryViewerEncode(
            ProgressTracker progressTracker,
            Server.Services.EncoderTask encoderTask,
            bool enforceColorimetryOnGesTimeline,
            string outputFullPathPrefix,
            MediaFileType targetMediaFileType,
            bool useBframes,
            VideoEntropyMode videoEntropyMode,
            double bitrateScalarForCabacWithBframes);

        string PerformRemuxRawSampleFile(
            MediaFile sourceFile,
            ProgressSettings progressSettings,
            Talmevel.Storage.Scratch.ScratchSpace sourceScratch,
            string outputPrefix);

        /// <summary>
        /// omitAudio and omitVideo drop those streams from the single destination file.
        /// </summary>
        MediaFile RemuxFiles(ProgressTracker progress,
                              IEnumerable<MediaFile> sources,
                              string destFile,
                              bool omitAudio,
                              bool omitVideo,
                              CancellationToken token);

        /// <summary>
        /// There is only an omitAudio flag here, and the token sits mid-list rather than last.
        /// </summary>
        string RemuxFilesToHls(IProgressNodeBuilder progressNode,
                                 IEnumerable<MediaFile> sourceFiles,
                                 string destFolder,
                                 bool omitAudio,
                                 CancellationToken token,
                                 bool useFfmpeg,
                                 Talmevel.Log.Common.LoggingContext loggingContext,
                                 bool fragmented);
        
        (IEnumerable<string> canonicalWarnings, IEnumerable<MediaFile> sanitizedSourceFiles) ConvertToCanonical(
            MediaInputConfig mediaInput,
            IEnumerable<IMediaOutputConfig> mediaOutputConfigs,
            MediaDetectionOptions mediaDetectionOptions,
            IProgressNodeBuilder progressBuilder,
            CancellationToken token = default);

        /// <summary>
        /// This overload takes no cancellation token, unlike IEncoder.CreateAudioHistogram.
        /// </summary>
        void CreateAudioHistogram(MediaFile sourceFile, string outputHistFile, IProgressNodeBuilder progressBuilder);
    }
}
