/*
 * Numbers the operations a span can be keyed by, grouping the explicit values into ranges: file
 * transfer, viewer encodes, podcast and tablet encodes, unified encodes, media packaging, scratch
 * copies, jobs, authentication and folder work, and per-worker download and processing steps. The
 * early groups leave gaps between them. Because every value is fixed, a new member must take an
 * unused number instead of shifting the existing ones. DataContract serialization writes member
 * names, but any integer form depends on these exact numbers.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    /// <summary>
    /// OperationType is used as the key in Span.SpanContext, to indicate the specific operation (process, IO, etc) for which a Span was generated
    /// </summary>
    [Serializable]
    [DataContract]
    public enum OperationType
    {
        /// <summary>
        /// Zero is the default of any unset OperationType field, so it stands for no specific
        /// operation.
        /// </summary>
        [EnumMember]
        Unspecified = 0,

        [EnumMember]
        ServiceTaskWorkerTransferFiles = 1,
        [EnumMember]
        ServiceTaskWorkerPublishFiles = 2,


        /// <summary>
        /// Primary viewer encode steps use 11 to 14. The secondary steps below repeat the same
        /// order ten higher, so FastPathCopy is 11 and 21, and Encode is 13 and 23.
        /// </summary>
        [EnumMember]
        ViewerEncodePrimaryFastPathCopy = 11,
        [EnumMember]
        ViewerEncodePrimaryFastPathCopyWmv = 12,
        [EnumMember]
        ViewerEncodePrimaryEncode = 13,
        [EnumMember]
        ViewerEncodePrimaryHlsVspRemux = 14,


        [EnumMember]
        ViewerEncodeSecondaryFastPathCopy = 21,
        [EnumMember]
        ViewerEncodeSecondaryFastPathCopyWmv = 22,
        [EnumMember]
        ViewerEncodeSecondaryEncode = 23,
        [EnumMember]
        ViewerEncodeSecondaryHlsVspRemux = 24,


        /// <summary>
        /// Podcast and tablet encodes sit at 31 and 32. No member takes 33 to 40, and the unified
        /// encode group starts at 41.
        /// </summary>
        [EnumMember]
        PodcastEncode = 31,


        [EnumMember]
        TabletEncode = 32,


        /// <summary>
        /// Unified encode steps run from 41 to 48, and 49 and 50 stay unassigned before packaging
        /// begins at 51.
        /// </summary>
        [EnumMember]
        UnisonEncode = 41,
        [EnumMember]
        UnisonEncodeGenerateMediaThumbnails = 42,
        [EnumMember]
        UnisonEncodeEditMP4Remux = 43,
        [EnumMember]
        UnisonEncodeMediaDetection = 44,
        [EnumMember]
        UnisonEncodeSecondaryVspRemux = 45,
        [EnumMember]
        UnisonEncodeSingleSource = 46,
        [EnumMember]
        UnisonEncodeEditHLSRemux = 47,
        [EnumMember]
        UnisonFastPath = 48,


        /// <summary>
        /// Media packaging steps fill 51 to 59 without gaps. Further packaging members appear later
        /// at 94, 95, 114, 121 and 122.
        /// </summary>
        [EnumMember]
        MediaPackagerGenerateThumbnails = 51,
        [EnumMember]
        MediaPackagerRemuxRawToMP4 = 52,
        [EnumMember]
        MediaPackagerMediaDetection = 53,
        [EnumMember]
        MediaPackagerEditMP4Encode = 54,
        [EnumMember]
        MediaPackagerEditMP4Remux = 55,
        [EnumMember]
        MediaPackagerCopyHist = 56,
        [EnumMember]
        MediaPackagerGenerateHist = 57,
        [EnumMember]
        MediaPackagerEditWMVCopy = 58,
        [EnumMember]
        MediaPackagerEditHLSRemux = 59,


        /// <summary>
        /// From 60 onward the values run consecutively to 124 without gaps, so the next unassigned
        /// number is 125.
        /// </summary>
        [EnumMember]
        CopyEncodeJobToScratch = 60,
        [EnumMember]
        CopyObjectToScratch = 61,
        [EnumMember]
        CopyMediaPackagerJobToScratch = 62,

        /// <summary>
        /// The twelve export members, 63 to 74, are obsolete but keep their values and EnumMember,
        /// so existing serialized names still read back. Any code that references them gets an
        /// obsolete warning.
        /// </summary>
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportPerformTaskProcessing = 63,
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportParseServiceTaskData = 64,
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportMoveDataFiles = 65,
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportMoveWebFiles = 66,
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportArchiveSession = 67,
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportPerformRemoteExportProcessing = 68,
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportSerializeArchiveToXml = 69,
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportCollectArchiveObjects = 70,
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportCopyContentFilesToScratch = 71,
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportPullObjectsToScratch = 72,
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportZipScratchContents = 73,
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportPushArchive = 74,
        [EnumMember]
        CopyJobParseServiceData = 75,
        [EnumMember]
        CopyJobPerformTaskProcessing = 76,


        /// <summary>
        /// The embed transcript, convert-to-on-demand and delete-broadcast jobs each use three
        /// consecutive values in the same order: parse service data, then transfer data, then
        /// perform task processing. These are 77 to 79, 84 to 86 and 87 to 89.
        /// </summary>
        [EnumMember]
        EmbedTranscriptJobParseServiceData = 77,
        [EnumMember]
        EmbedTranscriptJobTransferData = 78,
        [EnumMember]
        EmbedTranscriptJobPerformTaskProcessing = 79,


        /// <summary>
        /// Authentication and folder hierarchy operations take 80 to 83, between the embed
        /// transcript and convert-to-on-demand job groups.
        /// </summary>
        [EnumMember]
        AuthenticationHandleLoginResponse = 80,
        [EnumMember]
        BasicLTILandingAuthentication = 81,
        [EnumMember]
        FolderHierarchyAPICalls = 82,
        [EnumMember]
        FolderHierarchyProvisioning = 83,


        [EnumMember]
        ConvertToOnDemandJobParseServiceData = 84,
        [EnumMember]
        ConvertToOnDemandJobTransferData = 85,
        [EnumMember]
        ConvertToOnDemandJobPerformTaskProcessing = 86,


        [EnumMember]
        DeleteBroadcastFilesJobParseServiceData = 87,
        [EnumMember]
        DeleteBroadcastFilesJobTransferData = 88,
        [EnumMember]
        DeleteBroadcastFilesJobPerformTaskProcessing = 89,


        [EnumMember]
        ViewerEncodeM4aRemux = 90,
        [EnumMember]
        PodcastEncodeM4aRemux = 91,

        /// <summary>
        /// When a core task worker has both steps, the download-input member comes first and the
        /// perform-processing member is one higher, as in 92 and 93, or 108 and 109.
        /// </summary>
        [EnumMember]
        ConvertToOnDemandCoreTaskWorker_OnDownloadInput = 92,
        [EnumMember]
        ConvertToOnDemandCoreTaskWorker_OnPerformProcessing = 93,

        [EnumMember]
        MediaPackagerRemuxStreamToHls = 94,
        [EnumMember]
        MediaPackagerRemuxStreamToMp4 = 95,

        [EnumMember]
        ViewerEncodeCoreTaskWorker_OnDownloadInput = 96,
        [EnumMember]
        ViewerEncodeCoreTaskWorker_OnPerformProcessing = 97,

        [EnumMember]
        TranscriptionPodcastEncodeCoreTaskWorker_OnDownloadInput = 98,
        [EnumMember]
        TranscriptionPodcastEncodeTaskWorker_OnPerformProcessing = 99,

        [EnumMember]
        PodcastEncodeCoreTaskWorker_OnDownloadInput = 100,
        [EnumMember]
        PodcastEncodeCoreTaskWorker_OnPerformProcessing = 101,

        [EnumMember]
        MediaPackagingCoreTaskWorker_OnDownloadInput = 102,
        [EnumMember]
        MediaPackagingCoreTaskWorker_OnPerformProcessing = 103,

        [EnumMember]
        FastPathViewerEncodeCoreTaskWorker_OnDownloadInput = 104,
        [EnumMember]
        FastPathViewerEncodeCoreTaskWorker_OnPerformProcessing = 105,

        [EnumMember]
        EmbedTranscriptCoreTaskWorker_OnDownloadInput = 106,
        [EnumMember]
        EmbedTranscriptCoreTaskWorker_OnPerformProcessing = 107,

        [EnumMember]
        MediaImportCoreTaskWorker_OnDownloadInput = 108,
        [EnumMember]
        MediaImportCoreTaskWorker_OnPerformProcessing = 109,

        [EnumMember]
        IntegrationMediaImportCoreTaskWorker_OnDownloadInput = 110,
        [EnumMember]
        IntegrationMediaImportCoreTaskWorker_OnPerformProcessing = 111,

        [EnumMember]
        CorruptionSanitizerTranscode = 112,

        /// <summary>
        /// HumanTranscription, DeleteBroadcastFilesWorker and CompleteUpload have only a
        /// perform-processing member (113, 117 and 118), with no download-input partner.
        /// </summary>
        [EnumMember]
        HumanTranscriptionCoreTaskWorker_OnPerformProcessing = 113,

        /// <summary>
        /// This value, 114, is separate from MediaPackagerGenerateThumbnails at 51 and from the
        /// thumbnailer members at 121 and 122.
        /// </summary>
        [EnumMember]
        MediaPackagerGenerateThumbnailsUsingOldThumbnailer = 114,

        [EnumMember]
        OcrCoreTaskWorker_OnDownloadInput = 115,
        [EnumMember]
        OcrCoreTaskWorker_OnPerformProcessing = 116,

        [EnumMember]
        DeleteBroadcastFilesWorker_OnPerformProcessing = 117,

        [EnumMember]
        CompleteUploadCoreTaskWorker_OnPerformProcessing = 118,

        /// <summary>
        /// The composition engine's operations (027): copying a session to scratch, the media packager's detection and
        /// thumbnails (and its fallback thumbnailer), and an edit stream's audio histogram read from a file or generated.
        /// </summary>
        [EnumMember]
        CopyToScratch = 119,
        [EnumMember]
        PackageDetectMedia = 120,
        [EnumMember]
        MediaPackager_Thumbnailer = 121,
        [EnumMember]
        MediaPackager_Thumbnailer_Otter = 122,
        [EnumMember]
        CompositionLocalAudioHistFromFile = 123,
        [EnumMember]
        CompositionLocalAudioHistGenerated = 124,
    }
}
