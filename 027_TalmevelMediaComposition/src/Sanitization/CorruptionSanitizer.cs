/*
 * Sanitizes media whose AAC audio the decoder flags as corrupt. IsTranscodeNeeded runs its cheap
 * checks first and the ffmpeg corruption scan last. PerformTranscode derives a sanitized file name
 * and a content-store key from the session id. It downloads a cached result when the key exists;
 * otherwise it runs ffmpeg to re-encode the first audio stream and uploads the output. In either
 * case the local file is probed with ffprobe to build the returned MediaFile. Any exception is
 * logged and turned into a failed OperationResult. The remaining members pass naming and shell
 * creation to CorruptionSanitizerUtil and ContainerTypeHelper.
 */
namespace Talmevel.Media.Composition.Sanitization {
    using System;
    using System.IO;
    using System.Linq;
    using Talmevel.Backend.ExternalTranscoder;
    using Talmevel.Backend.ServiceTaskWorker;
    using Talmevel.Common;
    using Talmevel.Common.Media;
    using Talmevel.Common.Media.ObjectModel;
    using Talmevel.Log.Application;
    using Talmevel.Log.Operation;
    using Talmevel.Media.Common.Sanitization;
    using Talmevel.Media.Ffmpeg;
    using Talmevel.Media.Ffmpeg.MediaDetector;
    using Talmevel.Media.MediaDetection;
    using Talmevel.Media.Sanitization;
    using Talmevel.Platform;
    using Talmevel.Shared;
    using Talmevel.Shared.Media;
    using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
    using Talmevel.Storage.ContentStore.Async;
    using Talmevel.Storage.ContentStore.Common;
    using Talmevel.Storage.Scratch;

    /// <summary>
    /// CorruptionSanitizer repairs media whose AAC audio the decoder reports as corrupt: the audio is decoded (the
    /// decoder conceals the damage) and encoded again, the video is copied. The result is cached in the session's
    /// transcodecache folder of the content store, as IsmSanitizer does.
    /// </summary>
    public class CorruptionSanitizer : IExternalTranscoder, IExternalTranscoderCanonicalSource {

        /// <summary>
        /// Opens the data content store that holds the cached sanitized files.
        /// </summary>
        public ContentStoreArguments ContentStoreArguments { get; protected set; }

        /// <summary>
        /// Part of every cache key, so results are looked up per session.
        /// </summary>
        public Guid SessionId { get; protected set; }

        /// <summary>
        /// Supplies the corruption detector, the ffmpeg encode path and the ffprobe detector.
        /// </summary>
        public FfmpegConfig FfmpegConfig { get; }

        public CorruptionSanitizer(ContentStoreArguments contentStoreArgs, Guid sessionId, FfmpegConfig ffmpegConfig) {
            this.ContentStoreArguments = contentStoreArgs;
            this.SessionId = sessionId;
            this.FfmpegConfig = ffmpegConfig;
        }

        /// <summary>
        /// Every call returns the same shared instance.
        /// </summary>
        public ISanitizerStorageBehavior StorageBehavior {
            get { return CorruptionSanitizerStorageBehavior.Instance; }
        }

        /// <summary>
        /// A file with AAC audio that the decoder reports errors on, and that is not itself a sanitized file.
        /// </summary>
        public bool IsTranscodeNeeded(MediaFile mediaFile) {
            // The && chain short-circuits, so the ffmpeg corruption scan runs only for an existing
            // file with AAC audio. It is also skipped for files that are already sanitized
            // outputs, which keeps a result from being picked for sanitizing again.
            return mediaFile != null && mediaFile.HasAudio && File.Exists(mediaFile.Location)
                && !IsTranscodedMediaFile(mediaFile)
                && mediaFile.AudioContents.Any(ac => ac.AudioCodecID.HasValue && AudioCodecTypes.AACCodecGuids.Contains(ac.AudioCodecID.Value))
                && new FfmpegUtil(this.FfmpegConfig).DetectAacCorruption(mediaFile.Location);
        }

