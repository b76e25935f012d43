/*
 * Declares the upload service workers' events as static read-only fields of the partial
 * EventDefinition class, grouped into four commented blocks whose ids start at 1501, 6501, 13501
 * and 42501. Every field here except the two UnableToSerializeSession events is generic, so its
 * type parameters fix the number and types of the arguments behind its numbered placeholders. Ids
 * run without gaps inside each block, so the next id in a block is one past its last field, such
 * as 1512 or 13516.
 */
using System;
using Talmevel.Shared.Logging;

namespace Talmevel.LoggerLib
{
    /// <summary>
    /// Events of the upload service's workers, logged through LoggerLib's Logger: the event-log uploader (001, ids
    /// 1501..1999), the video watch folder (006, 6501..6999), the UCS watch folder and its uploader (013, 13501..13999)
    /// and the Skype watch folder (042, 42501..42999).
    /// </summary>
    public partial class EventDefinition
    {
        // 001 event-log uploader

        public static readonly EventDefinition<double> EventLogUploader_TalmevelFileUploadWorkerExceededShutdownTime =
            new EventDefinition<double>(1501, "The event-log uploads did not stop within {0} ms.", Severity.Warning);

        /// <summary>
        /// {0} is the path of the state file that was being handled.
        /// </summary>
        public static readonly EventDefinition<string> EventLogUploaderWorker_LookForEventLogs_Exception =
            new EventDefinition<string>(1502, "Handling the event-log state file {0} failed.", Severity.Error);

        /// <summary>
        /// This is a Warning rather than an Error, as its message says a later pass tries again;
        /// {0} is the session Guid.
        /// </summary>
        public static readonly EventDefinition<Guid> EventLogUploaderWorker_CreateCompressedLogsFailed =
            new EventDefinition<Guid>(1503, "Creating the compressed event logs of session {0} failed; a later pass tries again.", Severity.Warning);

        public static readonly EventDefinition<string> EventLogUploaderWorker_StartEventLogUploader_Exception =
            new EventDefinition<string>(1504, "Starting the upload of the event logs of {0} failed.", Severity.Error);

        public static readonly EventDefinition<string> EventLogUploaderWorker_DeleteTempLogFolderFailed =
            new EventDefinition<string>(1505, "Deleting the temporary event-log folder {0} failed.", Severity.Warning);

        public static readonly EventDefinition<string> EventLogUploaderWorker_DeleteFile_Exception =
            new EventDefinition<string>(1506, "Deleting the event-log file {0} failed.", Severity.Warning);

        /// <summary>
        /// The two strings are the target whose uploader setup failed and the receiver, in that
        /// order.
        /// </summary>
        public static readonly EventDefinition<string, string> EventLogUploaderWorker_InitializeFileUploader_Exception =
            new EventDefinition<string, string>(1507, "Setting up the event-log uploader for {0} (receiver {1}) failed.", Severity.Error);

        /// <summary>
        /// Five arguments fill five placeholders: the server as a string, the success flag, the
        /// licence as a string, then the recorder-supported and not-authenticated flags. If the
        /// type parameters are reordered, the placeholders must move with them, or the flags print
        /// against the wrong labels.
        /// </summary>
        public static readonly EventDefinition<string, bool, string, bool, bool> EventLogUploaderWorker_InitializeFileUploader_Failure =
            new EventDefinition<string, bool, string, bool, bool>(1508, "The event-log uploader could not log in to {0} (success {1}, licence {2}, recorder supported {3}, not authenticated {4}).", Severity.Warning);

        /// <summary>
        /// Both arguments are Guids: {0} is the recording and {1} the session. A failed state-file
        /// read is a Warning, while the failed export at 1510 is an Error.
        /// </summary>
        public static readonly EventDefinition<Guid, Guid> TalmevelEventLogEntry_GenerateEventLogs_FileInfo_Exception =
            new EventDefinition<Guid, Guid>(1509, "Reading the state file of the event logs of recording {0} (session {1}) failed.", Severity.Warning);

        public static readonly EventDefinition<Guid, Guid> TalmevelEventLogEntry_GenerateEventLogs_Exception =
            new EventDefinition<Guid, Guid>(1510, "Exporting the event logs of recording {0} (session {1}) failed.", Severity.Error);

        public static readonly EventDefinition<string> EventLogState_EnsureEventLogFolder_Exception =
            new EventDefinition<string>(1511, "The event-log folder {0} could not be created.", Severity.Error);

        // 006 video watch folder

        public static readonly EventDefinition<string> WindowsRecorder_VideoWatchFolderError =
            new EventDefinition<string>(6501, "Handing the video {0} to the UCS upload folder failed; a later pass tries again.", Severity.Error);

        /// <summary>
        /// The message states the fallback, the current time in place of the unreadable date, which
        /// is why this is a Warning.
        /// </summary>
        public static readonly EventDefinition<string> WindowsRecorder_VideoWatchFolderCannotFindDate =
            new EventDefinition<string>(6502, "The date of the video {0} could not be read; the current time is used.", Severity.Warning);

        /// <summary>
        /// This event is non-generic with no placeholders, so it names no video.
        /// </summary>
        public static readonly EventDefinition WindowsRecorder_VideoWatchFolderUnableToSerializeSession =
            new EventDefinition(6503, "Writing the session file of a watched video failed.", Severity.Error);

        // 013 UCS watch folder and uploader

