namespace Talmevel.Media.Composition.Sanitization {
    using Talmevel.Common;
    using Talmevel.Common.Media;
    using Talmevel.Common.Tasks;
    using Talmevel.Log.Application;
    using Talmevel.Log.Operation;
    using Talmevel.Media.Common.Encoding;
    using Talmevel.Media.MediaDetection;
    using Talmevel.Media.Common.Sanitization;
    using Talmevel.Media.Properties;
    using Talmevel.Media.Sanitization;
    using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
    using Talmevel.Settings;
    using Talmevel.Storage.ContentStore.Async;
    using Talmevel.Storage.ContentStore.Common;
    using Talmevel.Storage.Scratch;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Drawing;
    using System.Threading.Tasks;
    using Talmevel.Backend.ExternalTranscoder;
    using Talmevel.Backend.ServiceTaskWorker;

    /// <summary>
    /// IsmSanitizer converts ISM and ISMV files to M4A and MP4 files, respectively. This is required to ensure
    /// compatibility with browsers such as Internet Explorer 9 and Mozilla Firefox.
    /// </summary>
    public class IsmSanitizer : IExternalTranscoder, IExternalTranscoderCanonicalSource {

        /// <summary>
        /// This class contains the information required to access the ContentStore.
        /// </summary>
        public ContentStoreArguments ContentStoreArguments { get; protected set; }

        /// <summary>
        /// Long id for generating and accessing a cached result stored in the ContentStore.
        /// </summary>
        public Guid SessionId { get; protected set; }

        public IMediaEngine MediaEngine { get; }
		
        /// <summary>
        /// Constructs an IsmSanitizer object.
        /// </summary>
        /// <param name="contentStoreArgs">This class contains the information required to access the ContentStore.</param>
        /// <param name="sessionId">The id of the session being transcoded. Used for cached results.</param>
        /// <param name="mediaEngine">The media engine used for detection and transcoding.</param>
        public IsmSanitizer(ContentStoreArguments contentStoreArgs, Guid sessionId, IMediaEngine mediaEngine) {
            this.ContentStoreArguments = contentStoreArgs;
            this.SessionId = sessionId;
            this.MediaEngine = mediaEngine;
        }

        /// <summary>
        /// The implementation of the cached storage behavior for this sanitizer.
        /// </summary>
        public ISanitizerStorageBehavior StorageBehavior {
            get { return IsmSanitizerStorageBehavior.Instance; }
        }

        /// <summary>
        /// Looks at the provided MediaFile to decide if a transcode is needed.
        /// </summary>
        /// <param name="mediaFile">A file with metadata (as returned from AVICheck) about the ISM file to examine.</param>
        /// <returns>True if a transcode is needed, false otherwise.</returns>
        public bool IsTranscodeNeeded(MediaFile mediaFile) {
            return IsmSanitizerUtil.IsTranscodeNeeded(mediaFile);
        }

