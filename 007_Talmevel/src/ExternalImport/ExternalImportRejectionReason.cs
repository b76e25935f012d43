/*
 * Lists why an external import was rejected, with fixed numeric values.
 */
namespace Talmevel.ExternalImport
{
    /// <summary>
    /// Reasons why an external import was rejected.
    /// </summary>
    public enum ExternalImportRejectionReason
    {
        UnknownErrors = -1,
        /// <summary>
        /// Zero is the enum's default value, so an unset field reads as NotRejected; UnknownErrors
        /// sits below it at minus one.
        /// </summary>
        NotRejected = 0,
        HostNotPermitted = 1,
        OtherSiteHasLtiImport = 2,
        UnknownHostRejected = 3,
        NotLtiForLtiOnlyProvider = 4,
        InvalidMeetingId = 5,
        ImportContextIncomplete = 6,
        UserOptedOutOfImport = 7,
        UserDidNotOptInForImport = 8,
        UserSetLTIFolderToNotImport = 9,
        LtiImportsRejected = 10,
        NonMappedMeetingIdRejected = 11,
        IntegrationRejectedLTIForNonAllowedUser = 12,
        FolderRejectedLTIForNonAllowedUser = 13,
        PersonalMeetingIdIgnored = 14
    }
}
