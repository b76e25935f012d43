/*
 * Finer-grained support-area categories, numbered without gaps from None at 0 to Chrome at 31. The
 * names cover admin setup, meeting integrations, recording and viewer features, but nothing in
 * this enum pairs a minor area with a MajorSupportArea value.
 */
namespace Talmevel.Data
{
    public enum MinorSupportArea
    {
        /// <summary>
        /// None is 0, so a default-initialized field of this type reads as None.
        /// </summary>
        None                          = 0,
        Branding                      = 1,
        ContractUsage                 = 2,
        CreateSite                    = 3,
        Licenses                      = 4,
        IdentityProviders             = 5,
        RemoteRecorders               = 6,
        Settings                      = 7,
        Status                        = 8,
        Transcription                 = 9,
        TranscriptionServices         = 10,
        Usage                         = 11,
        Users                         = 12,
        ZoomSetup                     = 13,
        ZoomAsrSetup                  = 14,
        WebexSetup                    = 15,
        TeamsSetup                    = 16,
        TeamsDiagnosticsTool          = 17,
        Support                       = 18,
        Cookies                       = 19,
        BasicRecording                = 20,
        RecorderConfig                = 21,
        RecordingStatus               = 22,
        PowerPointConnectionFailure   = 23,
        Sharing                       = 24,
        Safari                        = 25,
        Bookmarks                     = 26,
        Comments                      = 27,
        Notes                         = 28,
        Questions                     = 29,
        SecureBrowsers                = 30,
        /// <summary>
        /// Chrome holds the highest number, 31; a new area added after it would take 32 to keep the
        /// numbering free of gaps.
        /// </summary>
        Chrome                        = 31,
    }
}
