/*
 * Holds the settings a media import backend task needs: which session and stream receive the
 * media, where the import file and its cache live, fast-path outputs, encoder and thumbnail
 * options, and FFmpeg configuration. Two constructors fill it for different kinds of import. The
 * Zoom constructor derives both ZoomSettings and EnabledFastPathOutputs from a single
 * ZoomFastPathMode value. The manifest constructor takes the outputs directly, sets
 * ManifestFileKey and OriginalFilename, forces import-file caching on and leaves ZoomSettings
 * null. A parameterless constructor exists only for deserialization and cannot be called from
 * source.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Media.Composition.MediaImport;
using Talmevel.Server.Services;
using Talmevel.Shared;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Media;
using Talmevel.Common.Media;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Metadata for the Media Import backend task.
    /// </summary>
    [Serializable]
    public class MediaImportCoreMetadata : BackendTaskMetadata
    {
        /// <summary>
        /// Zoom-only options, created by the Zoom constructor of the outer class and left null by
        /// the manifest constructor.
        /// </summary>
        [Serializable]
        public class ZoomImportSettings
        {
            /// <summary>
            /// Only MbrTranscodeEnabled is derived here; the two obsolete flags keep their default
            /// of false.
            /// </summary>
            public ZoomImportSettings(ZoomFastPathMode zoomFastPathMode)
            {
                // Transcoding turns on only when the mode is Disabled; Enabled, or any other mode
                // value, leaves it false.
                this.MbrTranscodeEnabled = zoomFastPathMode == ZoomFastPathMode.Disabled;
            }

            /// <summary>
            /// Obsolete with error true makes any call from source a compile error, so code can
            /// reach this constructor only through reflection, as a deserializer does.
            /// </summary>
            [Obsolete("Don't use, this only exists for JSON deserialization", true)]
            public ZoomImportSettings()
            {
            }

            [DataMember]
            public bool MbrTranscodeEnabled { get; set; }

            /// <summary>
            /// Neither this constructor nor the outer class sets this flag or Mp4FastPathEnabled,
            /// so both stay false unless deserialized input supplies a value.
            /// </summary>
            [Obsolete("Don't use, instead use the EnabledFastPathOutputs member on MediaImportCoreMetadata")]
            [DataMember]
            public bool HlsFastPathEnabled { get; set; }

            [Obsolete("Don't use, instead use the EnabledFastPathOutputs member on MediaImportCoreMetadata")]
            [DataMember]
            public bool Mp4FastPathEnabled { get; set; }
        }

        /// <summary>
        /// Bit flags combined with |=. The Zoom constructor derives them from ZoomFastPathMode, and
        /// the manifest constructor copies its argument unchanged.
        /// </summary>
        [DataMember]
        public EnabledFastPathOutputs EnabledFastPathOutputs { get; set; }

        [DataMember]
        public H264EncoderSettings VideoEncoderSettings { get; set; }

        [DataMember]
        public AacEncoderSettings AudioEncoderSettings { get; set; }

        [DataMember]
        public string OriginalFilename { get; set; }

        [DataMember]
        public MediaImportFastpathConfiguration FastpathConfigurationOverride { get; set; }

        [DataMember]
        public MediaQualityLevels QualityLevels { get; set; }

        [DataMember]
        public Guid SessionPublicId { get; set; }

        [DataMember]
        public Guid StreamPublicId { get; set; }

        /// <summary>
        /// Filled from the importFileKey argument in both constructors.
        /// </summary>
        [DataMember]
        public string ImportMediaObjectKey { get; set; }

        [DataMember]
        public ContentStoreArgumentsWithoutPassword SessionContentStoreArgs { get; set; }

        /// <summary>
        /// Set from its own argument, separate from SessionContentStoreArgs, so the two may point
        /// to different stores.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ImportContentStoreArgs { get; set; }

        /// <summary>
        /// Set only by the manifest constructor; Zoom imports leave it null.
        /// </summary>
        [DataMember]
        public string ManifestFileKey { get; set; }

        /// <summary>
        /// The Zoom constructor takes this as an argument; the manifest constructor always sets it
        /// to true.
        /// </summary>
        [DataMember]
        public bool ShouldCacheImportFiles { get; set; }

        [DataMember]
        public bool IsPrimaryStream { get; set; }

        [DataMember]
        public TimeSpan ThumbnailInterval { get; set; }

        /// <summary>
        /// A public field rather than a property. Neither constructor sets it to true, so it is
        /// false unless deserialized input supplies true.
        /// </summary>
        [DataMember]
        public bool WebmAudioTimestampFixupDisabled;

        [DataMember]
        public ZoomImportSettings ZoomSettings { get; set; }

        [DataMember]
        public UnisonAccessPoint MediaOrigin { get; set; }
        
        [DataMember]
        public int TargetEditStreamBitrate { get; set; }

        [DataMember]
        public string ImportCacheFileGlacierDeepArchiveTagValue { get; set; }

        /// <summary>
        /// Obsolete with error true, so any source reference to this property fails to compile; no
        /// constructor sets it.
        /// </summary>
        [Obsolete("This property is no longer needed as we always force frames", error: true)]
        [DataMember]
        public string ForceFramerateRegex { get; set; }

        [DataMember]
        public double ThumbnailImageQuality { get; set; }

        /// <summary>
        /// Neither constructor sets this obsolete flag; fast-path choices go through
        /// EnabledFastPathOutputs.
        /// </summary>
        [Obsolete("Use mp4 and hls specific FP params instead")]
        [DataMember]
        public bool FastPathImportEnabled { get; set; }       

        [DataMember]
        public bool UseFragmentedHls { get; set; }

        /// <summary>
        /// Gets or sets the FFMPEG config to use
        /// </summary>
        [DataMember]
        public Talmevel.Common.Media.FfmpegConfig FfmpegConfig { get; set; }

        /// <summary>
        /// Both constructors overwrite this initializer with their argument, so the true default
        /// holds only on the parameterless path.
        /// </summary>
        [DataMember]
        public bool UseFfmpegForHlsRemux { get; set; } = true;

        /// <summary>
        /// Constructor via ZoomImportSettings
        /// </summary>
        public MediaImportCoreMetadata(
            Guid sessionPublicId,
            Guid streamPublicId,
            string importFileKey,
            ContentStoreArgumentsWithoutPassword sessionContentStoreArgs,
            ContentStoreArgumentsWithoutPassword importContentStoreArgs,
            bool shouldCacheImportFiles,
            TimeSpan thumbnailInterval,
            bool isPrimaryStream,
            MediaQualityLevels qualityLevels,
            int targetEditStreamBitrate,
            MediaImportFastpathConfiguration fastpathConfigOverride,
            ZoomFastPathMode zoomFastPathMode,
            UnisonAccessPoint mediaOrigin,
            string importCacheFileGlacierDeepArchiveTagValue,
            H264EncoderSettings videoEncoderSettings,
            AacEncoderSettings audioEncoderSettings,
            bool useFfmpegForHlsRemux,
            double thumbnailImageQuality,
            bool useFragmentedHls,
            FfmpegConfig ffmpegConfig
            )
        {
            // Created from the same mode that drives the fast-path flags below. ManifestFileKey
            // and OriginalFilename are not set by this constructor and stay null.
            this.ZoomSettings = new ZoomImportSettings(zoomFastPathMode);
            this.MediaOrigin = mediaOrigin;
            this.ImportContentStoreArgs = importContentStoreArgs;
            this.SessionContentStoreArgs = sessionContentStoreArgs;
            this.ImportMediaObjectKey = importFileKey;
            this.SessionPublicId = sessionPublicId;
            this.ShouldCacheImportFiles = shouldCacheImportFiles;
            this.StreamPublicId = streamPublicId;
            this.IsPrimaryStream = isPrimaryStream;
            this.QualityLevels = qualityLevels;
            this.ThumbnailInterval = thumbnailInterval;
            this.TargetEditStreamBitrate = targetEditStreamBitrate;
            this.FastpathConfigurationOverride = fastpathConfigOverride;
            this.ImportCacheFileGlacierDeepArchiveTagValue = importCacheFileGlacierDeepArchiveTagValue;
            this.VideoEncoderSettings = videoEncoderSettings;
            this.AudioEncoderSettings = audioEncoderSettings;
            this.UseFfmpegForHlsRemux = useFfmpegForHlsRemux;
            this.ThumbnailImageQuality = thumbnailImageQuality;
            this.UseFragmentedHls = useFragmentedHls;
            this.FfmpegConfig = ffmpegConfig;

            // Starts at None and ORs in each output. Example: Enabled gives Mp4 | Hls with
            // MbrTranscodeEnabled false; Disabled gives None with MbrTranscodeEnabled true.
            EnabledFastPathOutputs enabledFastPathOutputs = EnabledFastPathOutputs.None;
#pragma warning disable 618
            // Warning 618 (use of an Obsolete member) is silenced around these two lines and
            // restored right after.
            enabledFastPathOutputs |= (zoomFastPathMode == ZoomFastPathMode.Enabled) ? EnabledFastPathOutputs.Mp4 : EnabledFastPathOutputs.None;
            enabledFastPathOutputs |= (zoomFastPathMode == ZoomFastPathMode.Enabled) ? EnabledFastPathOutputs.Hls : EnabledFastPathOutputs.None;
#pragma warning restore 618
            this.EnabledFastPathOutputs = enabledFastPathOutputs;
        }

        // Constructor for the manifest import
        public MediaImportCoreMetadata(
            Guid sessionPublicId, 
            Guid streamPublicId, 
            string importFileKey,
            string manifestFileKey,
            ContentStoreArgumentsWithoutPassword sessionContentStoreArgs, 
            ContentStoreArgumentsWithoutPassword importContentStoreArgs, 
            TimeSpan thumbnailInterval, 
            bool isPrimaryStream, 
            MediaQualityLevels qualityLevels,
            int targetEditStreamBitrate,
            EnabledFastPathOutputs enabledFastPathOutputs,
            MediaImportFastpathConfiguration fastpathConfigOverride,
            UnisonAccessPoint mediaOrigin,
            string importCacheFileGlacierDeepArchiveTagValue,
            string originalFilename,
            H264EncoderSettings videoEncoderSettings,
            AacEncoderSettings audioEncoderSettings,
            bool useFfmpegForHlsRemux,
            double thumbnailImageQuality,
            bool useFragmentedHls,
            FfmpegConfig ffmpegConfig)
        {
            this.ImportContentStoreArgs = importContentStoreArgs;
            this.SessionContentStoreArgs = sessionContentStoreArgs;
            this.ImportMediaObjectKey = importFileKey;
            this.ManifestFileKey = manifestFileKey;
            this.SessionPublicId = sessionPublicId;
            // Manifest imports always cache the import files; the caller cannot turn this off.
            this.ShouldCacheImportFiles = true;
            this.StreamPublicId = streamPublicId;
            this.IsPrimaryStream = isPrimaryStream;
            this.QualityLevels = qualityLevels;
            this.ThumbnailInterval = thumbnailInterval;
            // Explicitly null, so readers of ZoomSettings must handle its absence for manifest
            // imports.
            this.ZoomSettings = null;
            this.MediaOrigin = mediaOrigin;
            this.TargetEditStreamBitrate = targetEditStreamBitrate;
            this.FastpathConfigurationOverride = fastpathConfigOverride;
            this.WebmAudioTimestampFixupDisabled = false;
            this.ImportCacheFileGlacierDeepArchiveTagValue = importCacheFileGlacierDeepArchiveTagValue;
            this.OriginalFilename = originalFilename;
            this.VideoEncoderSettings = videoEncoderSettings;
            this.AudioEncoderSettings = audioEncoderSettings;
            // Copied as passed, unlike the Zoom constructor, which builds the flags from its mode.
            this.EnabledFastPathOutputs = enabledFastPathOutputs;
            this.UseFfmpegForHlsRemux = useFfmpegForHlsRemux;
            this.ThumbnailImageQuality = thumbnailImageQuality;
            this.UseFragmentedHls = useFragmentedHls;
            this.FfmpegConfig = ffmpegConfig;
        }

        /// <summary>
        /// Like the ZoomImportSettings parameterless constructor, this is unreachable from source.
        /// Every property declared here keeps its default, including UseFfmpegForHlsRemux as true.
        /// </summary>
        [Obsolete("Don't use, this only exists for JSON deserialization", error: true)]
        public MediaImportCoreMetadata()
        {
        }
    }
}
