/*
 * Declares the log events of the base library and the helpers joined into it, with ids counting up
 * from 20001 in field order. Callers log through these shared static instances and pass the values
 * that fill the message placeholders, as ScopeLogger does with LogSafe and its enter and leave
 * events.
 */
namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the base library (020) and of the helpers joined into it. Ids from 20001.
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// A Warning, not an Error; the template has no placeholder, so the exception's details are
        /// not part of the message.
        /// </summary>
        public static readonly EventDefinition SafeTimer_InvokeCallback_Exception =
            new EventDefinition(20001, "A timer callback threw an exception.", Severity.Warning);

        /// <summary>
        /// Paired with ScopeLogger_Leave: ScopeLogger logs this event from its constructor, with
        /// the scope name as {0}.
        /// </summary>
        public static readonly EventDefinition<string> ScopeLogger_Enter =
            new EventDefinition<string>(20002, "Entering {0}", Severity.Verbose);

        /// <summary>
        /// {1} is the elapsed time, which ScopeLogger casts to long, so fractions of a millisecond
        /// are dropped: 12.9 ms logs as 12.
        /// </summary>
        public static readonly EventDefinition<string, long> ScopeLogger_Leave =
            new EventDefinition<string, long>(20003, "Leaving {0} after {1} ms", Severity.Verbose);

        /// <summary>
        /// Warning severity; the message itself states that the dummy data-key encryption does not
        /// encrypt and belongs only in development.
        /// </summary>
        public static readonly EventDefinition Common_DummyEncryptWithDataKey_DoNotUse =
            new EventDefinition(20004, "DummyEncryptionWithDataKey does not encrypt; it must not be used outside development.", Severity.Warning);

        /// <summary>
        /// This event and the next are the two failure events of data-key encryption, one for each
        /// key management step: generating a new data key and decrypting a stored one.
        /// </summary>
        public static readonly EventDefinition Common_EncryptWithDataKey_KMSGenerateNewKey_Failed =
            new EventDefinition(20005, "The key management service did not generate a new data key.", Severity.Error);

        public static readonly EventDefinition Common_EncryptWithDataKey_DecryptKey_Failed =
            new EventDefinition(20006, "The key management service did not decrypt the data key.", Severity.Error);

        /// <summary>
        /// Logged for each failed attempt that is followed by a retry; the template names neither
        /// the attempt nor the error.
        /// </summary>
        public static readonly EventDefinition LanguageHelpers_ExecuteWithRetry =
            new EventDefinition(20007, "An attempt failed and will be retried.", Severity.Warning);

        public static readonly EventDefinition<string, string, string> UnisonAccessPointHelpers_AccessPointRemapped =
            new EventDefinition<string, string, string>(20008, "Access point {0} was remapped to {1} in {2}.", Severity.Info);

        /// <summary>
        /// The debugger wait events, 20009 to 20012, cover the start of the wait and its three
        /// endings: cancellation, the time limit and an attached debugger.
        /// </summary>
        public static readonly EventDefinition Common_WaitingForDebuggerAttach =
            new EventDefinition(20009, "Waiting for a debugger to attach.", Severity.Info);

        public static readonly EventDefinition Common_DebuggerNotAttached_CancellationToken =
            new EventDefinition(20010, "Stopped waiting for a debugger: cancellation was requested.", Severity.Info);

        public static readonly EventDefinition Common_DebuggerNotAttached_TimeLimit =
            new EventDefinition(20011, "Stopped waiting for a debugger: the time limit passed.", Severity.Info);

        public static readonly EventDefinition Common_ResumingOnDebuggerAttach =
            new EventDefinition(20012, "A debugger attached; resuming.", Severity.Info);

        /// <summary>
        /// A Warning: the exception's ErrorCode stands in for the HResult it lacks.
        /// </summary>
        public static readonly EventDefinition ErrorResults_GetHResult =
            new EventDefinition(20013, "The exception has no HResult property; its ErrorCode is used.", Severity.Warning);

        /// <summary>
        /// The FileHelper cleanup events from 20014 to 20020 give one event for each outcome for
        /// folders and files. Retained entries are Verbose and deletions Info; failures are
        /// Warnings, except for an empty file, which is Info.
        /// </summary>
        public static readonly EventDefinition<string> Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_RetainingDirectory =
            new EventDefinition<string>(20014, "Keeping folder {0}: it still holds recent or undeletable entries.", Severity.Verbose);

        public static readonly EventDefinition<string> Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_DeletingDirectory =
            new EventDefinition<string>(20015, "Deleting old folder {0}.", Severity.Info);

        public static readonly EventDefinition<string> Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_FailedToDeleteDirectory =
            new EventDefinition<string>(20016, "Could not delete folder {0}.", Severity.Warning);

        public static readonly EventDefinition<string> Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_DeletingFile =
            new EventDefinition<string>(20017, "Deleting old file {0}.", Severity.Info);

        public static readonly EventDefinition<string> Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_RetainingFile =
            new EventDefinition<string>(20018, "Keeping file {0}: it is not old enough.", Severity.Verbose);

        public static readonly EventDefinition<string> Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_FailedToDeleteFile_Warning =
            new EventDefinition<string>(20019, "Could not delete file {0}.", Severity.Warning);

        public static readonly EventDefinition<string> Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_FailedToDeleteFile_Info =
            new EventDefinition<string>(20020, "Could not delete empty file {0}.", Severity.Info);

        public static readonly EventDefinition SolrLanguageConversion_UnknownContentLanguage =
            new EventDefinition(20021, "Unknown content language {0}.", Severity.Error);

        /// <summary>
        /// The bitrates are double?, so either one can be logged when it is not known.
        /// </summary>
        public static readonly EventDefinition<string, double?, double?> MediaFile_DuplicateDetected =
            new EventDefinition<string, double?, double?>(20022, "Media file {0} duplicates another file's bitrates (audio {1}, video {2}).", Severity.Info);
    }
}
