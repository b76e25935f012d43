namespace Talmevel.Media.Composition.Sanitization {
    using System;
    using System.Collections.Generic;
    using Talmevel.Backend.ExternalTranscoder;
    using Talmevel.Common.Media;
    using Talmevel.Media.Common.Sanitization;
    using Talmevel.Media.Sanitization;
    using Talmevel.Storage.ContentStore.Common;

    /// <summary>
    /// Creates sanitizers and lists the available sanitizers and their storage behaviors.
    /// </summary>
    public class SanitizerFactory : ISanitizerFactory {
        /// <summary>
        /// Stores the configuration for the FFMPEG tools.
        /// </summary>
        public FfmpegConfig FfmpegConfig { get; }

        /// <summary>
        /// Creates a new instance of the SanitizerFactory class with the specified FFMPEG configuration.
        /// </summary>
        public SanitizerFactory(FfmpegConfig ffmpegConfig) {
            this.FfmpegConfig = ffmpegConfig;
        }

        /// <summary>
        /// Creates a sanitizer for the passed in type, returning it as a TranscoderTaskFactory used to create a transcoder
        /// for performing a transcode in an absolute manner.
        /// </summary>
        /// <param name="sanitizerType">The type of the external transcoder task factory held open by the returned instance.</param>
        /// <param name="contentStoreArgs">Stores the content store args necessary to pull cached results from the content store.</param>
        /// <param name="sessionId">The id of the session being transcoded. Used for cached results.</param>
        /// <returns>A TranscoderTaskFactory used to create a transcoder for performing a transcode in an absolute manner.</returns>
        public IExternalTranscoder CreateSanitizer(SanitizerType sanitizerType, ContentStoreArguments contentStoreArgs, Guid sessionId) {
            // Each call builds a fresh sanitizer; the ISM sanitizer also gets its own MediaEngine
            // on every call.
            IExternalTranscoder sanitizer = null;
            if (sanitizerType == SanitizerType.CorruptionSanitizer) {
                sanitizer = new CorruptionSanitizer(contentStoreArgs, sessionId, this.FfmpegConfig);
            } else if (sanitizerType == SanitizerType.ISMSanitizer) {
                sanitizer = new IsmSanitizer(contentStoreArgs, sessionId, new MediaEngine(this.FfmpegConfig));
            } else {
                // Only the two known sanitizer types are supported; any other value throws here
                // and is not mapped to a default.
                throw new NotImplementedException(string.Format("{0}.{1}", "SanitizerType", sanitizerType));
            }

            return sanitizer;
        }

        /// <summary>
        /// Retreives the list of all existing Sanitizers and returns it as a list of IExternalTranscoderCanonicalSource.
        /// </summary>
        /// <param name="contentStoreArgs">Stores the content store args necessary to pull cached results from the content store.</param>
        /// <param name="sessionId">The id of the session being transcoded. Used for cached results.</param>
        /// <returns>The list of all existing Sanitizers.</returns>
        public List<IExternalTranscoderCanonicalSource> GetAllSanitizationSources(ContentStoreArguments contentStoreArgs, Guid sessionId) {
            // This list and the storage behavior list below name the same two sanitizers in the
            // same order, so a new sanitizer must be added to both.
            return new List<IExternalTranscoderCanonicalSource>() {
                new CorruptionSanitizer(contentStoreArgs, sessionId, this.FfmpegConfig),
                new IsmSanitizer(contentStoreArgs, sessionId, new MediaEngine(this.FfmpegConfig))
            };
        }

        /// <summary>
        /// Retreives the list of all existing sanitizers' storage behaviors and returns it as a list of ISanitizerStorageBehavior.
        /// </summary>
        /// <returns>The list of all existing Sanitizers' storage behaviors.</returns>
        public List<ISanitizerStorageBehavior> GetAllStorageBehaviors() {
            return new List<ISanitizerStorageBehavior>() {
                CorruptionSanitizerStorageBehavior.Instance,
                IsmSanitizerStorageBehavior.Instance
            };
        }
    }
}