        public static readonly EventDefinition<string> UCSWatchFolderWorker_EnsureUCSWatchFolder_Exception =
            new EventDefinition<string>(13501, "The UCS watch folder {0} could not be created.", Severity.Error);

        /// <summary>
        /// {0} is the UCS folder. 13502 covers the upload as a whole, while 13503 covers reading
        /// the folder's upload state.
        /// </summary>
        public static readonly EventDefinition<string> UCSWatchFolderWorker_LookForUCSMediaToUpload_Exception =
            new EventDefinition<string>(13502, "Uploading the UCS folder {0} failed.", Severity.Error);

        public static readonly EventDefinition<string> UCSWatchFolderWorker_ConsiderDirectoryForUpload_Exception =
            new EventDefinition<string>(13503, "Reading the upload state of the UCS folder {0} failed.", Severity.Error);

        /// <summary>
        /// The three strings are the folder, the server the folder names and the server this worker
        /// expected; the folder is skipped rather than uploaded.
        /// </summary>
        public static readonly EventDefinition<string, string, string> UCSWatchFolderWorker_ConsiderDirectoryForUpload_WrongServer =
            new EventDefinition<string, string, string>(13504, "The UCS folder {0} is for server {1}, not {2}; it is skipped.", Severity.Warning);

        /// <summary>
        /// {0} is the unknown status and {1} the folder, the reverse of the path-first order of
        /// most events in this block.
        /// </summary>
        public static readonly EventDefinition<string, string> UCSWatchFolderWorker_ConsiderDirectoryForUpload_BadStatus =
            new EventDefinition<string, string>(13505, "Unknown upload status {0} of the UCS folder {1}; it is skipped.", Severity.Warning);

        /// <summary>
        /// {0} is the local folder, {1} the target and {2} the target folder's Guid. 13507 repeats
        /// these three and adds the outcome as {3}, so a start and its end share the same first
        /// three values.
        /// </summary>
        public static readonly EventDefinition<string, string, Guid> UCSWatchFolderWorker_AttemptUpload_StartingUpload =
            new EventDefinition<string, string, Guid>(13506, "Uploading the UCS folder {0} to {1}, folder {2}.", Severity.Info);

        public static readonly EventDefinition<string, string, Guid, string> UCSWatchFolderWorker_AttemptUpload_UploadDone =
            new EventDefinition<string, string, Guid, string>(13507, "Upload of the UCS folder {0} to {1}, folder {2}, ended: {3}.", Severity.Info);

        public static readonly EventDefinition<string> UCSWatchFolderWorker_DeleteCompletedDirectory_Starting =
            new EventDefinition<string>(13508, "Deleting the uploaded UCS folder {0}.", Severity.Info);

        public static readonly EventDefinition<string> UCSWatchFolderWorker_DeleteCompletedDirectory_Exception =
            new EventDefinition<string>(13509, "Deleting the uploaded UCS folder {0} failed.", Severity.Error);

        /// <summary>
        /// The int is the number of files that could not be deleted, so 0 means none failed.
        /// </summary>
        public static readonly EventDefinition<string, int> UCSWatchFolderWorker_DeleteCompletedDirectory_Ending =
            new EventDefinition<string, int>(13510, "Deleting the uploaded UCS folder {0} ended; {1} files could not be deleted.", Severity.Info);

        public static readonly EventDefinition<string> UCSWatchFolderWorker_DeleteFile_Exception =
            new EventDefinition<string>(13511, "Deleting the uploaded file {0} failed.", Severity.Error);

        /// <summary>
        /// The Guid comes first: {0} is the upload folder id and {1} the server, and the message
        /// records that the setting is cleared.
        /// </summary>
        public static readonly EventDefinition<Guid, string> UCSWatchFolderWorker_ValidateServerAccess_NoFolder =
            new EventDefinition<Guid, string>(13512, "The UCS upload folder {0} does not exist on {1}; the setting is cleared.", Severity.Warning);

        public static readonly EventDefinition<Guid, string> UCSWatchFolderWorker_ValidateServerAccess_Exception =
            new EventDefinition<Guid, string>(13513, "Checking the UCS upload folder {0} on {1} failed.", Severity.Error);

        /// <summary>
        /// An unreadable manifest is a Warning, while a failed session upload at 13515 is an Error.
        /// 13515 takes the session path as a string and the session id as a Guid.
        /// </summary>
        public static readonly EventDefinition<string> UCSUploadWorker_ReadManifest_Exception =
            new EventDefinition<string>(13514, "The UCS session manifest {0} could not be read.", Severity.Warning);

        public static readonly EventDefinition<string, Guid> UCSUploadWorker_UploadSession_Exception =
            new EventDefinition<string, Guid>(13515, "Uploading the UCS session {0} (session {1}) failed.", Severity.Error);

        // 042 Skype watch folder

        public static readonly EventDefinition WindowsRecorder_SkypeWatchFolderUnableToSerializeSession =
            new EventDefinition(42501, "Writing the session file of a Skype recording failed.", Severity.Error);

        /// <summary>
        /// This mirrors 6501 and 6503 for Skype: the hand-off failure is an Error even though a
        /// later pass tries again, and the session-file event above has no placeholder.
        /// </summary>
        public static readonly EventDefinition<string> WindowsRecorder_SkypeWatchFolderError =
            new EventDefinition<string>(42502, "Handing the Skype recording {0} to the UCS upload folder failed; a later pass tries again.", Severity.Error);
    }
}