        /// <summary>
        /// Retrieves the result from cache. If not yet cached, then it performs the transcode converting ISM to fMP4.
        /// </summary>
        /// <param name="operationLogClient">Client for logging</param>
        /// <param name="outputScratchSpace">Scratch space for generating the transcoded file.</param>
        /// <param name="sourceMediaFile">The source file we should start from when ingesting this file.</param>
        /// <param name="transcodedFile">The transcoded file. This is what will be served to the user, and the source of further processing. </param>
        /// <returns>OperationResult</returns>
        public OperationResult PerformTranscode(IOperationLogClient operationLogClient, ScratchSpace outputScratchSpace, MediaFile sourceMediaFile, out MediaFile transcodedFile) {
            transcodedFile = null;

            try {
                
                // Check the content store for the existance of the file.
                string generatedFileKey = IsmSanitizerUtil.ComposeSanitizedObjectKey(this.SessionId, IsmSanitizerUtil.ComposeSanitizedFilename(sourceMediaFile.Location));
                // The local copy lives under the scratch space at the same relative key, so both a
                // cache pull and a fresh transcode write to this one path.
                string localCacheLocation = Talmevel.Common.Helpers.PathHelpers.StandardizePath(Path.Combine(outputScratchSpace.Path, generatedFileKey));

                // Try to pull an already-transcoded version of the file from the content store.
                using (var sanitizedFileContentStore = AsyncContentStoreFactory.Instance.GetDataContentStore(this.ContentStoreArguments)) {
                    // A cache hit returns early; PullFromCache yields null on a miss or a failed
                    // download, and the method then falls through to a full transcode.
                    transcodedFile = this.PullFromCache(sanitizedFileContentStore, generatedFileKey, localCacheLocation);
                } // using

                if (transcodedFile != null) {
                    return OperationResult.SucceededOperation();
                }
                
                IMediaOutputConfig mediaOutputConfig = null;

                // The branch follows the file extension rather than the detected metadata, so a
                // mismatch between them fails one of the checks below.
                if (IsmSanitizerUtil.IsIsmAudio(sourceMediaFile.Location)) {

                    ChkExpect.IsTrue(sourceMediaFile.HasAudio, "The file {0} had no audio detected.", sourceMediaFile.Location);

                    // Only the first audio track is used as the template for the output encode;
                    // any further tracks do not shape the settings.
                    AudioFileContent afc = sourceMediaFile.AudioContents[0];
                    ChkExpect.IsNotNull(afc, "afc");
                    ChkExpect.IsNotNull(afc.Bitrate, "{0}.{1}", "afc", "Bitrate");

                    // The sample rate may be missing from the source metadata, so detect it from the file headers in that case.
                    if (!afc.SampleRateHz.HasValue) {
                        var detectedSourceMediaFile = MediaEngine.MediaDetector.DetectMediaFile(sourceMediaFile.Location, null, MediaDetection.MediaDetectionOptions.HeaderOnly);
                        ChkExpect.IsTrue(detectedSourceMediaFile.HasAudio, "Audio information was not recovered during detection of file: {0}", sourceMediaFile.Location);
                        var detectedAfc = detectedSourceMediaFile.AudioContents[0];
                        ChkExpect.IsNotNull(detectedAfc, "afc2");
                        // The detected rate is written back onto the caller's source metadata, so
                        // the caller sees the filled-in value after this returns.
                        afc.SampleRateHz = detectedAfc.SampleRateHz;
                    }

                    ChkExpect.IsNotNull(afc.SampleRateHz, "{0}.{1}", "afc", "SampleRateHz");

                    // Rounding coming into play to avoid aac limitation of high sample rate and low bitrates
                    int bitrate = (int)(0.5 + afc.Bitrate.Value);

                    mediaOutputConfig = new AudioAacEncodeOutputConfig(localCacheLocation, bitrate, afc.ChannelCount, (int)afc.SampleRateHz, false, new AacEncoderSettings(Common.Constants.AacMaxBitrateMultiple));
                }
                else if (IsmSanitizerUtil.IsIsmVideo(sourceMediaFile.Location)) {
                    ChkExpect.IsTrue(sourceMediaFile.HasVideo, "The file {0} had no video detected.", sourceMediaFile.Location);

                    VideoFileContent vfc = sourceMediaFile.VideoContents[0];

                    ChkExpect.IsNotNull(vfc, "vfc");
                    ChkExpect.IsNotNull(vfc.Bitrate, "{0}.{1}", "vfc", "Bitrate");
                    ChkExpect.IsNotNull(vfc.Height, "{0}.{1}", "vfc", "Height");
                    ChkExpect.IsNotNull(vfc.Width, "{0}.{1}", "vfc", "Width");

                    int bitrate = (int)(0.5 + vfc.Bitrate.Value);

                    // The output keeps the source width and height, with Fit resizing and the
                    // configured GOP duration.
                    mediaOutputConfig = new VideoH264EncodeOutputConfig(localCacheLocation, bitrate, new Size(vfc.Width.Value, vfc.Height.Value), ResizeMode.Fit, Talmevel.Settings.SettingsProvider<Talmevel.Media.Properties.Settings>.Default.H264GopDuration, null, new H264EncoderSettings(false, false, 2.0));
                } else {
                    // Any source that is neither audio nor video by extension ends here and is
                    // reported as a failed operation by the catch below.
                    throw new InvalidOperationException("Expected the original filename extension to end in \".isma\" or \".ismv\"");
                }

                //single-thread job firing and likely detection
                var task = new TaskFactory(TaskSchedulers.HeavyProcess.ExclusiveScheduler).StartNew(() => {
                    return MediaEngine.ConvertToCanonical(
                        new MediaInputConfig(sourceMediaFile, fixEncodingOffsets: true, convertMotionJpeg: false),
                        new List<IMediaOutputConfig>() { mediaOutputConfig },
                        MediaDetection.MediaDetectionOptions.Standard,
                        new Shared.Media.ProgressTracking.ProgressNode(1));
                });

                // Blocking on Result surfaces an encoder failure as an AggregateException, which
                // the catch turns into a failed result.
                var result = task.Result;
                var generatedFiles = result.Item2;
                ChkExpect.IsNotNull(generatedFiles, "generatedFiles");
                // A single output config is passed in, so anything other than exactly one
                // generated file is treated as a failure.
                ChkExpect.IsTrue(generatedFiles.Count() == 1, "Expected 1 output file, got {0}.", generatedFiles.Count());

                transcodedFile = generatedFiles.First();
                ChkExpect.IsNotNull(transcodedFile, "transcodedFile");

                // Push the file into the ContentStore.
                using (var sanitizedFileContentStore = AsyncContentStoreFactory.Instance.GetDataContentStore(this.ContentStoreArguments)) {
                    // The upload happens only after a successful encode, so a failed transcode
                    // never leaves a partial object under the cache key.
                    sanitizedFileContentStore.PutObjectAsync(generatedFileKey, localCacheLocation, default).Wait();
                }
            } catch (Exception e) {
                // Every failure is logged and returned as a result, never rethrown; transcodedFile
                // may already be set when this runs.
                ApplicationLogger.LogSafe(EventDefinition.MediaPackager_SanitizationFailure, SanitizerType.ISMSanitizer.ToString(), sourceMediaFile.Location, e);

                return OperationResult.FailedOperation(e);
            }

            return OperationResult.SucceededOperation();
        }

