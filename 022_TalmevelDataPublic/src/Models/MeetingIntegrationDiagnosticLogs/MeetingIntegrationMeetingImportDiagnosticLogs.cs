namespace Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs
{
    /// <summary>
    /// Values are implicit; append new log types at the end.
    /// </summary>
    public enum MeetingImportDiagnosticLogType
    {
        RecordingWebhookReceived,
        TranscriptWebhookReceived,
        ImportTaskQueued,
        ImportTaskSucceeded,
        ImportTaskFailed,
        RecordingNotEligibleForImport,
        TranscriptImported,
        RecordingDeletedInSource,
        ZoomRealTimeEventsStatusReport,
    }

    /// <summary>
    /// -1 and 0 bracket the real reasons, so any value above 0 is a rejection.
    /// </summary>
    public enum ExternalImportRejectionReason
    {
        /// <summary>
        /// Recording was rejected because of unhandled errors.
        /// </summary>
        UnknownErrors = -1,

        /// <summary>
        /// Recording was allowed to import.
        /// </summary>
        NotRejected = 0,

        /// <summary>
        /// Recording was rejected because it was not recognized as a permitted host for import.
        /// </summary>
        HostNotPermitted = 1,

        /// <summary>
        /// Recording was rejected because it was already imported or is in the middle of being imported in a different site.
        /// </summary>
        /// <remarks>
        /// This should not commonly be seen, but this case handles the situation where a user imports a recording using
        /// LTI and is being imported into the integration when the recording.completed webhook is triggered.
        /// </remarks>
        OtherSiteHasLtiImport = 2,

        /// <summary>
        /// Recording was rejected because it was from an unexpected host.
        /// </summary>
        UnknownHostRejected = 3,

        /// <summary>
        /// Recording was rejected because it was from a non-LTI meeting on a site that is configured to only import from LTI.
        /// </summary>
        NotLtiForLtiOnlyProvider = 4,

        /// <summary>
        /// Recording was rejected because it had an invalid Meeting ID.
        /// </summary>
        InvalidMeetingId = 5,

        /// <summary>
        /// Recording was rejected because it lacked the necessary registration information.
        /// </summary>
        ImportContextIncomplete = 6,

        /// <summary>
        /// Recording was rejected because its Host User opted out of having their recordings imported automatically to Talmevel.
        /// </summary>
        UserOptedOutOfImport = 7,

        /// <summary>
        /// Recording was rejected because its Host User did not opt in to having their recordings imported automatically to Talmevel.
        /// </summary>
        UserDidNotOptInForImport = 8,

        /// <summary>
        /// Recording was rejected because its mapped Talmevel folder had disabled automatic import.
        /// </summary>
        UserSetLTIFolderToNotImport = 9,

        /// <summary>
        /// Recording was rejected because LTI meeting imports are disabled.
        /// </summary>
        LtiImportsRejected = 10,

        /// <summary>
        /// Recording was rejected because it did not have a mapped folder, and this integration does not allow non-mapped imports.
        /// </summary>
        NonMappedMeetingIdRejected = 11,

        /// <summary>
        /// Recording was rejected because it was imported via LTI by a non-allowed user.
        /// Workflow stopped updating the import-flow.
        /// </summary>
        IntegrationRejectedLTIForNonAllowedUser = 12,

        /// <summary>
        /// Recording was rejected because it was imported by a non-allowed user, setting import flow to false.
        /// </summary>
        FolderRejectedLTIForNonAllowedUser = 13,

        /// <summary>
        /// Recording was ignored because it was personal meeting id.
        /// </summary>
        PersonalMeetingIdIgnored = 14,
    }

    /// <summary>
    /// NotFound and Unauthorized take 1 and 2 implicitly after UnknownError = 0; keep that in mind
    /// before inserting members.
    /// </summary>
    public enum MeetingImportFailureReason
    {
        /// <summary>
        /// The import didn't fail.
        /// </summary>
        NoFailure = -1,

        /// <summary>
        /// Import failed due to an unhandled or unknown error.
        /// </summary>
        UnknownError = 0,

        /// <summary>
        /// Import failed because the resource was not found.
        /// </summary>
        NotFound,

        /// <summary>
        /// Import failed because we we were not authorized to perform the operation.
        /// </summary>
        Unauthorized,

        /// <summary>
        /// Import failed because the recording had no media files to import.
        /// </summary>
        NoMediaFiles = 3,

        /// <summary>
        /// Recording failed to download from the source.
        /// </summary>
        DownloadFailed = 4,

        /// <summary>
        /// Recording failed to upload to the destination.
        /// </summary>
        UploadFailed = 5,

        /// <summary>
        /// Recording failed to import as the source no longer had the recording.
        /// </summary>
        RecordingNowRejected = 6,
        /// <summary>
        /// A recording from an on-premises Zoom host is rejected.
        /// </summary>
        OnPremZoomRecordingRejected = 7,

        /// <summary>
        /// Recording failed to import because it was unable to get the recording data from the source.
        /// </summary>
        GettingRecordingDataFailed = 8,

        /// <summary>
        /// Recording failed to import because it was unable to create a session in the destination.
        /// </summary>
        SessionCreationFailed = 9,

        /// <summary>
        /// Recording failed to import because one of the final tasks in the workflow failed.
        /// </summary>
        FailedInFinalTasks = 10,

        /// <summary>
        /// Failed to import because an external context for the session could not be provisioned in Talmevel.
        /// </summary>
        FailedToProvisionExternalContextForSession = 11
    }

    /// <summary>
    /// Type of data that can be fetched for a meeting import.
    /// </summary>
    public enum MeetingImportRecordingInfoType
    {
        /// <summary>
        /// Data is about a meeting from a source.
        /// </summary>
        Meeting,
        /// <summary>
        /// Data is a recording's data from the source.
        /// </summary>
        Recording,
        /// <summary>
        /// Data is an event in the importing logs with meeting diagnostic log data.
        /// </summary>
        ImportEvent
    }

    /// <summary>
    /// Describes the status of the user mapping.
    /// </summary>
    public enum UserMappingType
    {
        /// <summary>
        /// User is mapped by email.
        /// </summary>
        Email,

        /// <summary>
        /// User is mapped by user name.
        /// </summary>
        UserName
    }

    /// <summary>
    /// Values run from no events through partial to at least one complete pair of sharing events.
    /// </summary>
    public enum ZoomRealTimeEventsStatusReportType
    {
        NoEvents = 0,
        HasEvents = 1,
        MissingAllSharingEvents = 2,
        IncompleteSharingEvents = 3,
        AtLeastOneCompleteSharingEventPair = 4
    }
}
