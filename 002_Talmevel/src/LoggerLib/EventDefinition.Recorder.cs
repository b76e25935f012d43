/*
 * Declares the recorder library's log events as static, read-only EventDefinition fields. Each
 * field pairs a fixed numeric id with a message template and a severity, and the fields are
 * grouped by area: devices, start-up, manifests, repair, upload, and login with settings and
 * notifications. A caller logs by passing one of these fields plus values for its placeholders, so
 * the id and the wording stay the same wherever the event is raised. EventDefinition<...> fields
 * fix how many items a call passes and their types. Plain EventDefinition fields take format
 * arguments, and their templates show how many values a caller must supply. The ids here run from
 * 41501 to 41578.
 */
using System;
using Talmevel.Shared.Logging;

namespace Talmevel.LoggerLib
{
    /// <summary>
    /// Events of the recorder's core library (041), logged through LoggerLib's Logger: devices, recordings and their
    /// manifests, repair, upload and notifications. Ids 41501..41999.
    /// </summary>
    public partial class EventDefinition
    {
        // Devices (Recordable, PowerPointRecorder, broadcast)

        public static readonly EventDefinition<string> RecorderShared_Recordable_FirePropertyChanged_UnhandledException =
            new EventDefinition<string>(41501, "A handler of the device's {0} change failed.", Severity.Warning);

        /// <summary>
        /// Takes two values: the operation as {0} and the device as {1}. Event 41503 below uses the
        /// same order, so the start and finish lines of one synchronous call can be matched on
        /// those two values.
        /// </summary>
        public static readonly EventDefinition RecorderShared_Recordable_PerformSynchronousDeviceOperation =
            new EventDefinition(41502, "Performing {0} on {1} and waiting for it.", Severity.Verbose);

        public static readonly EventDefinition RecorderShared_Recordable_FinishPerformSynchronousDeviceOperation =
            new EventDefinition(41503, "Performed {0} on {1}.", Severity.Verbose);

        /// <summary>
        /// Takes four values in this order: the pending operation, the device, the queue length,
        /// and whether the current operation has completed.
        /// </summary>
        public static readonly EventDefinition RecorderShared_Recordable_IsOperationPending =
            new EventDefinition(41504, "Operation pending: {0} (device {1}, {2} queued, current completed: {3}).", Severity.Verbose);

        /// <summary>
        /// Logged at Info when an operation starts at once. Event 41506 is logged instead when one
        /// is already running. Both take the same three values (operation, a description in
        /// parentheses, device), so the two lines read alike.
        /// </summary>
        public static readonly EventDefinition RecorderShared_Recordable_SetNextDeviceOperationInternal =
            new EventDefinition(41505, "Starting operation {0} ({1}) on {2}.", Severity.Info);

        public static readonly EventDefinition RecorderShared_Recordable_SetNextDeviceOperationInternalQueued =
            new EventDefinition(41506, "Queued operation {0} ({1}) on {2} behind the running one.", Severity.Info);

        /// <summary>
        /// The success report takes four values, with the device's resulting state as {2} and the
        /// operation as {3}. Its failure twin, 41508, has no state value, so it takes three values
        /// and the operation moves to {2}.
        /// </summary>
        public static readonly EventDefinition RecorderShared_Recordable_SetPostOperationDeviceState =
            new EventDefinition(41507, "{0} on {1} succeeded; the device is {2} (operation {3}).", Severity.Info);

        public static readonly EventDefinition RecorderShared_SetPostOperationDeviceState_Failure =
            new EventDefinition(41508, "{0} on {1} failed; the device is in error (operation {2}).", Severity.Error);

        public static readonly EventDefinition RecorderShared_Recordable_PerformActualDeviceOperationError =
            new EventDefinition(41509, "A device operation failed.", Severity.Error);

        public static readonly EventDefinition RecorderShared_Recordable_PerformDeviceOperationBase =
            new EventDefinition(41510, "Performing {0} on {1} (state {2}, operation {3}).", Severity.Info);

        /// <summary>
        /// The template uses {1} before {0}. As in 41510, the operation is the first value and the
        /// device the second, even though the sentence names the device first. Passing them in
        /// sentence order would swap them in the output.
        /// </summary>
        public static readonly EventDefinition RecorderShared_Recordable_PerformDeviceOperationBaseIgnoringDevice =
            new EventDefinition(41511, "{1} is already where {0} takes it; operation {2} is ignored.", Severity.Info);

