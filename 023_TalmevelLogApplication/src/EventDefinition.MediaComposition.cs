/*
 * Declares the media composition engine's log events, ids 27001 to 27030 in field order. Each
 * field's type arguments give the values a log call fills the placeholders with. Here these
 * include Guids of sessions and streams, ulong native job numbers and a LoggableFileInfo from
 * Talmevel.Log.Common.
 */
using System;
using Talmevel.Log.Common;

namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the media composition engine (027): the encoder helpers and task sanitizer, the native job manager, media
    /// discovery, the composition timeline and the media packager. Ids 27001..27999.
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// A Warning carrying the histogram path. The session id is read from the histogram's
        /// parent folder, and a folder name that does not parse means the histogram is skipped.
        /// </summary>
        public static readonly EventDefinition<string> EncodeTask_FailedToParseSessionIdFromHistFilePath =
            new EventDefinition<string>(27001, "The parent folder of the audio histogram {0} is not a session id; the histogram is skipped.", Severity.Warning);
        /// <summary>
        /// The message states the fallback: when the filter fails, every object is copied.
        /// </summary>
        public static readonly EventDefinition EncoderHelper_FilterCopyDownException =
            new EventDefinition(27002, "Filtering the session objects to copy failed; every object is copied.", Severity.Warning);
        /// <summary>
        /// Both segment-removal events, 27003 and 27011, are Warnings. The encoder task goes on
        /// without a segment that starts past its media's end or has zero duration.
        /// </summary>
        public static readonly EventDefinition EncoderWrapper_InvalidStartTimeSegmentRemoved =
            new EventDefinition(27003, "A segment that starts after the end of its media was removed from the encoder task.", Severity.Warning);
        public static readonly EventDefinition EncoderWrapper_NoAudioFound =
            new EventDefinition(27004, "No audio file was found for the prefix {0}.", Severity.Info);
        /// <summary>
        /// Missing audio alone or missing video alone is Info, but finding neither is an Error, as
        /// is a missing secondary video.
        /// </summary>
        public static readonly EventDefinition EncoderWrapper_NoAudioOrVideoFound =
            new EventDefinition(27005, "Neither an audio nor a video file was found for the prefix {0}.", Severity.Error);
        public static readonly EventDefinition EncoderWrapper_NoVideoFound =
            new EventDefinition(27006, "No video file was found for the prefix {0}.", Severity.Info);
        public static readonly EventDefinition EncoderWrapper_SecondaryVideoNotFound =
            new EventDefinition(27007, "No secondary video file was found for {0}.", Severity.Error);
        public static readonly EventDefinition EncoderWrapper_StartMediaFileDetection_PrimaryAudio =
            new EventDefinition(27008, "Detecting the primary audio file {0}.", Severity.Info);
        public static readonly EventDefinition EncoderWrapper_StartMediaFileDetection_PrimaryVideo =
            new EventDefinition(27009, "Detecting the primary video file {0}.", Severity.Info);
        public static readonly EventDefinition EncoderWrapper_StartMediaFileDetection_SecondaryVideo =
            new EventDefinition(27010, "Detecting the secondary video file {0}.", Severity.Info);
        public static readonly EventDefinition EncoderWrapper_ZeroDurationSegmentRemoved =
            new EventDefinition(27011, "A segment of zero duration was removed from the encoder task.", Severity.Warning);
        /// <summary>
        /// The native job manager events 27012 to 27018 all take the job number as a ulong. The
        /// monitor-loop failure, the failure while waiting on a job and the failed stop of a failed
        /// job are Errors; the others are Warnings.
        /// </summary>
        public static readonly EventDefinition<ulong> JobManager_CleanupDisposableObjectsFailed =
            new EventDefinition<ulong>(27012, "Stopping the monitor of native job {0} failed while it was disposed.", Severity.Warning);
        public static readonly EventDefinition<ulong> JobManager_FailAndStopCurrentJobFailed =
            new EventDefinition<ulong>(27013, "Stopping the failed native job {0} failed.", Severity.Error);
        public static readonly EventDefinition<ulong, string> JobManager_JobDisposeFailed =
            new EventDefinition<ulong, string>(27014, "Disposing native job {0} failed with {1}.", Severity.Warning);
        /// <summary>
        /// Its severity is Warning.
        /// </summary>
        public static readonly EventDefinition<ulong> JobManager_JobStateCheckFailed_Verbose =
            new EventDefinition<ulong>(27015, "Checking the state of native job {0} failed while waiting on it.", Severity.Warning);
        public static readonly EventDefinition<ulong> JobManager_MonitorFailureDuringWait =
            new EventDefinition<ulong>(27016, "Waiting on native job {0} failed.", Severity.Error);
        public static readonly EventDefinition<ulong> JobManager_MonitorLoopFailed =
            new EventDefinition<ulong>(27017, "The monitor loop of native job {0} failed; the job is stopped.", Severity.Error);
        public static readonly EventDefinition<ulong, string> JobManager_WaitOnJobNativeWaitFailed =
            new EventDefinition<ulong, string>(27018, "The native wait on job {0} failed with {1}.", Severity.Warning);
        /// <summary>
        /// A Warning, since the message says the volume is simply left as it was.
        /// </summary>
        public static readonly EventDefinition<string> MediaComposition_VolumeNormalizerFailed =
            new EventDefinition<string>(27019, "Volume normalization of {0} failed; its volume is left unchanged.", Severity.Warning);
        /// <summary>
        /// The WMV fallback pair takes the session Guid, with the composition name in {1}. Failure
        /// after re-encoding is an Error; success is still a Warning, because the first attempt
        /// failed.
        /// </summary>
        public static readonly EventDefinition<Guid, string> MediaComposition_WmvFallbackFailed =
            new EventDefinition<Guid, string>(27020, "Session {0}: the {1} composition failed again after its WMV/WMA sources were re-encoded.", Severity.Error);
        public static readonly EventDefinition<Guid, string> MediaComposition_WmvFallbackSucceeded =
            new EventDefinition<Guid, string>(27021, "Session {0}: the {1} composition succeeded after its WMV/WMA sources were re-encoded.", Severity.Warning);
        /// <summary>
        /// {0} is the detection result text and {1} the file it concerns, as a LoggableFileInfo.
        /// </summary>
        public static readonly EventDefinition<string, LoggableFileInfo> MediaDetector_NotValid =
            new EventDefinition<string, LoggableFileInfo>(27022, "Media detection gave {0} for {1}.", Severity.Warning);
        /// <summary>
        /// Discovery parse failures are Warnings: a value that cannot be parsed is kept as raw
        /// text, and {1} carries it in quotes.
        /// </summary>
        public static readonly EventDefinition<string, string> MediaDiscovery_FailedToParseStructFieldValue =
            new EventDefinition<string, string>(27023, "Failed to parse the {0} structure field value \"{1}\"; it is kept unparsed.", Severity.Warning);
        public static readonly EventDefinition<string> MediaDiscovery_UnrecognizedStructFieldType =
            new EventDefinition<string>(27024, "Unrecognized structure field type in \"{0}\".", Severity.Warning);
        /// <summary>
        /// A Warning naming a location shared by more than one media file; compare
        /// MediaFile_DuplicateDetected, 20022, which matches on bitrates.
        /// </summary>
        public static readonly EventDefinition<string> MediaFile_DuplicateLocationDetected =
            new EventDefinition<string>(27025, "More than one media file has the location {0}.", Severity.Warning);
        public static readonly EventDefinition MediaPackagerServiceTaskWorker_SecondaryEventTargetDuplicateSequence =
            new EventDefinition(27026, "Event sequence number {0} repeats (times {1} and {2}); the later event is ignored.", Severity.Warning);
        public static readonly EventDefinition<string> MediaPackager_FailedToGetFromContentStore =
            new EventDefinition<string>(27027, "Failed to get {0} from the content store.", Severity.Warning);
        /// <summary>
        /// {0} names the sanitizer and {1} what it was run on; logged as an Error.
        /// </summary>
        public static readonly EventDefinition<string, string> MediaPackager_SanitizationFailure =
            new EventDefinition<string, string>(27028, "The {0} sanitizer failed on {1}.", Severity.Error);
        /// <summary>
        /// Both thumbnail events take the stream Guid; only a failed fallback is an Error.
        /// </summary>
        public static readonly EventDefinition<Guid> MediaPackager_ThumbnailFallbackFailed =
            new EventDefinition<Guid>(27029, "Thumbnails for stream {0} failed, and so did the fallback thumbnailer.", Severity.Error);
        public static readonly EventDefinition<Guid> MediaPackager_ThumbnailFallbackSucceeded =
            new EventDefinition<Guid>(27030, "Thumbnails for stream {0} failed; the fallback thumbnailer made them.", Severity.Warning);
    }
}
