/*
 * Defines the WCF data contracts for service task payloads: one creation payload for caption
 * promotion and a family of completion payloads, one class per task kind, all derived from the
 * abstract ServiceTaskCompletionData. The KnownType list on the base lets a derived payload travel
 * where only the base type is declared, so each subclass has to appear there. Every contract here
 * sets IsReference = true, so the serializer preserves object identity and shared references
 * instead of duplicating them. Most classes only hold data; UnisonEncodeTaskCompletionData also
 * has ToMediaImportResults, which maps part of its fields onto a MediaImportCoreProcessingResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Talmevel.Data;
using Talmevel.Data.Core.Models;
using Talmevel.Media;
using Talmevel.Shared;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using MediaFile = Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile;
using Talmevel.Storage.ContentStore.Common;
using static Talmevel.Data.Logging.WCFLogProviders;
using Talmevel.Storage.ContentStore.Common.ColdStorage;
using Talmevel.Tasks.Common;

namespace Talmevel.Server.Services
{
    // Only difference with SessionTaskCreationData is the PromoteCaptions service executor requires
    // the transcription request.
    [DataContract(IsReference = true)]
    public class PromoteCaptionsServiceTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// Not set by the constructor, so callers assign it after construction; otherwise it
        /// serializes as 0.
        /// </summary>
        [DataMember]
        public int TranscriptionRequestId { get; set; }

        /// <summary>
        /// Forwards the session and affiliation IDs and a fixed false third argument to the
        /// SessionTaskCreationData constructor.
        /// </summary>
        public PromoteCaptionsServiceTaskCreationData(int sessionId, int affiliationId) : base(sessionId, affiliationId, false)
        {
        }
    }

    /// <summary>
    /// Each KnownType lets DataContractSerializer read or write that subclass where the declared
    /// type is ServiceTaskCompletionData; a completion type missing from this list fails with a
    /// SerializationException when sent as the base.
    /// </summary>
    [KnownType(typeof(UnisonEncodeTaskCompletionData))]
    [KnownType(typeof(UnisonPackagingTaskCompletionData))]
    [KnownType(typeof(MediaPackagingTaskCompletionData))]
    [KnownType(typeof(SlidePackagingTaskCompletionData))]
    [KnownType(typeof(ViewerEncodeTaskCompletionData))]
    [KnownType(typeof(TabletEncodeTaskCompletionData))]
    [KnownType(typeof(PodcastEncodeTaskCompletionData))]
    [KnownType(typeof(CopyTaskCompletionData))]
    [KnownType(typeof(OcrTaskCompletionData))]
    [KnownType(typeof(StatsReportGeneratorTaskCompletionData))]
    [KnownType(typeof(MachineTranscription2TaskCompletionData))]
    [KnownType(typeof(EmbedTranscriptCompletionData))]
    [KnownType(typeof(ConvertToOnDemandCompletionData))]
    [KnownType(typeof(ZoomSessionUploadCompletionData))]
    [KnownType(typeof(TranscriptionPodcastEncodeTaskCompletionData))]
    [KnownType(typeof(WebexSessionUploadCompletionData))]
    [KnownType(typeof(TeamsSessionUploadCompletionData))]
    [DataContract(IsReference = true)]
    public abstract class ServiceTaskCompletionData
    {
        /// <summary>
        /// Protected and parameterless, so only subclasses construct it; the class adds no members
        /// of its own.
        /// </summary>
        protected ServiceTaskCompletionData() {}
    }

    [DataContract(IsReference = true)]
    public class UnisonEncodeTaskCompletionData : ServiceTaskCompletionData
    {
        /// <summary>
        /// A public field, unlike the properties around it, but serialized the same way;
        /// ToMediaImportResults assigns this array reference, so both objects share one array.
        /// </summary>
        [DataMember] public MediaFile[] MediaFiles;
        /// <summary>
        /// Seconds as a double; ToMediaImportResults converts it with TimeSpan.FromSeconds, so 90.5
        /// becomes 1 minute 30.5 seconds, while NaN or a value beyond TimeSpan's range throws
        /// there.
        /// </summary>
        [DataMember] public double Duration { get; set; }
        [DataMember] public String Name { get; set; }
        [DataMember] public String Tag { get; set; }
        [DataMember] public Guid? ThumbnailEventTarget { get; set; }
        [DataMember] public UnisonThumbnail[] Thumbnails { get; set; }
        /// <summary>
        /// A zero interval counts as no interval: ToMediaImportResults maps TimeSpan.Zero to null
        /// and passes any other value through unchanged.
        /// </summary>
        [DataMember] public TimeSpan ThumbnailInterval { get; set; }
        [DataMember] public Guid StreamPublicId { get; set; }
        [DataMember] public double StreamStartTime { get; set; }
        [DataMember] public bool StartTimeIsRelative { get; set; }
        [DataMember] public Guid CreatorUserId { get; set; }
        [DataMember] public MediaFileType ViewerMediaType { get; set; }
        [DataMember] public MediaFileType CanonicalMediaType { get; set; }
        [DataMember] public MediaFileType EditMediaType { get; set; }
        [DataMember] public StreamType StreamType { get; set; }
        [DataMember] public List<string> DataServerOutputFiles { get; set; }
        [DataMember] public List<string> WebServerOutputFiles { get; set; }
        [DataMember] public String[] BroadcastAssociations { get; set; }
        [DataMember] public UCS.TrustedProviderRecorderInfo TrustedRecorderInfo { get; set; }

        [DataMember] public UnisonAccessPoint? UnisonAccessPoint { get; set; }

        [DataMember] public int? UserAgentId { get; set; }
        /// <summary>
        /// Has no DataMember attribute, so it is left out of the serialized message and is null
        /// after a round trip; it carries state only within one process.
        /// </summary>
        public object PreCompleteJobState { get; set; }

        /// <summary>
        /// Conversion helper between the WCF service layer and the transport agnostic layer
        /// </summary>
        public MediaImportCoreProcessingResult ToMediaImportResults()
        {
            // Copies nine members into the transport-neutral result, renaming Tag to MediaFileTag,
            // Thumbnails to SecondaryStreamThumbnails and EditMediaType to EditorMediaType.
            // Members such as Name, StreamPublicId, StreamStartTime, CreatorUserId, the output
            // file lists, BroadcastAssociations, TrustedRecorderInfo and UnisonAccessPoint are not
            // carried over.
            return new MediaImportCoreProcessingResult
                {
                    MediaDuration = TimeSpan.FromSeconds(Duration),
                    MediaFiles = MediaFiles,
                    ThumbnailEventPublicId = ThumbnailEventTarget,
                    ThumbnailInterval = ThumbnailInterval == TimeSpan.Zero ? (TimeSpan?)null : ThumbnailInterval,
                    SecondaryStreamThumbnails = Thumbnails,
                    MediaFileTag = Tag,
                    CanonicalMediaType = CanonicalMediaType,
                    ViewerMediaType = ViewerMediaType,
                    EditorMediaType = EditMediaType
                };
        }
    }

    /// <summary>
    /// Describes one stream by StreamPublicId, with a single event target and output file lists
    /// split between data server and web server.
    /// </summary>
    [DataContract(IsReference= true)]
    public class UnisonPackagingTaskCompletionData : ServiceTaskCompletionData
    {
        [DataMember]
        public PackagerEventTarget PackagerEventTarget { get; set; }
        [DataMember]
        public List<string> DataServerOutputFiles { get; set; }
        [DataMember]
        public List<string> WebServerOutputFiles { get; set; }
        [DataMember]
        public Guid StreamPublicId { get; set; }
        [DataMember]
        public string StreamFilename { get; set; }
        [DataMember]
        public string ManifestFileName { get; set; }
    }

    /// <summary>
    /// Unlike the single-stream type above, it carries arrays of streams and event targets for a
    /// whole session; PreCompleteJobState here is likewise not serialized.
    /// </summary>
    [DataContract(IsReference= true)]
    public class MediaPackagingTaskCompletionData : ServiceTaskCompletionData
    {
        [DataMember]
        public Guid SessionID { get; set; }
        [DataMember]
        public MediaStream[] MediaStreams { get; set; }
        [DataMember]
        public PackagerEventTarget[] EventTargets { get; set; }

        public object PreCompleteJobState { get; set; }
    }

    /// <summary>
    /// Same shape as MediaPackagingTaskCompletionData without the MediaStreams array.
    /// </summary>
    [DataContract(IsReference= true)]
    public class SlidePackagingTaskCompletionData : ServiceTaskCompletionData
    {
        [DataMember]
        public Guid SessionID { get; set; }
        [DataMember]
        public PackagerEventTarget[] EventTargets { get; set; }

        public object PreCompleteJobState { get; set; }
    }

    /// <summary>
    /// FileID is a plain Guid, while the podcast file IDs and the streaming and audio podcast types
    /// are nullable, so their absence arrives as null; VideoDownloadPodcastFileType is not nullable
    /// and always holds some enum value.
    /// </summary>
    [DataContract(IsReference= true)]
    public class ViewerEncodeTaskCompletionData : ServiceTaskCompletionData
    {
        [DataMember]
        public Guid FileID {get; set;}
        [DataMember]
        public Guid? VideoPodcastFileId { get; set; }
        [DataMember]
        public Guid? AudioPodcastFileId { get; set; }
        [DataMember]
        public MediaFileType ViewerMediaFileType { get; set; }
        [DataMember]
        public MediaFileType VideoDownloadPodcastFileType { get; set; }
        [DataMember]
        public MediaFileType? VideoStreamingPodcastFileType { get; set; }
        [DataMember]
        public MediaFileType? AudioPodcastFileType { get; set; }
        [DataMember]
        public HlsDetails HlsDetails { get; set; }
        [DataMember]
        public PodcastDetails PodcastDetails { get; set; }
        [DataMember]
        public Guid[] SecondaryStreamsReencoded { get; set; }
    }

    /// <summary>
    /// TabletUIStates is an XElement, which DataContractSerializer writes as embedded XML rather
    /// than as an escaped string.
    /// </summary>
    [DataContract(IsReference= true)]
    public class TabletEncodeTaskCompletionData : ServiceTaskCompletionData
    {
        [DataMember]
        public Guid TabletFileID {get; set;}
        [DataMember]
        public MediaFileType VideoDownloadTabletMediaFileType { get; set; }
        [DataMember]
        public MediaFileType? VideoStreamingTabletMediaFileType { get; set; }
        [DataMember]
        public XElement TabletUIStates { get; set; }
    }
    /// <summary>
    /// Unlike ViewerEncodeTaskCompletionData, both podcast file IDs are non-nullable, so an unset
    /// ID appears as Guid.Empty rather than null.
    /// </summary>
    [DataContract(IsReference= true)]
    public class PodcastEncodeTaskCompletionData : ServiceTaskCompletionData
    {
        [DataMember]
        public Guid VideoPodcastFileID {get; set;}
        [DataMember]
        public Guid AudioPodcastFileID { get; set; }
        [DataMember]
        public MediaFileType VideoDownloadPodcastFileType { get; set; }
        [DataMember]
        public MediaFileType? VideoStreamingPodcastFileType { get; set; }
        [DataMember]
        public MediaFileType? AudioPodcastFileType { get; set; }
        [DataMember]
        public PodcastDetails PodcastDetails { get; set; }
    }

    /// <summary>
    /// Carries only the video podcast file ID and its download media type.
    /// </summary>
    [DataContract(IsReference = true)]
    public class TranscriptionPodcastEncodeTaskCompletionData : ServiceTaskCompletionData
    {
        [DataMember]
        public Guid TranscriptionVideoPodcastFileID { get; set; }
        [DataMember]
        public MediaFileType VideoDownloadPodcastFileType { get; set; }
    }

    [DataContract(IsReference= true)]
    public class CopyTaskCompletionData : ServiceTaskCompletionData
    {
        [DataMember]
        public bool ReprocessRequired { get; set; }
        [DataMember]
        public bool PodcastEncodeWasEnabled { get; set; }
        [DataMember]
        public bool TabletEncodeWasEnabled { get; set; }
        [DataMember]
        public EventTargetData[] EventTargetData { get; set; }
        [DataMember]
        public bool IsDeferredCopy { get; set; }
    }

    /// <summary>
    /// Also implements IOcrResult, so its public members must keep matching that interface;
    /// Language is nullable and stays null when no value is sent.
    /// </summary>
    [DataContract(IsReference = true)]
    public class OcrTaskCompletionData : ServiceTaskCompletionData, IOcrResult
    {
        [DataMember]
        public Guid StreamId { get; set; }
        [DataMember]
        public OCROutput[] OcrEvents { get; set; }
        [DataMember]
        public Event[] SmartOcrTocEvents { get; set; }
        [DataMember]
        public ContentLanguage? Language { get; set; }
    }

    [DataContract(IsReference= true)]
    public class StatsReportGeneratorTaskCompletionData : ServiceTaskCompletionData
    {
        [DataMember]
        public string Filename { get; set; }
    }

    [DataContract(IsReference= true)]
    public class MachineTranscription2TaskCompletionData : ServiceTaskCompletionData
    {
        [DataMember]
        public MachineTranscription2ResultEntry[] Result { get; set; }
        [DataMember]
        public bool EmbedTranscriptJobNeeded { get; set; }
    }

    [DataContract(IsReference = true)]
    public class EmbedTranscriptCompletionData : ServiceTaskCompletionData
    {
        [DataMember]
        public Guid GeneratedVideoPodcastFileID { get; set; }
        [DataMember]
        public bool NoCaptions { get; set; }
    }

    /// <summary>
    /// Captions is declared as an interface, so any sequence can be assigned; a lazily built
    /// sequence is enumerated only when the object is serialized.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ConvertToOnDemandCompletionData : ServiceTaskCompletionData
    {
        [DataMember]
        public Guid StreamPublicID { get; set; }
        [DataMember]
        public IEnumerable<SimpleTimestamp> Captions { get; set; }
    }

    /// <summary>
    /// The Zoom, Webex and Teams upload types share timing, session, host and rejection members but
    /// differ. Only Zoom has DownloadAuthorizationMissing and RecordingIdentifier, and only Webex
    /// has IsPersonalMeetingRoom. Teams has RecordingFileName but no SendInviteEmail or
    /// MeetingParticipants.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ZoomSessionUploadCompletionData : ServiceTaskCompletionData
    {
        /// <summary>
        /// The time when the task was pulled from the service task queue and the task started.
        /// </summary>
        [DataMember]
        public DateTime ProcessingStartedTime { get; set; }
        /// <summary>
        /// The time when all recording files were successfully downloaded from Zoom.
        /// </summary>
        [DataMember]
        public DateTime UploadCompletedTime { get; set; }
        /// <summary>
        /// The two times above are non-nullable DateTime values, so one left unset serializes as
        /// DateTime.MinValue.
        /// </summary>
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public bool SendInviteEmail { get; set; }
        [DataMember]
        public string HostEmail { get; set; }
        [DataMember]
        public string SessionDescription { get; set; }
        /// <summary>
        /// Fully qualified to select the participant type from the public models namespace.
        /// </summary>
        [DataMember]
        public List<Talmevel.Data.Public.Models.SessionMeetingParticipant> MeetingParticipants { get; set; }
        [DataMember]
        public bool DownloadAuthorizationMissing { get; set; }
        [DataMember]
        public bool IsImportRejected { get; set; }
        [DataMember]
        public string RecordingIdentifier { get; set; }
        /// <summary>
        /// A plain Guid, so an unset destination folder serializes as Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid DestinationFolderPublicId { get; set; }
    }

    [DataContract(IsReference = true)]
    public class WebexSessionUploadCompletionData : ServiceTaskCompletionData
    {
        /// <summary>
        /// The time when the task was pulled from the service task queue and the task started.
        /// </summary>
        [DataMember]
        public DateTime ProcessingStartedTime { get; set; }
        /// <summary>
        /// The time when all recording files were successfully downloaded from Webex.
        /// </summary>
        [DataMember]
        public DateTime UploadCompletedTime { get; set; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public bool SendInviteEmail { get; set; }
        [DataMember]
        public string HostEmail { get; set; }
        [DataMember]
        public string SessionDescription { get; set; }
        [DataMember]
        public List<Talmevel.Data.Public.Models.SessionMeetingParticipant> MeetingParticipants { get; set; }
        [DataMember]
        public bool IsImportRejected { get; set; }
        /// <summary>
        /// Nullable, giving three states: true, false, or null when the value was not set.
        /// </summary>
        [DataMember]
        public bool? IsPersonalMeetingRoom { get; set; }
    }

    [DataContract(IsReference = true)]
    public class TeamsSessionUploadCompletionData : ServiceTaskCompletionData
    {
        /// <summary>
        /// The time when the task was pulled from the service task queue and the task started.
        /// </summary>
        [DataMember]
        public DateTime ProcessingStartedTime { get; set; }
        /// <summary>
        /// The time when all recording files were successfully downloaded from Teams.
        /// </summary>
        [DataMember]
        public DateTime UploadCompletedTime { get; set; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public string HostEmail { get; set; }
        [DataMember]
        public string SessionDescription { get; set; }
        [DataMember]
        public bool IsImportRejected { get; set; }
        /// <summary>
        /// As in the Zoom type, an unset destination folder is Guid.Empty rather than null.
        /// </summary>
        [DataMember]
        public Guid DestinationFolderPublicId { get; set; }
        [DataMember]
        public string RecordingFileName { get; set; }
    }
}