        /// <summary>
        /// Takes five values: the finished operation and its description ({0}, {1}), the queued
        /// operation and its description ({2}, {3}), then the device ({4}). Event 41513 covers the
        /// empty-queue case and needs only three.
        /// </summary>
        public static readonly EventDefinition RecorderShared_Recordable_OnOperationComplete =
            new EventDefinition(41512, "Operation {0} ({1}) done; starting queued operation {2} ({3}) on {4}.", Severity.Info);

        public static readonly EventDefinition RecorderShared_Recordable_OnOperationCompleteNoWork =
            new EventDefinition(41513, "Operation {0} ({1}) on {2} done; nothing is queued.", Severity.Info);

        /// <summary>
        /// {1} is a frame interval in 100-nanosecond units. For example, 333333 means about 33.3
        /// ms, or roughly 30 frames per second.
        /// </summary>
        public static readonly EventDefinition RecorderShared_FallbackSourceFrameInterval =
            new EventDefinition(41514, "{0} reports no frame interval; {1} (100 ns) is assumed.", Severity.Warning);

        public static readonly EventDefinition RecorderShared_GetAppCaptureDevices_Exception =
            new EventDefinition(41515, "PowerPoint could not be offered as a capture device.", Severity.Warning);

        /// <summary>
        /// Reports that two debug switches conflict and states which one wins. The two events below
        /// are logged when the hang is applied to a start or to a stop.
        /// </summary>
        public static readonly EventDefinition RecorderShared_BadForceFailureSettings =
            new EventDefinition(41516, "Both the forced hang and the forced out-of-memory failure are set; the hang is used.", Severity.Warning);

        public static readonly EventDefinition RecorderShared_ForcingDeviceStartHang =
            new EventDefinition(41517, "Debug setting: the device start hangs.", Severity.Warning);

        public static readonly EventDefinition RecorderShared_ForcingDeviceStopHang =
            new EventDefinition(41518, "Debug setting: the device stop hangs.", Severity.Warning);

        public static readonly EventDefinition<string> Recorder_NoDataDetected_PrimaryVideo =
            new EventDefinition<string>(41519, "No video samples arrived from {0}.", Severity.Warning);

        public static readonly EventDefinition<string> Recorder_NoDataDetected_PrimaryAudio =
            new EventDefinition<string>(41520, "No audio samples arrived from {0}.", Severity.Warning);

        public static readonly EventDefinition<string> Recorder_NoDataDetected_SecondaryAudio =
            new EventDefinition<string>(41521, "No secondary audio samples arrived ({0}).", Severity.Warning);

        /// <summary>
        /// Takes two strings: the source as {0} and a detail in parentheses as {1}. Event 41523 has
        /// the same shape for the broadcast path.
        /// </summary>
        public static readonly EventDefinition<string, string> Recorder_NoDataDetected_RecordingWrite =
            new EventDefinition<string, string>(41522, "Nothing from {0} was written to the recording ({1}).", Severity.Warning);

        public static readonly EventDefinition<string, string> Recorder_NoDataDetected_Broadcast =
            new EventDefinition<string, string>(41523, "Nothing from {0} was broadcast ({1}).", Severity.Warning);

        public static readonly EventDefinition PowerPointRecorder_Installed =
            new EventDefinition(41524, "PowerPoint installed: {0}.", Severity.Info);

        /// <summary>
        /// The placeholders run out of order: the segment is {1} and the rendition {0}, so the
        /// caller passes the rendition first. The severity is only Warning, and the text says just
        /// that one segment is dropped.
        /// </summary>
        public static readonly EventDefinition BroadcastUploader_SegmentUploadFailed =
            new EventDefinition(41525, "Broadcast segment {1} of rendition {0} could not be uploaded; it is dropped.", Severity.Warning);

        /// <summary>
        /// {0} is a count of seconds. Event 41527 reports that sound has returned and takes a level
        /// value instead of a duration.
        /// </summary>
        public static readonly EventDefinition VolumeStateController_SilenceDetected =
            new EventDefinition(41526, "The recording's audio has been silent for {0} seconds.", Severity.Warning);

        public static readonly EventDefinition VolumeStateController_SoundResumed =
            new EventDefinition(41527, "The recording's audio is back (level {0}).", Severity.Info);

        // Start-up

        public static readonly EventDefinition RecorderShared_RecorderStartupCheck_FindOldAMDDisplayDriver =
            new EventDefinition(41528, "Display adapter {0}, driver {1}.", Severity.Info);