        /// <summary>
        /// Creates a MediaFile instance that is destined to have its MediaFile.Location set to the provided mediaFileLocation.
        /// </summary>
        public MediaFile CreateMediaFileShell(string mediaFileLocation) {
            return IsmSanitizerUtil.CreateMediaFileShell(mediaFileLocation);
        }

        /// <summary>
        /// Indicates whether the given MediaFile is the product of a transcode using this Sanitizer.
        /// </summary>
        public bool IsTranscodedMediaFile(MediaFile mediaFile) {
            return IsmSanitizerUtil.IsTranscodedMediaFile(mediaFile);
        }

        /// <summary>
        /// Generates the original video filename from which a video file was transcoded, 
        /// as given by an architecture-approved method.
        /// 
        /// This method should only be called on a MediaFile that was produced as the output
        /// from one of our transcodes. As such, it should fail if it is called assuming 
        /// token encoding if no token was found.
        /// </summary>
        public string ComposeOriginalFilename(MediaFile mediaFile) {
            return IsmSanitizerUtil.ComposeOriginalFilename(mediaFile);
        }

        /// <summary>
        /// Retrieves an already Sanitized video from the content store.
        /// </summary>
        /// <param name="contentStore">The content store holding cached results.</param>
        /// <param name="objectKey">The key of the cached object.</param>
        /// <param name="targetFile">Full outpath path including the filename (e.x. C:\Foo\Bar\videoFile.mp4 )</param>
        /// <returns>The detected media file if retrieval was succesful, null otherwise.</returns>
        private MediaFile PullFromCache(IAsyncContentStore contentStore, string objectKey, string targetFile) {
            // Existence is checked first so that a normal miss avoids a download attempt and the
            // logging that comes with it.
            bool didExist = contentStore.FileExistsAsync(objectKey, default).Result;

            if (didExist) {
                try {
                    contentStore.GetObjectAsync(objectKey, targetFile, default).Wait();
                }
                catch (Exception e) {
                    ApplicationLogger.LogSafe(EventDefinition.MediaPackager_FailedToGetFromContentStore, objectKey, e);
                    // A failed download is treated as a cache miss, so the caller retranscodes
                    // instead of failing.
                    didExist = false;
                }
            }

            MediaFile result = null;

            if (didExist) {
                // Detection runs on the downloaded copy, so the returned metadata describes the
                // local file at targetFile.
                result = this.MediaEngine.MediaDetector.DetectMediaFile(targetFile, null, MediaDetection.MediaDetectionOptions.Standard);
            }

            return result;
        }
    }
}