        public OperationResult PerformTranscode(IOperationLogClient operationLogClient, ScratchSpace outputScratchSpace, MediaFile sourceMediaFile, out MediaFile transcodedFile) {
            transcodedFile = null;
            try {
                // With no log client the operation is null; the using block still works and
                // SucceededAsync is skipped through ?. as well.
                using (var operation = operationLogClient?.BeginOperation(OperationType.CorruptionSanitizerTranscode, sourceMediaFile.StreamId, sourceMediaFile.GetLongestTrackDuration().TotalSeconds)) {
                    string sanitizedFilename = CorruptionSanitizerUtil.ComposeSanitizedFilename(sourceMediaFile);
                    // The local path mirrors the object key under the scratch path, so a cache hit
                    // and a fresh encode land at the same place.
                    string generatedFileKey = IsmSanitizerUtil.ComposeSanitizedObjectKey(this.SessionId, sanitizedFilename);
                    string localFile = Talmevel.Common.Helpers.PathHelpers.StandardizePath(Path.Combine(outputScratchSpace.Path, generatedFileKey));

                    // The key contains folders, so they must exist before the download or ffmpeg
                    // can write the file.
                    Directory.CreateDirectory(Path.GetDirectoryName(localFile));
                    using (var contentStore = AsyncContentStoreFactory.Instance.GetDataContentStore(this.ContentStoreArguments)) {
                        // On a cache hit the encode is skipped entirely; the async store calls are
                        // blocked on synchronously.
                        if (contentStore.FileExistsAsync(generatedFileKey, default).Result) {
                            contentStore.GetObjectAsync(generatedFileKey, localFile, default).Wait();
                        } else {
                            // With video, the first video stream is copied unchanged; without
                            // video, -vn keeps ffmpeg from adding any.
                            string videoFlags = sourceMediaFile.HasVideo ? "-map 0:v:0 -c:v copy" : "-vn";
                            // The timeout is the larger of five minutes and ten times the longest
                            // track. For example, a 40-minute track allows 400 minutes, and a
                            // 20-second track gets the five-minute floor rather than 200 seconds.
                            var result = new ProcessRunner(TimeSpan.FromTicks(Math.Max(TimeSpan.FromMinutes(5).Ticks, sourceMediaFile.GetLongestTrackDuration().Ticks * 10))).Run(
                                new FfmpegUtil(this.FfmpegConfig).FfmpegEncodePath,
                                $"-y -hide_banner -loglevel error -i {TerminalUtil.UnlexArg(sourceMediaFile.Location)} {videoFlags} -map 0:a:0 -c:a aac {TerminalUtil.UnlexArg(localFile)}");
                            // The throw is caught below, so a failed encode is never uploaded to
                            // the cache.
                            if (result.ExitCode != 0) {
                                throw new InvalidOperationException("ffmpeg failed to sanitize " + sourceMediaFile.Location + ": " + result.Error);
                            }
                            contentStore.PutObjectAsync(generatedFileKey, localFile, default).Wait();
                        }
                    }

                    // The output is probed in both branches, so the result describes the file
                    // actually on disk. The source's MediaStream is carried over to keep the link
                    // to the stream.
                    transcodedFile = new FfprobeMediaDetector(this.FfmpegConfig).DetectMediaFile(localFile);
                    transcodedFile.MediaStream = sourceMediaFile.MediaStream;
                    operation?.SucceededAsync();
                }
            } catch (Exception e) {
                ApplicationLogger.LogSafe(EventDefinition.MediaPackager_SanitizationFailure, SanitizerType.Corruption.ToString(), sourceMediaFile.Location, e);
                return OperationResult.FailedOperation(e);
            }

            return OperationResult.SucceededOperation();
        }

        /// <summary>
        /// Sets only the location and the container type guessed from the extension; no detection
        /// is run.
        /// </summary>
        public MediaFile CreateMediaFileShell(string mediaFileLocation) {
            return new MediaFile {
                Location = mediaFileLocation,
                ContainerType = ContainerTypeHelper.GetContainerTypeFromExtension(Path.GetExtension(mediaFileLocation))
            };
        }

        public bool IsTranscodedMediaFile(MediaFile mediaFile) {
            return CorruptionSanitizerUtil.IsTranscodedMediaFile(mediaFile);
        }

        public string ComposeOriginalFilename(MediaFile mediaFile) {
            return CorruptionSanitizerUtil.ComposeOriginalFilename(mediaFile);
        }
    }
}