        /// <summary>
        /// Like the two tracker events below, this has no placeholders and Warning severity. Each
        /// reports a start-up step that could not run, with no value in the text.
        /// </summary>
        public static readonly EventDefinition Recorder_FindOldAMDDisplayDriver_Exception =
            new EventDefinition(41529, "The display adapters could not be read.", Severity.Warning);

        public static readonly EventDefinition Recorder_MachinePerformanceTrackerStart_Exception =
            new EventDefinition(41530, "The machine performance tracker could not start.", Severity.Warning);

        public static readonly EventDefinition Recorder_MachinePerformanceTrackerStop_Exception =
            new EventDefinition(41531, "The machine performance tracker could not stop.", Severity.Warning);

        // Recording manifests

        public static readonly EventDefinition<string> RecorderShared_Save_CompareException =
            new EventDefinition<string>(41532, "The manifest {0} could not be compared with the saved one; it is written.", Severity.Warning);

        public static readonly EventDefinition<string> RecorderShared_Save_Backup_Exception =
            new EventDefinition<string>(41533, "The manifest {0} could not be backed up before saving.", Severity.Warning);

        public static readonly EventDefinition<string> RecorderShared_Save_Failed =
            new EventDefinition<string>(41534, "The manifest {0} could not be saved.", Severity.Error);

        /// <summary>
        /// Takes typed items: two Guids (recording, then session) and the elapsed TimeSpan. The
        /// TimeSpan prints in its default form, so 5.25 seconds shows as 00:00:05.2500000.
        /// </summary>
        public static readonly EventDefinition<Guid, Guid, TimeSpan> RecorderShared_Save_Too_Slow =
            new EventDefinition<Guid, Guid, TimeSpan>(41535, "Saving the manifest of recording {0} (session {1}) took {2}.", Severity.Warning);

        /// <summary>
        /// This is Info, while failing to clean up the old copies (41537) is a Warning.
        /// </summary>
        public static readonly EventDefinition<string> RecorderShared_RecordingInfoExt_Deleting =
            new EventDefinition<string>(41536, "Deleting the old manifest copy {0}.", Severity.Info);

        public static readonly EventDefinition<string> RecorderShared_CleanupOldManifestFiles_Exception =
            new EventDefinition<string>(41537, "The old copies of the manifest {0} could not be cleaned up.", Severity.Warning);

        public static readonly EventDefinition RecorderShared_SerializeToString_Failed =
            new EventDefinition(41538, "A recording manifest could not be serialized.", Severity.Error);

        /// <summary>
        /// A plain event whose template has {0}, so a caller must pass the manifest's name as a
        /// format argument.
        /// </summary>
        public static readonly EventDefinition RecorderShared_FailureScrubbing_Exception =
            new EventDefinition(41539, "The manifest {0} could not be scrubbed; it is read as it is.", Severity.Warning);

        /// <summary>
        /// The third typed item is an Exception, printed as {2}. It comes last, so the exception's
        /// text, which can span several lines, closes the message.
        /// </summary>
        public static readonly EventDefinition<Guid, string, Exception> RecorderShared_SenderFailure =
            new EventDefinition<Guid, string, Exception>(41540, "Recording {0}: the upload of {1} failed: {2}", Severity.Error);

        // Repair

        public static readonly EventDefinition RecorderShared_RecordingRepairer_RepairNextRecording =
            new EventDefinition(41541, "Repairing faulted recordings.", Severity.Info);

        public static readonly EventDefinition RecorderShared_RecordingRepairer_RepairNextRecording_Info =
            new EventDefinition(41542, "Repairing recording {0}.", Severity.Info);

        public static readonly EventDefinition RecorderShared_RecordingRepairer_RemovingFileFromManifest =
            new EventDefinition(41543, "Removing {0} from the manifest: it is missing or empty.", Severity.Warning);

        public static readonly EventDefinition RecorderShared_RecordingRepairer_RemovingStreamFromManifest =
            new EventDefinition(41544, "Removing stream {0} from the manifest: it has no files.", Severity.Warning);

        /// <summary>
        /// Takes one value, the recording. The fallback end is fixed in the text as a minute after
        /// the start, so a recording starting at 10:00:00 gets an end of 10:01:00.
        /// </summary>
        public static readonly EventDefinition RecorderShared_RecordingRepairer_NoMediaContentInRecording =
            new EventDefinition(41545, "Recording {0} has neither streams nor events; its end is set a minute after its start.", Severity.Warning);

