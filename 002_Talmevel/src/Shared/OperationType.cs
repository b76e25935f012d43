using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Talmevel.Shared
{
    /// <summary>
    /// Describes the high-level set of operations that processor tasks can perform.
    /// </summary>
    [DataContract]
    [Serializable]
    public enum OperationType
    {
        /// <summary>
        /// Unspecified
        /// </summary>
        [EnumMember]
        Unspecified = 0x0,

        /// <summary>
        /// The data server uploading worker process handles transfer of final files to the file server(s).
        /// </summary>
        [EnumMember]
        ServiceTaskWorkerTransferFiles = 1,

        /// <summary>
        /// The data server uploading worker process handles publication of final files into the Talmevel database.
        /// </summary>
        [EnumMember]
        ServiceTaskWorkerPublishFiles = 2,

        /// <summary>
        /// A Primary viewer encode job that directly uploads the media raw file without transcoding
        /// </summary>
        [EnumMember]
        ViewerEncodePrimaryFastPathCopy = 11,

        /// <summary>
        /// A Primary viewer encode job that directly uploads the media raw file without transcoding
        /// </summary>
        [EnumMember]
        ViewerEncodePrimaryFastPathCopyWmv = 12,

        /// <summary>
        /// A Primary viewer encode job that transcodes the stream.
        /// </summary>
        [EnumMember]
        ViewerEncodePrimaryEncode = 13,

        /// <summary>
        /// A Primary viewer encode job that remuxes the file to HLS-VSP
        /// </summary>
        [EnumMember]
        ViewerEncodePrimaryHlsVspRemux = 14,

        /// <summary>
        /// A Secondary viewer encode job that directly uploads the media raw file without transcoding
        /// </summary>
        [EnumMember]
        ViewerEncodeSecondaryFastPathCopy = 21,

        /// <summary>
        /// A Secondary viewer encode job that directly uploads the media raw file without transcoding
        /// </summary>
        [EnumMember]
        ViewerEncodeSecondaryFastPathCopyWmv = 22,

        /// <summary>
        /// A Secondary viewer encode job that transcodes the stream.
        /// </summary>
        [EnumMember]
        ViewerEncodeSecondaryEncode = 23,

        /// <summary>
        /// A Secondary viewer encode job that remuxes the file to HLS-VSP
        /// </summary>
        [EnumMember]
        ViewerEncodeSecondaryHlsVspRemux = 24,

        /// <summary>
        /// A podcast encode job.
        /// </summary>
        [EnumMember]
        PodcastEncode = 31,

        /// <summary>
        /// A tablet podcast encode job.
        /// </summary>
        [EnumMember]
        TabletEncode = 32,

        /// <summary>
        /// UNISON recorder encode - primary media stream only
        /// </summary>
        [EnumMember]
        UnisonEncode = 41,

        /// <summary>
        /// UNISON recorder encode - generate mda media thumbnails
        /// </summary>
        [EnumMember]
        UnisonEncodeGenerateMediaThumbnails = 42,

        /// <summary>
        /// UNISON recorder encode - edit mp4 remux
        /// </summary>
        [EnumMember]
        UnisonEncodeEditMP4Remux = 43, // deprecated

        /// <summary>
        /// UNISON recorder encode - detect encoded media
        /// </summary>
        [EnumMember]
        UnisonEncodeMediaDetection = 44,

        /// <summary>
        /// UNISON recorder encode - secondary media stream
        /// </summary>
        [EnumMember]
        UnisonEncodeSecondaryVspRemux = 45,

        /// <summary>
        /// UNISON recorder encode - single source encoding
        /// </summary>
        [EnumMember]
        UnisonEncodeSingleSource = 46,

        /// <summary>
        /// UNISON recorder encode - edit HLS-VSP remux
        /// </summary>
        [EnumMember]
        UnisonEncodeEditHLSRemux = 47,

        /// <summary>
        /// Media Packager Job - Thumbnail Generation
        /// </summary>
        [EnumMember]
        MediaPackagerGenerateThumbnails = 51,

        /// <summary>
        /// Media Packager Job - Remux
        /// </summary>
        [EnumMember]
        MediaPackagerRemuxRawToMP4 = 52, // deprecated

        /// <summary>
        /// Media Packager Job - Media Detection
        /// </summary>
        [EnumMember]
        MediaPackagerMediaDetection = 53,

        /// <summary>
        /// Media Packager Job - Edit MP4 Encode
        /// </summary>
        [EnumMember]
        MediaPackagerEditMP4Encode = 54,

        /// <summary>
        /// Media Packager Job - Edit MP4 Remux
        /// </summary>
        [EnumMember]
        MediaPackagerEditMP4Remux = 55,

        /// <summary>
        /// Media Packager Job - Copy History
        /// </summary>
        [EnumMember]
        MediaPackagerCopyHist = 56,

        /// <summary>
        /// Media Packager Job - Generate History
        /// </summary>
        [EnumMember]
        MediaPackagerGenerateHist = 57,

        /// <summary>
        /// Media Packager Job - Edit WMV File
        /// </summary>
        [EnumMember]
        MediaPackagerEditWMVCopy = 58,

        /// <summary>
        /// Media Packager Job - Media Packager Job - Edit HLS remux
        /// </summary>
        [EnumMember]
        MediaPackagerEditHLSRemux = 59,

        /// <summary>
        /// Copy Job - Copy encode job into scratch space
        /// </summary>
        [EnumMember]
        CopyEncodeJobToScratch = 60,

        /// <summary>
        /// Copy Job - Copy object into scratch space
        /// </summary>
        [EnumMember]
        CopyObjectToScratch = 61,

        /// <summary>
        /// Copy Job - Copy into scratch space
        /// </summary>
        [EnumMember]
        CopyMediaPackagerJobToScratch = 62,

        /// <summary>
        /// Export Job - Perform task processing.
        /// </summary>
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportPerformTaskProcessing = 63,

        /// <summary>
        /// Export Job - Parse Service Task Data
        /// </summary>
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportParseServiceTaskData = 64,

        /// <summary>
        /// Export - Move Data Files
        /// </summary>
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportMoveDataFiles = 65,

        /// <summary>
        /// Export Job - Move Web Files.
        /// </summary>
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportMoveWebFiles = 66,

        /// <summary>
        /// Export Job - Archive Session.
        /// </summary>
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportArchiveSession = 67,

        /// <summary>
        /// Export Job - Perform Remote Export Services Processing.
        /// </summary>
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportPerformRemoteExportProcessing = 68,

        /// <summary>
        /// Export Job - Perform serialization to Archive xml.
        /// </summary>
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportSerializeArchiveToXml = 69,

        /// <summary>
        /// Export Job - Perform collection of Archive Objects.
        /// </summary>
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportCollectArchiveObjects = 70,

        /// <summary>
        /// Export Job - Perform copy of content files to scratch.
        /// </summary>
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportCopyContentFilesToScratch = 71,

        /// <summary>
        /// Export Job - Perform pull of objects to scratch.
        /// </summary>
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportPullObjectsToScratch = 72,

        /// <summary>
        /// Export Job - Perform zipping of zip contents to scratch.
        /// </summary>
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportZipScratchContents = 73,

        /// <summary>
        /// Export Job - Perform remote push to input monitor folder.
        /// </summary>
        [EnumMember]
        [Obsolete("Export job has been fully deprecated")]
        ExportPushArchive = 74,

        /// <summary>
        /// Copy Job - Parse service data job.
        /// </summary>
        [EnumMember]
        CopyJobParseServiceData = 75,

        /// <summary>
        /// Copy Job - Perform task processing job.
        /// </summary>
        [EnumMember]
        CopyJobPerformTaskProcessing = 76,

        /// <summary>
        /// Embed transcript job - Parse service data job.
        /// </summary>
        [EnumMember]
        EmbedTranscriptJobParseServiceData = 77,

        /// <summary>
        /// Embed transcript job - Transfer data job.
        /// </summary>
        [EnumMember]
        EmbedTranscriptJobTransferData = 78,

        /// <summary>
        /// Embed transcript job - Perform task processing job.
        /// </summary>
        [EnumMember]
        EmbedTranscriptJobPerformTaskProcessing = 79,

        /// <summary>
        /// Authentication - Handle Login Response
        /// </summary>
        [EnumMember]
        AuthenticationHandleLoginResponse = 80,

        /// <summary>
        /// Authentication - BasicLTI Landing
        /// </summary>
        [EnumMember]
        BasicLTILandingAuthentication = 81,

        /// <summary>
        /// Folder Hierarchy - API Calls
        /// </summary>
        [EnumMember]
        FolderHierarchyAPICalls = 82,

        /// <summary>
        /// Folder Talmevel Hierarchy Provisioning
        /// </summary>
        [EnumMember]
        FolderHierarchyProvisioning = 83,

        /// <summary>
        /// Convert-to-on-demand job, parse service data step. Like every member here, this value is
        /// pinned explicitly, so inserting or removing members never shifts it. The three convert
        /// steps follow the parse, transfer and perform pattern already used by the embed
        /// transcript job at 77 to 79. Values 84 to 86 stay contiguous, with the delete broadcast
        /// steps directly after.
        /// </summary>
        [EnumMember]
        ConvertToOnDemandJobParseServiceData = 84,

        /// <summary>
        /// Convert-to-on-demand job, transfer data step. The DataContract serializer writes an
        /// EnumMember by its name, so renaming this member breaks callers exchanging the name.
        /// Changing the number breaks anything that casts or stores the integer. Keep both the name
        /// and the value of 85 fixed once they are in use.
        /// </summary>
        [EnumMember]
        ConvertToOnDemandJobTransferData = 85,

        /// <summary>
        /// Convert-to-on-demand job, perform task processing step, which is the last of the three
        /// convert steps. The next family starts at 87 with no gap. A new step for this job
        /// therefore cannot take the adjacent value and needs a free number elsewhere, such as
        /// after 91. Numbers must stay unique, since a duplicate would make two names map to one
        /// value.
        /// </summary>
        [EnumMember]
        ConvertToOnDemandJobPerformTaskProcessing = 86,
        /// <summary>
        /// Delete broadcast files job, parse service data step. This starts a second parse,
        /// transfer and perform triple at 87 to 89, matching the convert job above it. A cast
        /// integer is not checked against the members, so any value outside the defined set still
        /// converts to this enum silently.
        /// </summary>
        [EnumMember]
        DeleteBroadcastFilesJobParseServiceData = 87,

        /// <summary>
        /// Delete broadcast files job, transfer data step, at 88. This sits between the parse step
        /// at 87 and the perform step at 89, so the triple stays in the same order as the other job
        /// families.
        /// </summary>
        [EnumMember]
        DeleteBroadcastFilesJobTransferData = 88,

        /// <summary>
        /// Delete broadcast files job, perform task processing step. At 89, this closes the range
        /// before the m4a remux values at 90 and 91. Code that branches on these step values should
        /// treat 87 to 89 as one job's steps.
        /// </summary>
        [EnumMember]
        DeleteBroadcastFilesJobPerformTaskProcessing = 89,

        /// <summary>
        /// A viewer encode job that remuxes the file to m4a
        /// </summary>
        [EnumMember]
        ViewerEncodeM4aRemux = 90,
        /// <summary>
        /// A podcast encode job that remuxes the file to m4a
        /// </summary>
        [EnumMember]
        PodcastEncodeM4aRemux = 91,
    }
}