        public static readonly EventDefinition RecorderShared_RecordingRepairer_DoRepairWork =
            new EventDefinition(41546, "Recording {0} is repaired.", Severity.Info);

        /// <summary>
        /// {1} holds the failed streams as one value, and {2} shows whether the repair was
        /// cancelled. Event 41548 is the same failure without the streams, so its cancelled flag
        /// moves to {1}.
        /// </summary>
        public static readonly EventDefinition RecorderShared_RecordingRepairer_FailedToFixRecordingFailedStreams =
            new EventDefinition(41547, "Recording {0} could not be repaired: streams {1} have no valid start (cancelled: {2}).", Severity.Error);

        public static readonly EventDefinition RecorderShared_RecordingRepairer_FailedToFixRecordingNoMediaContent =
            new EventDefinition(41548, "Recording {0} could not be repaired: it has no content (cancelled: {1}).", Severity.Error);

        /// <summary>
        /// The template takes only the recording, not the name of the unregistered component.
        /// </summary>
        public static readonly EventDefinition<string> RecorderShared_ASFCHOPNotRegistered =
            new EventDefinition<string>(41549, "Recording {0} could not be repaired: a component the repair needs is not registered.", Severity.Error);

        public static readonly EventDefinition<string> RecorderShared_FixingRecordingFailed =
            new EventDefinition<string>(41550, "Repairing recording {0} failed.", Severity.Error);

        // Upload

        public static readonly EventDefinition UploadManager_RecordingSetsUpdated =
            new EventDefinition(41551, "Read the recording folder {0}: {1} recordings.", Severity.Info);

        /// <summary>
        /// Takes three values: recording, session, and the number of files whose upload started.
        /// Event 41554 later reports the same recording and session once the upload is done.
        /// </summary>
        public static readonly EventDefinition UploadManager_StartUploads =
            new EventDefinition(41552, "Uploading recording {0} to session {1}: {2} files started.", Severity.Info);

        /// <summary>
        /// {1} is the wait limit that ran out, printed as the caller formats it.
        /// </summary>
        public static readonly EventDefinition UploadManager_StopUploadsTimedOut =
            new EventDefinition(41553, "The uploads of recording {0} did not stop within {1}.", Severity.Warning);

        public static readonly EventDefinition UploadManager_RecordingUploaded =
            new EventDefinition(41554, "Recording {0} is uploaded to session {1}.", Severity.Info);

        /// <summary>
        /// This is an Error even though the files are uploaded. The text separates a finished
        /// upload from a failed server finalize step for session {1}.
        /// </summary>
        public static readonly EventDefinition UploadManager_FinalizeRecording_Exception =
            new EventDefinition(41555, "Recording {0} is uploaded, but the server could not finalize it in session {1}.", Severity.Error);

        public static readonly EventDefinition UploadManager_RecordingDeleted =
            new EventDefinition(41556, "Deleted recording {0} ({1}).", Severity.Info);

        public static readonly EventDefinition UploadManager_DeleteRecording_Exception =
            new EventDefinition(41557, "Recording {0} ({1}) could not be deleted.", Severity.Error);

        /// <summary>
        /// Takes four typed items: a file kind ({0}), the file, then the recording and session
        /// Guids. The kind comes first so that it begins the sentence.
        /// </summary>
        public static readonly EventDefinition<string, string, Guid, Guid> RecorderShared_FileMissing =
            new EventDefinition<string, string, Guid, Guid>(41558, "{0} file {1} of recording {2} (session {3}) is missing or empty; it is not uploaded.", Severity.Warning);

        /// <summary>
        /// This is Info, not Warning: a file that is already uploaded or being sent is skipped as a
        /// normal case.
        /// </summary>
        public static readonly EventDefinition<string> RecordingUploader_Upload_SkippingFile =
            new EventDefinition<string>(41559, "{0} is uploaded or being sent; skipped.", Severity.Info);

        public static readonly EventDefinition RecorderShared_Upload_NoSendersFound =
            new EventDefinition(41560, "Recording {0} has nothing left to send.", Severity.Info);

        /// <summary>
        /// This is an Error that, per its text, aborts the whole upload, whereas 41559 skips a
        /// single file.
        /// </summary>
        public static readonly EventDefinition<string> RecordingUploader_ThrowOnRecordingFaulted =
            new EventDefinition<string>(41561, "{0} is not ready to upload; the upload is aborted.", Severity.Error);

        /// <summary>
        /// The typed items are out of template order. The Guid object id is {0} but prints second,
        /// the file name {1} prints first, and {2} is a ulong byte count.
        /// </summary>
        public static readonly EventDefinition<Guid, string, ulong> RecordingUploader_CreateOneTimeSender =
            new EventDefinition<Guid, string, ulong>(41562, "Sending {1} (object {0}, {2} bytes).", Severity.Info);

        public static readonly EventDefinition FileUploader_DriverStart =
            new EventDefinition(41563, "The file uploader's worker started.", Severity.Info);

        /// <summary>
        /// {0} is a plain format argument, so whatever the caller passes is turned into text inside
        /// the parentheses.
        /// </summary>
        public static readonly EventDefinition FileUploader_Thread_Exception =
            new EventDefinition(41564, "The file uploader's worker failed ({0}).", Severity.Error);

        public static readonly EventDefinition<string> FileUploader_FailedToGetFileSize =
            new EventDefinition<string>(41565, "The size of {0} could not be read.", Severity.Warning);

        public static readonly EventDefinition FileUploader_FailedToLogStuckUpload =
            new EventDefinition(41566, "A stuck upload could not be logged.", Severity.Warning);

        /// <summary>
        /// The unknown version arrives as a string, so a value that is not a number can still be
        /// logged. The text says version 1 is used instead.
        /// </summary>
        public static readonly EventDefinition<string> FileUploader_InvalidSendChunkVersion =
            new EventDefinition<string>(41567, "Unknown send-chunk protocol version {0}; version 1 is used.", Severity.Warning);

        /// <summary>
        /// This event and the next two share one shape (file, ulong size, bool finalized), so the
        /// success, start and stop lines for a file line up. The bool prints as True or False.
        /// </summary>
        public static readonly EventDefinition<string, ulong, bool> FileUploader_OnSuccess =
            new EventDefinition<string, ulong, bool>(41568, "{0} is uploaded ({1} bytes, finalized: {2}).", Severity.Info);

        public static readonly EventDefinition<string, ulong, bool> FileUploader_StartSending =
            new EventDefinition<string, ulong, bool>(41569, "Sending {0} ({1} bytes, finalized: {2}).", Severity.Info);

        public static readonly EventDefinition<string, ulong, bool> FileUploader_StopSending =
            new EventDefinition<string, ulong, bool>(41570, "Stopped sending {0} ({1} bytes, finalized: {2}).", Severity.Info);

        /// <summary>
        /// The description follows the colon as a single string.
        /// </summary>
        public static readonly EventDefinition<string> FileUploader_StuckUploadDetected =
            new EventDefinition<string>(41571, "An upload has made no progress: {0}", Severity.Warning);

        // Login, settings, notifications

        public static readonly EventDefinition RecorderShared_LoginAsUploadService =
            new EventDefinition(41572, "Upload service login to {0}: success {1}, licence {2}.", Severity.Info);

        /// <summary>
        /// {0} is the same server value as in 41572, which also takes a success flag and a licence
        /// value.
        /// </summary>
        public static readonly EventDefinition RecorderShared_LoginAsUploadService_Exception =
            new EventDefinition(41573, "The upload service could not log in to {0}.", Severity.Error);

        public static readonly EventDefinition RecorderShared_MigrateSetting_Exception =
            new EventDefinition(41574, "Setting {0} could not be taken from the previous version.", Severity.Warning);

        /// <summary>
        /// {0} names the setting and {1} is its value after the upgrade. Event 41574 is logged
        /// instead when the setting could not be taken from the previous version.
        /// </summary>
        public static readonly EventDefinition RecorderShared_MigratedSetting =
            new EventDefinition(41575, "Setting {0} after the upgrade: {1}", Severity.Info);

        /// <summary>
        /// The template is only {0}, so the caller's text is logged as it is under id 41576.
        /// </summary>
        public static readonly EventDefinition RecorderShared_TestLog =
            new EventDefinition(41576, "{0}", Severity.Info);

        /// <summary>
        /// Takes two typed strings: {0} names the notification and {1}, after the colon, is its
        /// text. Event 41578 reports a failed toast without either value.
        /// </summary>
        public static readonly EventDefinition<string, string> RecorderNotification_ShowingNotification =
            new EventDefinition<string, string>(41577, "Showing notification {0}: {1}", Severity.Info);

        public static readonly EventDefinition RecorderNotification_ShowToastNotificationFailed =
            new EventDefinition(41578, "A toast notification could not be shown.", Severity.Warning);
    }
}
